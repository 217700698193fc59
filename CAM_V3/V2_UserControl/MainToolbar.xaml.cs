/*
 * Runs the application's title toolbar: a notification inbox fed by server pushes, a settings
 * popup menu, switching between the normal, mini and full-screen views, a screenshot button, the
 * sign-out reset and the light/dark theme switch. A server list arrives through
 * INotificationHandelr.NotifyUpdate and is copied into _notifyHistory. It is then thinned by
 * NotificationFilter and turned into NotificationDetail rows in NotificationPage, held in the
 * parallel notificationUI array. Deleting, read-marking and time refresh all depend on index i in
 * the list matching slot i in the array. Computer-data callbacks only refresh the relative "time
 * ago" labels, while read state, deletions and clears are written back through the connection
 * handed over in Ready. Persisted choices such as size mode, dark mode and login state live on
 * SetMultipleServer.CamPageRoot and are written to the local XML file through AllWindowProcess.
 */
using CAM;
using CAMV2;
using CAMV2.Core;
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware;
using CAMV2.Hardware.Detect;
using CAMV2.IconByCode;
using CAMV2.V2_Class;
using CAMV2.V2_UserControl;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using CAMV2.Data;
using CAMV2.Data.HardwareStructure;
using CAMV2.Data.Remoting;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.Serialization;
using RestSharp;
using System.Diagnostics.Eventing.Reader;
using System.Windows.Automation.Peers;
using ColorRGB = CAMV2.Hardware.Detect.GarvanorComponentSetting.ColorRGB;
namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// MainToolbar.xaml 的互動邏輯
    /// </summary>
    public partial class MainToolbar : UserControl, IComputerDataHandler, INotificationHandelr, IConnectionReadyNotifyHandler
    {
        /// <summary>
        /// Writes SetMultipleServer.CamPageRoot to the file named by _camPageXMLPath. Handlers that
        /// change a persisted setting call its SaveXMLRecord right after the change: minimize
        /// alert, mini and normal size mode, dark mode and login state.
        /// </summary>
        AllWindowProcess _process = new AllWindowProcess();
        private string _camPageXMLPath = "V2CamPageSaving.xml";

        /// <summary>
        /// Mirrors SettingMenu.IsOpen. Only OpenSettingMenu and CloseSettingMenu change it, and
        /// SettingBtn_MouseLeftButtonDown reads it to decide whether a click opens or closes the
        /// menu.
        /// </summary>
        private bool isSettingMenuOpen = false;
        /// <summary>
        /// Raised by SettingMenuMouseEnter and cleared by SettingMenuMouseLeave while the pointer
        /// is over one of the setting-menu labels.
        /// </summary>
        public bool isSettingSelect = false;
        public bool isNotifySelect = false;

        /// <summary>
        /// Set only by Ready. Every read-state save, single delete and clear-all goes through its
        /// Invoke("SaveNotificationRecords"), so those calls need Ready to have run first;
        /// otherwise the null reference is caught and reported by the surrounding catch.
        /// </summary>
        private ServerConnection _notifyConnection = null;
        public static ServerConnection _reLoginConnection = null;
        /// <summary>
        /// Current notification records in the server's order. Once a rebuild has filtered it,
        /// position i matches notificationUI[i] and the delete button named "Notify" + i.
        /// </summary>
        public List<NotificationRecordStructure> _notifyHistory = new List<NotificationRecordStructure>();
        int _currentNotifyCount = 0;

        /// <summary>
        /// Time of the latest timestamp-refresh tick, also used as "now" when rows are rebuilt.
        /// Before the first tick it is DateTime.MinValue, so every age comes out negative and
        /// TimePassed shows the "Now" text.
        /// </summary>
        public DateTime _nowTime = new DateTime();
        /// <summary>
        /// Time of the last label refresh. Starting at MinValue makes the first tick's span far
        /// larger than 60 seconds, so the first refresh happens at once.
        /// </summary>
        private DateTime _preTime = new DateTime();
        /// <summary>
        /// Unread count shown in UnReadNumber. It is rebuilt from zero on each row build and zeroed
        /// by ResetReadUI when records are marked read.
        /// </summary>
        private int _totalUnReadNotify = 0;
        /// <summary>
        /// Shared by the single-delete and clear-all handlers, so one list rewrite and server save
        /// finishes before the other starts.
        /// </summary>
        private object _lockDelete = new object();
        /// <summary>
        /// Update date of the first record of the last accepted server list. A push is ignored
        /// unless its first record is newer than this.
        /// </summary>
        private DateTime _notifyPreUpdateTime;
        /// <summary>
        /// One row per record, parallel to _notifyHistory. A slot stays null when
        /// SetNotificationText returns an empty string for that record, which is why every reader
        /// checks each slot for null.
        /// </summary>
        private NotificationDetail[] notificationUI { get; set; }
        private DateTime _openPopMenuTime = new DateTime(); //preview mouse up時，設定bool判斷是否有為click行為，沒有則為外觀上的移動時間
        private DateTime _closePopMenuTime = new DateTime(); //preview mouse up時，設定bool判斷是否有為click行為，沒有則為外觀上的移動時間
        /// <summary>
        /// Last MyComputer.LastUpdateTime seen. A callback carrying the same value is dropped
        /// before any work.
        /// </summary>
        private DateTime _lastUpdateTime = DateTime.MinValue;

        /// <summary>
        /// Allows one balloon tip per accepted server push. It is set true when a new list arrives
        /// and cleared once SetReadAndUnReadUI shows a tip, so rebuilds after a delete or a
        /// language change show none.
        /// </summary>
        bool _isFirstNotify = true;

        //Track Userbehavior
        int preActionIndex = -1;

        /// <summary>
        /// InitializeComponent must run before InitializeMouseMoveEvent, because the named buttons
        /// it wires up only exist after the XAML load.
        /// </summary>
        public MainToolbar()
        {
            InitializeComponent();
            InitializeMouseMoveEvent();
        }

        /// <summary>
        /// Receives the notification connection once it is ready. No other member of this class
        /// assigns _notifyConnection.
        /// </summary>
        void IConnectionReadyNotifyHandler.Ready(ServerConnection connection)
        {
            _notifyConnection = connection;
        }

        /// <summary>
        /// 接收到電腦資料時，每60秒更新一次通知的時間顯示
        /// </summary>
        async void IComputerDataHandler.NotifyUpdate(MyComputer data)
        {
            // Called with each computer-data update, but it only refreshes the "time ago" labels.
            // Example: ticks 0 s, 30 s and 65 s after the last refresh do nothing, nothing, then
            // refresh every label. Nothing runs while there are no rows or no history. Exceptions
            // are posted to GlobalMessageQueue rather than rethrown, which matters in an async
            // void method.
            try
            {
                if (_lastUpdateTime == data.LastUpdateTime) return;
                _lastUpdateTime = data.LastUpdateTime;

                //Notify Part
                if (notificationUI == null || _notifyHistory.Count == 0) return;

                // The span is computed here, but the 60-second test and the _preTime update both
                // run inside the dispatcher callback, so they happen together on the UI thread
                // that owns the labels.
                _nowTime = DateTime.Now;
                var timeSpan = new TimeSpan(_nowTime.Ticks - _preTime.Ticks);
                await Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    if (timeSpan.TotalSeconds > 60)
                    {
                        _preTime = _nowTime;
                        UpdateTimeStamp(_nowTime);
                    }
                }));
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Exception);
            }
        }

        async void INotificationHandelr.NotifyUpdate(NotificationStructure data)
        {
            // Runs on the UI dispatcher because accepting a push rebuilds the WPF rows in
            // NotificationPage.
            await Dispatcher.BeginInvoke(new Action(delegate ()
            {
                try
                {
                    // Records[0] acts as the freshness marker: the push is dropped when it is
                    // null, empty or not newer than the last accepted one. Example: last accepted
                    // first-record date 10:00 and incoming 10:00 means ignored; incoming 10:05
                    // means accepted.
                    if (data == null || data.Records == null || data.Records.Count == 0 || _notifyPreUpdateTime >= data.Records[0].UpdateDate) return;
                    // Re-arms the balloon tip before the rebuild, since SetReadAndUnReadUI only
                    // shows it while this flag is true.
                    _isFirstNotify = true;
                    // ToList makes a separate list object, so the filtering and deletes done later
                    // never change the pushed Records collection itself.
                    _notifyHistory = data.Records.ToList();
                    GetAllNotifications(data);
                }
                catch (Exception e)
                {
                    GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Exception);
                }
            }));
        }

        /// <summary>
        /// 取得server端的訊息
        /// </summary>
        private void GetAllNotifications(NotificationStructure data)
        {
            // Stores this push's first date as the new marker, then clears the page so the rebuild
            // starts from no rows.
            _notifyPreUpdateTime = data.Records[0].UpdateDate;
            NotificationPage.Children.Clear();
            BuildAndSetAllNotifyToUI(_notifyHistory);
        }

        /// <summary>
        /// 更新時間
        /// </summary>
        private void UpdateTimeStamp(DateTime now)
        {
            try
            {
                // Reads _notifyHistory at the same index as notificationUI, relying on both having
                // been built from the same filtered list. Null slots from records with no text are
                // skipped.
                for (int i = 0; i < notificationUI.Length; i++)
                {
                    if (notificationUI[i] == null) continue;
                    notificationUI[i].NotifyTime.Content = TimePassed(_notifyHistory[i], now);
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// 如果notifications達10筆以上，風扇通知每10筆只保留1筆，其他的會消掉
        /// </summary>
        private void NotificationFilter(ref List<NotificationRecordStructure> NotifyHistory)
        {
            try
            {
                // With fewer than ten records of any type the list is left alone. At ten or more,
                // only fan-speed records are thinned.
                if (NotifyHistory.Count < 10)
                {
                    return;
                }
                int count = 0;
                // Walking from the end lets items be removed without shifting the positions still
                // to be visited. Among fan-speed records met from the end, the first of every ten
                // is kept and the next nine removed: count 0 keeps, counts 1 to 9 remove, and at 9
                // the counter wraps back to 0. Example: 12 fan-speed records in a list of 15 keep
                // the 1st and 11th met, so 5 records remain.
                for (int i = NotifyHistory.Count - 1; i >= 0; i--)
                {
                    if (NotifyHistory[i].Type != DataXMLRecord.AlertType.fanSpeed)
                        continue;
                    if (count > 0)
                    {
                        // The list object itself is changed, so when the caller passes
                        // _notifyHistory, the stored history shrinks along with it.
                        NotifyHistory.Remove(NotifyHistory[i]);
                    }
                    if (count >= 9)
                    {
                        count = -1; //這一輪是為了檢查第10筆以後的notify那一輪，之後count++才會變為0
                    }
                    count++;
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// 第一次把notify的message顯示到UI
        /// </summary>
        /// <param name="NotifyHistory"> 1 notification </param>
        private void BuildAndSetAllNotifyToUI(List<NotificationRecordStructure> NotifyHistory)
        {
            try
            {
                // Filtering is done in place on the list passed in. When that list is
                // _notifyHistory, the stored history loses the thinned fan-speed records too and
                // stays the same length as the new notificationUI array.
                NotificationFilter(ref NotifyHistory);
                _currentNotifyCount = NotifyHistory.Count;
                // Hidden first and shown again by SetReadAndUnReadUI only when an unread record
                // remains.
                UnReadIcon.Visibility = Visibility.Hidden;
                int notifyCount = NotifyHistory.Count;
                // A new array replaces the previous rows' references. This method only adds
                // children, so callers clear NotificationPage beforehand.
                notificationUI = new NotificationDetail[notifyCount];
                if (notifyCount > 0)
                {
                    SetNotifyContent(NotifyHistory, notifyCount);
                    // Uses _nowTime from the latest refresh tick rather than the clock, so a
                    // rebuilt row shows the same age basis as rows refreshed earlier.
                    UpdateTimeStamp(_nowTime);
                    //調整Cleat all button的位置
                    if (notifyCount == 1) ClearAllBtn.Visibility = Visibility.Hidden;
                    else ClearAllBtn.Visibility = Visibility.Visible;
                }
                else
                {
                    // An empty list gets a single placeholder row instead of a page with no
                    // children, and Clear All is hidden.
                    AddNoNotificationComponent();
                    ClearAllBtn.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Exception);
            }
        }

        private void SetNotifyContent(List<NotificationRecordStructure> NotifyHistory, int notifyCount)
        {
            try
            {
                // Each record becomes a NotificationDetail added to NotificationPage in list
                // order. The delete button's name carries the index so
                // DeleteBtn_MouseLeftButtonDown can find the record again.
                for (int index = 0; index < notifyCount; index++)
                {
                    string NotificationText = SetNotificationText(NotifyHistory[index]); //Get Text Content

                    // A record with no text gets no row and leaves notificationUI[index] null.
                    // Later passes skip such slots.
                    if (NotificationText == "") continue;

                    notificationUI[index] = new NotificationDetail();
                    notificationUI[index].DeleteBtn.MouseLeftButtonDown += new MouseButtonEventHandler(DeleteBtn_MouseLeftButtonDown);
                    // The prefix is exactly six characters, matching the Remove(0, 6) that parses
                    // the index back. Example: index 3 gives "Notify3", which parses back to 3.
                    notificationUI[index].DeleteBtn.Name = "Notify" + index;

                    // The text is split at the first ". " into NotifyDetail1 and NotifyDetail2,
                    // skipping the two separator characters. Example: "Settings upload failed.
                    // Please try save your component settings again. " puts "Settings upload
                    // failed" in the first part and the rest in the second.
                    int separationIndex = NotificationText.IndexOf(". ");
                    if (separationIndex != -1)
                    {
                        notificationUI[index].NotifyDetail1.Text = NotificationText.Substring(0, separationIndex);
                        notificationUI[index].NotifyDetail2.Content = NotificationText.Remove(0, separationIndex + 2);
                        notificationUI[index].Height = 50;

                    }
                    else
                    {
                        // Without ". " the first ", " splits the text the same way. With neither,
                        // the whole text goes to the first part and the second stays blank. All
                        // three cases use the same height of 50.
                        int tmpIndex = NotificationText.IndexOf(", ");
                        if (tmpIndex != -1)
                        {
                            notificationUI[index].NotifyDetail1.Text = NotificationText.Substring(0, tmpIndex);
                            notificationUI[index].NotifyDetail2.Content = NotificationText.Remove(0, tmpIndex + 2);
                            notificationUI[index].Height = 50;
                        }
                        else
                        {
                            notificationUI[index].NotifyDetail1.Text = NotificationText;
                            notificationUI[index].NotifyDetail2.Content = "";
                            notificationUI[index].Height = 50;
                        }
                    }

                    // Only the final row drops its separator line. If the final record had no
                    // text, its slot was skipped and no line is hidden.
                    if (index == notifyCount - 1) notificationUI[index].BottomLine.Visibility = Visibility.Hidden;
                    NotificationPage.Children.Add(notificationUI[index]);
                }

                ////把是不是已讀顯示在UI上
                _totalUnReadNotify = 0;
                // The unread counter is zeroed just before this call because SetReadAndUnReadUI
                // only ever increments it.
                SetReadAndUnReadUI(NotifyHistory, notificationUI);
                //調整Notification Pannel 高度
                SetNotificationPageHeight(NotificationPage);
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// 把已讀和未讀顯示到UI上
        /// </summary>
        private void SetReadAndUnReadUI(List<NotificationRecordStructure> NotifyHistory, NotificationDetail[] notificationUI)
        {
            try
            {
                // A record counts as unread only when isRead is exactly "NO". Any other value,
                // including null, counts as read.
                for (int count = 0; count < NotifyHistory.Count; count++)
                {
                    if (NotifyHistory[count].isRead == "NO")
                    {
                        // An unread record at position 0 lights the diamond indicator on all three
                        // toolbars (main, mini and full-screen). Unread records further down do
                        // not touch it.
                        if (count == 0)
                        {
                            SetGraph2.MainWindow.MainWinToolbar.DiamondShapeFill.Background = Brushes.White;
                            SetGraph2.MainWindow.MinCAMScreen.MinCAMToolbar.DiamondShapeFill.Background = Brushes.White;
                            SetGraph2.MainWindow.FullScreenWindowView.FullScreenCAMToolbar.DiamondShapeFill.Background = Brushes.White;
                        }
                        if (notificationUI[count] != null) notificationUI[count].FullComponent.Background = Brushes.White;
                        _totalUnReadNotify++;
                    }
                    // The clear-all strip takes the last row's background, so it matches the row
                    // directly above it. If the last slot is null, the strip keeps its earlier
                    // brush.
                    if (count == NotifyHistory.Count - 1 && notificationUI[count] != null)
                        ClearAllBg.Background = notificationUI[count].FullComponent.Background;
                }
                //顯示UI的新通知，跳出彈窗用
                if (_totalUnReadNotify > 0 && _isFirstNotify && notificationUI[0] != null)
                {
                    // The tip uses the first row's first text part whenever any record is unread,
                    // and needs slot 0 to hold a row.
                    _isFirstNotify = false;
                    SetGraph2.MainWindow.ShowBalloonTip(notificationUI[0].NotifyDetail1.Text.ToString(), true);
                }

                ////顯示未讀訊息數量
                if (_totalUnReadNotify > 0)
                {
                    // Shows the total as a number. With a zero count the badge stays hidden from
                    // the earlier reset in BuildAndSetAllNotifyToUI.
                    UnReadIcon.Visibility = Visibility.Visible;
                    UnReadNumber.Content = _totalUnReadNotify;
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Exception);
            }
        }

        private void ResetReadUI(List<NotificationRecordStructure> NotifyHistory, NotificationDetail[] notificationUI)
        {
            try
            {
                // Records are marked read only when something was unread. Otherwise the method
                // just hides the badge and sends nothing to the server.
                if (_totalUnReadNotify != 0)
                {
                    _totalUnReadNotify = 0;

                    for (int count = 0; count < NotifyHistory.Count; count++)
                    {
                        // Position 0 resets the indicator on all three toolbars, mirroring how
                        // SetReadAndUnReadUI lit it.
                        if (count == 0)
                        {
                            SetGraph2.MainWindow.MainWinToolbar.DiamondShapeFill.Background = new SolidColorBrush(Color.FromRgb(243, 243, 243));
                            SetGraph2.MainWindow.MinCAMScreen.MinCAMToolbar.DiamondShapeFill.Background = new SolidColorBrush(Color.FromRgb(243, 243, 243));
                            SetGraph2.MainWindow.FullScreenWindowView.FullScreenCAMToolbar.DiamondShapeFill.Background = new SolidColorBrush(Color.FromRgb(243, 243, 243));
                        }
                        if (notificationUI[count] != null) notificationUI[count].FullComponent.Background = new SolidColorBrush(Color.FromRgb(243, 243, 243));

                        // The record objects themselves change, so any later rebuild from this
                        // list draws them as read even before the server sends a new list.
                        NotifyHistory[count].isRead = "YES";
                    }
                    ClearAllBg.Background = new SolidColorBrush(Color.FromRgb(243, 243, 243));
                    // The whole list, now all "YES", is then saved to the server in one call so
                    // the read state holds for the next push.
                    UnReadIcon.Visibility = Visibility.Hidden;

                    //setserver made already read
                    _notifyConnection.Invoke("SaveNotificationRecords", new object[] { NotifyHistory });
                }
                else
                {
                    UnReadIcon.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// 設定當沒有任何訊息時，要作的設定
        /// </summary>
        private void AddNoNotificationComponent()
        {
            // Builds one NotificationDetail with only the "no notifications" label visible. The
            // delete button, both text parts, the time and the separator are hidden, and the
            // localized text is set after the row is on the page.
            ClearAllBg.Background = new SolidColorBrush(Color.FromRgb(243, 243, 243));
            NotificationDetail newNoCountNotification = new NotificationDetail();
            newNoCountNotification.NoNotifyRecordLB.Visibility = Visibility.Visible;
            newNoCountNotification.BottomLine.Visibility = Visibility.Hidden;
            newNoCountNotification.DeleteBtn.Visibility = Visibility.Hidden;
            newNoCountNotification.NotifyDetail1.Visibility = Visibility.Hidden;
            newNoCountNotification.NotifyDetail2.Visibility = Visibility.Hidden;
            newNoCountNotification.NotifyTime.Visibility = Visibility.Hidden;
            NotificationPage.Children.Add(newNoCountNotification);
            newNoCountNotification.NoNotifyRecordLB.Content = MainWindow.MyresourceManager.GetString("NoNewNotifications", MainWindow.MycultureInfo);
        }
        /// <summary>
        /// 從notify按叉叉會移除掉單一通知
        /// </summary>
        private void DeleteBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            lock (_lockDelete)
            {
                try
                {
                    // The sender is the row's delete Grid. Stripping the six-character "Notify"
                    // prefix leaves the index. A name that does not parse makes int.Parse throw,
                    // which the catch below reports.
                    string index = ((Grid)sender).Name.Remove(0, 6);
                    int remveIndex = int.Parse(index);

                    //////Notify訊息的移除過程
                    _notifyHistory.RemoveAt(remveIndex);
                    // After the record at that index is removed, every row is rebuilt rather than
                    // patched. Names and indexes are regenerated from 0 and stay aligned with the
                    // shortened list.
                    NotificationPage.Children.Clear();

                    //處理訊息要移到ＵＩ上以及狀態切換為已讀
                    BuildAndSetAllNotifyToUI(_notifyHistory);
                    // The list saved here is the one just rebuilt, so any fan-speed thinning done
                    // during the rebuild is saved as well.
                    _notifyConnection.Invoke("SaveNotificationRecords", new object[] { _notifyHistory });

                    ////// 如果Notify訊息樹小於等於1的話就隱藏ClearAll
                    if (_notifyHistory.Count <= 1) ClearAllBtn.Visibility = Visibility.Hidden;

                    // notificationUI is already the new array here, so this compares the removed
                    // position with the new last slot.
                    if (remveIndex == notificationUI.Length - 1)
                        notificationUI[notificationUI.Length - 1].BottomLine.Visibility = Visibility.Hidden;

                    //調整Notification Pannel 高度
                    SetNotificationPageHeight(NotificationPage);
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
                }
            }
        }
        /// <summary>
        /// 按了Clear All移除所有Notify訊餓
        /// </summary>
        private void ClearAllBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            lock (_lockDelete)
            {
                try
                {
                    //Notify訊息的移除過程
                    _notifyHistory.Clear();
                    // Empties the history and the page and saves the empty list. ResetReadUI then
                    // clears the unread state before the placeholder row is added.
                    NotificationPage.Children.Clear();

                    //儲存notification到server
                    _notifyConnection.Invoke("SaveNotificationRecords", new object[] { _notifyHistory });
                    // notificationUI still holds the old rows here. With an empty list,
                    // ResetReadUI's loop runs zero times, so only the counter, badge and strip
                    // states can change.
                    ResetReadUI(_notifyHistory, notificationUI);

                    //如果Notify訊息樹小於等於1的話就隱藏ClearAll
                    if (_notifyHistory.Count <= 1) ClearAllBtn.Visibility = Visibility.Hidden;
                    AddNoNotificationComponent();
                    //調整Notification Pannel 高度
                    SetNotificationPageHeight(NotificationPage);
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
                }
            }
        }

        /// <summary>
        /// Turns a record's age into localized text, using the singular resource only when the
        /// number is exactly "1". Examples: 30 hours gives 1 day (TotalDays 1.25 truncated), 90
        /// minutes gives 1 hour, 45 minutes gives 45 minutes. Forty seconds or a negative age gives
        /// the "Now" text.
        /// </summary>
        public string TimePassed(NotificationRecordStructure _notificationHistory, DateTime _nowTime)
        {
            TimeSpan timepassed = new TimeSpan();
            string TextToBeReturn = "";

            timepassed = _nowTime - _notificationHistory.UpdateDate;
            try
            {
                if (timepassed.TotalMinutes >= 1440)
                {
                    TextToBeReturn = ((int)timepassed.TotalDays).ToString();
                    TextToBeReturn += TextToBeReturn != "1" ? MainWindow.MyresourceManager.GetString("DaysAgo", MainWindow.MycultureInfo) : MainWindow.MyresourceManager.GetString("DayAgo", MainWindow.MycultureInfo);

                    ////超過七天轉化為日期顯示
                    if (timepassed.Days > 7)
                    {
                        // Past seven whole days, the relative text is replaced by the update date
                        // as year/month/day with no zero padding. Seven days and some hours still
                        // reads as seven days.
                        TextToBeReturn = _notificationHistory.UpdateDate.Year + "/" + _notificationHistory.UpdateDate.Month + "/" + _notificationHistory.UpdateDate.Day;
                    }
                }
                else if (timepassed.TotalMinutes >= 60)
                {
                    TextToBeReturn = ((int)timepassed.TotalHours).ToString();
                    TextToBeReturn += (TextToBeReturn != "1" ? MainWindow.MyresourceManager.GetString("HoursAgo", MainWindow.MycultureInfo) : MainWindow.MyresourceManager.GetString("HourAgo", MainWindow.MycultureInfo));
                }
                else if (timepassed.TotalMinutes >= 1)
                {
                    // Minutes is only the minute component of the span, but this branch runs only
                    // under an hour, so it equals the total.
                    TextToBeReturn = timepassed.Minutes.ToString();
                    TextToBeReturn += (TextToBeReturn != "1" ? MainWindow.MyresourceManager.GetString("MinutesAgo", MainWindow.MycultureInfo) : MainWindow.MyresourceManager.GetString("MinuteAgo", MainWindow.MycultureInfo));
                }
                else
                {
                    TextToBeReturn = MainWindow.MyresourceManager.GetString("Now", MainWindow.MycultureInfo);
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Exception);
            }

            return TextToBeReturn;
        }

        /// <summary>
        /// Maps a record's AlertType to display text, mostly from localized resource templates
        /// filled with Name or Value. A null record, a null Name or an unlisted type returns an
        /// empty string, and SetNotifyContent then gives that record no row.
        /// </summary>
        public string SetNotificationText(NotificationRecordStructure NotificationHistory)
        {
            try
            {
                if (NotificationHistory != null && NotificationHistory.Name != null)
                {
                    if (NotificationHistory.Type == DataXMLRecord.AlertType.saveSetting)
                    {
                        // This type returns fixed English text rather than a resource. Its ". "
                        // makes SetNotifyContent split it into two parts.
                        return "Settings upload failed. Please try save your component settings again. ";
                    }
                    else if (NotificationHistory.Type == DataXMLRecord.AlertType.welcome)
                    {
                        return string.Format(MainWindow.MyresourceManager.GetString("WelcomeNotifyContent", MainWindow.MycultureInfo), NotificationHistory.Name, NotificationHistory.Name);
                    }
                    else if (NotificationHistory.Type == DataXMLRecord.AlertType.installComponent)
                    {
                        // Any component name containing "Grid" is replaced by one fixed display
                        // name; other names are shown as stored.
                        return string.Format(MainWindow.MyresourceManager.GetString("CAMComponentInstallContent1", MainWindow.MycultureInfo), NotificationHistory.Name.Contains("Grid") ? "Grid+ V2" : NotificationHistory.Name);
                    }
                    else if (NotificationHistory.Type == DataXMLRecord.AlertType.cpuPercentage)
                    {
                        return string.Format(MainWindow.MyresourceManager.GetString("CpuLoadNotifyContent", MainWindow.MycultureInfo), NotificationHistory.Value);
                    }
                    else if (NotificationHistory.Type == DataXMLRecord.AlertType.cpuTemp)
                    {
                        return string.Format(MainWindow.MyresourceManager.GetString("CputempNotifyContent", MainWindow.MycultureInfo), NotificationHistory.Value);
                    }
                    else if (NotificationHistory.Type == DataXMLRecord.AlertType.fanSpeed)
                    {
                        // The fan-speed text takes no arguments, so the record's Value is not
                        // shown and all such records read the same.
                        return string.Format(MainWindow.MyresourceManager.GetString("CpuFanNotifyContent1", MainWindow.MycultureInfo));
                    }
                    else if (NotificationHistory.Type == DataXMLRecord.AlertType.gpuPercentage)
                    {
                        // Only the GPU load value gets a "%" appended here. The other values go
                        // into their templates as stored.
                        return string.Format(MainWindow.MyresourceManager.GetString("GpuLoadNotifyContent", MainWindow.MycultureInfo), NotificationHistory.Value + "%");
                    }
                    else if (NotificationHistory.Type == DataXMLRecord.AlertType.gpuTemp)
                    {
                        return string.Format(MainWindow.MyresourceManager.GetString("GpuTempNotifyContent", MainWindow.MycultureInfo), NotificationHistory.Value);
                    }
                    else if (NotificationHistory.Type == DataXMLRecord.AlertType.hddLoad)
                    {
                        return string.Format(MainWindow.MyresourceManager.GetString("HddLoadNotifyContent", MainWindow.MycultureInfo), NotificationHistory.Name);
                    }
                    else if (NotificationHistory.Type == DataXMLRecord.AlertType.hddTemp)
                    {
                        return string.Format(MainWindow.MyresourceManager.GetString("HddTempNotifyContent", MainWindow.MycultureInfo), NotificationHistory.Value);
                    }
                    else if (NotificationHistory.Type == DataXMLRecord.AlertType.ramLoad)
                    {
                        return string.Format(MainWindow.MyresourceManager.GetString("RamLoadNotifyContent", MainWindow.MycultureInfo), NotificationHistory.Value);
                    }
                    else if (NotificationHistory.Type == DataXMLRecord.AlertType.cpuAverage)
                    {
                        return MainWindow.MyresourceManager.GetString("CpuAverageLoadNotifyContent", MainWindow.MycultureInfo);
                    }
                    else if (NotificationHistory.Type == DataXMLRecord.AlertType.mbAverage)
                    {
                        // Two resources are joined with a newline. How SetNotifyContent then
                        // splits the result depends on whether the resource text contains ". " or
                        // ", ".
                        return string.Format(MainWindow.MyresourceManager.GetString("MbAverageTempNotifyContent1", MainWindow.MycultureInfo) + "\n" + MainWindow.MyresourceManager.GetString("MbAverageTempNotifyContent2", MainWindow.MycultureInfo));
                    }
                    else if (NotificationHistory.Type == DataXMLRecord.AlertType.voltageChanged)
                    {
                        return string.Format(MainWindow.MyresourceManager.GetString("GridVlotageRangeNotifyContent", MainWindow.MycultureInfo), NotificationHistory.Name);
                    }
                    else if (NotificationHistory.Type == DataXMLRecord.AlertType.gridFanDamaged)
                    {
                        return string.Format(MainWindow.MyresourceManager.GetString("GridFanNotWorkNotifyContent1", MainWindow.MycultureInfo) + "\n" + MainWindow.MyresourceManager.GetString("GridFanNotWorkNotifyContent2", MainWindow.MycultureInfo), NotificationHistory.Name);
                    }
                    else if (NotificationHistory.Type == DataXMLRecord.AlertType.gridWattOverLoad)
                    {
                        return string.Format(MainWindow.MyresourceManager.GetString("GridWattNotifyContent", MainWindow.MycultureInfo), NotificationHistory.Name);
                    }
                    else if (NotificationHistory.Type == DataXMLRecord.AlertType.gridDisconnect)
                    {
                        // For disconnects, a name containing "Grid" maps to one of two fixed
                        // display names, chosen by whether it also contains "Rev2". Any other name
                        // passes through.
                        return string.Format(MainWindow.MyresourceManager.GetString("Disconnect1", MainWindow.MycultureInfo) + "\n" + MainWindow.MyresourceManager.GetString("Disconnect2", MainWindow.MycultureInfo),
                                                                                NotificationHistory.Name.Contains("Grid")?(NotificationHistory.Name.Contains("Rev2"))?"Grid+ V2":"Grid+":NotificationHistory.Name);
                    }
                    else if (NotificationHistory.Type == DataXMLRecord.AlertType.krakenGOneFanError || NotificationHistory.Type == DataXMLRecord.AlertType.krakenMini)
                    {
                        // Two alert types share each of these three texts, so both variants of the
                        // same device alert read alike.
                        return string.Format(MainWindow.MyresourceManager.GetString("KrakenFanNotify", MainWindow.MycultureInfo));
                    }
                    else if (NotificationHistory.Type == DataXMLRecord.AlertType.krakenGOnePumpError || NotificationHistory.Type == DataXMLRecord.AlertType.KrakenPump)
                    {
                        return string.Format(MainWindow.MyresourceManager.GetString("KrakenPumpNotify", MainWindow.MycultureInfo));
                    }
                    else if (NotificationHistory.Type == DataXMLRecord.AlertType.krakenGOneWaterTempError || NotificationHistory.Type == DataXMLRecord.AlertType.krakenWaterTemp)
                    {
                        return string.Format(MainWindow.MyresourceManager.GetString("KrakenWaterTempTooHigh", MainWindow.MycultureInfo));
                    }
                    else if(NotificationHistory.Type == DataXMLRecord.AlertType.DeviceDisconnected)
                    {
                        // Device-disconnected records use their Name as the whole text.
                        return NotificationHistory.Name;
                    }
                    else
                        return "";
                }
                else
                {
                    return "";
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Exception);
                // An error yields an empty string, which hides that record's row.
                return "";
            }
        }



        /// <summary>
        /// 如果notification超過5個，限制其SP高度
        /// </summary>
        /// <param name="Page">Notification Page</param>
        private void SetNotificationPageHeight(StackPanel Page)
        {
            try
            {
                // Six or more children (rows or the placeholder) cap the menu at 252 units and
                // give Clear All a 10-unit right margin. Fewer let the height size to content,
                // since NaN means Auto in WPF, and remove the margin.
                if (Page.Children.Count >= 6)
                {
                    NotificationMenuHeight.Height = 252;
                    ClearAllBtn.Margin = new Thickness(0, 0, 10, 0);
                }
                else
                {
                    NotificationMenuHeight.Height = double.NaN;
                    ClearAllBtn.Margin = new Thickness(0, 0, 0, 0);
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// 初始化各項物件的MouseMove Event，此功能是讓isAdvanced、isSetting、isNotify等bool值，控制toolbar是否能在移到面板後不做關閉的動作。
        /// </summary>
        private void InitializeMouseMoveEvent()
        {
            // Each handler is detached before it is attached, so calling this again never leaves a
            // handler subscribed twice. Detaching a handler that was never attached has no effect.
            BtnAboutCAM.MouseEnter -= SettingMenuMouseEnter;
            BtnLogInOut.MouseEnter -= SettingMenuMouseEnter;
            BtnSettings.MouseEnter -= SettingMenuMouseEnter;
            BtnInstallComponent.MouseEnter -= SettingMenuMouseEnter;
            BtnReportBug.MouseEnter -= SettingMenuMouseEnter;
            BtnSwitchCAM.MouseEnter -= SettingMenuMouseEnter;
            BtnTutorial.MouseEnter -= SettingMenuMouseEnter;

            BtnAboutCAM.MouseLeave -= SettingMenuMouseLeave;
            BtnLogInOut.MouseLeave -= SettingMenuMouseLeave;
            BtnSettings.MouseLeave -= SettingMenuMouseLeave;
            BtnInstallComponent.MouseLeave -= SettingMenuMouseLeave;
            BtnReportBug.MouseLeave -= SettingMenuMouseLeave;
            BtnSwitchCAM.MouseLeave -= SettingMenuMouseLeave;
            BtnTutorial.MouseEnter -= SettingMenuMouseLeave;

            BtnAboutCAM.MouseEnter += SettingMenuMouseEnter;
            BtnLogInOut.MouseEnter += SettingMenuMouseEnter;
            BtnSettings.MouseEnter += SettingMenuMouseEnter;
            BtnInstallComponent.MouseEnter += SettingMenuMouseEnter;
            BtnReportBug.MouseEnter += SettingMenuMouseEnter;
            BtnSwitchCAM.MouseEnter += SettingMenuMouseEnter;
            BtnTutorial.MouseEnter += SettingMenuMouseEnter;

            BtnAboutCAM.MouseLeave += SettingMenuMouseLeave;
            BtnLogInOut.MouseLeave += SettingMenuMouseLeave;
            BtnSettings.MouseLeave += SettingMenuMouseLeave;
            BtnInstallComponent.MouseLeave += SettingMenuMouseLeave;
            BtnReportBug.MouseLeave += SettingMenuMouseLeave;
            BtnSwitchCAM.MouseLeave += SettingMenuMouseLeave;
            BtnTutorial.MouseLeave += SettingMenuMouseLeave;

            // The camera button and the sun and moon toggles use the same detach-then-attach
            // wiring.
            CameraBtn.MouseLeftButtonDown -= CameraBtn_Click;
            CameraBtn.MouseLeftButtonDown += CameraBtn_Click;

            Sun.MouseLeftButtonDown -= DarkMode_MouseLeftButtonDown;
            Moon.MouseLeftButtonDown -= DarkMode_MouseLeftButtonDown;
            Sun.MouseLeftButtonDown += DarkMode_MouseLeftButtonDown;
            Moon.MouseLeftButtonDown += DarkMode_MouseLeftButtonDown;
        }

        public void SaveWindows(MainWindow mainWin)
        {
            try
            {
                // Stores the main window's current rendered size in the persisted page settings
                // and writes the file at once.
                SetMultipleServer.CamPageRoot.WindowsSetting.Height = mainWin.ActualHeight;
                SetMultipleServer.CamPageRoot.WindowsSetting.Width = mainWin.ActualWidth;
                _process.SaveXMLRecord(SetMultipleServer.CamPageRoot, _camPageXMLPath);
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Exception);
            }
        }
        private void SettingMenuMouseLeave(object sender, MouseEventArgs e)
        {
            // Senders must be Labels. Leaving restores a white background.
            isSettingSelect = false;
            Label item = (Label)sender;
            item.Background = new SolidColorBrush(Colors.White);
        }

        private void SettingMenuMouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                isSettingSelect = true;
                Label item = (Label)sender;
                // The hover colour is a translucent tint (alpha 80 of 255) drawn over the label.
                item.Background = new SolidColorBrush(Color.FromArgb(80, 6, 113, 168));
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);

            }
        }

        public void CloseBtn_Click(object sender, MouseButtonEventArgs e, MainWindow mainWin)
        {
            //當minimize到tray而不是minimize到工作列時跳出的訊息
            mainWin.Hide();
            // The window is hidden, not closed, before this check. The tray hint appears only
            // while EnableMinimizeAlert is still false and the pop-up option is checked. Setting
            // and saving the flag makes it a one-time message.
            try
            {
                if (SetMultipleServer.CamPageRoot.EnableMinimizeAlert == false && SetGraph2.MainWindow.DashBoardComponentPage.NotificationSettingPage.PopUpCheck.IsChecked == true)
                {
                    SetGraph2.MainWindow.ShowBalloonTip(MainWindow.MyresourceManager.GetString("ToOpenCAM_WindowsIcon", MainWindow.MycultureInfo), false);
                    SetMultipleServer.CamPageRoot.EnableMinimizeAlert = true;
                    _process.SaveXMLRecord(SetMultipleServer.CamPageRoot, _camPageXMLPath);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Full Screen畫面的開合
        /// </summary>
        public void MaxWindowBtn_Click(object sender, MouseButtonEventArgs e, MainWindow mainWin)
        {
            try
            {
                // When the full-screen view is not visible it takes over. Otherwise a minimized
                // full-screen view is only restored, and one already showing is left as it is.
                if (SetGraph2.MainWindow.FullScreenWindowView.Visibility != Visibility.Visible)
                {
                    // The size mode is written to both the static MainWindow field and the
                    // persisted settings, though this method does not save the file.
                    MainWindow.WhichCAMSize = SizeOfCAM.Full;
                    SetMultipleServer.CamPageRoot.WhichCAMSize = SizeOfCAM.Full;
                    SetGraph2.MainWindow.Hide();

                    // The target screen is the first whose working area contains the main window's
                    // top-left corner. A window placed beyond every screen falls back to the last
                    // listed screen.
                    var screens = System.Windows.Forms.Screen.AllScreens.ToList();
                    var screen = screens.FirstOrDefault(s =>
                        SetGraph2.MainWindow.Left >= s.WorkingArea.Left &&
                        SetGraph2.MainWindow.Left < s.WorkingArea.Right &&
                        SetGraph2.MainWindow.Top >= s.WorkingArea.Top &&
                        SetGraph2.MainWindow.Top < s.WorkingArea.Bottom);

                    // fallback for when CAM is beyond any screens current working area
                    if (screen == null)
                    {
                        screen = screens.LastOrDefault();
                    }
                    // Manual startup location lets the Left and Top set next take effect. The view
                    // is then sized to fill that screen's working area exactly, which excludes the
                    // taskbar.
                    SetGraph2.MainWindow.FullScreenWindowView.WindowStartupLocation = WindowStartupLocation.Manual;
                    SetGraph2.MainWindow.FullScreenWindowView.Left = screen.WorkingArea.Left;
                    SetGraph2.MainWindow.FullScreenWindowView.Top = screen.WorkingArea.Top;
                    SetGraph2.MainWindow.FullScreenWindowView.Width = screen.WorkingArea.Width;
                    SetGraph2.MainWindow.FullScreenWindowView.Height = screen.WorkingArea.Height;

                    // The loading overlay shows only the first time the advanced dashboard opens.
                    // IsClicked is set true afterwards, so later openings skip it.
                    if (AdvancedPanelDashboard.IsClicked == false)
                        SetGraph2.MainWindow.FullScreenWindowView.AdvancedLoading.Visibility = Visibility.Visible;
                    SetGraph2.MainWindow.FullScreenWindowView.Show();
                    AdvancedPanelDashboard.IsClicked = true;
                }
                else if (SetGraph2.MainWindow.FullScreenWindowView.WindowState == WindowState.Minimized)
                    SetGraph2.MainWindow.FullScreenWindowView.WindowState = WindowState.Normal;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        public void MinWindowBtn_Click(object sender, MouseButtonEventArgs e, MainWindow mainWin)
        {
            // The style is switched to SingleBorderWindow before minimizing, and this method
            // leaves it that way.
            mainWin.WindowStyle = WindowStyle.SingleBorderWindow;
            mainWin.WindowState = WindowState.Minimized;

        }
        public void CameraBtn_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Renders the main window at its ActualWidth and ActualHeight, truncated to whole
                // pixels, at 96 DPI. The bitmap is then encoded as a single-frame JPEG.
                RenderTargetBitmap bmp = new RenderTargetBitmap((int)(SetGraph2.MainWindow.ActualWidth), (int)(SetGraph2.MainWindow.ActualHeight), 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
                bmp.Render(SetGraph2.MainWindow);
                JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bmp));

                // Any visible earlier screenshot window is closed and a new one is always created,
                // so one is open after each click.
                if (SetGraph2.MainWindow.ScreenShotWindows != null && SetGraph2.MainWindow.ScreenShotWindows.IsVisible)
                {
                    SetGraph2.MainWindow.ScreenShotWindows.Close();
                }
                SetGraph2.MainWindow.ScreenShotWindows = new ScreenShot();
                SetGraph2.MainWindow.ScreenShotWindows.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                SetGraph2.MainWindow.ScreenShotWindows.Show();
                SetGraph2.MainWindow.ScreenShotWindows.ChangeLanguage();
                ImageBrush myBrush = new ImageBrush(bmp);
                myBrush.Stretch = Stretch.Uniform;
                myBrush.AlignmentX = AlignmentX.Left;
                myBrush.AlignmentY = AlignmentY.Top;
                // The JPEG goes into a fresh MemoryStream held by the screenshot window. The
                // preview shows the uncompressed bitmap scaled uniformly from the top-left corner.
                SetGraph2.MainWindow.ScreenShotWindows.picStream = new MemoryStream();
                encoder.Save(SetGraph2.MainWindow.ScreenShotWindows.picStream);
                SetGraph2.MainWindow.ScreenShotWindows.ScreenShotPic.Background = myBrush;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }

        }
        /// <summary>
        /// Setting Button
        /// </summary>
        public void BtnSettings_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Closes the popup first, then reuses the settings-window handler with null arguments,
            // which that handler does not read.
            CloseSettingMenu();
            SettingBtnBackground_MouseLeftButtonDown(null, null);
        }

        public void BtnAboutCAM_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                CloseSettingMenu();
                // A new About window is created only when the stored one exists and is hidden.
                // When it is visible or the reference is null, nothing opens.
                if (SetGraph2.MainWindow.AboutCAMWindows != null && !SetGraph2.MainWindow.AboutCAMWindows.IsVisible)
                {
                    SetGraph2.MainWindow.AboutCAMWindows = new AboutCAM();
                    SetGraph2.MainWindow.AboutCAMWindows.ChangeLanguage();
                    SetGraph2.MainWindow.AboutCAMWindows.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    SetGraph2.MainWindow.AboutCAMWindows.Show();
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        public void BtnLogInOut_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Runs the whole sign-out reset in order: close secondary windows, reset FPS state
                // and its files, run the account-specific steps, replace the login settings, clear
                // credentials and host data, restore default images and banner, and return to the
                // login window.
                LogInOutRefreshUI();
                SetGraphFPS.FPSLatestTime = new DateTime();   //fps grid upload
                FPSRecordProcessor.GameFPSRecordList = new List<FPSHistory>(); //clear fps list
                FPSRecordProcessor.FPSRecordListsMin = new List<List<FPSDataEntity>>();
                FPSRecordProcessor.FPSRecordListsSec = new List<List<FPSDataEntity>>();
                FPSRecordProcessor.IsNoFpsRecord = true;
                SetGraph2.MainWindow.FpsPage.FirstRun = true;

                // Deletes the local FPS upload file, the history file and the FPSRecord folder, to
                // match the in-memory FPS lists cleared just above.
                XMLProcessHelper.DeleteFile("LastUploadData.json");
                XMLProcessHelper.DeleteFile("GameFpsHistory.json");
                XMLProcessHelper.DeleteFolder("FPSRecord");

                EntryPoint._preLastUploadData = null;
                // The account-specific steps run only when a Label sender reads the localized
                // "LogOut" text. A null sender or a "LogIn" label skips them.
                // SettingBtn_MouseLeftButtonDown and ChangeLanguage keep that label text current.
                if (sender != null)
                    if (((Label)sender).Content.ToString() == MainWindow.MyresourceManager.GetString("LogOut", MainWindow.MycultureInfo))
                    {
                        // These use ExternalAccount and UserAccount from the current
                        // LoginWindowRoot, so they must run before it is replaced below.
                        DeleteLoginCookie(SetMultipleServer.CamPageRoot.LoginWindowRoot.ExternalAccount);
                        SetGraph2.MainWindow.ChangeHostGrid.Visibility = Visibility.Visible;
                        SetGraph2.MainWindow.IfShowHosts = true;
                        SetGraph2.MainWindow.ChangeHostList.SelectedIndex = 0;
                        SetLogoutFlagToServer();
                    }
                // Recorded before LoginWindowRoot is replaced, so the tracked logout carries the
                // departing account.
                UserEventTrackingHelper.RecordLogout(SetMultipleServer.CamPageRoot.LoginWindowRoot.UserAccount);
                LoginAccountAPI.IfAnyAccountLogin = false;

                SetMultipleServer.CamPageRoot.IsAccountLogin = false;
                // A new LoginWindowRoot drops the stored account fields. Remember-preference is
                // switched back on before the file is saved.
                SetMultipleServer.CamPageRoot.LoginWindowRoot = new LoginWindowRoot();
                SetMultipleServer.CamPageRoot.LoginWindowRoot.IsRememberPreference = true;
                _process.SaveXMLRecord(SetMultipleServer.CamPageRoot, _camPageXMLPath);

                LoginAccountAPI.UserPassword = null;
                LoginAccountAPI.type = null;
                LoginAccountAPI.socialID = null;
                LoginAccountAPI.token = null;

                //Host login資料清除
                SetGraph2.MainWindow.ChangeHostList.Clear();
                SetGraph2.MainWindow.ShowCurrentHost.Content = SetMultipleServer.CamPageRoot.LocalHostName;
                SetGraph2.MainWindow.ChangeHostList.HostNow.Content = SetMultipleServer.CamPageRoot.LocalHostName;

                //消去登入狀態下下載的照片
                BitmapImage src = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "Icon\\Pc_Default_Background.png"));
                BitmapImage src2 = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "Icon\\Pc_Default_Background.png"));
                ImageBrush bg = new ImageBrush(src);
                ImageBrush bg2 = new ImageBrush(src2);
                // Freezing makes the loaded bitmaps unmodifiable before they are used as
                // background brushes.
                src.Freeze();
                src2.Freeze();

                //把banner回復到local
                ColorRGB BannerColor = SetGraph2.MainWindow.GetInterfaceColor(SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor);
                SettingsGeneral.IsPictureBanner = false;
                SetGraph2.MainWindow.UpdateBanner(System.Drawing.Color.FromArgb(BannerColor.R, BannerColor.G, BannerColor.B));

                SetGraph2.MainWindow.SpecAllView.PictureBackground.Background = bg;
                SetGraph2.MainWindow.SpecAllView.ConfigureSpecSection.PictureBackground.Background = bg;
                GetCloudData.AccountPictureDate = "";
                GetCloudData.HostPictureDate = "";

                // All three CAM windows are hidden before the login window is initialized, and the
                // tray menu is rebuilt for the logged-out state.
                SetGraph2.MainWindow.SpecAllView.EditView.Visibility = Visibility.Hidden;
                SetGraph2.MainWindow.Hide();
                SetGraph2.MainWindow.MinCAMScreen.Hide();
                SetGraph2.MainWindow.FullScreenWindowView.Hide();
                SetGraph2.MainWindow.InitializeLoginWindow(false);
                SetMultipleServer.IsAnyAccountLogin = false;
                LoginWindow.IsFlowDone = false;
                LoginAccountAPI.PcDataOfAccount = null;
                LoginAccountAPI.HostNickname = null;
                SetGraph2.MainWindow._trayIcon.ContextMenu = SetGraph2.MainWindow.InitializeTrayIconMenu();
                // The current size mode is copied into the settings after this method's last save,
                // so it reaches the file only on a later save.
                SetMultipleServer.CamPageRoot.WhichCAMSize = MainWindow.WhichCAMSize;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        public void LogInOutRefreshUI()
        {
            try
            {
                // Closes secondary windows. Pending general-settings edits are cancelled before
                // the settings window closes, so they are not kept.
                if (SetGraph2.MainWindow.ManagePCWindows.IsVisible)
                {
                    SetGraph2.MainWindow.ManagePCWindows.Close();
                }
                if (SetGraph2.MainWindow.SettingWindows.IsVisible)
                {
                    if (SetGraph2.MainWindow.SettingWindows.SettingsGeneral.IsChanged())
                        SetGraph2.MainWindow.SettingWindows.SettingsGeneral.Cancel(null, null);
                    SetGraph2.MainWindow.SettingWindows.Close();
                }

                //Detail Tab reset Card setting
                SetGraph2.MainWindow.MainSectionSwitch.TabClick("DashBoard");
                SetGraph2.MainWindow.BasicLabel_MouseLeftButtonDown(null, null);
                SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.LabelButtonMinute_MouseLeftButtonDown(null, null);
                SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.LabelButtonMinute_MouseLeftButtonDown(null, null);
                SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.LabelButtonMinute_MouseLeftButtonDown(null, null);
                SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.LabelButtonMinute_MouseLeftButtonDown(null, null);
                SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.LabelButtonMinute_MouseLeftButtonDown(null, null);
                SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.LabelButtonMinute_MouseLeftButtonDown(null, null);
                SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedNetPart.LabelButtonMinute_MouseLeftButtonDown(null, null);
                SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedNetPart.LabelButtonMinute_MouseLeftButtonDown(null, null);

                // Hides the FPS page's login mask and its extra panel.
                SetGraph2.MainWindow.FpsPage.LoginMask.Visibility = Visibility.Hidden;
                SetGraph2.MainWindow.FpsPage.MorePanel.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        private void BtnReportBug_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the support web page by handing it to explorer.exe.
            ProcessStartInfo sInfo = new ProcessStartInfo("explorer.exe", "http://support.example/");
            Process.Start(sInfo);
        }
        public void BtnSwitchCAM_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Normal goes to mini; mini or full screen goes back to normal.
                CloseSettingMenu();
                if (MainWindow.WhichCAMSize == SizeOfCAM.Normal)
                    ShowMinSizeCAM();
                else
                    ShowNormalSizeCAM();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        public void ShowMinSizeCAM()
        {
            try
            {
                // Full screen is closed first. The main window is then collapsed and mini mode
                // saved. Setting Topmost true and then false brings the mini window to the front
                // without keeping it pinned there.
                if (MainWindow.WhichCAMSize == SizeOfCAM.Full)
                    SetGraph2.MainWindow.FullScreenWindowView.Close();
                MainWindow.WhichCAMSize = SizeOfCAM.Mini;
                SetGraph2.MainWindow.MainWin.Visibility = Visibility.Collapsed;
                SetMultipleServer.CamPageRoot.WhichCAMSize = SizeOfCAM.Mini;
                _process.SaveXMLRecord(SetMultipleServer.CamPageRoot, _camPageXMLPath);
                SetGraph2.MainWindow.MinCAMScreen.Topmost = true;
                SetGraph2.MainWindow.MinCAMScreen.Topmost = false;
                SetGraph2.MainWindow.MinCAMScreen.WindowState = WindowState.Normal;
                SetGraph2.MainWindow.MinCAMScreen.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                SetGraph2.MainWindow.MinCAMScreen.Show();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }

        }
        public void ShowNormalSizeCAM()
        {
            // Hides the mini and full-screen views and saves Normal. The saved position is
            // restored only when both Top and Left strings are non-empty; they are parsed with
            // double.Parse under the current culture. Otherwise the window is centred.
            MainWindow.WhichCAMSize = SizeOfCAM.Normal;
            SetMultipleServer.CamPageRoot.WhichCAMSize = SizeOfCAM.Normal;
            if (SetGraph2.MainWindow.MinCAMScreen.Visibility == Visibility.Visible)
                SetGraph2.MainWindow.MinCAMScreen.Visibility = Visibility.Collapsed;
            if (SetGraph2.MainWindow.FullScreenWindowView.Visibility == Visibility.Visible)
                SetGraph2.MainWindow.FullScreenWindowView.Visibility = Visibility.Collapsed;
            _process.SaveXMLRecord(SetMultipleServer.CamPageRoot, _camPageXMLPath);
            // Topmost stays true until after Show and is then cleared, which brings the window
            // forward once.
            SetGraph2.MainWindow.MainWin.Topmost = true;
            SetGraph2.MainWindow.MainWin.WindowState = WindowState.Normal;

            if (SetMultipleServer.CamPageRoot.WindowsSetting.Top != null &&
                SetMultipleServer.CamPageRoot.WindowsSetting.Top != "" &&
                SetMultipleServer.CamPageRoot.WindowsSetting.Left != null &&
                SetMultipleServer.CamPageRoot.WindowsSetting.Left != "")
            {
                SetGraph2.MainWindow.Top = double.Parse(SetMultipleServer.CamPageRoot.WindowsSetting.Top);
                SetGraph2.MainWindow.Left = double.Parse(SetMultipleServer.CamPageRoot.WindowsSetting.Left);
            }
            else
                SetGraph2.MainWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            SetGraph2.MainWindow.MainWin.Show();

            SetGraph2.MainWindow.MainWin.Topmost = false;
        }


        public void ShowFullScreenCAM()
        {
            // Passes nulls, since MaxWindowBtn_Click reads none of its sender, event or window
            // arguments.
            MaxWindowBtn_Click(null, null, SetGraph2.MainWindow);
        }
        private void SetLogoutFlagToServer()
        {
            // Opens a new ServerConnection to a fixed local endpoint and authenticates with the
            // current account and token. It runs before the sign-out reset replaces
            // LoginWindowRoot, so UserAccount is still the departing account.
            ServerConnection _connection = new ServerConnection("http://localhost:9143/");
            _connection.BuildAuthenticatedConnection(SetMultipleServer.CamPageRoot.LoginWindowRoot.UserAccount, SetMultipleServer.AuthenticateToken);
        }

        public void ChangeLanguage()
        {
            // Rebuilds every notification row so texts and ages are regenerated in the new
            // culture, then relabels the menu. The switch label follows the current size mode and
            // the login label follows LoginAccountAPI.IfAnyAccountLogin.
            NotificationPage.Children.Clear();
            BuildAndSetAllNotifyToUI(_notifyHistory);

            BtnInstallComponent.Content = MainWindow.MyresourceManager.GetString("InstallGARVANORDrivers", MainWindow.MycultureInfo);
            BtnTutorial.Content = MainWindow.MyresourceManager.GetString("Tutorial", MainWindow.MycultureInfo);
            BtnSettings.Content = MainWindow.MyresourceManager.GetString("Settings2", MainWindow.MycultureInfo);
            if (MainWindow.WhichCAMSize == SizeOfCAM.Normal)
                BtnSwitchCAM.Content = MainWindow.MyresourceManager.GetString("SwithMini", MainWindow.MycultureInfo);
            else
                BtnSwitchCAM.Content = MainWindow.MyresourceManager.GetString("SwitchBack", MainWindow.MycultureInfo);
            BtnAboutCAM.Content = MainWindow.MyresourceManager.GetString("AboutCAM", MainWindow.MycultureInfo) + "...";
            ClearWording.Content = MainWindow.MyresourceManager.GetString("ClearAll", MainWindow.MycultureInfo);

            if (LoginAccountAPI.IfAnyAccountLogin)
                BtnLogInOut.Content = MainWindow.MyresourceManager.GetString("LogOut", MainWindow.MycultureInfo);
            else
                BtnLogInOut.Content = MainWindow.MyresourceManager.GetString("LogIn", MainWindow.MycultureInfo);

            BtnReportBug.Content = MainWindow.MyresourceManager.GetString("Support", MainWindow.MycultureInfo);
            // An open screenshot window is relabelled as well.
            if (SetGraph2.MainWindow.ScreenShotWindows != null && SetGraph2.MainWindow.ScreenShotWindows.IsVisible)
            {
                SetGraph2.MainWindow.ScreenShotWindows.ChangeLanguage();
            }



        }

        public void TestSettingBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Toggles the settings menu, then runs the login/logout handler with the same
                // sender. Errors here go to ErrorXMLProcess instead of the message queue.
                SettingBtn_MouseLeftButtonDown(sender, e);
                BtnLogInOut_MouseLeftButtonDown(sender, e);
            }
            catch (Exception ex)
            {
                ErrorXMLProcess.ExceptionForClient(ex);
            }
        }

        private void MailBoxIconClose()
        {
            // Runs when the notification popup closes: swaps the icon and marks every record read,
            // saving to the server if anything was unread.
            MailCloseIcon.Visibility = Visibility.Hidden;
            MailOpenIcon.Visibility = Visibility.Visible;

            ResetReadUI(_notifyHistory, notificationUI);
        }
        private void MailBoxIconOpen()
        {
            // Shown while the popup is open. Read state is left unchanged until the popup closes.
            MailCloseIcon.Visibility = Visibility.Visible;
            MailOpenIcon.Visibility = Visibility.Hidden;
        }
        private void SettingBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The login label is refreshed from SetMultipleServer.IsAnyAccountLogin before the
            // toggle, because BtnLogInOut_MouseLeftButtonDown decides by that label's text.
            if (SetMultipleServer.IsAnyAccountLogin)
                BtnLogInOut.Content = MainWindow.MyresourceManager.GetString("LogOut", MainWindow.MycultureInfo);
            else
                BtnLogInOut.Content = MainWindow.MyresourceManager.GetString("LogIn", MainWindow.MycultureInfo);
            if (isSettingMenuOpen)
                CloseSettingMenu();
            else
                OpenSettingMenu();
        }
        /// <summary>
        /// 關閉SettingMenu，此方法用在PopMenu__Closed func 或是其它面板要隱藏Toolbar的場合
        /// </summary>
        public void CloseSettingMenu()
        {
            // Calling this when the menu is already closed just rewrites the same values. Since
            // IsOpen is already false then, SettingMenu_Closed calling back here raises no further
            // Closed event.
            isSettingMenuOpen = false;
            SettingBtnIcon.Fill = new SolidColorBrush(Colors.White);
            SettingBtnBackground.Background = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
            // The full-screen toolbar's settings icon is reset too, with its own fixed grey fill.
            SetGraph2.MainWindow.FullScreenWindowView.FullScreenCAMToolbar.SettingBtnIcon.Fill = new SolidColorBrush(Color.FromRgb(206, 206, 206));

            SettingMenu.IsOpen = isSettingMenuOpen;
        }
        /// <summary>
        /// 打開SettingMenu，此方法用在PopMenu__Opened func 或是其它面板要隱藏Toolbar的場合
        /// </summary>
        private void OpenSettingMenu()
        {
            // Sets the flag and the highlighted colours before opening. SettingMenu_Opened calls
            // back here and rewrites the same values.
            isSettingMenuOpen = true;
            SettingBtnIcon.Fill = new SolidColorBrush(Colors.Black);
            SettingBtnBackground.Background = new SolidColorBrush(Colors.White);

            SettingMenu.IsOpen = isSettingMenuOpen;
        }
        public void MailBox_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Opens the inbox only when more than 0.4 s have passed since either popup last
            // closed. With StaysOpen false, a click on the icon while the popup is open closes it
            // first and stamps _closePopMenuTime, so the same click's mouse-up does not reopen it.
            // Example: closed at 0.0 s and mouse-up at 0.1 s keeps it closed; a new click at 1.0 s
            // opens it.
            _openPopMenuTime = DateTime.Now;
            TimeSpan duration = new TimeSpan(_openPopMenuTime.Ticks - _closePopMenuTime.Ticks);
            if (duration.TotalSeconds > 0.4)
            {
                // StaysOpen false lets a click outside close the popup. The Closed handler sets it
                // back to true.
                NotificationMenu.StaysOpen = false;
                NotificationMenu.IsOpen = true;
            }
        }

        private void NotificationMenu_Closed(object sender, EventArgs e)
        {
            // Stamps the close time read by both PreviewMouseUp guards, and marks everything read
            // through MailBoxIconClose.
            NotificationMenu.StaysOpen = true;
            MailBoxIconClose();
            _closePopMenuTime = DateTime.Now;

            //Track user behavior
            SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.Notification, false);
            // Ends notification timing and resumes the action that was active when the popup
            // opened.
            SetGraph2.MainWindow._CamTracker.RecordTimeAction(preActionIndex, true);
        }
        private void NotificationMenu_Opened(object sender, EventArgs e)
        {
            MailBoxIconOpen();

            //Track user behavior
            preActionIndex = SetGraph2.MainWindow._CamTracker.preActionIndex;
            // The tracker's current action index was saved first so the close handler can resume
            // it after notification timing ends.
            SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.Notification, true);


        }

        private void SettingBtnBackground_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Uses the same 0.4 s guard as the inbox and shares both timestamps, so closing either
            // popup blocks opening the other for that long.
            _openPopMenuTime = DateTime.Now;
            TimeSpan duration = new TimeSpan(_openPopMenuTime.Ticks - _closePopMenuTime.Ticks);
            if (duration.TotalSeconds > 0.4)
            {
                SettingMenu.StaysOpen = false;
                OpenSettingMenu();
            }
        }

        private void SettingMenu_Closed(object sender, EventArgs e)
        {
            // Resets the menu state and stamps the close time. StaysOpen returns to true until the
            // next guarded open sets it false.
            CloseSettingMenu();
            SettingMenu.StaysOpen = true;
            _closePopMenuTime = DateTime.Now;
        }
        private void SettingMenu_Opened(object sender, EventArgs e)
        {
            // Refreshes the switch label for the current size mode each time the menu opens.
            OpenSettingMenu();
            if (MainWindow.WhichCAMSize == SizeOfCAM.Normal)
                BtnSwitchCAM.Content = MainWindow.MyresourceManager.GetString("SwithMini", MainWindow.MycultureInfo);
            else
                BtnSwitchCAM.Content = MainWindow.MyresourceManager.GetString("SwitchBack", MainWindow.MycultureInfo);
        }
        public void DeleteLoginCookie(string accountType)
        {


            // Only the three social account types have cookies to clear; any other value returns
            // at once. The chosen login window's destination URL is the scope the cookies are read
            // from.
            if (accountType != "google" && accountType != "facebook" && accountType != "qq")
                return;

            string ret = string.Empty;
            string destinationLink = string.Empty;
            if (accountType == "google")
                destinationLink = GoogleLoginWindow.destinationURL;
            else if (accountType == "facebook")
                destinationLink = FacebookLoginWindow.destinationURL;
            else if (accountType == "qq")
                destinationLink = QQLoginWindow.destinationURL;

            Uri uri = new Uri(destinationLink);
            try
            {
                // A Win32Exception from GetCookie, raised when the cookies cannot be read
                // (including when none exist), ends the method with nothing deleted.
                ret = Application.GetCookie(uri);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                return;
            }


            if (!string.IsNullOrEmpty(ret))
            {
                // The cookie string is split on ';', and each part with '=' after its first
                // character gives a trimmed name to delete. Example: "a=1; b=2" deletes a and b; a
                // part such as "=x" is skipped.
                string[] spliter = ret.Split(';');
                foreach (string item in spliter)
                {
                    if (item.IndexOf('=') > 0)
                    {
                        DeleteCookie(item.Substring(0, item.IndexOf('=')).Trim(), uri, accountType);
                    }
                }
            }
        }

        private static void DeleteCookie(string name, Uri url, string accountType)
        {
            try
            {
                // Overwrites the cookie with an empty value that expired one day ago, with the
                // date in RFC 1123 format "R", path / and domain "." + accountType + ".com". An
                // expired cookie is dropped by the store. Failures are ignored.
                DateTime _expiresDateAsUtc = DateTime.UtcNow - TimeSpan.FromDays(1);
                string cookieValue = string.Format("{0}=; expires={1}; path=/; domain=.{2}.com", name, _expiresDateAsUtc.ToString("R"), accountType);
                Application.SetCookie(url, cookieValue);
            }
            catch (Exception)
            {
            }
        }

        private void MinCAMBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Delegates to MaxWindows on the main window's ResizeFullPage.
            SetGraph2.MainWindow.ResizeFullPage.MaxWindows();
        }

        private void SettingBtnBackground_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A new settings window is built when there is none or the old one is hidden. A
            // visible one is only brought to the front.
            if (SetGraph2.MainWindow.SettingWindows == null || (SetGraph2.MainWindow.SettingWindows != null && !SetGraph2.MainWindow.SettingWindows.IsVisible))
            {
                // The shared NotificationSettingPage element is removed from the old window's
                // panel first, because a WPF element that already has a parent cannot be added to
                // another panel.
                if (SetGraph2.MainWindow.SettingWindows != null)
                    SetGraph2.MainWindow.SettingWindows.NotificationsPanel.Children.Clear();

                SetGraph2.MainWindow.SettingWindows = new SettingWindows();
                SetGraph2.MainWindow.SettingWindows.SettingsGeneral.InitialLanguage();
                // The settings banner reuses the main banner's current brush.
                SetGraph2.MainWindow.SettingWindows.SettingsGeneral.PictureBackground.Background = SetGraph2.MainWindow.MainWinBanner.Background;
                SetGraph2.MainWindow.SettingWindows.NotificationsPanel.Children.Add(SetGraph2.MainWindow.DashBoardComponentPage.NotificationSettingPage);

                SetGraph2.MainWindow.SettingWindows.ChangeLanguage();
                SetGraph2.MainWindow.SettingWindows.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                SetGraph2.MainWindow.SettingWindows.Show();
            }
            else if (SetGraph2.MainWindow.SettingWindows.IsVisible)
            {
                SetGraph2.MainWindow.SettingWindows.Topmost = true;   //強制顯示window在最前面一層
                SetGraph2.MainWindow.SettingWindows.Topmost = false;  //預設為false，一般放至桌面不會放在最前
            }
        }
        private void BtnTutorial_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // TutorialVersion is cleared in memory before the tutorial starts; this handler does
            // not save the file.
            SetMultipleServer.CamPageRoot.CAMSetting.TutorialVersion = "";

            SetGraph2.MainWindow.TutorialPage.StartTutorial();
            CloseSettingMenu();
        }
        private void BtnInstallComponent_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CloseSettingMenu();
            // Closes the menu, then follows the same create-or-bring-forward pattern as the
            // settings window.
            if (SetGraph2.MainWindow.InstallComponentWindows == null || (SetGraph2.MainWindow.InstallComponentWindows != null && !SetGraph2.MainWindow.InstallComponentWindows.IsVisible))
            {
                SetGraph2.MainWindow.InstallComponentWindows = new InstallComponentWindows();
                SetGraph2.MainWindow.InstallComponentWindows.ChangeLanguage();
                SetGraph2.MainWindow.InstallComponentWindows.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                SetGraph2.MainWindow.InstallComponentWindows.Show();
            }
            else if (SetGraph2.MainWindow.InstallComponentWindows.IsVisible)
            {
                SetGraph2.MainWindow.InstallComponentWindows.Topmost = true;   //強制顯示window在最前面一層
                SetGraph2.MainWindow.InstallComponentWindows.Topmost = false;  //預設為false，一般放至桌面不會放在最前
            }
        }

        public void ChangeIconColor()
        {
            // Gives every toolbar icon one fixed grey brush, including both camera parts, the
            // separator and all nine sun parts.
            CloseIcon.Fill = new SolidColorBrush(Color.FromRgb(206, 206, 206));
            MaxWindowIcon.Fill = new SolidColorBrush(Color.FromRgb(206, 206, 206));
            MinWindowIcon.Fill = new SolidColorBrush(Color.FromRgb(206, 206, 206));
            MinCAMIcon.Fill = new SolidColorBrush(Color.FromRgb(206, 206, 206));
            SettingBtnIcon.Fill = new SolidColorBrush(Color.FromRgb(206, 206, 206));
            MailOpenIcon.Fill = new SolidColorBrush(Color.FromRgb(206, 206, 206));
            MailCloseIcon.Fill = new SolidColorBrush(Color.FromRgb(206, 206, 206));
            CameraBtn.fill1.Fill = new SolidColorBrush(Color.FromRgb(206, 206, 206));
            CameraBtn.fill2.Fill = new SolidColorBrush(Color.FromRgb(206, 206, 206));
            SeprateIcon.Stroke = new SolidColorBrush(Color.FromRgb(206, 206, 206));
            Sun.Fill1.Fill = new SolidColorBrush(Color.FromRgb(206, 206, 206));
            Sun.Fill2.Fill = new SolidColorBrush(Color.FromRgb(206, 206, 206));
            Sun.Fill3.Fill = new SolidColorBrush(Color.FromRgb(206, 206, 206));
            Sun.Fill4.Fill = new SolidColorBrush(Color.FromRgb(206, 206, 206));
            Sun.Fill5.Fill = new SolidColorBrush(Color.FromRgb(206, 206, 206));
            Sun.Fill6.Fill = new SolidColorBrush(Color.FromRgb(206, 206, 206));
            Sun.Fill7.Fill = new SolidColorBrush(Color.FromRgb(206, 206, 206));
            Sun.Fill8.Fill = new SolidColorBrush(Color.FromRgb(206, 206, 206));
            Sun.Fill9.Fill = new SolidColorBrush(Color.FromRgb(206, 206, 206));
        }

        public void DarkMode_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Records the toggle, flips IsDarkMode, saves the file and then applies the theme
            // through DarkMode.
            SetGraph2.MainWindow._CamTracker.RecordSingleAction((int)SingleAction.DarkMode);

            if (SetMultipleServer.CamPageRoot.CAMSetting.IsDarkMode)
                SetMultipleServer.CamPageRoot.CAMSetting.IsDarkMode = false;
            else
                SetMultipleServer.CamPageRoot.CAMSetting.IsDarkMode = true;
            _process.SaveXMLRecord(SetMultipleServer.CamPageRoot, _camPageXMLPath);
            DarkMode();
        }

        public void DarkMode()
        {
            // Applies the current IsDarkMode value. Light mode shows the sun on all three toolbars
            // and dark mode shows the moon; then the shared brush resources are replaced.
            if (!SetMultipleServer.CamPageRoot.CAMSetting.IsDarkMode)
            {
                SetGraph2.MainWindow.MainWinToolbar.Sun.Visibility = Visibility.Visible;
                SetGraph2.MainWindow.FullScreenWindowView.FullScreenCAMToolbar.Sun.Visibility = Visibility.Visible;
                SetGraph2.MainWindow.MinCAMScreen.MinCAMToolbar.Sun.Visibility = Visibility.Visible;
                SetGraph2.MainWindow.MainWinToolbar.Moon.Visibility = Visibility.Hidden;
                SetGraph2.MainWindow.FullScreenWindowView.FullScreenCAMToolbar.Moon.Visibility = Visibility.Hidden;
                SetGraph2.MainWindow.MinCAMScreen.MinCAMToolbar.Moon.Visibility = Visibility.Hidden;

                //Color Scheme
                ColorRGB defAC = new ColorRGB();
                // A pending TempInterfaceColor, when set, takes precedence over the saved accent
                // colour.
                if (SetMultipleServer.TempInterfaceColor == null)
                {
                    defAC = new ColorRGB { R = SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.R, G = SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.G, B = SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.B };
                }
                else
                {
                    defAC = new ColorRGB { R = SetMultipleServer.TempInterfaceColor.R, G = SetMultipleServer.TempInterfaceColor.G, B = SetMultipleServer.TempInterfaceColor.B };
                }

                // GetInterfaceColor derives a second colour from the accent, and light mode uses
                // it for all three banner brushes.
                ColorRGB TBefAC = SetGraph2.MainWindow.GetInterfaceColor(new ColorRGB { R = defAC.R, G = defAC.G, B = defAC.B });

                // Each resource key gets a new brush instead of having the old one edited, so any
                // element that looks the key up again sees the new colour.
                Application.Current.Resources["BannerColorBrush"] = new SolidColorBrush(Color.FromRgb(TBefAC.R, TBefAC.G, TBefAC.B));
                Application.Current.Resources["BannerColorBrush2"] = new SolidColorBrush(Color.FromRgb(TBefAC.R, TBefAC.G, TBefAC.B));
                Application.Current.Resources["BannerColorBrush3"] = new SolidColorBrush(Color.FromRgb(TBefAC.R, TBefAC.G, TBefAC.B));

                Application.Current.Resources["AccentColorBrush"] = new SolidColorBrush(Color.FromRgb(defAC.R, defAC.G, defAC.B));
                Application.Current.Resources["AccentColorBrush2"] = new SolidColorBrush(Color.FromRgb(153, 153, 153));

                Application.Current.Resources["BackgroundColor"] = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                Application.Current.Resources["BackgroundColor2"] = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                Application.Current.Resources["TabButtonBackground"] = new SolidColorBrush(Color.FromRgb(238, 238, 238));
                Application.Current.Resources["PreviousTabButtonBackground"] = new SolidColorBrush(Color.FromRgb(70, 70, 70));
                Application.Current.Resources["Color204"] = new SolidColorBrush(Color.FromRgb(204, 204, 204));
                Application.Current.Resources["ColorDark204"] = new SolidColorBrush(Color.FromRgb(204, 204, 204));
                Application.Current.Resources["ScrollBar204"] = new SolidColorBrush(Color.FromRgb(204, 204, 204));
                Application.Current.Resources["BarColor238"] = new SolidColorBrush(Color.FromRgb(238, 238, 238));
                Application.Current.Resources["PreviousBarColor238"] = new SolidColorBrush(Color.FromRgb(70, 70, 70));
                Application.Current.Resources["ChartColor238"] = new SolidColorBrush(Color.FromRgb(238, 238, 238));
                Application.Current.Resources["Color248"] = new SolidColorBrush(Color.FromRgb(248, 248, 248));

                Application.Current.Resources["FontColorBlack"] = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                Application.Current.Resources["FontColorBlack2"] = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                Application.Current.Resources["FontColor57"] = new SolidColorBrush(Color.FromRgb(57, 57, 57));
                Application.Current.Resources["FontColor572"] = new SolidColorBrush(Color.FromRgb(57, 57, 57));
                Application.Current.Resources["FontColor102"] = new SolidColorBrush(Color.FromRgb(102, 102, 102));
                Application.Current.Resources["FontColor1022"] = new SolidColorBrush(Color.FromRgb(102, 102, 102));
                Application.Current.Resources["FontColor1023"] = new SolidColorBrush(Color.FromRgb(102, 102, 102));

                Application.Current.Resources["FontColor155"] = new SolidColorBrush(Color.FromRgb(155, 155, 155));

                Application.Current.Resources["Color51"] = new SolidColorBrush(Color.FromRgb(51, 51, 51));

            }
            else
            {
                SetGraph2.MainWindow.MainWinToolbar.Sun.Visibility = Visibility.Hidden;
                SetGraph2.MainWindow.FullScreenWindowView.FullScreenCAMToolbar.Sun.Visibility = Visibility.Hidden;
                SetGraph2.MainWindow.MinCAMScreen.MinCAMToolbar.Sun.Visibility = Visibility.Hidden;
                SetGraph2.MainWindow.MainWinToolbar.Moon.Visibility = Visibility.Visible;
                SetGraph2.MainWindow.FullScreenWindowView.FullScreenCAMToolbar.Moon.Visibility = Visibility.Visible;
                SetGraph2.MainWindow.MinCAMScreen.MinCAMToolbar.Moon.Visibility = Visibility.Visible;

                //Color Scheme
                ColorRGB defAC = new ColorRGB();
                if (SetMultipleServer.TempInterfaceColor == null)
                {
                    defAC = new ColorRGB { R = SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.R, G = SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.G, B = SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.B };
                }
                else
                {
                    defAC = new ColorRGB { R = SetMultipleServer.TempInterfaceColor.R, G = SetMultipleServer.TempInterfaceColor.G, B = SetMultipleServer.TempInterfaceColor.B };
                }

                ColorRGB TBefAC = SetGraph2.MainWindow.GetInterfaceColor(new ColorRGB { R = defAC.R, G = defAC.G, B = defAC.B });

                // In dark mode only BannerColorBrush2 follows the accent; the other two banner
                // brushes get fixed colours.
                Application.Current.Resources["BannerColorBrush"] = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                Application.Current.Resources["BannerColorBrush2"] = new SolidColorBrush(Color.FromRgb(defAC.R, defAC.G, defAC.B));
                Application.Current.Resources["BannerColorBrush3"] = new SolidColorBrush(Color.FromRgb(57, 57, 57));

                Application.Current.Resources["AccentColorBrush"] = new SolidColorBrush(Color.FromRgb(defAC.R, defAC.G, defAC.B));
                Application.Current.Resources["AccentColorBrush2"] = new SolidColorBrush(Color.FromRgb(defAC.R, defAC.G, defAC.B));

                Application.Current.Resources["BackgroundColor"] = new SolidColorBrush(Color.FromRgb(57, 57, 57));
                Application.Current.Resources["BackgroundColor2"] = new SolidColorBrush(Color.FromRgb(102, 102, 102));
                Application.Current.Resources["TabButtonBackground"] = new SolidColorBrush(Color.FromRgb(70, 70, 70));
                Application.Current.Resources["PreviousTabButtonBackground"] = new SolidColorBrush(Color.FromRgb(238, 238, 238));
                Application.Current.Resources["Color204"] = new SolidColorBrush(Color.FromRgb(153, 153, 153));
                Application.Current.Resources["ColorDark204"] = new SolidColorBrush(Color.FromRgb(102, 102, 102));
                Application.Current.Resources["ScrollBar204"] = new SolidColorBrush(Color.FromRgb(109, 110, 113));
                Application.Current.Resources["BarColor238"] = new SolidColorBrush(Color.FromRgb(70, 70, 70));
                Application.Current.Resources["PreviousBarColor238"] = new SolidColorBrush(Color.FromRgb(238, 238, 238));
                Application.Current.Resources["ChartColor238"] = new SolidColorBrush(Color.FromRgb(102, 102, 102));
                Application.Current.Resources["Color248"] = new SolidColorBrush(Color.FromRgb(70, 70, 70));

                Application.Current.Resources["FontColorBlack"] = new SolidColorBrush(Color.FromRgb(153, 153, 153));
                Application.Current.Resources["FontColorBlack2"] = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                Application.Current.Resources["FontColor57"] = new SolidColorBrush(Color.FromRgb(241, 241, 241));
                Application.Current.Resources["FontColor572"] = new SolidColorBrush(Color.FromRgb(153, 153, 153));
                Application.Current.Resources["FontColor102"] = new SolidColorBrush(Color.FromRgb(153, 153, 153));
                Application.Current.Resources["FontColor1022"] = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                Application.Current.Resources["FontColor1023"] = new SolidColorBrush(Color.FromRgb(204, 204, 204));

                Application.Current.Resources["FontColor155"] = new SolidColorBrush(Color.FromRgb(102, 102, 102));

                Application.Current.Resources["Color51"] = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            }

            // After the resources are set, controls coloured directly are updated, and the banner
            // is redrawn from whatever BannerColorBrush3 now holds.
            SetFontColor();
            SetGraph2.MainWindow.UpdateBanner(System.Drawing.Color.FromArgb(((SolidColorBrush)(Application.Current.Resources["BannerColorBrush3"])).Color.R, ((SolidColorBrush)(Application.Current.Resources["BannerColorBrush3"])).Color.G, ((SolidColorBrush)(Application.Current.Resources["BannerColorBrush3"])).Color.B));
            // Assumes SettingWindows is set; its general settings page is updated to match the new
            // mode.
            SetGraph2.MainWindow.SettingWindows.SettingsGeneral.DarkModeSelectChange(null, null);

            /// Dark Mode, AC Change Tracker
            DarkModeActionBucket.Run();
            AccentColorActionBucket.Run();
        }

        public void SetFontColor()
        {
            // Sets dashboard, spec and FPS colours that are assigned directly rather than through
            // the shared resources. Light mode uses fixed brushes and dark mode uses named dark
            // resources. Both paths end with SetHueFontColor.
            if (!SetMultipleServer.CamPageRoot.CAMSetting.IsDarkMode)
            {
                #region GetHardwareInformation
                SetGraph2.MainWindow.DashBoardComponentPage.CpuUI.ComponentTag.Foreground = new SolidColorBrush(Color.FromRgb(102, 102, 102));
                SetGraph2.MainWindow.DashBoardComponentPage.CpuUI.ComponentSpecName.Foreground = new SolidColorBrush(Colors.DarkGray);
                SetGraph2.MainWindow.DashBoardComponentPage.GpuUI.ComponentTag.Foreground = new SolidColorBrush(Color.FromRgb(102, 102, 102));
                SetGraph2.MainWindow.DashBoardComponentPage.GpuUI.ComponentSpecName.Foreground = new SolidColorBrush(Colors.DarkGray);
                SetGraph2.MainWindow.DashBoardComponentPage.RamUI.ComponentTag.Foreground = new SolidColorBrush(Color.FromRgb(102, 102, 102));
                SetGraph2.MainWindow.DashBoardComponentPage.RamUI.RamInfoLabel.Foreground = new SolidColorBrush(Colors.DarkGray);
                SetGraph2.MainWindow.DashBoardComponentPage.DiskSetUI1.DiskNameLabel.Foreground = new SolidColorBrush(Color.FromRgb(102, 102, 102));
                SetGraph2.MainWindow.DashBoardComponentPage.DiskSetUI1.DriveLabel.Foreground = new SolidColorBrush(Color.FromRgb(102, 102, 102));
                SetGraph2.MainWindow.DashBoardComponentPage.DiskSetUI1.DiskHddLabel.Foreground = new SolidColorBrush(Color.FromRgb(169, 169, 169));
                SetGraph2.MainWindow.DashBoardComponentPage.DiskSetUI1.UsedLabel.Foreground = new SolidColorBrush(Color.FromRgb(169, 169, 169));
                SetGraph2.MainWindow.DashBoardComponentPage.DiskSetUI1.FreeLabel.Foreground = new SolidColorBrush(Color.FromRgb(169, 169, 169));
                SetGraph2.MainWindow.DashBoardComponentPage.DiskSetUI2.DiskNameLabel.Foreground = new SolidColorBrush(Color.FromRgb(102, 102, 102));
                SetGraph2.MainWindow.DashBoardComponentPage.DiskSetUI2.DriveLabel.Foreground = new SolidColorBrush(Color.FromRgb(102, 102, 102));
                SetGraph2.MainWindow.DashBoardComponentPage.DiskSetUI2.DiskHddLabel.Foreground = new SolidColorBrush(Color.FromRgb(169, 169, 169));
                SetGraph2.MainWindow.DashBoardComponentPage.DiskSetUI2.UsedLabel.Foreground = new SolidColorBrush(Color.FromRgb(169, 169, 169));
                SetGraph2.MainWindow.DashBoardComponentPage.DiskSetUI2.FreeLabel.Foreground = new SolidColorBrush(Color.FromRgb(169, 169, 169));
                SetGraph2.MainWindow.DashBoardComponentPage.DiskBigSetUI.DiskNameLabel.Foreground = new SolidColorBrush(Color.FromRgb(102, 102, 102));
                SetGraph2.MainWindow.DashBoardComponentPage.DiskBigSetUI.DriveLabel.Foreground = new SolidColorBrush(Color.FromRgb(102, 102, 102));
                SetGraph2.MainWindow.DashBoardComponentPage.DiskBigSetUI.DiskHddLabel.Foreground = new SolidColorBrush(Color.FromRgb(169, 169, 169));
                SetGraph2.MainWindow.DashBoardComponentPage.DiskBigSetUI.UsedLabel.Foreground = new SolidColorBrush(Color.FromRgb(169, 169, 169));
                SetGraph2.MainWindow.DashBoardComponentPage.DiskBigSetUI.FreeLabel.Foreground = new SolidColorBrush(Color.FromRgb(169, 169, 169));

                SetGraph2.MainWindow.SpecAllView.EditBtn.Background = new SolidColorBrush(Color.FromRgb(153, 153, 153));
                SetGraph2.MainWindow.SpecAllView.SystemText.Foreground = new SolidColorBrush(Color.FromRgb(102, 102, 102));

                SetGraph2.MainWindow.FpsPage.FpsChartPart.InfoPanel.Background = new SolidColorBrush(Color.FromRgb(248, 248, 248));
                SetGraph2.MainWindow.FpsPage.FpsChartPart.InfoPanel.BorderBrush = new SolidColorBrush(Color.FromRgb(248, 248, 248));
                #endregion

            }
            else
            {
                #region GetHardwareInformation
                SetGraph2.MainWindow.DashBoardComponentPage.CpuUI.ComponentTag.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorWhite"];
                SetGraph2.MainWindow.DashBoardComponentPage.CpuUI.ComponentSpecName.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorGrey1"];
                SetGraph2.MainWindow.DashBoardComponentPage.CpuUI.LoadLabel2.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorGrey2"];
                SetGraph2.MainWindow.DashBoardComponentPage.GpuUI.ComponentTag.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorWhite"];
                SetGraph2.MainWindow.DashBoardComponentPage.GpuUI.ComponentSpecName.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorGrey1"];
                SetGraph2.MainWindow.DashBoardComponentPage.RamUI.ComponentTag.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorWhite"];
                SetGraph2.MainWindow.DashBoardComponentPage.RamUI.RamInfoLabel.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorGrey1"];
                SetGraph2.MainWindow.DashBoardComponentPage.DiskSetUI1.DiskNameLabel.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorWhite"];
                SetGraph2.MainWindow.DashBoardComponentPage.DiskSetUI1.DriveLabel.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorWhite"];
                SetGraph2.MainWindow.DashBoardComponentPage.DiskSetUI1.DiskHddLabel.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorGrey1"];
                SetGraph2.MainWindow.DashBoardComponentPage.DiskSetUI1.UsedLabel.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorGrey1"];
                SetGraph2.MainWindow.DashBoardComponentPage.DiskSetUI1.FreeLabel.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorGrey1"];
                SetGraph2.MainWindow.DashBoardComponentPage.DiskSetUI2.DiskNameLabel.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorWhite"];
                SetGraph2.MainWindow.DashBoardComponentPage.DiskSetUI2.DriveLabel.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorWhite"];
                SetGraph2.MainWindow.DashBoardComponentPage.DiskSetUI2.DiskHddLabel.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorGrey1"];
                SetGraph2.MainWindow.DashBoardComponentPage.DiskSetUI2.UsedLabel.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorGrey1"];
                SetGraph2.MainWindow.DashBoardComponentPage.DiskSetUI2.FreeLabel.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorGrey1"];
                SetGraph2.MainWindow.DashBoardComponentPage.DiskBigSetUI.DiskNameLabel.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorWhite"];
                SetGraph2.MainWindow.DashBoardComponentPage.DiskBigSetUI.DriveLabel.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorWhite"];
                SetGraph2.MainWindow.DashBoardComponentPage.DiskBigSetUI.DiskHddLabel.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorGrey1"];
                SetGraph2.MainWindow.DashBoardComponentPage.DiskBigSetUI.UsedLabel.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorGrey1"];
                SetGraph2.MainWindow.DashBoardComponentPage.DiskBigSetUI.FreeLabel.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorGrey1"];

                // Dark mode also recolours the spec edit button and the FPS info panel.
                SetGraph2.MainWindow.SpecAllView.EditBtn.Background = new SolidColorBrush(Color.FromRgb(210, 222, 42));
                SetGraph2.MainWindow.SpecAllView.SystemText.Foreground = new SolidColorBrush(Color.FromRgb(153, 153, 153));

                SetGraph2.MainWindow.FpsPage.FpsChartPart.InfoPanel.Background = (SolidColorBrush)Application.Current.Resources["DarkFontColorGrey3"];
                SetGraph2.MainWindow.FpsPage.FpsChartPart.InfoPanel.BorderBrush = (SolidColorBrush)Application.Current.Resources["DarkFontColorGrey3"];
                #endregion
            }
            SetHueFontColor();
        }

        public void SetHueFontColor()
        {
            // Runs only when that dashboard component exists. Light mode mixes the DefaultGray
            // resource with fixed brushes; dark mode uses DarkFontColorWhite throughout.
            if (!SetMultipleServer.CamPageRoot.CAMSetting.IsDarkMode)
            {
                if (SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent != null)
                {
                    SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.ComponentTitle.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultGray"];
                    SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.ComponentTitle2.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultGray"];
                    SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.Channel1Mode.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultGray"];
                    SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.Channel2Mode.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultGray"];
                    SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.Channel1ModeSmall.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultGray"];
                    SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.Channel2ModeSmall.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultGray"];
                    SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.Channel1Label.Foreground = new SolidColorBrush(Color.FromRgb(51, 51, 51));
                    SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.Channel2Label.Foreground = new SolidColorBrush(Color.FromRgb(51, 51, 51));
                    SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.Channel1LabelSmall.Foreground = new SolidColorBrush(Color.FromRgb(51, 51, 51));
                    SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.Channel2LabelSmall.Foreground = new SolidColorBrush(Color.FromRgb(51, 51, 51));
                }
            }
            else
            {
                if (SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent != null)
                {
                    SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.ComponentTitle.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorWhite"];
                    SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.ComponentTitle2.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorWhite"];
                    SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.Channel1Mode.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorWhite"];
                    SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.Channel2Mode.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorWhite"];
                    SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.Channel1ModeSmall.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorWhite"];
                    SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.Channel2ModeSmall.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorWhite"];
                    SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.Channel1Label.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorWhite"];
                    SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.Channel2Label.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorWhite"];
                    SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.Channel1LabelSmall.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorWhite"];
                    SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.Channel2LabelSmall.Foreground = (SolidColorBrush)Application.Current.Resources["DarkFontColorWhite"];
                }
            }
        }
    }
}
