/*
 * Collects per-account usage statistics in memory and periodically sends them to a cloud table
 * service. Timed actions, the 32 slots of AllSpendAction, gather minutes and entry counts through
 * RecordTimeAction, which closes the previous action's interval on each call. One-shot actions,
 * the 8 slots of AllSingleAction, gather only counts through RecordSingleAction. Both record
 * methods act only while an account is logged in, and both set a ten-minute upload deadline the
 * first time they run. Each upload method copies its list into a row object by list position,
 * serializes typed properties, sends them keyed by account and timestamp, then zeroes the counters
 * and moves the deadline ten minutes ahead.
 */
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect;
using static CAMV2.Hardware.Detect.AzureCloud;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace CAMV2.V2_Class
{
    /// <summary>
    /// One instance holds all counters, so the record and upload methods must be called on the same
    /// object for uploads to see recorded data. Nothing here locks, so callers on several threads
    /// must coordinate themselves.
    /// </summary>
    public class CAMTrackerHelper
    {

        /// <summary>
        /// Position in AllSpendAction of the action currently being timed, or -1 when none is.
        /// RecordTimeAction reads it to know which slot receives the elapsed minutes, then replaces
        /// it with the next action or resets it to -1.
        /// </summary>
        public int preActionIndex = -1;

        /// <summary>
        /// Set by RecordTimeAction each time it closes an interval and cleared by ResetTrackData
        /// after a completed upload. This class does not read it, so deciding when to call
        /// UploadTimeTrackDataToAzrueTable is left to the caller.
        /// </summary>
        public bool IsNeedUpload { get; set; }

        /// <summary>
        /// Set by RecordSingleAction on every counted click and cleared by ResetSingleTrackData
        /// after a completed single-action upload.
        /// </summary>
        public bool IsSingleActionNeedUpload { get; set; }


        /// <summary>
        /// Start of the interval now being timed. DateTime.MinValue means no interval is open, and
        /// RecordTimeAction then starts a new one instead of adding elapsed time.
        /// </summary>
        public DateTime ActionStartTime { get; set; }

        /// <summary>
        /// Stays at DateTime.MinValue until the first single action is recorded, then holds a time
        /// ten minutes ahead. After each completed upload it is pushed ten minutes past that
        /// upload. This class only sets it.
        /// </summary>
        public DateTime NextUploadSingleActionTime { get; set; }


        /// <summary>
        /// Follows the same pattern as NextUploadSingleActionTime, but for timed actions: it is set
        /// when the first interval opens and again after each completed upload.
        /// </summary>
        public DateTime NextUploadTime { get; set; }

        /// <summary>
        /// Counts one occurrence of a one-shot action. whichAction must be a valid position in
        /// AllSingleAction (0 to 7). Any other value makes the list indexer throw, and the catch
        /// below reports the error, so nothing is counted.
        /// </summary>
        public void RecordSingleAction(int whichAction)
        {
            try
            {
                // When no account is logged in, the call changes nothing at all, not even the
                // upload deadline.
                if (SetMultipleServer.IsAnyAccountLogin)
                {
                    // The deadline is set only when it is still unset, so later clicks do not keep
                    // pushing it back. After an upload, ResetSingleTrackData sets it instead.
                    if(NextUploadSingleActionTime == DateTime.MinValue)
                    {
                        NextUploadSingleActionTime = DateTime.Now.AddMinutes(10);
                    }
                    // SpendTimeTracker is reused here only for its ClickCounts field. Nothing in
                    // this class sets SpendTimeByMinutes for single actions.
                    AllSingleAction[whichAction].ClickCounts += 1;
                    IsSingleActionNeedUpload = true;
                }
            }catch(Exception ex)
            {

                // Errors are reported but never rethrown, so a caller cannot tell whether the
                // click was counted.
                ErrorXMLProcess.ExceptionForClient(ex);
            }
        }

        /// <summary>
        /// Marks that no interval is open. RecordTimeAction calls this when an action ends, and its
        /// next call then starts timing afresh instead of charging the gap to any action.
        /// </summary>
        public void InitialStartTime()
        {
            this.ActionStartTime = DateTime.MinValue;
        }
        /// <summary>
        /// Called at every transition between timed actions. With isActionStart true, whichAction
        /// becomes the action being timed. With it false, timing stops and whichAction is ignored.
        /// Example: start 9 at 10:00:00 opens an interval. Start 11 at 10:01:30 adds 1.5 minutes
        /// and one count to slot 9. End at 10:02:00 adds 0.5 minutes and one count to slot 11, then
        /// clears the state.
        /// </summary>
        public void RecordTimeAction(int whichAction, bool isActionStart)
        {
            try
            {
                if (SetMultipleServer.IsAnyAccountLogin)
                {
                    // Either condition means no interval is open, so the call only records the
                    // start time. Both preActionIndex and ActionStartTime are reset together at
                    // the bottom. When the call is an end with nothing open, the start set here is
                    // undone straight away by InitialStartTime below.
                    if(preActionIndex == -1 || ActionStartTime == DateTime.MinValue)
                    {
                        ActionStartTime = DateTime.Now;
                        // Only the first interval since startup, or since an upload reset the
                        // deadline, sets the upload time. If it is already set, it is left alone.
                        if (NextUploadTime == DateTime.MinValue) NextUploadTime = ActionStartTime.AddMinutes(10);
                    }
                    else
                    {
                        // Elapsed time is charged to the previous action, preActionIndex, not to
                        // whichAction. The action named in this call only starts being timed after
                        // this point.
                        TimeSpan diff = DateTime.Now - ActionStartTime;
                        // Minutes are rounded to three decimals, about 0.06 s. For example,
                        // 90.1234 s gives 1.502057 minutes, which rounds to 1.502.
                        double minites = Math.Round(diff.TotalMinutes, 3, MidpointRounding.AwayFromZero);
                        // A negative span can only arise if the local clock went backwards since
                        // ActionStartTime was taken. In that case the slot's accumulated minutes
                        // and counts are set to zero instead of being added to.
                        if(minites < 0)
                        {
                            AllSpendAction[preActionIndex].SpendTimeByMinutes = 0;
                            AllSpendAction[preActionIndex].ClickCounts = 0;
                        }
                        else
                        {
                            // The sum is rounded again because adding two three-decimal doubles
                            // can pick up binary fraction noise. Example: 0.1 + 0.2 gives
                            // 0.30000000000000004, which stores as 0.3.
                            double newMinites = AllSpendAction[preActionIndex].SpendTimeByMinutes + minites;
                            AllSpendAction[preActionIndex].SpendTimeByMinutes = Math.Round(newMinites, 3, MidpointRounding.AwayFromZero);
                            AllSpendAction[preActionIndex].ClickCounts += 1;
                        }
                        // The next interval starts at this call, so back-to-back start calls split
                        // time with no gap and no overlap.
                        ActionStartTime = DateTime.Now;
                        IsNeedUpload = true;
                    }

                    // This step runs in both branches above. After a start call preActionIndex
                    // always names the new action, and after an end call both markers are cleared.
                    if (isActionStart)
                    {
                        preActionIndex = whichAction;
                    }
                    else
                    {
                        // Clearing both markers together means the next call opens a fresh
                        // interval. If they were left set, the idle time up to the next action
                        // would be charged to the ended one.
                        InitialStartTime();
                        preActionIndex = -1;
                    }
                }
            }
            catch (Exception ex)
            {
                // If preActionIndex were out of range, the indexer would throw before the markers
                // are updated. The same bad slot would then be hit again on every later call until
                // an end call clears it.
                GlobalMessageQueue.PostExceptionMessage("tracker record action fail", ex, 3);
            }
        }

        /// <summary>
        /// Sends one row with every timed action's minutes and count, then zeroes them. If any step
        /// before ResetTrackData throws, the counters and deadline stay untouched, so the data
        /// remains for a later attempt. The same applies if the request call itself throws.
        /// </summary>
        public void UploadTimeTrackDataToAzrueTable()
        {
            try
            {
                // The row object is keyed by the logged-in account and the current time. Its
                // fields are filled by the loop below.
                CAMActionTrack allTrackData = new CAMActionTrack(LoginAccountAPI.Account, DateTime.Now);
                // The loop passes the list position, so slot i always lands in the field that the
                // switch in InsertToTableStructure assigns to case i.
                for (int i = 0; i < AllSpendAction.Count; i++)
                {
                    InsertToTableStructure(i, AllSpendAction[i], ref allTrackData);
                }
                // There are 64 properties: a double of minutes and an int count for each of the 32
                // timed actions, in list order. The first argument is the column name in the
                // table. It must match the field being read, whatever ActionName says in
                // AllSpendAction.
                List<AzureTableProperty> propertyList = new List<AzureTableProperty>();
                // Values are turned into text with ToString() and no culture argument, so they use
                // the current culture's number format.
                propertyList.Add(new AzureTableProperty("ChartCPU", "double", allTrackData.ChartCPU.ToString()));
                propertyList.Add(new AzureTableProperty("ChartCPUClick", "int", allTrackData.ChartCPUClick.ToString()));
                propertyList.Add(new AzureTableProperty("ChartGPU", "double", allTrackData.ChartGPU.ToString()));
                propertyList.Add(new AzureTableProperty("ChartGPUClick", "int", allTrackData.ChartGPUClick.ToString()));
                propertyList.Add(new AzureTableProperty("ChartMotherboard", "double", allTrackData.ChartMotherboard.ToString()));
                propertyList.Add(new AzureTableProperty("ChartMotherboardClick", "int", allTrackData.ChartMotherboardClick.ToString()));
                propertyList.Add(new AzureTableProperty("ChartRAM", "double", allTrackData.ChartRAM.ToString()));
                propertyList.Add(new AzureTableProperty("ChartRAMClick", "int", allTrackData.ChartRAMClick.ToString()));
                propertyList.Add(new AzureTableProperty("ChartHDD", "double", allTrackData.ChartHDD.ToString()));
                propertyList.Add(new AzureTableProperty("ChartHDDClick", "int", allTrackData.ChartHDDClick.ToString()));
                propertyList.Add(new AzureTableProperty("ChartNET", "double", allTrackData.ChartNET.ToString()));
                propertyList.Add(new AzureTableProperty("ChartNETClick", "int", allTrackData.ChartNETClick.ToString()));
                propertyList.Add(new AzureTableProperty("FullScreenMode", "double", allTrackData.FullScreenMode.ToString()));
                propertyList.Add(new AzureTableProperty("FullScreenModeClick", "int", allTrackData.FullScreenModeClick.ToString()));
                propertyList.Add(new AzureTableProperty("MiniCamMode", "double", allTrackData.MiniCamMode.ToString()));
                propertyList.Add(new AzureTableProperty("MiniCamModeClick", "int", allTrackData.MiniCamModeClick.ToString()));
                propertyList.Add(new AzureTableProperty("ExpandedPage", "double", allTrackData.ExpandedPage.ToString()));
                propertyList.Add(new AzureTableProperty("ExpandedPageClick", "int", allTrackData.ExpandedPageClick.ToString()));
                propertyList.Add(new AzureTableProperty("DashboardTab", "double", allTrackData.DashboardTab.ToString()));
                propertyList.Add(new AzureTableProperty("DashboardTabClick", "int", allTrackData.DashboardTabClick.ToString()));
                propertyList.Add(new AzureTableProperty("BuildTab", "double", allTrackData.BuildTab.ToString()));
                propertyList.Add(new AzureTableProperty("BuildTabClick", "int", allTrackData.BuildTabClick.ToString()));
                propertyList.Add(new AzureTableProperty("GameTab", "double", allTrackData.GameTab.ToString()));
                propertyList.Add(new AzureTableProperty("GameTabClick", "int", allTrackData.GameTabClick.ToString()));
                propertyList.Add(new AzureTableProperty("TuningTab", "double", allTrackData.TuningTab.ToString()));
                propertyList.Add(new AzureTableProperty("TuningTabClick", "int", allTrackData.TuningTabClick.ToString()));
                propertyList.Add(new AzureTableProperty("KrakenTab", "double", allTrackData.KrakenTab.ToString()));
                propertyList.Add(new AzureTableProperty("KrakenTabClick", "int", allTrackData.KrakenTabClick.ToString()));
                propertyList.Add(new AzureTableProperty("GridTab", "double", allTrackData.GridTab.ToString()));
                propertyList.Add(new AzureTableProperty("GridTabClick", "int", allTrackData.GridTabClick.ToString()));
                propertyList.Add(new AzureTableProperty("HueTab", "double", allTrackData.HueTab.ToString()));
                propertyList.Add(new AzureTableProperty("HueTabClick", "int", allTrackData.HueTabClick.ToString()));
                propertyList.Add(new AzureTableProperty("AboutCAM", "double", allTrackData.AboutCAM.ToString()));
                propertyList.Add(new AzureTableProperty("AboutCAMClick", "int", allTrackData.AboutCAMClick.ToString()));
                propertyList.Add(new AzureTableProperty("ManagePc", "double", allTrackData.ManagePc.ToString()));
                propertyList.Add(new AzureTableProperty("ManagePcClick", "int", allTrackData.ManagePcClick.ToString()));
                propertyList.Add(new AzureTableProperty("Notification", "double", allTrackData.Notification.ToString()));
                propertyList.Add(new AzureTableProperty("NotificationClick", "int", allTrackData.NotificationClick.ToString()));
                propertyList.Add(new AzureTableProperty("SettingPage", "double", allTrackData.SettingPage.ToString()));
                propertyList.Add(new AzureTableProperty("SettingPageClick", "int", allTrackData.SettingPageClick.ToString()));
                propertyList.Add(new AzureTableProperty("CoolingTab", "double", allTrackData.CoolingTab.ToString()));
                propertyList.Add(new AzureTableProperty("CoolingTabClick", "int", allTrackData.CoolingTabClick.ToString()));
                propertyList.Add(new AzureTableProperty("LightingTab", "double", allTrackData.LightingTab.ToString()));
                propertyList.Add(new AzureTableProperty("LightingTabClick", "int", allTrackData.LightingTabClick.ToString()));
                propertyList.Add(new AzureTableProperty("OverClockingTab", "double", allTrackData.OverClockingTab.ToString()));
                propertyList.Add(new AzureTableProperty("OverClockingTabClick", "int", allTrackData.OverClockingTabClick.ToString()));
                propertyList.Add(new AzureTableProperty("KarkenCoolingEdit", "double", allTrackData.KarkenCoolingEdit.ToString()));
                propertyList.Add(new AzureTableProperty("KarkenCoolingEditClick", "int", allTrackData.KarkenCoolingEditClick.ToString()));
                propertyList.Add(new AzureTableProperty("KarkenXCoolingEdit", "double", allTrackData.KarkenXCoolingEdit.ToString()));
                propertyList.Add(new AzureTableProperty("KarkenXCoolingEditClick", "int", allTrackData.KarkenXCoolingEditClick.ToString()));
                propertyList.Add(new AzureTableProperty("GridV1CoolingEdit", "double", allTrackData.GridV1CoolingEdit.ToString()));
                propertyList.Add(new AzureTableProperty("GridV1CoolingEditClick", "int", allTrackData.GridV1CoolingEditClick.ToString()));
                propertyList.Add(new AzureTableProperty("GridV2CoolingEdit", "double", allTrackData.GridV2CoolingEdit.ToString()));
                propertyList.Add(new AzureTableProperty("GridV2CoolingEditClick", "int", allTrackData.GridV2CoolingEditClick.ToString()));
                propertyList.Add(new AzureTableProperty("KarkenLightingEdit", "double", allTrackData.KarkenLightingEdit.ToString()));
                propertyList.Add(new AzureTableProperty("KarkenLightingEditClick", "int", allTrackData.KarkenLightingEditClick.ToString()));
                propertyList.Add(new AzureTableProperty("KarkenXLightingEdit", "double", allTrackData.KarkenXLightingEdit.ToString()));
                propertyList.Add(new AzureTableProperty("KarkenXLightingEditClick", "int", allTrackData.KarkenXLightingEditClick.ToString()));
                propertyList.Add(new AzureTableProperty("HuePlusLightingEdit", "double", allTrackData.HuePlusLightingEdit.ToString()));
                propertyList.Add(new AzureTableProperty("HuePlusLightingEditClick", "int", allTrackData.HuePlusLightingEditClick.ToString()));
                propertyList.Add(new AzureTableProperty("LumiH7LightingEdit", "double", allTrackData.LumiH7LightingEdit.ToString()));
                propertyList.Add(new AzureTableProperty("LumiH7LightingEditClick", "int", allTrackData.LumiH7LightingEditClick.ToString()));
                propertyList.Add(new AzureTableProperty("SyncLightingEdit", "double", allTrackData.SyncLightingEdit.ToString()));
                propertyList.Add(new AzureTableProperty("SyncLightingEditClick", "int", allTrackData.SyncLightingEditClick.ToString()));
                // AzureStorage_BuildProperties turns the typed name/value list into the single
                // string that the request body carries under "properties".
                string returnProperties = AzureCloud.AzureStorage_BuildProperties(propertyList);
                // The partition key is the account, and the row key is the local time to the
                // second. Each upload therefore becomes a separate row per account unless two
                // uploads share the same second. The key names in this dictionary are sent exactly
                // as written.
                Dictionary<string, string> body = new Dictionary<string, string>()
                {
                    { "storage", "CAM_TRACKER_USER" },
                    { "table", "SpendTimeTrack" },
                    { "partitiokey", LoginAccountAPI.Account },
                    { "rowkey", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
                    { "properties", returnProperties },
                    { "action", "replace" }
                };
                // The request goes to a fixed endpoint with a freshly fetched token. The reset on
                // the next line runs only if this call returns without throwing.
                string r = AzureCloud.AzureStorage_API(body, "https://storage-api.example/v1/table/insert", AzureCloud.getToken());
                // Zeroing happens after the send, so activity recorded on another thread between
                // the snapshot and this line would be lost. Single-threaded use avoids that.
                ResetTrackData();

            }
            catch(Exception ex)
            {
                // Errors are logged to the client error record, and the stack trace is also queued
                // as an error message. The exception is not rethrown.
                ErrorXMLProcess.ExceptionForClient(ex);
                GlobalMessageQueue.PostMessage($"{ex.StackTrace}", MessageType.Error, -1);
            }
        }
        /// <summary>
        /// Same flow as UploadTimeTrackDataToAzrueTable, but for the eight one-shot counters,
        /// written as int properties into a separate table.
        /// </summary>
        public void UploadSingleDataToAzrueTable()
        {
            try
            {
                // The row object starts keyed by account and current time.
                // InsertSingleToTableStructure fills only its count fields.
                CAMSingleActionTrack allTrackData = new CAMSingleActionTrack(LoginAccountAPI.Account, DateTime.Now);
                for (int i = 0; i < AllSingleAction.Count; i++)
                {
                    InsertSingleToTableStructure(i, AllSingleAction[i], ref allTrackData);
                }
                // The eight property names are listed in the same order as AllSingleAction
                // positions 0 to 7.
                List<AzureTableProperty> propertyList = new List<AzureTableProperty>();
                propertyList.Add(new AzureTableProperty("ScreenShotLocalCount", "int", allTrackData.ScreenShotLocalCount.ToString()));
                propertyList.Add(new AzureTableProperty("ScreenShotCloudCount", "int", allTrackData.ScreenShotCloudCount.ToString()));
                propertyList.Add(new AzureTableProperty("PcpartPickerCount", "int", allTrackData.PcpartPickerCount.ToString()));
                propertyList.Add(new AzureTableProperty("CommunityCpuCount", "int", allTrackData.CommunityCpuCount.ToString()));
                propertyList.Add(new AzureTableProperty("CommunityGpuCount", "int", allTrackData.CommunityGpuCount.ToString()));
                propertyList.Add(new AzureTableProperty("GameSessionCount", "int", allTrackData.GameSessionCount.ToString()));
                propertyList.Add(new AzureTableProperty("SunMoonCount", "int", allTrackData.SunMoonCount.ToString()));
                propertyList.Add(new AzureTableProperty("TunningSaveCount", "int", allTrackData.TunningSaveCount.ToString()));
                // The properties are serialized the same way as in the timed upload.
                string returnProperties = AzureCloud.AzureStorage_BuildProperties(propertyList);
                // The storage and action values match the timed upload, but the table differs, so
                // the two kinds of data never share a row.
                Dictionary<string, string> body = new Dictionary<string, string>()
                {
                    { "storage", "CAM_TRACKER_USER" },
                    { "table", "SingleActionTrack" },
                    { "partitiokey", LoginAccountAPI.Account },
                    { "rowkey", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
                    { "properties", returnProperties },
                    { "action", "replace" }
                };
                // The request is sent to the same endpoint with a new token. Only a call that
                // returns leads to the reset below.
                string r = AzureCloud.AzureStorage_API(body, "https://storage-api.example/v1/table/insert", AzureCloud.getToken());
                // This clears all eight counts, the flag and the deadline, in that order.
                ResetSingleTrackData();

            }
            catch (Exception ex)
            {
                ErrorXMLProcess.ExceptionForClient(ex);
                GlobalMessageQueue.PostMessage($"{ex.StackTrace}", MessageType.Error, -1);
            }
        }
        /// <summary>
        /// Runs only after a single-action upload has returned. It zeroes every count, then
        /// restarts the ten-minute window from now.
        /// </summary>
        private void ResetSingleTrackData()
        {
            try
            {
                for (int i = 0; i < AllSingleAction.Count; i++)
                {
                    AllSingleAction[i].ClickCounts = 0;
                }
                // The deadline is counted from the end of the upload, not from the old deadline,
                // so a slow upload shifts every later window.
                NextUploadSingleActionTime = DateTime.Now.AddMinutes(10);
                IsSingleActionNeedUpload = false;
            }
            catch(Exception ex)
            {
                ErrorXMLProcess.ExceptionForClient(ex);
                GlobalMessageQueue.PostMessage($"{ex.StackTrace}", MessageType.Error, -1);
            }
        }
        /// <summary>
        /// Runs only after a timed-action upload has returned. It zeroes minutes and counts for all
        /// 32 slots, then restarts the upload window. An interval that is still open keeps its
        /// ActionStartTime, so its time is charged to the new period.
        /// </summary>
        private void ResetTrackData()
        {
            try
            {
                for (int i = 0; i < AllSpendAction.Count; i++)
                {
                    AllSpendAction[i].SpendTimeByMinutes = 0;
                    AllSpendAction[i].ClickCounts = 0;
                }
                // The deadline is counted from now, so the next row covers roughly the next ten
                // minutes.
                NextUploadTime = DateTime.Now.AddMinutes(10);
                IsNeedUpload = false;
            }catch(Exception ex)
            {
                ErrorXMLProcess.ExceptionForClient(ex);
                GlobalMessageQueue.PostMessage($"{ex.StackTrace}", MessageType.Error, -1);
            }
        }
        /// <summary>
        /// Copies one slot into the matching pair of fields on the row object. The object is passed
        /// by ref, so the assignments reach the caller's variable whether CAMActionTrack is a class
        /// or a struct.
        /// </summary>
        private void InsertToTableStructure(int index, SpendTimeTracker actionRecord, ref CAMActionTrack allTrackData)
        {
            try
            {
                // The case number is the list position and must equal the index of the same action
                // in AllSpendAction. Reordering or inserting in either place without the other
                // would send values under the wrong column names.
                switch (index)
                {
                    // Cases 0 to 31 cover every slot. Any index outside that range matches no case
                    // and leaves the row fields at whatever the constructor set.
                    case 0:
                        allTrackData.ChartCPU = actionRecord.SpendTimeByMinutes;
                        allTrackData.ChartCPUClick = actionRecord.ClickCounts;
                        break;
                    case 1:
                        allTrackData.ChartGPU = actionRecord.SpendTimeByMinutes;
                        allTrackData.ChartGPUClick = actionRecord.ClickCounts;
                        break;
                    case 2:
                        allTrackData.ChartMotherboard = actionRecord.SpendTimeByMinutes;
                        allTrackData.ChartMotherboardClick = actionRecord.ClickCounts;
                        break;
                    case 3:
                        allTrackData.ChartRAM = actionRecord.SpendTimeByMinutes;
                        allTrackData.ChartRAMClick = actionRecord.ClickCounts;
                        break;
                    case 4:
                        allTrackData.ChartHDD = actionRecord.SpendTimeByMinutes;
                        allTrackData.ChartHDDClick = actionRecord.ClickCounts;
                        break;
                    case 5:
                        allTrackData.ChartNET = actionRecord.SpendTimeByMinutes;
                        allTrackData.ChartNETClick = actionRecord.ClickCounts;
                        break;
                    case 6:
                        allTrackData.FullScreenMode = actionRecord.SpendTimeByMinutes;
                        allTrackData.FullScreenModeClick = actionRecord.ClickCounts;
                        break;
                    case 7:
                        allTrackData.MiniCamMode = actionRecord.SpendTimeByMinutes;
                        allTrackData.MiniCamModeClick = actionRecord.ClickCounts;
                        break;
                    case 8:
                        allTrackData.ExpandedPage = actionRecord.SpendTimeByMinutes;
                        allTrackData.ExpandedPageClick = actionRecord.ClickCounts;
                        break;
                    case 9:
                        allTrackData.DashboardTab = actionRecord.SpendTimeByMinutes;
                        allTrackData.DashboardTabClick = actionRecord.ClickCounts;
                        break;
                    case 10:
                        allTrackData.BuildTab = actionRecord.SpendTimeByMinutes;
                        allTrackData.BuildTabClick = actionRecord.ClickCounts;
                        break;
                    case 11:
                        allTrackData.GameTab = actionRecord.SpendTimeByMinutes;
                        allTrackData.GameTabClick = actionRecord.ClickCounts;
                        break;
                    case 12:
                        allTrackData.TuningTab = actionRecord.SpendTimeByMinutes;
                        allTrackData.TuningTabClick = actionRecord.ClickCounts;
                        break;
                    case 13:
                        allTrackData.KrakenTab = actionRecord.SpendTimeByMinutes;
                        allTrackData.KrakenTabClick = actionRecord.ClickCounts;
                        break;
                    case 14:
                        allTrackData.GridTab = actionRecord.SpendTimeByMinutes;
                        allTrackData.GridTabClick = actionRecord.ClickCounts;
                        break;
                    case 15:
                        allTrackData.HueTab = actionRecord.SpendTimeByMinutes;
                        allTrackData.HueTabClick = actionRecord.ClickCounts;
                        break;
                    case 16:
                        allTrackData.AboutCAM = actionRecord.SpendTimeByMinutes;
                        allTrackData.AboutCAMClick = actionRecord.ClickCounts;
                        break;
                    case 17:
                        allTrackData.ManagePc = actionRecord.SpendTimeByMinutes;
                        allTrackData.ManagePcClick = actionRecord.ClickCounts;
                        break;
                    case 18:
                        allTrackData.Notification = actionRecord.SpendTimeByMinutes;
                        allTrackData.NotificationClick = actionRecord.ClickCounts;
                        break;
                    case 19:
                        allTrackData.SettingPage = actionRecord.SpendTimeByMinutes;
                        allTrackData.SettingPageClick = actionRecord.ClickCounts;
                        break;
                    case 20:
                        allTrackData.CoolingTab = actionRecord.SpendTimeByMinutes;
                        allTrackData.CoolingTabClick = actionRecord.ClickCounts;
                        break;
                    case 21:
                        allTrackData.LightingTab = actionRecord.SpendTimeByMinutes;
                        allTrackData.LightingTabClick = actionRecord.ClickCounts;
                        break;
                    case 22:
                        allTrackData.OverClockingTab = actionRecord.SpendTimeByMinutes;
                        allTrackData.OverClockingTabClick = actionRecord.ClickCounts;
                        break;
                    case 23:
                        allTrackData.KarkenCoolingEdit = actionRecord.SpendTimeByMinutes;
                        allTrackData.KarkenCoolingEditClick = actionRecord.ClickCounts;
                        break;
                    case 24:
                        allTrackData.KarkenXCoolingEdit = actionRecord.SpendTimeByMinutes;
                        allTrackData.KarkenXCoolingEditClick = actionRecord.ClickCounts;
                        break;
                    case 25:
                        allTrackData.GridV1CoolingEdit = actionRecord.SpendTimeByMinutes;
                        allTrackData.GridV1CoolingEditClick = actionRecord.ClickCounts;
                        break;
                    case 26:
                        allTrackData.GridV2CoolingEdit = actionRecord.SpendTimeByMinutes;
                        allTrackData.GridV2CoolingEditClick = actionRecord.ClickCounts;
                        break;
                    case 27:
                        allTrackData.KarkenLightingEdit = actionRecord.SpendTimeByMinutes;
                        allTrackData.KarkenLightingEditClick = actionRecord.ClickCounts;
                        break;
                    case 28:
                        allTrackData.KarkenXLightingEdit = actionRecord.SpendTimeByMinutes;
                        allTrackData.KarkenXLightingEditClick = actionRecord.ClickCounts;
                        break;
                    case 29:
                        allTrackData.HuePlusLightingEdit = actionRecord.SpendTimeByMinutes;
                        allTrackData.HuePlusLightingEditClick = actionRecord.ClickCounts;
                        break;
                    case 30:
                        allTrackData.LumiH7LightingEdit = actionRecord.SpendTimeByMinutes;
                        allTrackData.LumiH7LightingEditClick = actionRecord.ClickCounts;
                        break;
                    case 31:
                        allTrackData.SyncLightingEdit = actionRecord.SpendTimeByMinutes;
                        allTrackData.SyncLightingEditClick = actionRecord.ClickCounts;
                        break;
                }
            }catch(Exception ex)
            {
                ErrorXMLProcess.ExceptionForClient(ex);
                GlobalMessageQueue.PostMessage($"{ex.StackTrace}", MessageType.Error, -1);
            }
        }
        /// <summary>
        /// Single-action version of the mapping above. It copies only ClickCounts, and the row is
        /// passed by ref for the same reason.
        /// </summary>
        private void InsertSingleToTableStructure(int index, SpendTimeTracker actionRecord, ref CAMSingleActionTrack allTrackData)
        {
            try
            {
                // Case numbers follow AllSingleAction positions 0 to 7. An index with no case is
                // skipped silently.
                switch (index)
                {
                    case 0:
                        allTrackData.ScreenShotLocalCount = actionRecord.ClickCounts;
                        break;
                    case 1:
                        allTrackData.ScreenShotCloudCount = actionRecord.ClickCounts;
                        break;
                    case 2:
                        allTrackData.PcpartPickerCount = actionRecord.ClickCounts;
                        break;
                    case 3:
                        allTrackData.CommunityCpuCount = actionRecord.ClickCounts;
                        break;
                    case 4:
                        allTrackData.CommunityGpuCount = actionRecord.ClickCounts;
                        break;
                    case 5:
                        allTrackData.GameSessionCount = actionRecord.ClickCounts;
                        break;
                    case 6:
                        allTrackData.SunMoonCount = actionRecord.ClickCounts;
                        break;
                    case 7:
                        allTrackData.TunningSaveCount = actionRecord.ClickCounts;
                        break;

                }
            }
            catch (Exception ex)
            {
                ErrorXMLProcess.ExceptionForClient(ex);
                GlobalMessageQueue.PostMessage($"{ex.StackTrace}", MessageType.Error, -1);
            }
        }
        /// <summary>
        /// This holds the 32 timed-action slots. A slot's position is its identity: it is what
        /// callers pass as whichAction and what the upload switch maps to columns. readonly fixes
        /// the list reference only; entries and their fields are changed in place. ActionName is
        /// never read in this class, so its spelling does not affect the uploaded column names.
        /// </summary>
        public readonly List<SpendTimeTracker> AllSpendAction = new List<SpendTimeTracker>()
        {
            new SpendTimeTracker{ActionName = "ChartCPU"},          //0
            new SpendTimeTracker{ActionName = "ChartGPU"},          //1
            new SpendTimeTracker{ActionName = "ChartMotherboard"},  //2
            new SpendTimeTracker{ActionName = "ChartRAM"},          //3
            new SpendTimeTracker{ActionName = "ChartHDD"},          //4
            new SpendTimeTracker{ActionName = "ChartNET"},          //5
            new SpendTimeTracker{ActionName = "FullScreenMode"},          //6
            new SpendTimeTracker{ActionName = "MiniCamMode"},          //7
            new SpendTimeTracker{ActionName = "ExpandedPage"},          //8
            new SpendTimeTracker{ActionName = "DashboardTab"},          //9
            new SpendTimeTracker{ActionName = "BuildTab"},          //10
            new SpendTimeTracker{ActionName = "GameTab"},          //11
            new SpendTimeTracker{ActionName = "TuningTab"},          //12
            new SpendTimeTracker{ActionName = "KrakenTab"},          //13
            new SpendTimeTracker{ActionName = "GridTab"},          //14
            new SpendTimeTracker{ActionName = "HueTab"},          //15
            new SpendTimeTracker{ActionName = "AbountCAM"},          //16
            new SpendTimeTracker{ActionName = "ManagePc"},          //17
            new SpendTimeTracker{ActionName = "Notification"},          //18
            new SpendTimeTracker{ActionName = "SettingsPage"},          //19
            new SpendTimeTracker{ActionName = "CoolingTab"},          //20
            new SpendTimeTracker{ActionName = "LightingTab"},          //21
            new SpendTimeTracker{ActionName = "OverClockingTab"},          //22
            new SpendTimeTracker{ActionName = "KarkenCoolingEdit"},          //23
            new SpendTimeTracker{ActionName = "KarkenXCoolingEdit"},          //24
            new SpendTimeTracker{ActionName = "GridV1CoolingEdit"},          //25
            new SpendTimeTracker{ActionName = "GridV2CoolingEdit"},          //26
            new SpendTimeTracker{ActionName = "KarkenLightingEdit"},          //27
            new SpendTimeTracker{ActionName = "KarkenXLightingEdit"},          //28
            new SpendTimeTracker{ActionName = "HuePlusLightingEdit"},          //29
            new SpendTimeTracker{ActionName = "LumiH7LightingEdit"},          //30
            new SpendTimeTracker{ActionName = "SyncLightingEdit"},          //31
        };
        /// <summary>
        /// This holds the eight one-shot slots, indexed the same way as AllSpendAction. Callers
        /// pass a position here to RecordSingleAction, and InsertSingleToTableStructure maps each
        /// position to its count property.
        /// </summary>
        public readonly List<SpendTimeTracker> AllSingleAction = new List<SpendTimeTracker>()
        {
            new SpendTimeTracker{ActionName = "ScreenShotLocal"},          //0
            new SpendTimeTracker{ActionName = "ScreenShotCloud"},          //1
            new SpendTimeTracker{ActionName = "PcpartPicker"},  //2
            new SpendTimeTracker{ActionName = "CommunityCpu"},          //3
            new SpendTimeTracker{ActionName = "CommunityGpu"},          //4
            new SpendTimeTracker{ActionName = "GameSession"},          //5
            new SpendTimeTracker{ActionName = "SunMoon"},          //6
            new SpendTimeTracker{ActionName = "TunningSave"}          //7
        };
    }
}
