/*
 * Acts as the remoting endpoint that other processes call to read hardware data, the account and
 * overlay settings, and to push FPS samples and render messages. ReceiveFPSData queues FPS
 * samples, and a lazily started background task drains them into FPSRecordProcessor. That task
 * keeps a per-game sliding list of samples spaced at least three seconds apart, and saves and
 * uploads records when the game instance changes or a minute has passed.
 */
using CAMV2.Core.XMLRecord;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CAMV2.Hardware.Detect;
using CAMV2.Data.Remoting;
using CAMV2.Data.HardwareStructure;

namespace CAMV2.Core
{
    public class CAMRemoteObject : MarshalByRefObject, ICAMRemoteObject
    {
        private static OverlaySetting _overlaySettings = new OverlaySetting();
        public static OverlaySetting OverlaySettings { get => _overlaySettings; set => _overlaySettings = value; }
        public static object _lock = new object();

        /// <summary>
        /// These are static and shared by all instances. _fpsInterval is the gap in seconds between
        /// the incoming sample and the newest kept one; _fpsInstanceID is the game instance last
        /// recorded.
        /// </summary>
        private static double _fpsInterval = 0;
        private static string _fpsInstanceID = "";
        /// <summary>
        /// Starts at DateTime.MinValue, so the first 60-second check against it passes.
        /// </summary>
        private DateTime _fpsUploadInterval = new DateTime();
        
        private Queue<FPSDataEntity> _messageQueue = new Queue<FPSDataEntity>();
        private Task _processThread = null;

        public MyComputer GetData()
        {
            return EntryPoint._computer._aComputer;
        }

        public string GetAccount()
        {
            return LoginAccountAPI.IfAnyAccountLogin ? LoginAccountAPI.Account : "guest";
        }

        public OverlaySetting GetOverlaySetting()
        {
            return OverlaySettings;
        }

        public void ReceiveFPSData(FPSDataEntity inputData)
        {
            // The enqueue and the null check on _processThread share the lock, so concurrent calls
            // start one consumer task and later calls only enqueue.
            lock (_lock)
            {
                _messageQueue.Enqueue(inputData);
                if (_processThread == null)
                {
                    _processThread = Task.Run(async () => 
                    {
                        try
                        {
                            while (true)
                            {
                                if (_messageQueue.Count > 0)
                                {
                                    FPSDataEntity data;
                                    lock (_lock)
                                    {
                                        // Dequeue runs under the lock so it cannot interleave with
                                        // an Enqueue from ReceiveFPSData.
                                        data = _messageQueue.Dequeue();
                                    }
                                    // Current is updated for every sample, but history is kept
                                    // only while the overlay is enabled and an account is logged
                                    // in.
                                    FPSRecordProcessor.Current = data;
                                    if (OverlaySettings.Enabled && LoginAccountAPI.IfAnyAccountLogin)
                                    {
                                        FPSRecordProcessor.CurrentGameFps = data.RawFPS;
                                        // A fresh pair of second and minute lists is pushed to the
                                        // front when none exists or the sample's instance differs
                                        // from the last recorded one.
                                        if (FPSRecordProcessor.FPSRecordListsSec.Count < 1 || _fpsInstanceID != data.InstanceID)
                                        {
                                            FPSRecordProcessor.FPSRecordListsSec.Insert(0, new List<FPSDataEntity>());
                                            FPSRecordProcessor.FPSRecordListsMin.Insert(0, new List<FPSDataEntity>());
                                        }
                                        FPSRecordProcessor.CheckIfNewGameStarted(data);
                                        FPSRecordProcessor.UpdateGameFpsRecord(data);
                                        if (FPSRecordProcessor.FPSRecordListsSec[0].Count > 0)
                                        {
                                            // The newest kept sample sits at index 0, so this is
                                            // the time since it. If that sample was kept at
                                            // 10:00:00, one at 10:00:02 gives 2 and is not added,
                                            // while one at 10:00:03 gives 3 and is.
                                            _fpsInterval = (data.RecordTime - FPSRecordProcessor.FPSRecordListsSec[0][0].RecordTime).TotalSeconds;
                                            if (_fpsInterval >= 3)
                                            {
                                                // Because && binds tighter than ||, this saves when
                                                // over 60 seconds passed since the last save and the
                                                // front sample has an instance ID, or whenever that
                                                // ID differs from the last recorded one.
                                                if ((data.RecordTime - _fpsUploadInterval).TotalSeconds > 60 && FPSRecordProcessor.FPSRecordListsSec[0][0].InstanceID != null || _fpsInstanceID != FPSRecordProcessor.FPSRecordListsSec[0][0].InstanceID)
                                                {
                                                    _fpsUploadInterval = data.RecordTime;
                                                    FPSRecordProcessor.CalculateFPSMinList(FPSRecordProcessor.FPSRecordListsSec[0]);
                                                    XMLProcessHelper.SaveJsonRecord(FPSRecordProcessor.GameFPSRecordList, "GameFpsHistory.json");
                                                    FPSRecordProcessor.SaveFPSRecord(FPSRecordProcessor.FPSRecordListsSec[0], FPSRecordProcessor.FPSRecordListsSec[0][0].InstanceID, "Sec");
                                                    FPSRecordProcessor.SaveFPSRecord(FPSRecordProcessor.FPSRecordListsMin[0], FPSRecordProcessor.FPSRecordListsMin[0][0].InstanceID, "Min");
                                                    // Only a change of game instance records the new ID
                                                    // and uploads; the 60-second path saves without
                                                    // uploading.
                                                    if (_fpsInstanceID != FPSRecordProcessor.FPSRecordListsSec[0][0].InstanceID)
                                                    {
                                                        _fpsInstanceID = FPSRecordProcessor.FPSRecordListsSec[0][0].InstanceID;
                                                        FPSRecordProcessor.UploadFpsRecord();
                                                    }
                                                }
                                                // Inserting at the front and dropping the last entry
                                                // keeps the list's length fixed, as a sliding
                                                // window.
                                                FPSRecordProcessor.FPSRecordListsSec[0].Insert(0, data);
                                                FPSRecordProcessor.FPSRecordListsSec[0].RemoveAt(FPSRecordProcessor.FPSRecordListsSec[0].Count - 1);
                                            }
                                        }
                                        else
                                        {
                                            // The first sample of a new list seeds both lists,
                                            // marks the save time and instance, then saves and
                                            // uploads immediately.
                                            _fpsUploadInterval = data.RecordTime;
                                            FPSRecordProcessor.FPSRecordListsSec[0].Add(data);
                                            FPSRecordProcessor.FPSRecordListsMin[0].Add(data);
                                            FPSRecordProcessor.InitialList(0);
                                            _fpsInstanceID = FPSRecordProcessor.FPSRecordListsSec[0][0].InstanceID;
                                            XMLProcessHelper.SaveJsonRecord(FPSRecordProcessor.GameFPSRecordList, "GameFpsHistory.json");
                                            FPSRecordProcessor.SaveFPSRecord(FPSRecordProcessor.FPSRecordListsSec[0], FPSRecordProcessor.FPSRecordListsSec[0][0].InstanceID, "Sec");
                                            FPSRecordProcessor.SaveFPSRecord(FPSRecordProcessor.FPSRecordListsMin[0], FPSRecordProcessor.FPSRecordListsMin[0][0].InstanceID, "Min");
                                            FPSRecordProcessor.UploadFpsRecord();
                                        }
                                        FPSRecordProcessor.CheckCurrentAverage(FPSRecordProcessor.FPSRecordListsSec[0]);
                                    }
                                }
                                // Sleeps only when the queue is empty, so a backlog is drained
                                // without delay.
                                if (_messageQueue.Count == 0)
                                {
                                    await Task.Delay(100);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception ends the loop. Clearing the handle lets the next
                            // ReceiveFPSData call start a new consumer, which picks up the samples
                            // still queued.
                            GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
                            lock (_lock)
                            {
                                _processThread = null;
                            }
                        }
                    });
                }
            }            
        }

        public override object InitializeLifetimeService()
        {
            // A null lease gives this remoted object an unlimited lifetime.
            return null;
        }

        public void ReceiveMessage(string message)
        {
            GlobalMessageQueue.PostMessage(message, MessageType.RenderMessage);
        }
    }
}
