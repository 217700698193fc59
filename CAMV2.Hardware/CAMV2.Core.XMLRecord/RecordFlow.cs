/*
 * Keeps seven in-memory lists of timestamped process messages, one per log, and rewrites the whole
 * list to its own XML file after each entry is added. The lists start empty and are never read
 * from disk here, so each save holds only entries from the current run. Each list has a cap of 50,
 * 100 or 200 entries; once it is reached, further calls are ignored rather than dropping old
 * entries. A static flag per log can stop recording, and only the linking-server log starts
 * disabled. Save failures are posted to GlobalMessageQueue instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CAMV2.Hardware.Detect;

namespace CAMV2.Core.XMLRecord
{
    public class RecordFlow
    {
        public const string FlowRecordPath = @"FlowRecord.xml";
        public const string DetectAllPortsFlowRecordPath = @"FlowRecord-DetectAllPorts.xml";
        public const string DetectGridFlowRecordPath = @"FlowRecord-DetectGrid.xml";
        public const string DetectKrakenFlowRecordPath = @"FlowRecord-DetectKraken.xml";
        public const string DetectKrakenLedSettingPath = @"FlowRecord-KrakenLEDSettings.xml";
        public const string LinkingInternetServerRecordPath = @"FlowRecord-LinkingInternetServer.xml";
        public const string RecordServerStartReport = @"StartReportRecord.xml";

        /// <summary>
        /// Each list pairs with one path constant above: DetectChangingServerFlowRecord is saved to
        /// LinkingInternetServerRecordPath, and DetectServerStartReportFlowRecord is saved to
        /// RecordServerStartReport.
        /// </summary>
        private static List<FlowRecord> RunningFlowRecord = new List<FlowRecord>();
        private static List<FlowRecord> DetectAllPortsFlowRecord = new List<FlowRecord>();
        private static List<FlowRecord> DetectGridFlowRecord = new List<FlowRecord>();
        private static List<FlowRecord> DetectKrakenFlowRecord = new List<FlowRecord>();
        private static List<FlowRecord> DetectKrakenLedSettingRecord = new List<FlowRecord>();
        private static List<FlowRecord> DetectChangingServerFlowRecord = new List<FlowRecord>();
        private static List<FlowRecord> DetectServerStartReportFlowRecord = new List<FlowRecord>();

        private static bool IfRecordFlowLog = true;
        private static bool IfRecordAllPortsLog = true;
        private static bool IfRecordDetectGridLog = true;
        private static bool IfRecordDetectKrakenLog = true;
        private static bool IfRecordDetectKrakenLedSettingLog = true;
        /// <summary>
        /// This log stays silent until BeginSavingChangingServerLog is called.
        /// </summary>
        private static bool IfRecordLinkingInternetServer = false;
        private static bool IfRecordServerStartReport = true;

        /// <summary>
        /// Takes up to 200 entries; the 201st call and every later one add nothing and do not
        /// rewrite the file.
        /// </summary>
        public static void SaveFlowLog(string process)
        {
            try
            {
                if ((IfRecordFlowLog == true) &&
                    (RunningFlowRecord.Count < 200))
                {
                    // The time is local, 24-hour and second-resolution, so two calls within the
                    // same second get the same Time text.
                    RunningFlowRecord.Add(new FlowRecord()
                    {
                        Time = DateTime.Now.ToString("yyyy.MM.dd-HH:mm:ss"),
                        Process = process
                    });
                    // The full list is written on every call, so each save costs more as the list
                    // grows toward its cap.
                    XMLProcessHelper.SaveXMLRecord<FlowRecord>(RunningFlowRecord, FlowRecordPath);
                }
            }
            catch (Exception e)
            {
                // Every Save method reports with the same text, so the exception itself is the
                // only clue to which log failed.
                GlobalMessageQueue.PostExceptionMessage("save flow fail", e);
            }
        }

        public static void StopSavingFlowLog()
        {
            // No method here turns this flag back on, and the entries already collected stay in
            // memory.
            IfRecordFlowLog = false;
        }
        
        /// <summary>
        /// This log has the smallest cap: 50 entries.
        /// </summary>
        public static void SaveDetectingPortsLog(string process)
        {
            try
            {
                if ((IfRecordAllPortsLog == true) &&
                    (DetectAllPortsFlowRecord.Count < 50))
                {
                    DetectAllPortsFlowRecord.Add(new FlowRecord()
                    {
                        Time = DateTime.Now.ToString("yyyy.MM.dd-HH:mm:ss"),
                        Process = process
                    });
                    XMLProcessHelper.SaveXMLRecord<FlowRecord>(DetectAllPortsFlowRecord, DetectAllPortsFlowRecordPath);
                }
            }
            catch(Exception e)
            {
                GlobalMessageQueue.PostExceptionMessage("save flow fail", e);
            }
        }

        public static void StopSavingDetectingPortsLog()
        {
            IfRecordAllPortsLog = false;
        }

        /// <summary>
        /// Capped at 100 entries.
        /// </summary>
        public static void SaveDetectingGridLog(string process)
        {
            try
            {
                if ((IfRecordDetectGridLog == true) &&
                    (DetectGridFlowRecord.Count < 100))
                {
                    DetectGridFlowRecord.Add(new FlowRecord()
                    {
                        Time = DateTime.Now.ToString("yyyy.MM.dd-HH:mm:ss"),
                        Process = process
                    });
                    XMLProcessHelper.SaveXMLRecord<FlowRecord>(DetectGridFlowRecord, DetectGridFlowRecordPath);
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostExceptionMessage("save flow fail", e);
            }
        }

        public static void StopSavingDetectingGridLog()
        {
            IfRecordDetectGridLog = false;
        }

        /// <summary>
        /// Capped at 100 entries, like the grid log.
        /// </summary>
        public static void SaveDetectingKrakenLog(string process)
        {
            try
            {
                if ((IfRecordDetectKrakenLog == true) &&
                    (DetectKrakenFlowRecord.Count < 100))
                {
                    DetectKrakenFlowRecord.Add(new FlowRecord()
                    {
                        Time = DateTime.Now.ToString("yyyy.MM.dd-HH:mm:ss"),
                        Process = process
                    });
                    XMLProcessHelper.SaveXMLRecord<FlowRecord>(DetectKrakenFlowRecord, DetectKrakenFlowRecordPath);
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostExceptionMessage("save flow fail", e);
            }
        }

        /// <summary>
        /// Capped at 200 entries and controlled by its own flag, separate from the Kraken detection
        /// log.
        /// </summary>
        public static void SaveDetectingKrakenLedSetting(string process)
        {
            try
            {
                if ((IfRecordDetectKrakenLedSettingLog == true) &&
                    (DetectKrakenLedSettingRecord.Count < 200))
                {
                    DetectKrakenLedSettingRecord.Add(new FlowRecord()
                    {
                        Time = DateTime.Now.ToString("yyyy.MM.dd-HH:mm:ss"),
                        Process = process
                    });
                    XMLProcessHelper.SaveXMLRecord<FlowRecord>(DetectKrakenLedSettingRecord, DetectKrakenLedSettingPath);
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostExceptionMessage("save flow fail", e);
            }
        }

        public static void StopSavingDetectingKrakenLedSetting()
        {
            IfRecordDetectKrakenLedSettingLog = false;
        }

        public static void StopSavingDetectingKrakenLog()
        {
            IfRecordDetectKrakenLog = false;
        }

        /// <summary>
        /// Records nothing unless BeginSavingChangingServerLog has been called, because its flag
        /// starts false.
        /// </summary>
        public static void SaveLinkingInternetServerLog(string process)
        {
            try
            {
                if ((IfRecordLinkingInternetServer == true) &&
                    (DetectChangingServerFlowRecord.Count < 200))
                {
                    DetectChangingServerFlowRecord.Add(new FlowRecord()
                    {
                        Time = DateTime.Now.ToString("yyyy.MM.dd-HH:mm:ss"),
                        Process = process
                    });
                    XMLProcessHelper.SaveXMLRecord<FlowRecord>(DetectChangingServerFlowRecord, LinkingInternetServerRecordPath);
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostExceptionMessage("save flow fail", e);
            }
        }

        public static void StopSavingChangingServerLog()
        {
            IfRecordLinkingInternetServer = false;
        }

        /// <summary>
        /// Turning logging back on does not clear the list, so the 200-entry cap counts entries
        /// from every enabled period together.
        /// </summary>
        public static void BeginSavingChangingServerLog()
        {
            IfRecordLinkingInternetServer = true;
        }

        /// <summary>
        /// There is no Stop method for this log, so only the 50-entry cap ends its recording.
        /// </summary>
        public static void SaveServerStartReport(string process)
        {
            try
            {
                if ((IfRecordServerStartReport == true) &&
                    (DetectServerStartReportFlowRecord.Count < 50))
                {
                    DetectServerStartReportFlowRecord.Add(new FlowRecord()
                    {
                        Time = DateTime.Now.ToString("yyyy.MM.dd-HH:mm:ss"),
                        Process = process
                    });
                    XMLProcessHelper.SaveXMLRecord<FlowRecord>(DetectServerStartReportFlowRecord, RecordServerStartReport);
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostExceptionMessage("save flow fail", e);
            }
        }
    }


}
