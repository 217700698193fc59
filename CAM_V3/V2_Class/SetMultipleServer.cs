/*
 * Drives account login against the server and keeps the login and page-settings state that other
 * code reads through static fields. LoginAccount runs in the background: GetLoginResultAsync
 * authenticates, and on "True" the token and user name are fetched, the authenticated connection
 * is built and the login flag is raised. A second background task then fetches the account's PC
 * list and passes it through BuildPcList, which puts this PC first when the server did not list
 * it. CamPageRoot is static and is reloaded from XML each time an instance is constructed.
 * AutoLinkPC writes it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CAMV2.Hardware.Detect;

namespace CAMV2.V2_Class
{
    public class SetMultipleServer
    {
        /// <summary>
        /// 登入狀態改變時觸發
        /// </summary>
        internal static EventHandler<bool> AccountLoginChanged;
        /// <summary>
        /// 中控登入帳號回傳訊息
        /// </summary>
        public static string AuthenticateToken = string.Empty;
        /// <summary>
        /// 紀錄整個CAM頁面設定
        /// </summary>
        public static Core.XMLRecord.CamPageRootTabItem CamPageRoot = new Core.XMLRecord.CamPageRootTabItem();
        /// <summary>
        /// Used only by AutoLinkPC to write CamPageRoot back to "V2CamPageSaving.xml".
        /// </summary>
        CAM.AllWindowProcess _processXML = new CAM.AllWindowProcess();
        /// <summary>
        /// CAM的登入狀態
        /// </summary>
        public static bool _isAnyAccountLogin = false;
        /// <summary>
        /// The event fires only when the value actually changes, with a null sender. It is raised
        /// before the field is assigned, so handlers that read IsAnyAccountLogin still see the old
        /// value.
        /// </summary>
        public static bool IsAnyAccountLogin { get { return _isAnyAccountLogin; } set { if (_isAnyAccountLogin != value) { if (AccountLoginChanged != null) AccountLoginChanged.Invoke(null, value); } _isAnyAccountLogin = value; } }
        CAMV2.Hardware.Detect.AccountPcData[] _previAccountPcData = null;
        /// <summary>
        /// CAM登入後的玩家使用者名稱
        /// </summary>
        public string UserName = null;
        /// <summary>
        /// for判斷是否有從Server端得到Json回應.cs
        /// </summary>
        public static string LoginResult = "";
        /// <summary>
        /// Set to true on both the success and the failure path of LoginAccount. Nothing in this
        /// class resets it.
        /// </summary>
        public static bool LoginHasResult = false;
        /// <summary>
        /// 欲連結的Host名稱
        /// </summary>
        public static string ConnectToHostName = "";
        /// <summary>
        /// 欲連結的Host暱稱
        /// </summary>
        public static string ConnectToHostNickname = "";
        /// <summary>
        /// 儲存按下確認鍵前的RGB狀態
        /// </summary>
        public static Hardware.Detect.GarvanorComponentSetting.ColorRGB TempInterfaceColor = null;
        ///<summary>
        ///登入此帳號底下的所有Pc按順序傳過來到CAM端
        /// </summary>
        public static CAMV2.Hardware.Detect.AccountPcData[] LinkPcData = null;
        /// <summary>
        /// for判斷是否第一次設定CAM使用者介面
        /// </summary>
        public static bool IsNewCAMSetting = false;

        /// <summary>
        /// Each construction reloads the shared static CamPageRoot from disk, replacing whatever
        /// settings are in memory.
        /// </summary>
        public SetMultipleServer()
        {
            UpdateSetting();
        }

        /// <summary>
        /// 按下登入按鈕會觸發這個函式
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="accountType"></param>
        public void LoginAccount(ServerConnection connection, string accountType)
        {
            // Shared by the outer and inner lambdas; the inner task may assign it after the outer
            // task has finished.
            CAMV2.Hardware.Detect.AccountPcData[] _accountPcData = null;
            // LoginAccount returns at once. Results reach callers only through the static fields
            // and the MainWindow calls, and failures are posted to GlobalMessageQueue.
            Task.Run(async () =>
            {
                //放在Task.Run裡面跑不會開啟GUI視窗
                string _loginResult = await GetLoginResultAsync(connection, accountType);

                try
                {
                    // The login result is only acted on when no account is logged in yet;
                    // otherwise the existing account's PC data is re-read instead.
                    if (SetMultipleServer.IsAnyAccountLogin == false)
                    {
                        //登入帳號成功
                        SetMultipleServer.LoginResult = _loginResult;
                        // Only the exact string "True" counts as success. An empty result from a
                        // failed GetLoginResultAsync call falls to the failure branch.
                        if (SetMultipleServer.LoginResult == "True")
                        {
                            UserEventTrackingHelper.RecordLogin(CamPageRoot.LoginWindowRoot.UserAccount);

                            // For "cam" logins the token is requested from the server; for any
                            // other account type the stored SocialID is used as the token.
                            if (accountType == "cam")
                            {
                                //取得中控登入這個帳號時的Token
                                string _authenticateToken = await connection.Invoke<string>("GetAuthenticateToken");
                                AuthenticateToken = _authenticateToken;
                            }
                            else
                            {
                                AuthenticateToken = CamPageRoot.LoginWindowRoot.SocialID;
                            }

                            UserName = await connection.Invoke<string>("GetUserName");

                            // Must run after AuthenticateToken is assigned, because the token is
                            // passed in here.
                            connection.BuildAuthenticatedConnection(CamPageRoot.LoginWindowRoot.UserAccount, AuthenticateToken);
                            CamPageRoot.IsAccountLogin = true;
                            IsAnyAccountLogin = true;

                            // Not awaited, so ShowChangingHostGrid and LoginHasResult run before
                            // the PC list arrives. Exceptions in this task are swallowed without
                            // posting.
                            Task.Run(async () =>
                            {
                                try
                                {
                                    _accountPcData = await connection.Invoke<CAMV2.Hardware.Detect.AccountPcData[]>("CallUpdatePcAfterLogin");
                                    if (_accountPcData != null)
                                    {
                                        BuildPcList(ref _accountPcData);

                                        // Index 0 is always present here, because BuildPcList
                                        // prepends this PC whenever it was missing, even from an
                                        // empty list. In that case its hostnickname is "", so the
                                        // hostname is used instead.
                                        if (_accountPcData[0].hostnickname != "" && _accountPcData[0].hostnickname != null)
                                        {
                                            ConnectToHostNickname = _accountPcData[0].hostnickname;
                                        }
                                        else
                                        {
                                            ConnectToHostNickname = _accountPcData[0].hostname;
                                        }
                                        Hardware.Detect.LoginAccountAPI.HostNickname = ConnectToHostNickname;
                                    }

                                }
                                catch (Exception)
                                {

                                }
                            });
                            SetGraph2.MainWindow.ShowChangingHostGrid();
                            LoginHasResult = true;
                        }
                        else
                        {
                            //登入帳號失敗
                            LoginHasResult = true;
                            // A failed "cam" login only hides the host grid. Facebook and Google
                            // logins also delete their cookie and show the failure text. Any type
                            // other than "facebook" is treated as "google".
                            if (accountType == "cam")
                            {
                                SetGraph2.MainWindow.HideChangingHostGrid();
                            }
                            else
                            {
                                if (accountType == "facebook")
                                    SetGraph2.MainWindow.MainWinToolbar.DeleteLoginCookie("facebook");
                                else
                                    SetGraph2.MainWindow.MainWinToolbar.DeleteLoginCookie("google");

                                SetGraph2.MainWindow.LoginWindow.ShowLoginFailMessage(LoginResult);
                            }
                        }
                    }

                    else
                    {
                        //如果CAM已有登入狀態,使用以前登入帳號會抓到之前的連線資訊
                        _accountPcData = await connection.Invoke<Hardware.Detect.AccountPcData[]>("GetAccountAllPcData", CamPageRoot.LoginWindowRoot.UserAccount);
                    }
                }
                catch (Exception er)
                {
                    GlobalMessageQueue.PostMessage(er.StackTrace, Hardware.Detect.MessageType.Error);
                }

            });
        }

        /// <summary>
        /// 刷新Pc連線清單資料
        /// </summary>
        public void RefreshPcListData()
        {
            Task.Run(async () =>
            {
                try
                {
                    // Called without awaiting; its result is not used here. The hub call below
                    // then asks the server to push its latest data.
                    Hardware.Detect.LoginAccountAPI.GetAllPcDataOfAccount(CamPageRoot.LoginWindowRoot.UserAccount);
                    await SetGraph2.MainWindow.LoginWindow.Connection.Invoke("UpdateLastData");
                }
                catch (Exception er)
                {
                    GlobalMessageQueue.PostMessage(er.StackTrace, Hardware.Detect.MessageType.Error);
                }
            });
        }
        /// <summary>
        /// 完成登入程序又拿到中控回傳的Json後回到此函數，取得登入結果
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="accountType"></param>
        /// <returns></returns>
        async Task<string> GetLoginResultAsync(ServerConnection connection, string accountType)
        {
            // Local variable that shadows the static LoginResult field. It stays "" if decryption
            // or the hub call throws.
            string LoginResult = "";
            try
            {
                //cam登入進行Aes解密
                if (accountType == "cam")
                {
                    // The stored password is kept encrypted and is only decrypted just before the
                    // authenticate call.
                    string _password = RijndaelEncryption.Decrypt(CamPageRoot.LoginWindowRoot.UserPassword);
                    LoginResult = await connection.Invoke<string>("AuthenticateAccount", CamPageRoot.LoginWindowRoot.UserAccount, _password);
                }
                else
                {
                    // External logins send account, social ID, user name and external account
                    // instead of a password.
                    LoginResult = await connection.Invoke<string>("AuthenticateExternalAccount", CamPageRoot.LoginWindowRoot.UserAccount, CamPageRoot.LoginWindowRoot.SocialID, CamPageRoot.LoginWindowRoot.UserName, CamPageRoot.LoginWindowRoot.ExternalAccount);
                }
            }
            catch (Exception er) { GlobalMessageQueue.PostMessage(er.StackTrace, Hardware.Detect.MessageType.Error); }

            return LoginResult;
        }
        ///<summary>
        ///判斷此Paramter陣列中是否有CAM(此台Pc)
        ///<param>把登入此帳號底下的所有Pc按順序傳過來</param>
        /// </summary>
        public bool CheckHostPc(CAMV2.Hardware.Detect.AccountPcData[] accountPcData)
        {
            try
            {
                // A null array throws here; the exception is posted and the method returns false.
                foreach (Hardware.Detect.AccountPcData _pc in accountPcData)
                {
                    if (_pc.hostname == CAMV2.Hardware.Detect.LoginAccountAPI.HostName)
                        return true;
                }
            }
            catch (Exception er) { GlobalMessageQueue.PostMessage(er.StackTrace, Hardware.Detect.MessageType.Error); }
            return false;
        }
        /// <summary>
        /// 中控存取獲得參數資訊,準備傳給Connected Computers視窗
        /// </summary>
        /// <param name="accountPcData"></param>
        void BuildPcList(ref CAMV2.Hardware.Detect.AccountPcData[] accountPcData)
        {
            try
            {
                // The check is made on the array passed in, but both branches build LinkPcData
                // from LoginAccountAPI.PcDataOfAccount.
                if (CheckHostPc(accountPcData))
                {
                    LinkPcData = Core.XMLRecord.DeepCloneHelper.DeepClone(CAMV2.Hardware.Detect.LoginAccountAPI.PcDataOfAccount);
                }
                else
                {
                    List<Hardware.Detect.AccountPcData> _linkPcDataList = new List<CAMV2.Hardware.Detect.AccountPcData>();
                    _linkPcDataList = Core.XMLRecord.DeepCloneHelper.DeepClone(CAMV2.Hardware.Detect.LoginAccountAPI.PcDataOfAccount).ToList();

                    // Placeholder entry for this PC. It has no MAC or netmask, is marked linked,
                    // and has an empty nickname, so callers fall back to its hostname.
                    Hardware.Detect.AccountPcData _alreadyHostPc = new Hardware.Detect.AccountPcData();
                    _alreadyHostPc.email = Hardware.Detect.LoginAccountAPI.Account;
                    _alreadyHostPc.hostname = Hardware.Detect.LoginAccountAPI.HostName;
                    _alreadyHostPc.ips = Hardware.Detect.LoginAccountAPI.LocalHostIps;
                    _alreadyHostPc.macaddr = "N/A";
                    _alreadyHostPc.netmask = "N/A";
                    _alreadyHostPc.linkstatus = "True";
                    _alreadyHostPc.hostnickname = "";

                    // Putting the entry at index 0 makes this PC the first entry. For example,
                    // [pcA, pcB] becomes [this PC, pcA, pcB].
                    _linkPcDataList.Insert(0, _alreadyHostPc);
                    LinkPcData = _linkPcDataList.ToArray();

                    // Replaces the caller's array through ref, so the caller's index 0 now reads
                    // this placeholder.
                    accountPcData = _linkPcDataList.ToArray();
                }

                // If several entries match LocalHostName, the last one sets the nickname; with no
                // match, LocalHostNickname keeps its previous value.
                for (int dataIndex = 0; dataIndex < accountPcData.Length; dataIndex++)
                {
                    if (accountPcData[dataIndex].hostname == CamPageRoot.LocalHostName)
                    {
                        CamPageRoot.LocalHostNickname = accountPcData[dataIndex].hostnickname;
                    }
                }
            }
            catch (Exception er) { GlobalMessageQueue.PostMessage(er.StackTrace, Hardware.Detect.MessageType.Error); }
        }


        #region Program.cs相關中控執行方法.cs

        /// <summary>
        /// 開啟CAM後在非Edit頁面中使用UpdateSetting方法來更新使用者介面資料
        /// </summary>
        public void UpdateSetting()
        {
            // Loads by ref into the static CamPageRoot; the second file name is passed as the
            // fallback for a damaged record.
            Core.XMLRecord.XMLProcessHelper.LoadXMLRecord(ref CamPageRoot, "V2CamPageSaving.xml", "V2CamPageSavingDamaged.xml");

            // All three sections being null is taken to mean no saved interface settings exist
            // yet.
            if (CamPageRoot.NewVersionChanged == null && CamPageRoot.DashboardSetting == null && CamPageRoot.WindowsSetting == null)
            {
                IsNewCAMSetting = true;
            }
        }


        /// <summary>
        /// 當連線到某台Pc後執行
        /// </summary>
        /// <param name="isCurrentLinked"></param>
        public void AutoLinkPC(bool isCurrentLinked)
        {
            //中控要求選擇true
            try
            {
                // Acts only when this PC is not already linked. It marks first run as done and the
                // PC as linked, updates the login window, then saves, so the flags persist across
                // restarts.
                if (isCurrentLinked == false)
                {
                    CamPageRoot.LoginWindowRoot.IsAccountFirstRun = false;
                    CamPageRoot.LoginWindowRoot.IsThisPcLinked = true;
                    SetGraph2.MainWindow.LoginWindow.IfLinkThisPc();
                    _processXML.SaveXMLRecord(CamPageRoot, "V2CamPageSaving.xml");
                }
            }
            catch (Exception er) { GlobalMessageQueue.PostMessage(er.StackTrace, Hardware.Detect.MessageType.Error); }
        }

        #endregion Program.cs相關中控執行方法.cs

    }
}
