/*
 * Draws the recorded FPS history into two chart lines and sets the labels around them, for the
 * host this machine is connected to only when that is the local host. CheckIfPrintFPSChart is the
 * entry point: it redraws only when the newest second record has a new timestamp. It fills a
 * 200-point line from the second list and a 180-point line from the minute list, both through the
 * same newest-last fill routine. The static fields hold state between calls: the last drawn time,
 * the last game whose picture was loaded, and whether the mouse is over the chart.
 */
using CAMV2.Data.Remoting;
using CAMV2.Hardware.Detect;
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Media.Animation;
namespace CAMV2.V2_Class
{
    using static CAMV2.SetGraph2;
    public class SetGraphFPS
    {
        /// <summary>
        /// Timestamp of the newest second record already drawn; a new record with the same
        /// timestamp to the second causes no redraw.
        /// </summary>
        public static DateTime FPSLatestTime = new DateTime();
        /// <summary>
        /// Chart position that TransferMinChartIndexToListIndex turns into a list position in
        /// ListNodeIndexSec.
        /// </summary>
        public static int ChartIndex = 0;
        public static int ListNodeIndexSec = 0;
        public static int ListNodeIndexMin = 0;
        /// <summary>
        /// While true, the detail labels are not overwritten, so values shown for a hovered point
        /// stay on screen.
        /// </summary>
        public static bool IfMouseInFpsChart = false;
        static int _indexCounter = 0;
        static int _indexGoal = 0;
        /// <summary>
        /// Game whose picture was last loaded, so the picture is only reloaded when the game name
        /// changes.
        /// </summary>
        public static string PreGameName = "";
        //將鼠標的所在位置從圖表上轉到記錄列表上
        static public void TransferMinChartIndexToListIndex()
        {
            //計算目標值
            _indexGoal = 199 - ChartIndex;
            _indexCounter = 0;
            ListNodeIndexSec = 0;
             try
            {
                if (CAMV2.Core.XMLRecord.FPSRecordProcessor.FPSRecordListsSec != null)
                {
                    if (CAMV2.Core.XMLRecord.FPSRecordProcessor.FPSRecordListsSec.Count > 0)
                    {
                        // The loop stops at the current game's list length, so ListNodeIndexSec
                        // ends as the smaller of the goal and that length: with goal 199 and only
                        // 50 records it ends at 50.
                        for (int j = 0; j < CAMV2.Core.XMLRecord.FPSRecordProcessor.FPSRecordListsSec[CAMV2.Core.XMLRecord.FPSRecordProcessor.GameIndex].Count; j++)
                        {
                            if (_indexCounter == _indexGoal)
                            {
                                return;
                            }
                            ListNodeIndexSec++;
                            _indexCounter++;
                        }
                    }
                
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is posted; the exception itself is not rethrown.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        public static void CheckIfPrintFPSChart(List<FPSDataEntity> secList, List<FPSDataEntity> minList)
        {

            try
            {
                // Charts are drawn only when the connected host is this machine.
                if (SetMultipleServer.ConnectToHostName == SetMultipleServer.CamPageRoot.LocalHostName)
                {
                    if (secList != null)
                    {
                        if (secList.Count > 0)
                        {
                            if (secList[0] != null)
                            {
                                if (secList.Count > 0)
                                {
                                    // Both times are compared as text to the second, so a change
                                    // smaller than one second does not count as new data.
                                    if (SetGraphFPS.FPSLatestTime.ToString("yyyy.MM.dd-HH:mm:ss") != secList[0].RecordTime.ToString("yyyy.MM.dd-HH:mm:ss"))
                                    {
                                        // The new time is stored before drawing, so the past-time
                                        // labels below are worked out from it.
                                        SetGraphFPS.FPSLatestTime = CAMV2.Core.XMLRecord.DeepCloneHelper.DeepClone<DateTime>(secList[0].RecordTime);

                                        SetGraphFPS.PrintAllFPSSecRecord(200, SetAndCleanCharts.FpsBigChartLineMin, secList,secList[0].GameName);

                                        //Print now time
                                        int realHour = secList[0].RecordTime.Hour;
                                        // Hours above 12 drop by 12, so 14:05 shows as "2:05";
                                        // hour 0 stays 0 and shows as "0:05".
                                        realHour = realHour > 12 ? realHour - 12 : realHour;
                                        SetAndCleanCharts.FpsMinBigChartNowTime.Content = realHour + ":" + secList[0].RecordTime.Minute.ToString().PadLeft(2, '0');
                                        SetAndCleanCharts.FpsHourBigChartNowTime.Content = realHour + ":" + secList[0].RecordTime.Minute.ToString().PadLeft(2, '0');

                                        //Print pass time
                                        realHour = (SetGraphFPS.FPSLatestTime - TimeSpan.FromMinutes(10)).Hour;
                                        realHour = realHour > 12 ? realHour - 12 : realHour;
                                        SetAndCleanCharts.FpsMinBigChartPastTime.Content = realHour + ":" +
                                            (SetGraphFPS.FPSLatestTime - TimeSpan.FromMinutes(10)).Minute.ToString().PadLeft(2, '0');
                                        if (IfMouseInFpsChart == false)
                                        {
                                            // A value of -1 marks a point from another game, shown
                                            // here as "N/A".
                                            MainWindow.FpsPage.FpsChartPart.DetailFPS.Content = TraceGraphPointV2.GetFPSFromSecList(0).Replace("-1", "N/A");
                                            MainWindow.FpsPage.FpsChartPart.DetailLabelDate.Content = TraceGraphPointV2.GetFPSDateFromSecList(0);
                                            MainWindow.FpsPage.FpsChartPart.DetailLabelTime.Content = TraceGraphPointV2.GetFPSTimeFromSecList(0);
                                            MainWindow.FpsPage.FpsChartPart.GameName.Content = TraceGraphPointV2.GetFPSGameName();

                                            if (PreGameName != TraceGraphPointV2.GetFPSGameName())
                                            {
                                                MainWindow.FpsPage.FpsChartPart.GamePicGrid.Background = MainWindow.FpsPage.FpsHistoryTablePart.GetSelectGameImage(CAMV2.Core.XMLRecord.FPSRecordProcessor.GameIndex);
                                                PreGameName = TraceGraphPointV2.GetFPSGameName();
                                            }
                                        }

                                        //The min chart print
                                        SetGraphFPS.PrintFPSMinRecord(180, SetAndCleanCharts.FpsBigChartLineHour, minList, secList[0].GameName);


                                        //Print pass time
                                        realHour = (SetGraphFPS.FPSLatestTime - TimeSpan.FromHours(3)).Hour;
                                        realHour = realHour > 12 ? realHour - 12 : realHour;
                                        SetAndCleanCharts.FpsHourBigChartPastTime.Content = realHour + ":" +
                                            secList[0].RecordTime.Minute.ToString().PadLeft(2, '0');

                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        
        /// <summary>
        /// Writes the records newest-last: record 0 goes to point pointcount-1, record 1 to the
        /// point before it, and so on toward point 0. Records whose game name differs from gameName
        /// are written as -1, so another game's values do not show on the line.
        /// </summary>
        static public void PrintAllFPSSecRecord(int pointcount, Telerik.Windows.Controls.ChartView.LineSeries line, List<FPSDataEntity> recordLists,string gameName)
        {
            int i = pointcount - 1;

            try
            {
                int j = 0;

                while (j < recordLists.Count)
                {
                    // When the chart's point count does not yet match the record count, nothing is
                    // written and the loop just runs on to its end.
                    if (line.DataPoints.Count != recordLists.Count)
                    {

                    }
                    else
                    {
                        if (recordLists[j].GameName == gameName)
                            line.DataPoints[i].Value = recordLists[j].RawFPS;
                        else
                            line.DataPoints[i].Value = -1;


                        i--;

                        // Stops after point 0 has been written; with 200 points and more than 200
                        // records, only the newest 200 are drawn.
                        if (i < 0)
                            return;
                    }
                    j++;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        static public void PrintFPSMinRecord(int pointcount, Telerik.Windows.Controls.ChartView.LineSeries line, List<FPSDataEntity> recordLists, string gameName)
        {
            int i = pointcount - 1;
            

            try
            {
                
                int j = 0;

                while (j < recordLists.Count)
                {
                    // The same as in PrintAllFPSSecRecord, but this method is used for the minute
                    // line.
                    if (line.DataPoints.Count != recordLists.Count)
                    {
                        //Wait the chart panel to initialize,it will cost some time,and this method may be triggered before the initialization over. 
                        //And the count not equal means now is not suitable to write data into chart.
                    }
                    else
                    {
                        if(recordLists[j].GameName==gameName)
                            line.DataPoints[i].Value = recordLists[j].RawFPS;
                        else
                            line.DataPoints[i].Value = -1;

                        i--;

                        if (i < 0)
                            return;
                    }
                    j++;
                }

            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }

        }

        /// <summary>
        /// Scrolls the line one step: every value moves one point toward index 0, point 0's old
        /// value is dropped, and the last point takes the newest record's RawFPS. For example
        /// [a,b,c] becomes [b,c,new]. An empty line or an empty record list throws here and goes to
        /// the catch.
        /// </summary>
        static void UpdateFPSRecord(Telerik.Windows.Controls.ChartView.LineSeries _line, List<FPSDataEntity> recordLists)
        {
            try
            {
                // The loop runs upward from index 0, so each point is read before it is
                // overwritten.
                for (int i = _line.DataPoints.Count - 1; i > 0; i--)
                {
                    _line.DataPoints[i - 1].Value = _line.DataPoints[i].Value;
                }

                _line.DataPoints[_line.DataPoints.Count - 1].Value = recordLists[0].RawFPS;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
    }
}
