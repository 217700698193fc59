/*
 * Lists FPS history as one six-column row per record: game, start time, duration, average, maximum
 * and minimum FPS. The row at FPSRecordProcessor.GameIndex is highlighted. A click passes the
 * row's 1-based position to GameItemProcess, which sets GameIndex, rebuilds the rows if their
 * count no longer matches the record list, and redraws the FPS chart from the per-second and
 * per-minute lists at that index. UpdateLatestTableData rewrites only the first row.
 */
using CAMV2.Core.XMLRecord;
using CAMV2.Data.Remoting;
using CAMV2.V2_Class;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// The GAMES page's table of the latest game sessions (FPSRecordProcessor.GameFPSRecordList); a click on a row shows that game in the FPS chart.
    /// </summary>
    public partial class FpsHistoryTable : UserControl
    {
        //遊戲程式名 -> 顯示名稱
        public Hashtable allGameFullName = new Hashtable();

        public FpsHistoryTable()
        {
            InitializeComponent();
        }

        public void InitializeAllTableData(List<FPSHistory> records)
        {
            TableRows.Children.Clear();
            for (int i = 0; i < records.Count; i++)
            {
                // A per-iteration copy so each click handler captures its own row number;
                // capturing i would give every handler the final loop value.
                int item = i + 1;
                UniformGrid row = new UniformGrid() { Rows = 1, Columns = 6, Background = Brushes.Transparent, Cursor = System.Windows.Input.Cursors.Hand };
                // Six empty labels that FillRow fills by column position.
                for (int c = 0; c < 6; c++) row.Children.Add(new Label());
                row.MouseLeftButtonDown += (s, e) => GameItemProcess(item);
                FillRow(row, records[i]);
                TableRows.Children.Add(row);
            }
            SetSelectRow();
        }

        public void UpdateLatestTableData(FPSHistory record)
        {
            // An empty table gets a single row built from this record; otherwise only row 0 is
            // overwritten, and the other rows are left as they are.
            if (TableRows.Children.Count == 0) InitializeAllTableData(new List<FPSHistory>() { record });
            else FillRow((UniformGrid)TableRows.Children[0], record);
        }

        //item從1開始
        public void GameItemProcess(int item)
        {
            List<FPSHistory> records = FPSRecordProcessor.GameFPSRecordList;
            // Positions outside 1..records.Count are ignored, so GameIndex never points past the
            // list.
            if (item < 1 || item > records.Count) return;

            FPSRecordProcessor.GameIndex = item - 1;
            if (TableRows.Children.Count != records.Count) InitializeAllTableData(records);
            else SetSelectRow();

            // The chart is redrawn only when both the per-second and per-minute lists have an
            // entry at GameIndex; otherwise only the highlight moves.
            if (FPSRecordProcessor.FPSRecordListsSec.Count > FPSRecordProcessor.GameIndex && FPSRecordProcessor.FPSRecordListsMin.Count > FPSRecordProcessor.GameIndex)
            {
                SetGraphFPS.FPSLatestTime = new DateTime();
                SetGraphFPS.CheckIfPrintFPSChart(FPSRecordProcessor.FPSRecordListsSec[FPSRecordProcessor.GameIndex], FPSRecordProcessor.FPSRecordListsMin[FPSRecordProcessor.GameIndex]);
            }
        }

        public Brush GetSelectGameImage(int index)
        {
            return new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CAM_V3;component/FPSImg/fps.png"))) { Stretch = Stretch.Uniform };
        }

        private void FillRow(UniformGrid row, FPSHistory record)
        {
            string name = record.GameName ?? "N/A";
            // Display names are cached per game name; a missing name becomes "N/A". A path such as
            // "bin\game.exe" shows as "game".
            if (!allGameFullName.ContainsKey(name)) allGameFullName[name] = Path.GetFileNameWithoutExtension(name);

            // Total hours are not limited to 24: 26 h 5 min 9 s shows as "26:05:09".
            TimeSpan duration = record.RecordEndTime - record.RecordStartTime;
            ((Label)row.Children[0]).Content = allGameFullName[name];
            ((Label)row.Children[1]).Content = record.RecordStartTime.ToString("yyyy/MM/dd HH:mm");
            ((Label)row.Children[2]).Content = ((int)duration.TotalHours).ToString() + duration.ToString(@"\:mm\:ss");
            ((Label)row.Children[3]).Content = Math.Round(record.AverageFPS, 1).ToString();
            ((Label)row.Children[4]).Content = Math.Round(record.MaxFPS, 1).ToString();
            ((Label)row.Children[5]).Content = Math.Round(record.MinFPS, 1).ToString();
        }

        private void SetSelectRow()
        {
            for (int i = 0; i < TableRows.Children.Count; i++)
            {
                ((UniformGrid)TableRows.Children[i]).Background = i == FPSRecordProcessor.GameIndex ? (Application.Current.Resources["TabButtonBackground"] as Brush ?? Brushes.Transparent) : Brushes.Transparent;
            }
        }
    }
}
