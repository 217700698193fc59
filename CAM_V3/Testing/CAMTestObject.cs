/*
 * Remote test hooks run through .NET Remoting. They read or replace EntryPoint's computer data,
 * set and clear static suspend flags, report readiness, login, loading and version state, trigger
 * login-window actions and return stopwatch timings. Calls arrive on remoting threads, so all UI
 * work is queued through MainWindow.Dispatcher. Exceptions are posted to GlobalMessageQueue
 * instead of being passed back to the caller.
 */
using CAMV2.V2_UserControl;
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading.Tasks;
using CAMV2.Data.HardwareStructure;
using CAMV2.Data.Remoting;
using System.Windows;
using CAMV2.V2_Class;
using CAMV2.Core;
using CAMV2.Hardware.Detect;

namespace CAMV2.Testing
{
    using static CAMV2.SetGraph2;
    public class CAMTestObject : MarshalByRefObject, Data.Remoting.ICAMTestObject
    {
        private string topComponent = string.Empty;
        #region ICAMTestObject 成員

        public MyComputer GetData()
        {
            try
            {
                // Any exception here, such as _computer being null, is posted, and the method then
                // falls through to return null.
                return EntryPoint._computer._aComputer;
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
            return null;
        }
        public void SetData(MyComputer data)
        {
            try
            {
                // Replaces the whole object held by EntryPoint rather than merging fields into it.
                EntryPoint._computer._aComputer = data;
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        public void SupsendHardwareDataUpdate()
        {
            // Each Suspend/Resume pair sets and clears one static bool, and calls are not counted:
            // a single Resume undoes any number of Suspends.
            TestEnviormentState.SuspendHardwareUpdate = true;
        }

        public void ResumeHardwareDataUpdate()
        {
            TestEnviormentState.SuspendHardwareUpdate = false;
        }

        public void SuspendGridDataUpdate()
        {
            TestEnviormentState.SuspendGridUpdate = true;
        }

        public void ResumeGridDataUpdate()
        {
            TestEnviormentState.SuspendGridUpdate = false;
        }

        public void SuspendKrakenDataUpdate()
        {
            TestEnviormentState.SuspendKrakenUpdate = true;
        }

        public void ResumeKrakenDataUpdate()
        {
            TestEnviormentState.SuspendKrakenUpdate = false;
        }

        public bool IsReadyForTest()
        {
            return TestEnviormentState.IsReadyForTest;
        }

        public void SetNotificationTriggerTime(int perXRound)
        {
            // The value is stored as given, with no range check.
            EntryPoint.TriggerNotifyingAt = perXRound;
        }

        public bool LoginStatus()
        {
            return SetMultipleServer.IsAnyAccountLogin;
        }

        /// <summary>
        /// Being async void, the remote call returns at the first await, before the queued UI
        /// action has run; later exceptions are still caught here.
        /// </summary>
        public async void SetLoginData()
        {
            try
            {
                // When IsRememberPreference is true, nothing is entered or started.
                if (SetMultipleServer.CamPageRoot.LoginWindowRoot.IsRememberPreference == false)
                {
                    string loginAccount = "test.user@example.com";
                    string loginPassword = "<test-password>";

                    // Fixed test values are written into the account and password boxes and login
                    // is started, all on the UI thread.
                    await MainWindow.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        MainWindow.LoginWindow.AccountTextBox.Text = loginAccount;
                        MainWindow.LoginWindow.PasswordTextBox.Password = loginPassword;
                        MainWindow.LoginWindow.GarvanorLoginStart();
                    }));
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        public void SetLogoutData()
        {
          Task.Run(async () => 
          {
              try
              {
                  await MainWindow.Dispatcher.BeginInvoke(new Action(() =>
                  {
                       
                  }));
              }
              catch (Exception e)
              {
                  GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
              }
          });
        }

        public async void SetOffLineData()
        {
            try
            {
                // Skipped when the login window is already offline.
                if (SetMultipleServer.CamPageRoot.LoginWindowRoot.IsOffLine == false)
                {
                    await MainWindow.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The click handler is called directly with null sender and event
                        // arguments.
                        MainWindow.LoginWindow.TestOffLineEnter_MouseLeftButtonDown(null, null);
                    }));
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        public string CurrentVersion()
        {
            return App._currentVesrion;
        }

        /// <summary>
        /// Returns seconds rounded to two decimals; for example, 12346 ms becomes 12.346, which
        /// rounds to 12.35.
        /// </summary>
        public double GetStopWatch(string type)
        {
            switch (type)
             {
                 case "Init":
                     double returnTime = Math.Round((double)MainWindow.StopWatch.ElapsedMilliseconds / 1000, 2);
                     // Only "Init" resets the shared stopwatch, which stops it and zeroes it after
                     // the reading is taken.
                     MainWindow.StopWatch.Reset();
                     return returnTime;
                 case "OnLan":
                     // "OnLan" and "OffLan" read the stopwatch without resetting it and return 0
                     // when the connection state does not match; any other type string also
                     // returns 0.
                     if (MainWindow.IfConnectingToRealtimeServer)
                         return Math.Round((double)MainWindow.StopWatch.ElapsedMilliseconds / 1000, 2);
                     else
                         return 0;
                 case "OffLan":
                     if (MainWindow.IfConnectingToRealtimeServer)
                         return 0;
                     else
                         return Math.Round((double)MainWindow.StopWatch.ElapsedMilliseconds / 1000, 2);
                 default:
                     return 0;
             }
        }

        public bool IsLoadingFinish()
        {
            return LoginWindow.IsLoadingFinished;
        }

        public async void OpenCam()
        {
            try
            {
                await MainWindow.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Normal and Mini each open their own size, and any other WhichCAMSize value
                    // falls through to full screen.
                    if (MainWindow.WhichCAMSize == CAMV2.Core.XMLRecord.SizeOfCAM.Normal)
                        MainWindow.MainWinToolbar.ShowNormalSizeCAM();
                    else if (MainWindow.WhichCAMSize == CAMV2.Core.XMLRecord.SizeOfCAM.Mini)
                        MainWindow.MainWinToolbar.ShowMinSizeCAM();
                    else
                        MainWindow.MainWinToolbar.ShowFullScreenCAM();

                }));
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
            
        }
        #endregion
    }
}
