using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CAMV2.Hardware.Detect;
using DataXMLRecord;
using CAMV2.Data.HardwareStructure;
using System.Threading;
using CAMV2.Data;
using CAMV2.Utilities;
using MyProtocol;

namespace CAMV2.Core.XMLRecord
{
    /// <summary>
    /// Notification类
    /// </summary>
    public class NotificationXMLRecord
    {
        /// <summary>
        /// Raised by the check actions with the current reading and a fresh AlertLimit copy whose
        /// IfPreviStatusInLimit holds the previous pass's in-limit flag, so a handler can tell a
        /// new crossing from a reading that stayed over the limit.
        /// </summary>
        public event EventHandler<AlertChangeArgs> Notification;

        /// <summary>
        /// Alert types that are currently enabled, with their limits; TriggerEvent only runs
        /// actions for keys present here. It is static, so limits set through one instance apply to
        /// all.
        /// </summary>
        private static Dictionary<AlertType, AlertLimit> _stores = new Dictionary<AlertType, AlertLimit>();

        /// <summary>
        /// Static and replaced by every call of the detector constructor; every check action and
        /// the device-count code read readings and device arrays from it.
        /// </summary>
        private static HardwareDetector.Computer _detector = null;

        /// <summary>
        /// Holds BasicSetting and Records; Records is kept newest first, so index 0 is always the
        /// record just added or moved. SetAlertLimits(NotificationStructure) replaces the whole
        /// object, records included.
        /// </summary>
        public static NotificationStructure NotificationControl = new NotificationStructure();

        public static int NewNotificationCount = 0; //未读消息数
        /// <summary>
        /// Rewritten with the current time, in the same "yyyy.MM.dd-HH:mm:ss" format, by the
        /// record-adding paths below whenever they announce a record.
        /// </summary>
        public static string NotificationUpdateTime = DateTime.Now.ToString("yyyy.MM.dd-HH:mm:ss"); // 最新Notification更新日期
        /// <summary>
        /// Maps each alert type to its check action. BuildCofResposity fills it with Add, and
        /// because the dictionary is static, building it a second time in the same process throws
        /// ArgumentException on the first duplicate key.
        /// </summary>
        static Dictionary<AlertType, Action<KeyValuePair<AlertType, AlertLimit>>> _CofResposity = new Dictionary<AlertType, Action<KeyValuePair<AlertType, AlertLimit>>>();
        /// <summary>
        /// Set by SetNodeNowTime each time a record object is stamped, including the stamp made in
        /// AverageHighNotify even when that record is not inserted.
        /// </summary>
        public static string LatestDateNowTime = null; //最新notification当前时间
        /// <summary>
        /// Source of the cancellation token for the pending cloud upload; RaiseCloudSave cancels
        /// and replaces it so an upload still waiting in its delay is dropped in favour of the
        /// newer one.
        /// </summary>
        static CancellationTokenSource _saveNotifyCancelTokenSource = null;
        /// <summary>
        /// Previous in-limit flag per entry of Disks for HddLoad, kept here instead of in the
        /// AlertLimit; rebuilt as all true whenever the disk count changes.
        /// </summary>
        private static bool[] _ifHddLoadPreviInLimit = null;
        /// <summary>
        /// Same per-device flags for HddHeat, indexed by position in the HDDs array rather than
        /// Disks.
        /// </summary>
        private static bool[] _ifHddHeatPreviInLimit = null;

        /// <summary>
        /// Set outside this class; the UploadSettingFailed action raises one notification for it
        /// and then clears it.
        /// </summary>
        public static bool IsUploadSettingFailed = false; // 上传Notification配置是否失敗

        /// <summary>
        /// Notification类构造函数
        /// </summary>
        public NotificationXMLRecord()
        {

        }

        /// <summary>
        /// Notification类构造函数
        /// </summary>

        /// <param name="hd">HardwareDetector类</param>
        public NotificationXMLRecord(HardwareDetector.Computer hd)
        {
            // Overwrites the static detector for every instance, not just this one.
            _detector = hd;
            // Must run only once per process because _CofResposity is static and filled with Add.
            BuildCofResposity();
        }

        //初始化情况表
        /// <summary>
        /// 初始化情况表
        /// </summary>
        private void BuildCofResposity()
        {

            //Welcome前的Notification加載是否成功
            #region WelComeNotification
            _CofResposity.Add(AlertType.WelcomeUserName, (KeyValuePair<AlertType, AlertLimit> item) =>
            {
                // Each action checks its own key because it receives the raw _stores entry; the
                // check also keeps an action registered under another key through AddCofResposity
                // from reacting.
                if (item.Key == AlertType.WelcomeUserName)
                {
                    // IsWelcome is set by SetNotificationsOneTime, so the welcome message is
                    // raised on every pass until the first one has been recorded.
                    if (!NotificationControl.BasicSetting.IsWelcome)
                    {
                        Notification(this, new AlertChangeArgs()
                        {
                            Type = AlertType.WelcomeUserName,
                            Name = _detector._aComputer.NetStatus.HostName,
                        });
                    }
                }
            });

            _CofResposity.Add(AlertType.UploadSettingFailed, (KeyValuePair<AlertType, AlertLimit> item) =>
            {
                if (item.Key == AlertType.UploadSettingFailed)
                {
                    // Raised once and then cleared, so the next TriggerEvent pass stays silent
                    // until the flag is set again.
                    if (IsUploadSettingFailed)
                    {
                        Notification(this, new AlertChangeArgs()
                        {
                            Type = AlertType.UploadSettingFailed,
                            Name = _detector._aComputer.NetStatus.HostName,
                        });
                        IsUploadSettingFailed = false;
                    }

                }
            });

            _CofResposity.Add(AlertType.DeviceInstallNotConnect, (KeyValuePair<AlertType, AlertLimit> item) =>
            {
                if (item.Key == AlertType.DeviceInstallNotConnect)
                {
                    // A device array whose length differs from the count saved in BasicSetting
                    // raises an install notice; CamDeviceInstal then saves the current length, so
                    // the notice stops. Example: GridLastCount 1 and two Grid hubs raise "Grid"
                    // and store 2.
                    if (_detector._aComputer.GridFanHub != null && NotificationControl.BasicSetting.GridLastCount != _detector._aComputer.GridFanHub.Length)
                    {
                        Notification(this, new AlertChangeArgs() { Type = AlertType.DeviceInstallNotConnect, Name = "Grid" });
                    }

                    if (_detector._aComputer.KrakenCooler != null && NotificationControl.BasicSetting.KrakenLastCount != _detector._aComputer.KrakenCooler.Length)
                    {
                        Notification(this, new AlertChangeArgs() { Type = AlertType.DeviceInstallNotConnect, Name = "Kraken" });
                    }

                    if (_detector._aComputer.HuePlusLed != null && NotificationControl.BasicSetting.HueLastCount != _detector._aComputer.HuePlusLed.Length)
                    {
                        Notification(this, new AlertChangeArgs() { Type = AlertType.DeviceInstallNotConnect, Name = "Hue" });
                    }
                }
            });
            #endregion

            #region CPU
            _CofResposity.Add(AlertType.CpuLoad, (KeyValuePair<AlertType, AlertLimit> item) =>
            {
                if (item.Key == AlertType.CpuLoad)
                {
                    // Created lazily as a single flag starting true, so the first reading over the
                    // limit counts as a new crossing.
                    if (item.Value.IfPreviStatusInLimitArray == null)
                    {
                        item.Value.IfPreviStatusInLimitArray = new bool[1] { true };
                    }
                    // Average load across all CPUs: loads 40 and 60 give 50. The name of the first
                    // CPU labels the alert.
                    double cpuTemp = 0;
                    foreach (var item1 in _detector._aComputer.CPUs)
                    {
                        cpuTemp += item1.Load;
                    }
                    cpuTemp = cpuTemp / _detector._aComputer.CPUs.Length;
                    if (Notification != null)
                        Notification(this, new AlertChangeArgs()
                        {
                            Type = AlertType.CpuLoad,
                            Name = _detector._aComputer.CPUs[0].Name,
                            Value = cpuTemp,
                            Limit = new AlertLimit()
                            {
                                UpperAlertValue = item.Value.UpperAlertValue,
                                LowerAlertValue = 0,
                                IfPreviStatusInLimit = item.Value.IfPreviStatusInLimitArray[0]
                            }
                        });
                    // Stores whether this reading was under the limit, which the next pass sends
                    // as IfPreviStatusInLimit. Example: limit 80, reading 85 stores false, so a
                    // following 90 arrives marked as already over the limit and does not update
                    // the record.
                    if (cpuTemp < item.Value.UpperAlertValue)
                        item.Value.IfPreviStatusInLimitArray[0] = true;
                    else
                        item.Value.IfPreviStatusInLimitArray[0] = false;
                }
            });
            _CofResposity.Add(AlertType.CpuTemp, (KeyValuePair<AlertType, AlertLimit> item) =>
            {
                if (item.Key == AlertType.CpuTemp)
                {
                    if (item.Value.IfPreviStatusInLimitArray == null)
                    {
                        item.Value.IfPreviStatusInLimitArray = new bool[1] { true };
                    }
                    // Takes the hottest CPU; starting from 0 means readings at or below 0 report
                    // as 0.
                    double cpuTemp = 0;
                    foreach (var item1 in _detector._aComputer.CPUs)
                    {
                        if (cpuTemp < item1.Temperature)
                            cpuTemp = item1.Temperature;
                    }
                    if (Notification != null)
                        Notification(this, new AlertChangeArgs()
                        {
                            Type = AlertType.CpuTemp,
                            Name = _detector._aComputer.CPUs[0].Name,
                            Value = cpuTemp,
                            Limit = new AlertLimit()
                            {
                                UpperAlertValue = item.Value.UpperAlertValue,
                                LowerAlertValue = 0,
                                IfPreviStatusInLimit = item.Value.IfPreviStatusInLimitArray[0]
                            }
                        });
                    if (cpuTemp < item.Value.UpperAlertValue)
                        item.Value.IfPreviStatusInLimitArray[0] = true;
                    else
                        item.Value.IfPreviStatusInLimitArray[0] = false;
                }
            });
            _CofResposity.Add(AlertType.CpuFan, (KeyValuePair<AlertType, AlertLimit> item) =>
            {
                if (item.Key == AlertType.CpuFan)
                {
                    if (item.Value.IfPreviStatusInLimitArray == null)
                    {
                        item.Value.IfPreviStatusInLimitArray = new bool[1] { true };
                    }
                    // Highest fan speed of the first CPU; when KrakenX_Cooler is present its
                    // highest FanRPM replaces it entirely, even if that value is lower.
                    double FanSpeed = 0;
                    foreach (var item1 in _detector._aComputer.CPUs[0].Fans)
                    {
                        if (FanSpeed < item1.Speed)
                            FanSpeed = item1.Speed;
                    }
                    if (_detector._aComputer.KrakenX_Cooler != null)
                    {
                        FanSpeed = 0;
                        foreach (var item1 in _detector._aComputer.KrakenX_Cooler)
                        {
                            if (FanSpeed < item1.FanRPM)
                                FanSpeed = item1.FanRPM;
                        }
                    }
                    if (Notification != null)
                        Notification(this, new AlertChangeArgs()
                        {
                            Type = AlertType.CpuFan,
                            Name = _detector._aComputer.CPUs[0].Name,
                            Value = FanSpeed,
                            Limit = new AlertLimit()
                            {
                                UpperAlertValue = item.Value.UpperAlertValue,
                                LowerAlertValue = item.Value.LowerAlertValue,
                                IfPreviStatusInLimit = item.Value.IfPreviStatusInLimitArray[0]
                            }
                        });
                    // The in-limit test is reversed here: a fan counts as in limit when faster
                    // than the lower bound. Example: lower bound 300 and speed 250 store false.
                    if (FanSpeed > item.Value.LowerAlertValue)
                        item.Value.IfPreviStatusInLimitArray[0] = true;
                    else
                        item.Value.IfPreviStatusInLimitArray[0] = false;
                }
            });
            #endregion

            #region GPU
            _CofResposity.Add(AlertType.GpuLoad, (KeyValuePair<AlertType, AlertLimit> item) =>
            {
                if (item.Key == AlertType.GpuLoad)
                {
                    if (item.Value.IfPreviStatusInLimitArray == null)
                    {
                        // One flag per GPU, indexed by the GPU's position in the array; the array
                        // is only built when null.
                        item.Value.IfPreviStatusInLimitArray = new bool[_detector._aComputer.GPUs.Length];
                        SetBoolArrayTrue(item.Value.IfPreviStatusInLimitArray);
                    }
                    int i = 0;
                    foreach (var item1 in _detector._aComputer.GPUs)
                    {
                        if (Notification != null)
                            Notification(this, new AlertChangeArgs()
                            {
                                Type = AlertType.GpuLoad,
                                Name = item1.Name,
                                Value = item1.CoreLoad,
                                Limit = new AlertLimit()
                                {
                                    UpperAlertValue = item.Value.UpperAlertValue,
                                    LowerAlertValue = 0,
                                    IfPreviStatusInLimit = item.Value.IfPreviStatusInLimitArray[i]
                                }
                            });
                        // Updates this GPU's flag after raising, so each GPU tracks its own
                        // crossing independently.
                        if (item1.CoreLoad < item.Value.UpperAlertValue)
                            item.Value.IfPreviStatusInLimitArray[i] = true;
                        else
                            item.Value.IfPreviStatusInLimitArray[i] = false;
                        i++;
                    }
                }
            });
            _CofResposity.Add(AlertType.GpuTemp, (KeyValuePair<AlertType, AlertLimit> item) =>
            {
                if (item.Key == AlertType.GpuTemp)
                {
                    if (item.Value.IfPreviStatusInLimitArray == null)
                    {
                        item.Value.IfPreviStatusInLimitArray = new bool[_detector._aComputer.GPUs.Length];
                        SetBoolArrayTrue(item.Value.IfPreviStatusInLimitArray);
                    }
                    int i = 0;
                    foreach (var item1 in _detector._aComputer.GPUs)
                    {
                        if (Notification != null)
                            Notification(this, new AlertChangeArgs()
                            {
                                Type = AlertType.GpuTemp,
                                Name = item1.Name,
                                Value = item1.Temperature,
                                Limit = new AlertLimit()
                                {
                                    UpperAlertValue = item.Value.UpperAlertValue,
                                    IfPreviStatusInLimit = item.Value.IfPreviStatusInLimitArray[i]
                                }
                            });
                        // Per-GPU flag for temperature, kept separate from the GpuLoad flags
                        // because each type has its own AlertLimit.
                        if (item1.Temperature < item.Value.UpperAlertValue)
                            item.Value.IfPreviStatusInLimitArray[i] = true;
                        else
                            item.Value.IfPreviStatusInLimitArray[i] = false;
                        i++;
                    }
                }
            });
            #endregion

            #region HDD
            _CofResposity.Add(AlertType.HddLoad, (item) =>
            {
                if (item.Key == AlertType.HddLoad)
                {
                    // Turning HDD monitoring off removes both HDD entries from _stores while
                    // TriggerEvent is enumerating it; the enumerator then throws
                    // InvalidOperationException on its next step, which TriggerEvent's outer catch
                    // absorbs, ending that pass.
                    if (!_detector._myComputer.HDDEnabled)
                    {
                        _stores.Remove(AlertType.HddHeat);
                        _stores.Remove(AlertType.HddLoad);
                    }
                    else
                    {
                        // Rebuilt as all true when the number of disks changes, so the flag
                        // positions line up with the current Disks order.
                        if (_ifHddLoadPreviInLimit == null || _ifHddLoadPreviInLimit.Length != _detector._aComputer.Disks.Length)
                        {
                            _ifHddLoadPreviInLimit = new bool[_detector._aComputer.Disks.Length];
                            SetBoolArrayTrue(_ifHddLoadPreviInLimit);
                        }

                        int i = 0;
                        double DiskLoad = 0;
                        string diskName = null;

                        foreach (var item1 in _detector._aComputer.Disks)
                        {
                            // UsedSpace is the value compared against the HddLoad upper limit.
                            DiskLoad = item1.UsedSpace;
                            diskName = item1.DiskName;

                            bool isInList = false;
                            // CDRom drives are never raised, but their flag is still updated
                            // below.
                            if (Notification != null && item1.DiskType != "CDRom")
                            {
                                // A disk that already has an HddLoad record is skipped for this
                                // pass, neither raised nor flag-updated, so it is reported again
                                // only after that record leaves the list.
                                if (NotificationControl.Records.Count > 0)
                                {
                                    foreach (var item_1 in NotificationControl.Records)
                                    {
                                        if (item_1.Type == AlertType.HddLoad && item_1.Name == diskName)
                                        {
                                            isInList = true;
                                            break;
                                        }
                                    }
                                }
                                if (isInList)
                                {
                                    continue;
                                }
                                Notification(this, new AlertChangeArgs()
                                {
                                    Type = AlertType.HddLoad,
                                    Name = diskName,
                                    Value = DiskLoad,
                                    Limit = new AlertLimit()
                                    {
                                        UpperAlertValue = item.Value.UpperAlertValue,
                                        LowerAlertValue = 0,
                                        IfPreviStatusInLimit = _ifHddLoadPreviInLimit[i]
                                    }
                                });
                                
                            }

                            if (DiskLoad < item.Value.UpperAlertValue)
                                _ifHddLoadPreviInLimit[i] = true;
                            else
                                _ifHddLoadPreviInLimit[i] = false;
                            i++;
                        }
                    }
                }
            });
            _CofResposity.Add(AlertType.HddHeat, (KeyValuePair<AlertType, AlertLimit> item) =>
            {
                if (item.Key == AlertType.HddHeat)
                {
                    // Uses the HDDs array, not Disks, so its flags are sized and rebuilt from that
                    // array's length.
                    if (_ifHddHeatPreviInLimit == null || _ifHddHeatPreviInLimit.Length != _detector._aComputer.HDDs.Length)
                    {
                        _ifHddHeatPreviInLimit = new bool[_detector._aComputer.HDDs.Length];
                        SetBoolArrayTrue(_ifHddHeatPreviInLimit);
                    }
                    double HddTemperature = 0;
                    string hddName = null;
                    int cnt = 0;
                    foreach (var item1 in _detector._aComputer.HDDs)
                    {
                        HddTemperature = item1.Temperature;
                        hddName = item1.Name;
                        if (Notification != null)
                            Notification(this, new AlertChangeArgs()
                            {
                                Type = AlertType.HddHeat,
                                Name = hddName,
                                Value = HddTemperature,
                                Limit = new AlertLimit()
                                {
                                    UpperAlertValue = item.Value.UpperAlertValue,
                                    LowerAlertValue = 0,
                                    IfPreviStatusInLimit = _ifHddHeatPreviInLimit[cnt]
                                }
                            });
                        if (HddTemperature < item.Value.UpperAlertValue)
                            _ifHddHeatPreviInLimit[cnt] = true;
                        else
                            _ifHddHeatPreviInLimit[cnt] = false;
                        cnt++;
                    }
                }
            });
            #endregion

            #region RAM
            // RAM is a single reading, so one flag is enough and the name is fixed to "Ram".
            _CofResposity.Add(AlertType.RamUsage, (KeyValuePair<AlertType, AlertLimit> item) =>
            {
                if (item.Key == AlertType.RamUsage)
                {
                    if (item.Value.IfPreviStatusInLimitArray == null)
                    {
                        item.Value.IfPreviStatusInLimitArray = new bool[1] { true };
                    }
                    if (Notification != null)
                        Notification(this, new AlertChangeArgs()
                        {
                            Type = AlertType.RamUsage,
                            Name = "Ram",
                            Value = _detector._aComputer.RAM.Load,
                            Limit = new AlertLimit()
                            {
                                UpperAlertValue = item.Value.UpperAlertValue,
                                LowerAlertValue = 0,
                                IfPreviStatusInLimit = item.Value.IfPreviStatusInLimitArray[0]
                            }
                        });
                    if (_detector._aComputer.RAM.Load < item.Value.UpperAlertValue)
                        item.Value.IfPreviStatusInLimitArray[0] = true;
                    else
                        item.Value.IfPreviStatusInLimitArray[0] = false;
                }
            });
            #endregion

        }

        /// <summary>
        /// 增加情况表
        /// </summary>
        /// <param name="alertType">类型</param>
        /// <param name="action">Action方法</param>
        public void AddCofResposity(AlertType alertType, Action<KeyValuePair<AlertType, AlertLimit>> action)
        {
            // Replaces any existing action for the type, so a caller can override a built-in
            // check.
            if (_CofResposity.ContainsKey(alertType)) _CofResposity.Remove(alertType);
            _CofResposity.Add(alertType, action);
        }

        /// <summary>
        /// 设置报警限值
        /// </summary>
        /// <param name="alertType">AlertType类型</param>
        /// <param name="limits">AlertLimit类</param>
        public void SetAlertLimit(AlertType alertType, AlertLimit limits)
        {
            // Replacing the stored object drops the flag array held by the old limit; if the new
            // object has none, the check action rebuilds it as all true, treating the next reading
            // as a fresh crossing.
            if (_stores.ContainsKey(alertType)) _stores.Remove(alertType);
            _stores.Add(alertType, limits);
        }

        /// <summary>
        /// 更新报警限值
        /// </summary>
        /// <param name="alertType">AlertType类型</param>
        /// <param name="limits">AlertLimit类</param>
        public void UpdateAlertLimit(AlertType alertType, AlertLimit limits)
        {
            // Changes the bounds in place, so the stored object and its flag array survive; a type
            // not in _stores is ignored rather than added.
            if (_stores.ContainsKey(alertType))
            {
                _stores[alertType].LowerAlertValue = limits.LowerAlertValue;
                _stores[alertType].UpperAlertValue = limits.UpperAlertValue;
                _stores[alertType].IfPreviStatusInLimit = true;
            }
        }

        /// <summary>
        /// 移除Alert
        /// </summary>
        /// <param name="alertType">AlertType类型</param>
        public void RemoveAlert(AlertType alertType)
        {
            // Does nothing when the type is not stored.
            if (_stores.ContainsKey(alertType)) _stores.Remove(alertType);
        }

        /// <summary>
        /// TriggerEvent触发
        /// </summary>
        public void TriggerEvent()
        {
            // The inner catch lets one failing action be logged while the remaining types still
            // run; the outer catch covers errors raised by the enumerator itself.
            try
            {
                foreach (var item in _stores)
                {
                    try
                    {
                        // Types without a registered action are skipped; the action receives the
                        // whole key/value pair.
                        if (_CofResposity.ContainsKey(item.Key)) _CofResposity[item.Key](item);
                    }
                    catch (InvalidOperationException)
                    {
                        //Ignore if collection already modified
                    }
                    catch (Exception e)
                    {
                        GlobalMessageQueue.PostExceptionMessage("TriggerEvent fail", e);
                    }
                }
            }
            catch (InvalidOperationException)
            {
                //Ignore if collection already modified
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostExceptionMessage("TriggerEvent fail", e);
            }
        }

        /// <summary>
        /// 将bool数组设置为真
        /// </summary>
        /// <param name="boolArray">bool数组</param>
        public void SetBoolArrayTrue(bool[] boolArray)
        {
            // Used on freshly allocated flag arrays so every device starts as in limit; a null
            // array throws NullReferenceException.
            for (int i = 0; i < boolArray.Length; i++)
            {
                boolArray[i] = true;
            }
        }

        /// <summary>
        /// 判断通知的剩余次数 2：通知次数无限制，-1：通知暂停，其他：剩余通知次数
        /// </summary>
        /// <param name="_saveNotification">通知列表</param>
        /// <param name="_recordNode">通知节点</param>
        /// <returns>通知次数 2：通知次数无限制，-1：通知暂停，其他：剩余通知次数</returns>
        private int CheckTimes(List<NotificationRecordStructure> _saveNotification, NotificationRecordStructure _recordNode)
        {
            // Finds the first record, newest first, with the same Type and Name; when there is
            // none the count is 2.
            int index = 0;
            for (; index < _saveNotification.Count && (_saveNotification[index].Type != _recordNode.Type || _saveNotification[index].Name != _recordNode.Name); index++) ;
            if (index >= _saveNotification.Count) return 2;
            // A match from exactly the day before in the same month counts down by one. Example: a
            // record from the 14th with TimesLeft 3, checked on the 15th, gives 2.
            if (_saveNotification[index].UpdateDate.Year == DateTime.Now.Year &&
                _saveNotification[index].UpdateDate.Month == DateTime.Now.Month &&
                (DateTime.Now.Day - _saveNotification[index].UpdateDate.Day == 1)) return _saveNotification[index].TimesLeft - 1;
            // Across a month change, a match from the 28th or later of the previous month, checked
            // on the 1st, also counts down. Example: January 31 to February 1 gives a day
            // difference of -30, which is at most -27.
            if (_saveNotification[index].UpdateDate.Year == DateTime.Now.Year &&
                DateTime.Now.Month - _saveNotification[index].UpdateDate.Month == 1 &&
                DateTime.Now.Day - _saveNotification[index].UpdateDate.Day <= -27 && DateTime.Now.Day == 1) return _saveNotification[index].TimesLeft - 1;
            // Across a year change, December 31 to January 1 gives month difference -11 and day
            // difference -30, so it counts down.
            if (DateTime.Now.Year - _saveNotification[index].UpdateDate.Year == 1 &&
                DateTime.Now.Month - _saveNotification[index].UpdateDate.Month == -11 &&
                DateTime.Now.Day - _saveNotification[index].UpdateDate.Day == -30) return _saveNotification[index].TimesLeft - 1;
            // A match already at 0 that is more than one day old in the same month gives -1, which
            // SetNotifications treats as paused.
            if (_saveNotification[index].TimesLeft == 0 &&
                _saveNotification[index].UpdateDate.Year == DateTime.Now.Year &&
                _saveNotification[index].UpdateDate.Month == DateTime.Now.Month &&
                DateTime.Now.Day - _saveNotification[index].UpdateDate.Day > 1) return -1;
            // The same pause applies across one month change when today's day number is below the
            // match's, and across a December-to-January change under the same condition.
            if (_saveNotification[index].TimesLeft == 0 &&
                _saveNotification[index].UpdateDate.Year == DateTime.Now.Year &&
                DateTime.Now.Month - _saveNotification[index].UpdateDate.Month == 1 &&
                DateTime.Now.Day - _saveNotification[index].UpdateDate.Day < 0) return -1;
            if (_saveNotification[index].TimesLeft == 0 &&
                DateTime.Now.Year - _saveNotification[index].UpdateDate.Year == 1 &&
                DateTime.Now.Month - _saveNotification[index].UpdateDate.Month == -11 &&
                DateTime.Now.Day - _saveNotification[index].UpdateDate.Day < 0) return -1;
            // Any other gap, such as a same-day match or one more than a month old, starts again
            // at 2.
            return 2;
        }

        /// <summary>
        /// 改变Value
        /// </summary>
        /// <param name="args">AlertChangeArgs类</param>
        /// <param name="i">序号</param>
        private void ChangeValue(AlertChangeArgs args, int i)
        {
            // Rounds to two decimals and restamps the record so the time-window scans treat it as
            // current.
            NotificationControl.Records[i].Value = Math.Round(args.Value, 2);
            NotificationControl.Records[i].UpdateDate = DateTime.Now;
            // Inserting at 0 shifts the original to i + 1, which is then removed, moving the
            // record to the front. Example: i = 3 puts the record at 0 and removes the copy that
            // shifted to 4.
            NotificationControl.Records.Insert(0, NotificationControl.Records[i]);
            NotificationControl.Records.RemoveAt(i + 1);
        }

        /// <summary>
        /// 根据模式选择改变Value
        /// </summary>
        /// <param name="args">AlertChangeArgs类</param>
        /// <param name="isChangeValue">是否Change Value的bool变量</param>
        /// <param name="mode">模式</param>
        /// <param name="i">序号</param>
        private void ChooseMode(AlertChangeArgs args, ref bool isChangeValue, string mode, int i)
        {
            // The mode string decides when an existing record in the window is refreshed; an
            // unrecognised mode leaves isChangeValue untouched.
            if (mode == "Greater")
            {
                // GPU load keeps the window's peak: the record is refreshed only by a higher
                // value. Example: stored 92 and new 95 refresh; new 90 does not.
                if (args.Type == AlertType.GpuLoad)
                {
                    if (args.Value > NotificationControl.Records[i].Value)
                    { ChangeValue(args, i); isChangeValue = true; } else { isChangeValue = false; }
                }
                else
                {
                    // Other Greater types refresh only on a new crossing, when the previous
                    // reading was within the limit, so a reading that stays high is not announced
                    // again.
                    if (args.Limit.IfPreviStatusInLimit == true)
                    {
                        ChangeValue(args, i); isChangeValue = true;
                    }
                    else { isChangeValue = false; }
                }
            }
            else if (mode == "Smaller")
            {
                if (args.Limit.IfPreviStatusInLimit == true)
                {
                    ChangeValue(args, i); isChangeValue = true;
                }
                else { isChangeValue = false; }
            }
            else if (mode == "NotInRange")
            {
                // NotInRange checks the stored value, not the new one, against the bounds; if the
                // stored value is inside both bounds neither branch runs and isChangeValue keeps
                // its prior value.
                if (NotificationControl.Records[i].Value > args.Limit.UpperAlertValue)    //Greater
                {
                    if (args.Limit.IfPreviStatusInLimit == true)
                    {
                        ChangeValue(args, i);
                        isChangeValue = true;
                    }
                    else { isChangeValue = false; }
                }
                else if (NotificationControl.Records[i].Value < args.Limit.LowerAlertValue) //Smaller
                {
                    if (args.Limit.IfPreviStatusInLimit == true)
                    {
                        ChangeValue(args, i);
                        isChangeValue = true;
                    }
                    else { isChangeValue = false; }
                }
            }
        }

        /// <summary>
        /// 选择时间范围数值改变Value
        /// </summary>
        /// <param name="isSaveNewNode">是否保存新节点的bool变量</param>
        /// <param name="isChangeValue">是否Change Value的bool变量</param>
        /// <param name="args">AlertChangeArgs类</param>
        /// <param name="unit">时间范围</param>
        /// <param name="mode">模式</param>
        private void ChooseTimeUnit(ref bool isSaveNewNode, ref bool isChangeValue, AlertChangeArgs args, string unit, string mode)
        {
            // Scans from the newest record and stops at the first record outside the current
            // window; because Records is kept newest first, only the current window's block is
            // examined.
            int i = 0;
            if (NotificationControl.Records.Count > 0)
            {
                while (i < NotificationControl.Records.Count)
                {
                    if (unit == "Day")
                    {
                        // Day window: records with today's day number are examined; a match on
                        // year, month, type and name means the alert already exists today, so no
                        // new record is made and ChooseMode decides on a refresh.
                        if (NotificationControl.Records[i].UpdateDate.Day == DateTime.Now.Day)
                        {
                            if (
                           (NotificationControl.Records[i].UpdateDate.Year == DateTime.Now.Year) &&
                           (NotificationControl.Records[i].UpdateDate.Month == DateTime.Now.Month) && (NotificationControl.Records[i].Type == args.Type) && (NotificationControl.Records[i].Name == args.Name))
                            {
                                isSaveNewNode = false;
                                ChooseMode(args, ref isChangeValue, mode, i);
                                break;
                            }
                            else if (NotificationControl.Records[i].UpdateDate.Year < DateTime.Now.Year || NotificationControl.Records[i].UpdateDate.Month < DateTime.Now.Month)
                            {

                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        // Hour window: same rule by hour and date. Example: records [CpuFan at
                        // 10:05, GpuTemp at 09:00]; a GpuTemp alert at 10:30 passes the first
                        // record without matching and stops at the second because its hour
                        // differs, so a new record is made.
                        if (NotificationControl.Records[i].UpdateDate.Hour == DateTime.Now.Hour)
                        {
                            if (
                           (NotificationControl.Records[i].UpdateDate.Year == DateTime.Now.Year) &&
                           (NotificationControl.Records[i].UpdateDate.Month == DateTime.Now.Month) && (NotificationControl.Records[i].UpdateDate.Day == DateTime.Now.Day) && (NotificationControl.Records[i].Type == args.Type) && (NotificationControl.Records[i].Name == args.Name))
                            {
                                isSaveNewNode = false;
                                ChooseMode(args, ref isChangeValue, mode, i);
                                break;
                            }
                            else if (NotificationControl.Records[i].UpdateDate.Year < DateTime.Now.Year || NotificationControl.Records[i].UpdateDate.Month < DateTime.Now.Month || NotificationControl.Records[i].UpdateDate.Day < DateTime.Now.Day)
                            {
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// 设置当前时间
        /// </summary>
        /// <param name="node">通知记录结构</param>
        private void SetNodeNowTime(NotificationRecordStructure node)
        {
            // New records start unread ("NO") and update LatestDateNowTime as a side effect.
            node.UpdateDate = DateTime.Now;
            node.isRead = "NO";
            LatestDateNowTime = DateTime.Now.ToString("yyyy.MM.dd-HH:mm:ss");
        }

        /// <summary>
        /// 设置新节点
        /// </summary>
        /// <param name="args">AlertChangeArgs类</param>
        /// <param name="unit">时间范围</param>
        private void SetNewNode(AlertChangeArgs args, string unit)
        {
            NotificationRecordStructure tmp = new NotificationRecordStructure();
            SetNodeNowTime(tmp);
            tmp.Type = args.Type;
            tmp.Name = args.Name;
            tmp.Value = Math.Round(args.Value, 2);
            // Day alerts take their remaining count from CheckTimes, called before insertion so it
            // finds the previous record for the same alert; Hour alerts always start at 24.
            if (unit == "Day") tmp.TimesLeft = CheckTimes(NotificationControl.Records, tmp);
            else tmp.TimesLeft = 24;
            // Inserting at index 0 makes this the record that SetNotifications reads as
            // Records[0].
            NotificationControl.Records.Insert(0, tmp);
        }

        /// <summary>
        /// 保存Notification到Cloud
        /// </summary>
        private void RaiseCloudSave()
        {
            // Cancelling the previous source aborts an upload still waiting in its 2-second delay,
            // and a new wait begins, so a burst of record changes is uploaded once shortly after
            // the last change in most cases.
            if (_saveNotifyCancelTokenSource != null)
            {
                _saveNotifyCancelTokenSource.Cancel();
                _saveNotifyCancelTokenSource.Dispose();
                _saveNotifyCancelTokenSource = new CancellationTokenSource();
            }
            else
            {
                _saveNotifyCancelTokenSource = new CancellationTokenSource();
            }
            // SaveNotifyRecordsToCloud returns void, so the call binds to Task.Run(Action,
            // CancellationToken); the returned task is not awaited and completes when the method
            // reaches its first await.
            Task.Run(SaveNotifyRecordsToCloud, _saveNotifyCancelTokenSource.Token);
        }

        //CPU 平均负载过高通知
        /// <summary>
        /// CPU 平均负载过高通知
        /// </summary>
        private void AverageHighNotify()
        {
            // Stamped before the condition, so LatestDateNowTime moves even when no record is
            // added.
            NotificationRecordStructure tmp = new NotificationRecordStructure();
            SetNodeNowTime(tmp);
            // Only applies right after a new CpuLoad record whose CheckTimes result reached 0; the
            // extra CpuOverLoadTime record copies its value and goes in front of it.
            if ((NotificationControl.Records[0].Type == AlertType.CpuLoad) && (NotificationControl.Records[0].TimesLeft == 0))
            {
                tmp.Type = AlertType.CpuOverLoadTime;
                tmp.Name = "CPU Average Load is too high";
                tmp.Value = NotificationControl.Records[0].Value;
                NotificationControl.Records.Insert(0, tmp);
            }
        }

        /// <summary>
        /// 设置Notification
        /// </summary>
        /// <param name="args">AlertChangeArgs类</param>
        /// <param name="unit">时间范围</param>
        /// <param name="mode">模式</param>
        private void SetNotifications(AlertChangeArgs args, string unit, string mode)
        {
            // Assumes a new record until the window scan finds an existing one for the same type
            // and name.
            bool isSaveNewNode = true;
            bool isChangeValue = false;
            ChooseTimeUnit(ref isSaveNewNode, ref isChangeValue, args, unit, mode);
            if (isSaveNewNode)
                SetNewNode(args, unit);
            if (isSaveNewNode || isChangeValue)
            {
                // A new record with TimesLeft -1 stays in the in-memory list but is not announced,
                // uploaded, trimmed or written to the file.
                if (NotificationControl.Records[0].TimesLeft >= 0)
                {
                    if (isSaveNewNode)
                    {
                        // AverageHighNotify runs only for new records and may put a
                        // CpuOverLoadTime record at index 0, which is then the record sent below.
                        AverageHighNotify(); //平均负载过高通知
                    }
                    NotificationUpdateTime = DateTime.Now.ToString("yyyy.MM.dd-HH:mm:ss"); //此时设置NotificationUpdateTime，出现红框条件才会成立
                    RaiseCloudSave();
                    if (LoginAccountAPI.IfAnyAccountLogin && LoginAccountAPI.IfThisPcAdded) NotificationAPI.SendNotification(LoginAccountAPI.Account, NotificationAPI.NotificationText(NotificationControl.Records[0], LoginAccountAPI.HostName), "");
                    // Trimming happens before the file save and before the delayed upload runs, so
                    // both see at most 20 records, the oldest removed first.
                    while (NotificationControl.Records.Count > 20)
                        NotificationControl.Records.RemoveAt(NotificationControl.Records.Count - 1);
                    XMLProcessHelper.SaveJsonRecord(NotificationControl, "Notification.xml");
                }
            }
        }

        /// <summary>
        /// 相关相关CAM设备的通知
        /// </summary>
        /// <param name="args">AlertChangeArgs类</param>
        private void CamDeviceInstal(AlertChangeArgs args)
        {
            // Builds the install notice for the device family named by the DeviceInstallNotConnect
            // action and saves that family's current count, so the action stops firing until the
            // count changes again.
            NotificationRecordStructure tmp = new NotificationRecordStructure();
            SetNodeNowTime(tmp);
            NotificationUpdateTime = DateTime.Now.ToString("yyyy.MM.dd-HH:mm:ss"); //此时设置NotificationUpdateTime，出现红框条件才会成立
            if (args.Name == "Grid")
            {
                tmp.Name = "Grid";
                tmp.Type = args.Type;
                // The action raises "Grid" only when GridFanHub is non-null, so this length comes
                // from the same array it compared; the same holds for Kraken and Hue below.
                NotificationControl.BasicSetting.GridLastCount = _detector._aComputer.GridFanHub.Length;

            }
            else if (args.Name == "Kraken")
            {
                tmp.Name = "Kraken";
                tmp.Type = args.Type;
                NotificationControl.BasicSetting.KrakenLastCount = _detector._aComputer.KrakenCooler.Length;
            }
            else if (args.Name == "Hue")
            {
                // Stored with the display name "Hue+" while the event name is "Hue".
                tmp.Name = "Hue+";
                tmp.Type = args.Type;
                NotificationControl.BasicSetting.HueLastCount = _detector._aComputer.HuePlusLed.Length;
            }


            NotificationControl.Records.Insert(0, tmp);
            RaiseCloudSave();
            if (LoginAccountAPI.IfAnyAccountLogin && LoginAccountAPI.IfThisPcAdded) NotificationAPI.SendNotification(LoginAccountAPI.Account, NotificationAPI.NotificationText(NotificationControl.Records[0], LoginAccountAPI.HostName), "");
            XMLProcessHelper.SaveJsonRecord(NotificationControl, "Notification.xml");
        }

        /// <summary>
        /// 自定义的通知
        /// </summary>
        /// <param name="args">AlertChangeArgs类</param>
        private void CustomNotification(AlertChangeArgs args)
        {
            NotificationRecordStructure tmp;
            // Deduplicates by Name alone across all record types; FirstOrDefault runs the query,
            // and any record with the same name means nothing is added, saved or sent.
            IEnumerable<NotificationRecordStructure> isInList = NotificationControl.Records.Where(a => a.Name == args.Name);
            tmp = new NotificationRecordStructure();
            var p = isInList.FirstOrDefault();
            if (p != null)
            {
                return;
            }
            SetNodeNowTime(tmp);
            NotificationUpdateTime = DateTime.Now.ToString("yyyy.MM.dd-HH:mm:ss"); //此时设置NotificationUpdateTime，出现红框条件才会成立
            tmp.Name = args.Name;
            tmp.Type = AlertType.CustomNotification;
            NotificationControl.Records.Insert(0, tmp);
            RaiseCloudSave();
            if (LoginAccountAPI.IfAnyAccountLogin && LoginAccountAPI.IfThisPcAdded) NotificationAPI.SendNotification(LoginAccountAPI.Account, NotificationAPI.NotificationText(NotificationControl.Records[0], LoginAccountAPI.HostName), "");
            XMLProcessHelper.SaveJsonRecord(NotificationControl, "Notification.xml");
        }

        /// <summary>
        /// 设置只显示一次的Notification
        /// </summary>
        /// <param name="args">AlertChangeArgs类</param>
        /// <param name="unit">时间范围</param>
        /// <param name="mode">模式</param>
        private void SetNotificationsOneTime(AlertChangeArgs args, string unit, string mode)
        {
            NotificationRecordStructure tmp = new NotificationRecordStructure();
            SetNodeNowTime(tmp);
            NotificationUpdateTime = DateTime.Now.ToString("yyyy.MM.dd-HH:mm:ss"); //此时设置NotificationUpdateTime，出现红框条件才会成立
            // Only the two one-time types are recorded; both set IsWelcome, so after either one is
            // recorded the welcome action stops raising. Here the file is written before the cloud
            // upload is scheduled.
            if (args.Type == AlertType.WelcomeUserName || args.Type == AlertType.UploadSettingFailed)
            {

                tmp.Type = args.Type;
                tmp.Name = args.Name;
                NotificationControl.Records.Insert(0, tmp);
                NotificationControl.BasicSetting.IsWelcome = true;
                XMLProcessHelper.SaveJsonRecord(NotificationControl, "Notification.xml");
                RaiseCloudSave();
                if (LoginAccountAPI.IfAnyAccountLogin && LoginAccountAPI.IfThisPcAdded) NotificationAPI.SendNotification(LoginAccountAPI.Account, NotificationAPI.NotificationText(NotificationControl.Records[0], LoginAccountAPI.HostName), "");
            }
        }
        /// <summary>
        /// 处理Notification
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="args">AlertChangeArgs类</param>
        public void Notifications(object sender, AlertChangeArgs args)
        {
            // Upper-limit types use the daily window and act only when the value is strictly above
            // the limit. Example: CpuTemp 91 with limit 90 is recorded; 90 is not.
            if (args.Type == AlertType.CpuTemp || args.Type == AlertType.CpuLoad || args.Type == AlertType.HddLoad ||
                args.Type == AlertType.RamUsage || args.Type == AlertType.GpuTemp || args.Type == AlertType.GpuLoad || args.Type == AlertType.HddHeat)
            {
                if (args.Value > args.Limit.UpperAlertValue)
                    SetNotifications(args, "Day", "Greater");
            }
            else if (args.Type == AlertType.CpuFan || args.Type == AlertType.Mb_Fan1_Speed || args.Type == AlertType.Mb_Fan2_Speed ||
                args.Type == AlertType.Kraken_Pump_Speed || args.Type == AlertType.Kraken_Fan_Speed)
            {
                // Fan and pump types use the hourly window and act when the value is at or below
                // the lower limit, except a value of exactly -1, which is never recorded.
                if (args.Value <= args.Limit.LowerAlertValue && args.Value != -1)
                    SetNotifications(args, "Hour", "Smaller");
            }
            else if (args.Type == AlertType.Corsair_WaterInTemp || args.Type == AlertType.Corsair_WaterOutTemp)
            {
                // Corsair water temperatures use the hourly window with the upper-limit rule.
                if (args.Value > args.Limit.UpperAlertValue)
                    SetNotifications(args, "Hour", "Greater");
            }
            else if (args.Type == AlertType.WelcomeUserName || args.Type == AlertType.UploadSettingFailed)
            {
                // Unit and mode arguments pass through unchanged; SetNotificationsOneTime does not
                // read them.
                SetNotificationsOneTime(args, "OneTime", "OneTime");
            }
            else if (args.Type == AlertType.DeviceInstallNotConnect)
            {
                CamDeviceInstal(args);
            }
            else if (args.Type == AlertType.CustomNotification)
            {
                CustomNotification(args);
            }
        }
        /// <summary>
        /// 设备断开连接的notification
        /// </summary>
        /// <param name="device">不同设备接口的结构</param>
        public void DeviceDisconnect(DevicePort device)
        {
            // Disconnect records are made only while GarvanorComponentsNotification is on; the
            // name joins device and port with " At ".
            if (NotificationControl.BasicSetting.GarvanorComponentsNotification)
            {
                NotificationUpdateTime = DateTime.Now.ToString("yyyy.MM.dd-HH:mm:ss"); //此时设置NotificationUpdateTime，出现红框条件才会成立
                NotificationRecordStructure tmp = new NotificationRecordStructure();
                SetNodeNowTime(tmp);
                tmp.Type = AlertType.Disconnected;
                tmp.Name = device.Device + " At " + device.PortName;
                tmp.Value = 0;
                NotificationControl.Records.Insert(0, tmp);
                RaiseCloudSave();
                if (LoginAccountAPI.IfAnyAccountLogin && LoginAccountAPI.IfThisPcAdded) NotificationAPI.SendNotification(LoginAccountAPI.Account, NotificationAPI.NotificationText(NotificationControl.Records[0], LoginAccountAPI.HostName), "");
                // Saves the current count minus one as the family's last count; the next
                // DeviceInstallNotConnect check raises again unless the detector's array length
                // matches it. Example: two Grid hubs store 1, so if GridFanHub still has 2
                // entries, "Grid" is raised. Grid and Hue match by prefix, Kraken only exactly.
                if (device.Device.StartsWith("Grid"))
                    NotificationControl.BasicSetting.GridLastCount = _detector._aComputer.GridFanHub.Length - 1;
                else if (device.Device == "Kraken")
                    NotificationControl.BasicSetting.KrakenLastCount = _detector._aComputer.KrakenCooler.Length - 1;
                else if (device.Device.StartsWith("Hue"))
                    NotificationControl.BasicSetting.HueLastCount = _detector._aComputer.HuePlusLed.Length - 1;

                XMLProcessHelper.SaveJsonRecord(NotificationControl, "Notification.xml");
            }

        }

        /// <summary>
        /// 设置默认报警
        /// </summary>
        public void SetAlertLimits()
        {
            //欢迎警告	
            SetAlertLimit(AlertType.WelcomeUserName, new AlertLimit());
            //有接口且设备在此接口没有连接
            SetAlertLimit(AlertType.DeviceInstallNotConnect, new AlertLimit());

            // Defaults: CPU temperature 90, GPU temperature 80, HDD load 80; welcome and install
            // checks get empty limits. Types not listed keep whatever _stores already holds.
            SetAlertLimit(AlertType.CpuTemp, new AlertLimit()
            {
                UpperAlertValue = 90,
                LowerAlertValue = 0,
                IfPreviStatusInLimit = true
            });

            SetAlertLimit(AlertType.GpuTemp, new AlertLimit()
            {
                UpperAlertValue = 80,
                LowerAlertValue = 0,
                IfPreviStatusInLimit = true
            });

            SetAlertLimit(AlertType.HddLoad, new AlertLimit()
            {
                UpperAlertValue = 80,
                LowerAlertValue = 0,
                IfPreviStatusInLimit = true
            });

        }

        /// <summary>
        /// 设置硬盘报警
        /// </summary>
        /// <param name="settings">基础通知结构BasicNotificationStructure</param>
        public void SetHddAlertLimits(BasicNotificationStructure settings)
        {
            // HDD load is enabled only when both the setting and the detector's HDDEnabled are on;
            // otherwise its entry is removed. HddHeat is not touched here.
            if (settings.HddLoadNotification && _detector._myComputer.HDDEnabled)
                SetAlertLimit(AlertType.HddLoad, new AlertLimit()
                {
                    UpperAlertValue = settings.HddLoadUpperLimit,
                    LowerAlertValue = 0,
                    IfPreviStatusInLimit = true
                });
            else
                _stores.Remove(AlertType.HddLoad);
        }

        /// <summary>
        /// 根据Notification结构NotificationStructure设置各种报警
        /// </summary>
        /// <param name="settings">节点设置列表</param>
        public void SetAlertLimits(NotificationStructure settings)
        {
            // Replaces the shared notification object, records included, before the limits are
            // rebuilt from its BasicSetting.
            NotificationControl = settings;

            // Each optional type is added with the configured limit when its setting is on and
            // removed when off; every added limit restarts as in limit.
            if (settings.BasicSetting.CpuLoadNotification)
                SetAlertLimit(AlertType.CpuLoad, new AlertLimit()
                {
                    UpperAlertValue = settings.BasicSetting.CpuLoadUpperLimit,
                    LowerAlertValue = 0,
                    IfPreviStatusInLimit = true
                });
            else
                _stores.Remove(AlertType.CpuLoad);

            if (settings.BasicSetting.CpuTemperatureNotification)
                SetAlertLimit(AlertType.CpuTemp, new AlertLimit()
                {
                    UpperAlertValue = settings.BasicSetting.CpuTemperatureUpperLimit,
                    LowerAlertValue = 0,
                    IfPreviStatusInLimit = true
                });
            else
                _stores.Remove(AlertType.CpuTemp);

            // The upper bound of 100000 only fills the field; Notifications checks fan types
            // against the lower bound.
            if (settings.BasicSetting.CpuFanNotification)
                SetAlertLimit(AlertType.CpuFan, new AlertLimit()
                {
                    UpperAlertValue = 100000,
                    LowerAlertValue = settings.BasicSetting.CpuFanLowerLimit,
                    IfPreviStatusInLimit = true
                });
            else
                _stores.Remove(AlertType.CpuFan);

            if (settings.BasicSetting.GpuLoadNotification)
                SetAlertLimit(AlertType.GpuLoad, new AlertLimit()
                {
                    UpperAlertValue = settings.BasicSetting.GpuLoadUpperLimit,
                    LowerAlertValue = 0,
                    IfPreviStatusInLimit = true
                });
            else
                _stores.Remove(AlertType.GpuLoad);

            if (settings.BasicSetting.GpuTemperatureNotification)
                SetAlertLimit(AlertType.GpuTemp, new AlertLimit()
                {
                    UpperAlertValue = settings.BasicSetting.GpuTemperatureUpperLimit,
                    LowerAlertValue = 0,
                    IfPreviStatusInLimit = true
                });
            else
                _stores.Remove(AlertType.GpuTemp);

            SetHddAlertLimits(settings.BasicSetting);

            // Types this method does not mention, such as WelcomeUserName, RamUsage or HddHeat,
            // keep their current entries.
            if (settings.BasicSetting.GarvanorComponentsNotification)
                SetAlertLimit(AlertType.DeviceInstallNotConnect, new AlertLimit());
            else
                _stores.Remove(AlertType.DeviceInstallNotConnect);
        }

        private async void SaveNotifyRecordsToCloud()
        {
            try
            {
                // Waits 2 seconds on the token of the source current at that moment, so a
                // RaiseCloudSave during the wait ends this run.
                await Task.Delay(2000, _saveNotifyCancelTokenSource.Token);
                // Checks again after the delay so a cancellation that lands as the delay completes
                // still skips the upload.
                _saveNotifyCancelTokenSource.Token.ThrowIfCancellationRequested();
                // Uploads NotificationControl as it stands after the delay, labelled with its own
                // UpdateDate in "yyyy.MM.dd-HH:mm:ss" format.
                AzureCloud.UploadComponentSettings<NotificationStructure>(NotificationControl, LoginAccountAPI.HostName, "Notification", NotificationControl.UpdateDate.ToString("yyyy.MM.dd-HH:mm:ss"), true);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is the normal result of a newer save request, so it returns without
                // logging.
                return;
            }
            catch (Exception tError)
            {
                // The method is async void, so failures are posted here; nothing awaits it to
                // receive them.
                GlobalMessageQueue.PostExceptionMessage("SaveNotifyRecordsToCloud fail", tError);
            }
        }

    }
}
