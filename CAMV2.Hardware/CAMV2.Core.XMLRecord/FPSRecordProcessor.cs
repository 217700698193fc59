/*
 * Keeps per-game FPS history in shared static state, persists it as JSON files under the
 * application's FPSRecord folder, and mirrors it to the cloud. Samples are kept two ways: a
 * per-second list and a per-minute list, one pair per tracked game session, with the newest entry
 * at index 0. InitialLoadAllFPSRecord rebuilds these lists from disk at start-up, using
 * LoadAllFPSRecord, CacheHistoryList and InitialList, and it expects GameFPSRecordList to be
 * filled beforehand. At run time, CheckIfNewGameStarted opens a session entry, UpdateGameFpsRecord
 * extends it, CalculateFPSMinList folds second samples into minute samples, and SaveFPSRecord and
 * UploadFpsRecord write files and push them out. Every method takes the same lock, and every
 * method reports failures to GlobalMessageQueue instead of throwing.
 */
using CAMV2.Data.Remoting;
using CAMV2.Hardware.Detect;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Timers;
using System.Windows;

namespace CAMV2.Core.XMLRecord
{
    /// <summary>
    /// Static-only holder: all state and operations are static, so every caller shares one set of
    /// FPS lists and history.
    /// </summary>
    public class FPSRecordProcessor
    {
        #region Variables
        public static string CurrentGame = "";
        public static DateTime CurrentGameMaxMinLatestTime;
        /// <summary>
        /// The FPS figures start at -1, the same value that placeholder entries use for a missing
        /// reading.
        /// </summary>
        public static double CurrentGameMaxFps = -1;
        public static double CurrentGameMinFps = -1;
        public static double CurrentGameAverageFps = -1;
        public static double CurrentGameFps = -1;
        /// <summary>
        /// Outer index is a game session, matching the order of GameFPSRecordList when
        /// InitialLoadAllFPSRecord builds these lists from empty. The inner lists are newest-first,
        /// and index 0 is the current session. The minute list is padded to 180 slots and the
        /// second list to 200 slots.
        /// </summary>
        public static List<List<FPSDataEntity>> FPSRecordListsMin = new List<List<FPSDataEntity>>();
        public static List<List<FPSDataEntity>> FPSRecordListsSec = new List<List<FPSDataEntity>>();
        public static int GameIndex = 0;
        /// <summary>
        /// Session summaries, newest first, capped at 8 entries by CheckIfNewGameStarted and saved
        /// to GameFpsHistory.json.
        /// </summary>
        public static List<FPSHistory> GameFPSRecordList = new List<FPSHistory>();
        /// <summary>
        /// Set after the first successful CalculateFPSMinList call; it is never cleared in this
        /// class.
        /// </summary>
        public static bool CreatMinListDone = false;
        public static bool IfLastStatusInGame = false;
        public static bool IfAlreadyInSmartLighting = false;
        /// <summary>
        /// Set only by LoadAllFPSRecord when the FPSRecord folder holds no files; nothing here
        /// resets it to false.
        /// </summary>
        public static bool IsNoFpsRecord = false;
        /// <summary>
        /// Maps game name to (record start time → instance ID). SaveFPSRecord trims each game to
        /// its 10 newest start times.
        /// </summary>
        public static Dictionary<string, Dictionary<DateTime, string>> LocalHistoryList = new Dictionary<string, Dictionary<DateTime, string>>();
        /// <summary>
        /// Refreshed only after a successful history upload in UploadFpsRecord.
        /// </summary>
        public static DateTime UploadTime = DateTime.Now;


        #endregion

        /// <summary>
        /// Shared by every method. C# lock is reentrant on one thread, so InitialLoadAllFPSRecord
        /// can call the other locked methods without deadlocking.
        /// </summary>
        private static object _lock = new object();

        public static FPSDataEntity Current { get; set; }

        public static DateTime? LastRecordTime { get; set; }


        /// <summary>
        /// Save FPS Record to Json File
        /// </summary>
        /// <param name="recordList"></param>
        public static void SaveFPSRecord(List<FPSDataEntity> recordList, string id, string type)
        {
            lock (_lock)
            {
                try
                {
                    #region Local
                    if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "FPSRecord"))
                        Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "FPSRecord");

                    // The file name is "FPSList-" + type + "-" + id with no extension.
                    // FileMode.Create overwrites an existing file, so saving the same type and id
                    // again replaces the earlier snapshot.
                    using (FileStream sw = new FileStream(AppDomain.CurrentDomain.BaseDirectory + "FPSRecord\\FPSList-" + type + "-" + id, FileMode.Create, FileAccess.ReadWrite))
                    {
                        var serializer = new DataContractJsonSerializer(typeof(List<FPSDataEntity>));
                        serializer.WriteObject(sw, recordList);
                    }

                    // The first element supplies the game name and start time. An empty list
                    // throws here after the file is already written, and the catch below only
                    // reports it.
                    if (LocalHistoryList.ContainsKey(recordList[0].GameName))
                    {
                        //  Filter history list of latest instanceID, do not duplicate adding
                        if (!LocalHistoryList[recordList[0].GameName].Values.Contains(id) && !LocalHistoryList[recordList[0].GameName].Keys.Contains(recordList[0].RecordTime))
                            LocalHistoryList[recordList[0].GameName].Add(recordList[0].RecordTime, id);
                    }
                    else
                    {
                        LocalHistoryList.Add(recordList[0].GameName, new Dictionary<DateTime, string>());
                        LocalHistoryList[recordList[0].GameName].Add(recordList[0].RecordTime, id);
                    }


                    //  FIFO store 10 records from the same game
                    if (LocalHistoryList[recordList[0].GameName].Count > 10)
                    {
                        // Sorting the keys and reversing them orders start times newest first, so
                        // every key past the tenth is one of the oldest entries for this game.
                        var list = LocalHistoryList[recordList[0].GameName].Keys.ToList();
                        list.Sort();
                        list.Reverse();
                        var i = 0;
                        foreach (var key in list)
                        {
                            i++;
                            // Example: with 11 entries, only the 11th (oldest) key is removed. Its
                            // instance ID then identifies both its Sec and Min files.
                            if (i > 10)
                            {
                                var instanceID = LocalHistoryList[recordList[0].GameName][key];

                                //  remove from azure and local
                                DirectoryInfo di = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + "FPSRecord");
                                FileInfo[] files = di.GetFiles().OrderBy(p => p.CreationTime).ToArray();

                                //  FIFO remove old files
                                for (int j = 0; j < files.Length; j++)
                                {
                                    // The substring match removes every file whose name contains
                                    // the instance ID, so both the Sec and the Min file for that
                                    // session are deleted.
                                    if (files[j].Name.Contains(instanceID))
                                        File.Delete(files[j].DirectoryName + "\\" + files[j].Name);
                                }

                                //  Delete past fps record 
                                AzureCloud.DeleteSpecificFpsRecord(instanceID);


                                // Removing from the dictionary inside the loop is allowed because
                                // the loop walks the separate key list built above.
                                LocalHistoryList[recordList[0].GameName].Remove(key);
                            }
                        }
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    // Errors are posted rather than rethrown, so callers never see a failed save.
                    GlobalMessageQueue.PostExceptionMessage("Fail on FPSRecordProcessor SaveFPSRecord().", ex);
                }
            }
        }

        /// <summary>
        /// Builds the in-memory Sec and Min lists from disk, one pair per GameFPSRecordList entry,
        /// in the same order. It does nothing if GameFPSRecordList is null or the folder is
        /// missing.
        /// </summary>
        public static void InitialLoadAllFPSRecord()
        {
            lock (_lock)
            {
                try
                {
                    #region Load local FPSRecord
                    if (GameFPSRecordList != null)
                    {
                        if (Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "FPSRecord"))
                        {
                            DirectoryInfo di = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + "FPSRecord");
                            FileInfo[] files = di.GetFiles().OrderBy(p => p.CreationTime).ToArray();

                            //  Delete file over 30 days
                            for (int i = 0; i < files.Length; i++)
                            {
                                // Age is measured from the file's UTC creation time. A file
                                // created 31 days ago is deleted before any loading happens.
                                var day = files[i].CreationTimeUtc;
                                if (DateTime.UtcNow.Subtract(day).TotalDays > 30)
                                {
                                    File.Delete(files[i].DirectoryName + "\\" + files[i].Name);
                                }
                            }

                            // Load Fps record
                            for (int i = 0; i < GameFPSRecordList.Count; i++)
                            {
                                // The empty lists must be appended first, because LoadAllFPSRecord
                                // writes into the last slot of the outer list. That slot equals
                                // index i only when both outer lists were empty before this loop.
                                FPSRecordListsSec.Add(new List<FPSDataEntity>());
                                FPSRecordListsMin.Add(new List<FPSDataEntity>());
                                LoadAllFPSRecord(ref FPSRecordListsSec, GameFPSRecordList[i].InstanceID, "Sec");
                                LoadAllFPSRecord(ref FPSRecordListsMin, GameFPSRecordList[i].InstanceID, "Min");


                                // Rescans the whole folder on every iteration. Entries already
                                // cached are skipped by their instance ID or start time, so
                                // repeated calls add only new sessions.
                                CacheHistoryList();


                                //  If History list has no Min record
                                if (FPSRecordListsMin.Count > 0 && FPSRecordListsMin[i].Count <= 0)
                                {
                                    // With no minute data for this session, a single placeholder
                                    // stamped at the session start seeds both lists, because
                                    // InitialList needs an existing last element to count back
                                    // from.
                                    FPSRecordListsSec[i].Add(new FPSDataEntity
                                    {
                                        GameName = "N/A",
                                        AverageFPS = -1,
                                        MaxFPS = -1,
                                        MinFPS = -1,
                                        RawFPS = -1,
                                        Resolution = "N/A",
                                        RecordTime = GameFPSRecordList[i].RecordStartTime
                                    });
                                    FPSRecordListsMin[i].Add(new FPSDataEntity
                                    {
                                        GameName = "N/A",
                                        AverageFPS = -1,
                                        MaxFPS = -1,
                                        MinFPS = -1,
                                        RawFPS = -1,
                                        Resolution = "N/A",
                                        RecordTime = GameFPSRecordList[i].RecordStartTime
                                    });
                                    // Pads the seeded lists back in time so charts get a
                                    // full-length, -1-filled series for this session.
                                    InitialList(i);
                                }
                            }


                            // Shows the newest per-second reading of the current session, if one
                            // was loaded.
                            if (FPSRecordListsSec.Count > 0 && FPSRecordListsSec[0].Count > 0)
                                CurrentGameFps = FPSRecordListsSec[0][0].RawFPS;
                        }

                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostExceptionMessage("Fail on FPSRecordProcessor InitialLoadAllFPSRecord().", ex);
                }
            }
        }

        /// <summary>
        /// Loads the file whose path contains "FPSList-{type}-{id}" into the last inner list of
        /// recordLists. If no file matches, or the file is empty, that slot is left as it was.
        /// </summary>
        public static void LoadAllFPSRecord(ref List<List<FPSDataEntity>> recordLists, string id, string type)
        {
            lock (_lock)
            {
                try
                {
                    #region Load local FPSRecord
                    if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "FPSRecord"))
                        Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "FPSRecord");

                    var files = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + "FPSRecord");

                    if (files != null && files.Length > 0)
                    {
                        for (int i = 0; i < files.Length; i++)
                        {
                            // This is a substring test, so any path containing the pattern counts.
                            // If several files match, the last one in the folder listing wins.
                            if (File.Exists(files[i]) && files[i].Contains("FPSList-" + type + "-" + id))
                            {
                                using (FileStream sr = new FileStream(files[i], FileMode.Open, FileAccess.Read))
                                {
                                    if (sr.Length > 0)
                                    {
                                        var serializer = new DataContractJsonSerializer(typeof(List<FPSDataEntity>));
                                        // Replaces the whole inner list instead of appending to
                                        // it.
                                        recordLists[recordLists.Count - 1] = ((List<FPSDataEntity>)serializer.ReadObject(sr)).ToList();
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Reached only when the folder exists but is empty. A folder whose files
                        // simply don't match leaves the flag alone.
                        IsNoFpsRecord = true;
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostExceptionMessage("Fail on FPSRecordProcessor LoadAllFPSRecord().", ex);
                }
            }
        }

        /// <summary>
        /// Fills LocalHistoryList from every file in the FPSRecord folder, keyed by the first entry
        /// of each file. Existing entries are kept, and sessions already cached are skipped.
        /// </summary>
        public static void CacheHistoryList()
        {
            lock (_lock)
            {
                try
                {
                    #region Local
                    if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "FPSRecord"))
                        Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "FPSRecord");

                    var files = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + "FPSRecord");

                    if (files != null && files.Length > 0)
                    {
                        for (int i = 0; i < files.Length; i++)
                        {
                            try
                            {
                                // The per-file try skips, without reporting, any file that cannot
                                // be opened or parsed, or that holds an empty list. The remaining
                                // files are still processed.
                                using (FileStream sr = new FileStream(files[i], FileMode.Open, FileAccess.Read))
                                {
                                    var serializer = new DataContractJsonSerializer(typeof(List<FPSDataEntity>));
                                    // Only element 0 is read for the game name, instance ID and
                                    // start time, so each file stands for one session.
                                    var tempFpslist = ((List<FPSDataEntity>)serializer.ReadObject(sr)).ToList();

                                    if (LocalHistoryList.ContainsKey(tempFpslist[0].GameName))
                                    {
                                        //  Filter history list of latest instanceID, do not duplicate adding
                                        if (LocalHistoryList[tempFpslist[0].GameName].Values.Contains(tempFpslist[0].InstanceID) || LocalHistoryList[tempFpslist[0].GameName].Keys.Contains(tempFpslist[0].RecordTime))
                                            continue;

                                        LocalHistoryList[tempFpslist[0].GameName].Add(tempFpslist[0].RecordTime, tempFpslist[0].InstanceID);
                                    }
                                    else
                                    {
                                        LocalHistoryList.Add(tempFpslist[0].GameName, new Dictionary<DateTime, string>());
                                        LocalHistoryList[tempFpslist[0].GameName].Add(tempFpslist[0].RecordTime, tempFpslist[0].InstanceID);
                                    }

                                }
                            }
                            catch (Exception)
                            {

                            }
                        }
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostExceptionMessage("Fail on FPSRecordProcessor CacheHistoryList().", ex);
                }
            }
        }

        /// <summary>
        /// Needs at least one element in both lists at this index, because each new entry is timed
        /// from the current last element. Example: a single Sec entry at 12:00:00 gains 199 entries
        /// at 3-second steps, ending at 11:50:03, for 200 in all. A single Min entry gains 179
        /// entries at 1-minute steps, for 180 in all.
        /// </summary>
        public static void InitialList(int index)
        {
            lock (_lock)
            {
                try
                {
                    for (int j = 0; j < 199; j++)
                    {
                        FPSRecordListsSec[index].Add(new FPSDataEntity
                        {
                            GameName = "N/A",
                            AverageFPS = -1,
                            MaxFPS = -1,
                            MinFPS = -1,
                            RawFPS = -1,
                            Resolution = "N/A",
                            RecordTime = (FPSRecordListsSec[index][FPSRecordListsSec[index].Count - 1].RecordTime) - new TimeSpan(0, 0, 3)
                        });
                    }

                    for (int j = 0; j < 179; j++)
                    {
                        FPSRecordListsMin[index].Add(new FPSDataEntity
                        {
                            GameName = "N/A",
                            AverageFPS = -1,
                            MaxFPS = -1,
                            MinFPS = -1,
                            RawFPS = -1,
                            Resolution = "N/A",
                            RecordTime = (FPSRecordListsMin[index][FPSRecordListsMin[index].Count - 1].RecordTime) - new TimeSpan(0, 1, 0)
                        });
                    }
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostExceptionMessage("Fail on FPSRecordProcessor InitialList().", ex);
                }
            }
        }

        /// <summary>
        /// Sets CurrentGame and CurrentGameMaxMinLatestTime from the first entry, then averages
        /// readings of that game from the same list. A null or empty list leaves all the
        /// current-game values unchanged.
        /// </summary>
        public static void CheckCurrentAverage(List<FPSDataEntity> recordLists)
        {
            lock (_lock)
            {
                try
                {

                    #region Check Max, Min, Average on FPSRecordListsMin
                    if (recordLists != null && recordLists.Count > 0 && recordLists.Count > 0)
                    {
                        CurrentGame = recordLists[0].GameName;
                        CurrentGameMaxMinLatestTime = recordLists[0].RecordTime.DeepClone();
                        CurrentGameAverageFps = 0;

                        var j = 0;
                        for (int h = 0; h < recordLists.Count; h++)
                        {
                            // Readings of 1 or below, including -1 placeholders, are skipped, as
                            // are other games and entries 10 or more minutes older than the first.
                            // Example: RawFPS values 60, 0.5 and 58 give (60+58)/2 = 59.0.
                            if (recordLists[h].RawFPS > 1 && CurrentGame == recordLists[h].GameName && (CurrentGameMaxMinLatestTime - recordLists[h].RecordTime).TotalMinutes < 10)
                            {
                                CurrentGameAverageFps += recordLists[h].RawFPS;
                                j++;
                            }
                        }

                        // Guards against division by zero when nothing qualified, giving 0
                        // instead.
                        CurrentGameAverageFps = j > 0 ? CurrentGameAverageFps / j : 0;
                        CurrentGameAverageFps = Math.Round(CurrentGameAverageFps, 1);
                    }
                    #endregion
                }

                catch (Exception ex)
                {
                    GlobalMessageQueue.PostExceptionMessage("Fail on FPSRecordProcessor CheckCurrentAverage().", ex);
                }
            }
        }

        /// <summary>
        /// Expects recordLists to be the newest-first per-second list with at least 20 entries. It
        /// turns the newest 20 seconds into one new minute entry at the head of
        /// FPSRecordListsMin[0].
        /// </summary>
        public static void CalculateFPSMinList(List<FPSDataEntity> recordLists)
        {
            lock (_lock)
            {
                try
                {
                    #region Calculate FPSRecordListsMin[0] Average Fps, remove last item from Sec and insert into Min
                    var temp = 0;

                    temp += 1;
                    // Inserting at the head and dropping the tail keeps the minute list at a fixed
                    // length.
                    FPSRecordListsMin[0].Insert(0, recordLists[0].DeepClone());
                    FPSRecordListsMin[0].RemoveAt(FPSRecordListsMin[0].Count - 1);

                    // Indexes 1 to 19 are added to the head's own RawFPS, skipping zero or
                    // negative readings. A shorter list throws here, after the insert, leaving the
                    // head unaveraged and CreatMinListDone unset.
                    for (int j = 1; j < 20; j++)
                    {
                        if (recordLists[j].RawFPS > 0)
                        {
                            FPSRecordListsMin[0][0].RawFPS = FPSRecordListsMin[0][0].RawFPS + recordLists[j].RawFPS;
                            temp += 1;
                        }
                    }

                    // The head's own reading is always in the count. Example: head 60 plus
                    // nineteen readings of 50 gives 1010/20 = 50.5; head 60 plus only 58 and 62
                    // valid gives 180/3 = 60.
                    FPSRecordListsMin[0][0].RawFPS = FPSRecordListsMin[0][0].RawFPS / temp;
                    CreatMinListDone = true;
                    #endregion
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostExceptionMessage("Fail on FPSRecordProcessor CalculateFPSMinList().", ex);
                }
            }
        }

        /// <summary>
        /// Decides whether a sample begins a new session entry at the head of GameFPSRecordList,
        /// and saves the list whenever an entry is added.
        /// </summary>
        public static void CheckIfNewGameStarted(FPSDataEntity data)
        {
            lock (_lock)
            {
                try
                {
                    if (GameFPSRecordList == null)
                    {
                        GameFPSRecordList = new List<FPSHistory>();
                    }
                    #region Update newest game fps record
                    if (GameFPSRecordList.Count < 1)
                    {
                        GameFPSRecordList.Add(new FPSHistory
                        {
                            AverageFPS = data.AverageFPS,
                            GameName = data.GameName,
                            MaxFPS = data.RawFPS,
                            MinFPS = data.RawFPS,
                            RecordStartTime = data.RecordTime.DeepClone(),
                            RecordEndTime = data.RecordTime.DeepClone(),
                            Resolution = data.Resolution.ToString(),
                            VSync = data.VSync,
                            MSAA = data.MSAA,
                            RawFPS = data.RawFPS,
                            InstanceID = data.InstanceID
                        });

                        XMLProcessHelper.SaveJsonRecord(GameFPSRecordList, "GameFpsHistory.json");
                    }
                    else
                    {
                        if (GameFPSRecordList[0].InstanceID != data.InstanceID)
                        {
                            // A new instance ID alone is not enough. The game must differ, or more
                            // than 10 seconds must have passed since the head's last sample.
                            // Example: the same game resumed 5 seconds later keeps the existing
                            // entry.
                            if (GameFPSRecordList[0].GameName != data.GameName || (data.RecordTime - GameFPSRecordList[0].RecordEndTime).TotalSeconds > 10)
                            {
                                GameFPSRecordList.Insert(0, new FPSHistory
                                {
                                    AverageFPS = data.AverageFPS,
                                    GameName = data.GameName,
                                    MaxFPS = data.RawFPS,
                                    MinFPS = data.RawFPS,
                                    RecordStartTime = data.RecordTime.DeepClone(),
                                    RecordEndTime = data.RecordTime.DeepClone(),
                                    Resolution = data.Resolution.ToString(),
                                    VSync = data.VSync,
                                    MSAA = data.MSAA,
                                    RawFPS = data.RawFPS,
                                    InstanceID = data.InstanceID
                                });

                                // Drops the oldest sessions so at most 8 remain before the file is
                                // written.
                                while (GameFPSRecordList.Count > 8)
                                    GameFPSRecordList.RemoveAt(GameFPSRecordList.Count - 1);

                                XMLProcessHelper.SaveJsonRecord(GameFPSRecordList, "GameFpsHistory.json");
                            }
                        }
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostExceptionMessage("Fail on FPSRecordProcessor CheckIfNewGameStarted().", ex);
                }
            }
        }

        /// <summary>
        /// Folds one sample into the head session: it extends the end time and widens the max/min
        /// range. It needs a non-empty list, and an empty one is reported through the catch. It
        /// doesn't save the file.
        /// </summary>
        public static void UpdateGameFpsRecord(FPSDataEntity data)
        {
            lock (_lock)
            {
                try
                {
                    GameFPSRecordList[0].RecordEndTime = data.RecordTime.DeepClone();
                    if (GameFPSRecordList[0].MaxFPS < data.RawFPS)
                        GameFPSRecordList[0].MaxFPS = data.RawFPS;
                    if (GameFPSRecordList[0].MinFPS > data.RawFPS)
                        GameFPSRecordList[0].MinFPS = data.RawFPS;
                    if (GameFPSRecordList[0].Resolution != data.Resolution)
                        GameFPSRecordList[0].Resolution = data.Resolution;
                    if (GameFPSRecordList[0].MSAA != data.MSAA)
                        GameFPSRecordList[0].MSAA = data.MSAA;
                    if (GameFPSRecordList[0].VSync != data.VSync)
                        GameFPSRecordList[0].VSync = data.VSync;
                    // The instance ID and average are always overwritten, so a session continued
                    // under a new instance ID takes on that ID.
                    GameFPSRecordList[0].InstanceID = data.InstanceID;
                    GameFPSRecordList[0].AverageFPS = data.AverageFPS;
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostExceptionMessage("Fail on FPSRecordProcessor UpdateGameFpsRecord().", ex);
                }
            }
        }

        /// <summary>
        /// A session counts as live when the newest per-second sample is at most 4 seconds old.
        /// Example: a sample at 12:00:00 checked at 12:00:05 gives 5 &gt; 4, so the result is
        /// false.
        /// </summary>
        public static bool IfNowInGame()
        {
            lock (_lock)
            {
                try
                {
                    #region If latest Sec record is recent, then in game
                    if (FPSRecordListsSec != null && FPSRecordListsSec.Count > 0)
                    {
                        //  Check if last record recorded time is over 4 seconds
                        if ((DateTime.Now - FPSRecordListsSec[0][0].RecordTime).TotalSeconds > 4)
                        {
                            return false;
                        }
                        return true;
                    }
                    #endregion
                    else
                    {
                        // With no per-second lists at all, the smart-lighting flag is cleared and
                        // the method falls through to return false.
                        IfAlreadyInSmartLighting = false;
                    }
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostExceptionMessage("Fail on FPSRecordProcessor IfNowInGame().", ex);
                }

                return false;
            }
        }

        /// <summary>
        /// Uploads the Sec and Min files of the session behind the newest file in FPSRecord, then
        /// the saved session history. Nothing is uploaded if the newest file isn't an FPSList file.
        /// </summary>
        public static void UploadFpsRecord()
        {
            lock (_lock)
            {
                try
                {
                    //Upload newest fps recrod

                    DirectoryInfo di = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + "FPSRecord");
                    if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "FPSRecord"))
                        return;

                    // Sorted newest first by creation time, so only files[0] is considered.
                    FileInfo[] files = di.GetFiles().OrderByDescending(p => p.CreationTime).ToArray();

                    if (files != null && files.Length > 0)
                    {
                        var uploadResult = false;
                        if (File.Exists(files[0].DirectoryName + "\\" + files[0].Name) && (files[0].DirectoryName + files[0].Name).Contains("FPSList"))
                        {
                            // "FPSList-Sec-" and "FPSList-Min-" are each 12 characters long, so
                            // skipping 12 characters leaves the bare ID, whichever kind of file is
                            // newest.
                            string Id = files[0].Name.Substring(files[0].Name.IndexOf("FPSList-")).Substring(12);
                            string fileNameSec = "FPSList-Sec-" + Id;
                            string fileNameMin = "FPSList-Min-" + Id;
                            uploadResult = true;

                            if (File.Exists(files[0].DirectoryName + "\\" + fileNameSec))
                            {
                                using (FileStream sr = new FileStream(files[0].DirectoryName + "\\" + fileNameSec, FileMode.Open, FileAccess.Read))
                                {
                                    var serializer = new DataContractJsonSerializer(typeof(List<FPSDataEntity>));
                                    var temp = (List<FPSDataEntity>)serializer.ReadObject(sr);
                                    AzureCloud.UploadFpsRecord(temp, fileNameSec);
                                }
                            }

                            if (File.Exists(files[0].DirectoryName + "\\" + fileNameMin))
                            {
                                using (FileStream sr = new FileStream(files[0].DirectoryName + "\\" + fileNameMin, FileMode.Open, FileAccess.Read))
                                {
                                    var serializer = new DataContractJsonSerializer(typeof(List<FPSDataEntity>));
                                    var temp = (List<FPSDataEntity>)serializer.ReadObject(sr);
                                    AzureCloud.UploadFpsRecord(temp, fileNameMin);
                                }
                            }
                        }

                        // Set as soon as an FPSList file was found, even if neither companion file
                        // existed or an upload did nothing.
                        if (uploadResult)
                        {
                            var files2 = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "GameFpsHistory.json");

                            if (files2.Length == 0) return;

                            if (File.Exists(files2[0]))
                            {
                                List<FPSHistory> List = new List<FPSHistory>();

                                // Reads the history through the shared helper, passing a second
                                // file name that is used alongside the history file.
                                XMLProcessHelper.LoadJsonRecord(ref List, "GameFpsHistory.json", "GameFpsHistory_damaged.json");

                                AzureCloud.UploadFpsRecord(List, "GameFpsHistory");
                                AzureCloud.DeleteFpsRecordAfter30Days();
                                // Updated only after the history upload and the 30-day cloud
                                // cleanup calls have returned.
                                UploadTime = DateTime.Now;
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostExceptionMessage("Fail on FPSRecordProcessor UploadFpsRecord().", ex);
                }
            }
        }
    }
}
