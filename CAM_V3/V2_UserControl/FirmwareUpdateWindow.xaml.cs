/*
 * Updates firmware on the devices listed in LightingPage.Computerdata, reporting progress and
 * outcome through FirmwareUpdateProcessor's status and result dialogs. The update button hides the
 * window and, on a background task, walks every KrakenX_Cooler entry through UpdateKrakenXFirmware
 * and then every HuePlusLed entry through UpdateHueFirmware, one device at a time, reading the
 * whole firmware file again for each device. KrakenX transfers go through the remote Connection in
 * 62-byte chunks, with an acknowledgement read after each one. A 25-second timer handler can
 * close, reinitialise and restart the transfer for the device stored in _krakenXIndex. Hue
 * transfers go through MySerialPortProcess in 128-byte chunks, with up to three tries for each.
 * Every dialog change is marshalled to the UI thread with Dispatcher.BeginInvoke, because the
 * transfers run off that thread.
 */
using CAMV2.Hardware;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;
using MyProtocol;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CAMV2.V2_UserControl
{
    using static CAMV2.SetGraph2;
    /// <summary>
    /// Interaction logic for FirmwareUpdateWindow.xaml
    /// </summary>
    public partial class FirmwareUpdateWindow : Window
    {
        public static string HueNewVersionNumber = "V3.0.0.3";
        public static string KrakenXNewVersionNumber = "V3.0.0.3";
        /// <summary>
        /// These flags select which device families the update button processes; KrakenX devices go
        /// first when both are set.
        /// </summary>
        public bool IsHueUpdate = false;
        public bool IsKrakenXUpdate = false;
        /// <summary>
        /// Watchdog for one KrakenX transfer. Each UpdateKrakenXFirmware call replaces it with a
        /// new 25-second timer, and its Elapsed handler restarts the transfer of the device in
        /// _krakenXIndex.
        /// </summary>
        private System.Timers.Timer _krakenXTimer;
        /// <summary>
        /// KrakenXTimer_Elapsed sets this under _timerLock, so one elapse starts at most one
        /// restart. It is cleared on the UI thread after each acknowledged chunk.
        /// </summary>
        private bool _isTimerTriggered = false;
        /// <summary>
        /// Device index that the timer handler restarts. The update button sets it before each
        /// KrakenX transfer; ForceKrakenXFWUpdate leaves it as it was.
        /// </summary>
        private int _krakenXIndex = 0;
        /// <summary>
        /// Serialises KrakenXTimer_Elapsed, which System.Timers.Timer can raise on several
        /// thread-pool threads at once.
        /// </summary>
        private object _timerLock = new object();
        //for progressbar update
        private static double _sendingPercent = 0;

        public FirmwareUpdateWindow()
        {
            InitializeComponent();
        }

        private void SkipButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Forced update firmware.
        /// </summary>
        public void ForceKrakenXFWUpdate()
        {
            // Picks the firmware file that sorts last and starts one KrakenX transfer for device
            // index 0 without waiting for it. Errors thrown inside the queued task do not reach
            // this catch.
            try
            {
                //Force kraken x bin file.
                if (Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "ComponentFW") == false)
                    Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "ComponentFW");

                string[] fileArray = null;

                // Creating the folder first means GetFiles returns an empty array instead of
                // throwing when ComponentFW is absent.
                fileArray = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + "ComponentFW");
                //set passing file path.

                Array.Sort(fileArray);
                // Sorting and then reversing puts the paths in descending order, so the first
                // match below is the one that sorts last. For example, with KrakenXFirmware_1.bin
                // and KrakenXFirmware_2.bin the loop takes _2.
                Array.Reverse(fileArray);

                foreach (var f in fileArray)
                {
                    // Matching is by substring anywhere in the full path, and only the first match
                    // is kept.
                    if (f.Contains("KrakenXFirmware"))
                    {
                        FirmwareUpdateProcessor.KrakenXFirmwareFilePath = f;
                        break;
                    }
                }

                //KrakenX can't open stop here.
                if (FirmwareUpdateProcessor.KrakenXFirmwareFilePath == "")
                {
                    // When no file matched, KrakenXFirmwareFilePath keeps whatever value an
                    // earlier lookup left, and that path is used below.
                    return;
                }

                // Fire-and-forget: the transfer runs on the thread pool and its boolean result is
                // discarded.
                Task.Run(async () =>
                {
                    // Awaiting BeginInvoke makes the dialog reset finish on the UI thread before
                    // the file is opened.
                    await Dispatcher.BeginInvoke((Action)(() =>
                    {
                        FirmwareUpdateProcessor.ResetStatusDialog();

                        FirmwareUpdateProcessor.FwUpdateStatusDialog.SetPercentage(0);
                        FirmwareUpdateProcessor.FwUpdateStatusDialog.SetStatusText("Kraken Updating...");
                    }));

                    using (FileStream fStream = new FileStream(FirmwareUpdateProcessor.KrakenXFirmwareFilePath, FileMode.Open, FileAccess.Read))
                    {
                        byte[] data = new byte[fStream.Length];
                        fStream.Read(data, 0, (int)fStream.Length);
                        // Index 0 is passed, but _krakenXIndex is not set here, so a watchdog
                        // restart targets whatever index was last stored.
                        bool result = await UpdateKrakenXFirmware(data, 0);
                    }
                });

                // The window closes without waiting for the queued transfer, which keeps reporting
                // through FirmwareUpdateProcessor's dialogs.
                this.Close();
            }
            catch (Exception ex)
            {
                // Only the stack trace is posted, not the exception message.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.COMMON_ERROR);
            }
        }

        /// <summary>
        /// Hides the window and runs every selected update in sequence on a background task. The
        /// await keeps this handler pending until all devices are done and the restart dialog is
        /// shown.
        /// </summary>
        public async void UpdateButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //Hide Software page
            this.Hide();

            await Task.Run(async () =>
               {
                   {
                       // Any exception stops the remaining devices, and only its stack trace is
                       // posted.
                       try
                       {
                           //Update kraken.
                           if (IsKrakenXUpdate == true)
                           {
                               // Each device's transfer is awaited to its end before the next one
                               // starts, and the per-device boolean results are not used.
                               for (int i = 0; i < LightingPage.Computerdata.KrakenX_Cooler.Length; i++)
                               {
                                   // Awaiting the reset makes the status text and zeroed bar
                                   // appear before the transfer posts its first progress update.
                                   await Dispatcher.BeginInvoke((Action)(() =>
                                   {
                                       //for each kraken, update it's fw.
                                       FirmwareUpdateProcessor.ResetStatusDialog();
                                       FirmwareUpdateProcessor.FwUpdateStatusDialog.SetPercentage(0);
                                       FirmwareUpdateProcessor.FwUpdateStatusDialog.SetStatusText("Device ID: " + LightingPage.Computerdata.KrakenX_Cooler[i].DeviceNumber + ",Kraken Updating...");
                                   }));
                                   // The firmware file is reopened and read in full for every
                                   // device.
                                   using (FileStream fStream = new FileStream(FirmwareUpdateProcessor.KrakenXFirmwareFilePath, FileMode.Open, FileAccess.Read))
                                   {
                                       byte[] data = new byte[fStream.Length];
                                       fStream.Read(data, 0, (int)fStream.Length);
                                       // This is set before the transfer so that
                                       // KrakenXTimer_Elapsed restarts this same device.
                                       _krakenXIndex = i;
                                       bool result = await UpdateKrakenXFirmware(data, i);
                                   }
                               }
                           }

                           //Update Hue.
                           if (IsHueUpdate == true)
                           {
                               for (int i = 0; i < LightingPage.Computerdata.HuePlusLed.Length; i++)
                               {
                                   await Dispatcher.BeginInvoke((Action)(() =>
                                   {
                                       //for each hue, update it's fw.
                                       FirmwareUpdateProcessor.ResetStatusDialog();
                                       FirmwareUpdateProcessor.FwUpdateStatusDialog.SetPercentage(0);
                                       FirmwareUpdateProcessor.FwUpdateStatusDialog.SetStatusText("Device ID: " + LightingPage.Computerdata.HuePlusLed[i].DeviceID + ",Hue+ Updating...");
                                   }));

                                   // The serial device is looked up by a 1-based position, so
                                   // HuePlusLed[0] is requested as number 1. Entries with no found
                                   // product or port name are skipped with no result dialog.
                                   DevicePort product = MySerialPortProcess.ProductInListFinder("HuePlus", i + 1);
                                   if (product != null && product.PortName != null)
                                   {
                                       // The nested Task.Run is awaited, so these devices still go
                                       // one at a time.
                                       await Task.Run(async () =>
                                       {
                                           using (FileStream fStream = new FileStream(FirmwareUpdateProcessor.HueFirmwareFilePath, FileMode.Open, FileAccess.Read))
                                           {
                                               byte[] data = new byte[fStream.Length];
                                               fStream.Read(data, 0, (int)fStream.Length);
                                               bool result = await UpdateHueFirmware(product, data);

                                               // Cleared after each transfer returns, whatever its
                                               // outcome.
                                               MySerialPortProcess.IfUpdatingFirmware = false;
                                           }
                                       });
                                   }
                               }
                           }

                           // Shown once after all devices, regardless of the individual results.
                           await Dispatcher.BeginInvoke((Action)(() =>
                           {
                               FirmwareUpdateProcessor.ResetResultDialog();
                               FirmwareUpdateProcessor.FwUpdateResultDialog.SetRestartUI();
                           }));
                       }
                       catch (Exception ex)
                       {
                           GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.COMMON_ERROR);
                       }
                   }
               });
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the window be dragged by pressing on this grid.
            DragMove();
        }

        /// <summary>
        /// Runs the KrakenX sequence for one device index: enter update mode, check the ack,
        /// optionally close and reinit, stream the chunks with an ack after each, then send the
        /// finish command and reinit. It returns false on any detected failure. After an exception
        /// it returns the value result held at that point.
        /// </summary>
        private async Task<bool> UpdateKrakenXFirmware(byte[] firmwareBinFile, int index)
        {
            bool result = true;

            // The interval is 25000 ms. Once the handler is detached after the first acknowledged
            // chunk, elapses of this timer no longer trigger a restart.
            _krakenXTimer = new System.Timers.Timer(25000);

            _krakenXTimer.Elapsed -= KrakenXTimer_Elapsed;

            _krakenXTimer.Elapsed += KrakenXTimer_Elapsed;

            _krakenXTimer.Enabled = true;

            int fileIndexCounter = 0;
            int fileLength = firmwareBinFile.Length;

            try
            {
                // Falls back to the login window's connection when none has been set yet.
                if (FirmwareUpdateProcessor.Connection == null)
                    FirmwareUpdateProcessor.Connection = SetGraph2.MainWindow.LoginWindow.Connection;

                //0 -> Send entering update mode command.
                if (await FirmwareUpdateProcessor.Connection.Invoke<bool>("KrakenXDriveWrite", index, new byte[] { 1, 100 }) == false)
                {
                    // Point 0 here means the enter-update-mode write was rejected. Errors while
                    // touching the dialogs are swallowed, so the method still returns false.
                    await Dispatcher.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            FirmwareUpdateProcessor.ResetResultDialog();
                            FirmwareUpdateProcessor.FwUpdateResultDialog.SetText("Kraken FW update FAILED...at point 0.");
                            FirmwareUpdateProcessor.FwUpdateStatusDialog.Close();
                        }
                        catch (Exception)
                        {
                        }
                    }));

                    result = false;
                    return result;
                }

                // A synchronous 2 s sleep on the pool thread before the first ack read; unlike
                // Task.Delay, it does not yield.
                System.Threading.Thread.Sleep(2000);

                //Check Remain ack need separate write read.

                byte[] readBytes = await FirmwareUpdateProcessor.Connection.Invoke<byte[]>("KrakenXDriveGetAck", index);

                // The ack must hold at least 17 bytes, because offsets 0x0F and 0x10 are read; a
                // shorter ack throws into the catch below. Only 0x1E, 0x1F or 0x00 at offset 0x0F
                // let the transfer start.
                if (readBytes[0x0F] == 0x1E || readBytes[0x0F] == 0x1F || readBytes[0x0F] == 0x00)
                {
                    //1 -> Stop polling command.
                    if (readBytes[0x10] != 0x24)
                    {
                        // When byte 0x10 differs from 0x24, the device is closed and given 5 s
                        // before KrakenXDriveInit. When it equals 0x24, the close and the wait are
                        // skipped.
                        await FirmwareUpdateProcessor.Connection.Invoke("KrakenXDriveClose", index);

                        System.Threading.Thread.Sleep(5000);
                    }

                    await FirmwareUpdateProcessor.Connection.Invoke("KrakenXDriveInit", index);

                    await Dispatcher.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            // The bar counts bytes, so its maximum is the file length and
                            // SetPercentageBarOnly below takes the byte counter directly.
                            FirmwareUpdateProcessor.FwUpdateStatusDialog.FwUpdateProgressBar.Maximum = fileLength;
                        }
                        catch (Exception)
                        {
                        }
                    }));

                    while (fileIndexCounter < firmwareBinFile.Length)
                    {
                        // Each 65-byte packet is report byte 2, marker 0xAA, then up to 62
                        // firmware bytes in slots 2 to 63; slot 64 and any unfilled tail stay
                        // zero. For example, a 130-byte file goes out as 62, 62 and 6 payload
                        // bytes.
                        byte[] bytes = new byte[65];

                        bytes[0] = 2;
                        bytes[1] = 0xAA;

                        for (int i = 2; i < 64; i++)
                        {
                            if (fileIndexCounter < firmwareBinFile.Length)
                            {
                                bytes[i] = firmwareBinFile[fileIndexCounter];

                                fileIndexCounter++;
                            }
                            else
                            {
                                break;
                            }
                        }

                        // fileIndexCounter has already advanced past this packet, so a failure
                        // text reports the index just after the failed chunk.
                        if (await FirmwareUpdateProcessor.Connection.Invoke<bool>("KrakenXDriveWrite", index, bytes) == false)
                        {
                            result = false;
                            await Dispatcher.BeginInvoke((Action)(() =>
                            {
                                FirmwareUpdateProcessor.ResetResultDialog();
                                FirmwareUpdateProcessor.FwUpdateResultDialog.SetText("Kraken FW update FAILED...at point 1, File index: " + fileIndexCounter);
                                FirmwareUpdateProcessor.FwUpdateStatusDialog.Close();
                            }));

                            break;
                        }
                        else
                        {
                            // Every chunk needs an ack whose byte 0x0F is 0x1E. Values 0x1F and
                            // 0x00, which were accepted before the first chunk, stop the transfer
                            // here.
                            readBytes = await FirmwareUpdateProcessor.Connection.Invoke<byte[]>("KrakenXDriveGetAck", index);

                            if (readBytes[0x0F] != 0x1E)
                            {
                                result = false;
                                await Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    FirmwareUpdateProcessor.ResetResultDialog();
                                    FirmwareUpdateProcessor.FwUpdateResultDialog.SetText("Kraken FW update FAILED...at point 1, File index: " + fileIndexCounter);
                                    FirmwareUpdateProcessor.FwUpdateStatusDialog.Close();
                                }));

                                break;
                            }

                            // Clearing the flag and detaching the handler here means the watchdog
                            // stops restarting once any chunk is acknowledged. Awaiting keeps the
                            // UI in step before the next packet is sent.
                            await Dispatcher.BeginInvoke((Action)(() =>
                            {
                                _isTimerTriggered = false;
                                _krakenXTimer.Elapsed -= KrakenXTimer_Elapsed;

                                FirmwareUpdateProcessor.FwUpdateStatusDialog.SetPercentageBarOnly(fileIndexCounter);
                                // The percentage text is rounded down: 124 of 130 bytes gives
                                // floor(95.38) = 95.
                                FirmwareUpdateProcessor.FwUpdateStatusDialog.SetPercentageTextOnly(Math.Floor((fileIndexCounter / Convert.ToDouble(fileLength)) * 100).ToString());
                            }));
                        }
                    }

                    // Finishing needs both no failure and every byte sent; a break out of the loop
                    // leaves the counter short of fileLength.
                    if (result && fileIndexCounter == fileLength)
                    {
                        byte[] data = new byte[2];

                        data[0x00] = 1;
                        data[0x01] = 0x65;

                        // The reply to this finishing write is not checked. Success is reported
                        // after a 5 s wait and InitKrakenX.
                        await FirmwareUpdateProcessor.Connection.Invoke<bool>("KrakenXDriveWrite", index, data);

                        System.Threading.Thread.Sleep(5000);

                        await FirmwareUpdateProcessor.Connection.Invoke("InitKrakenX", index);

                        await Dispatcher.BeginInvoke((Action)(() =>
                        {
                            FirmwareUpdateProcessor.ResetResultDialog();
                            FirmwareUpdateProcessor.FwUpdateResultDialog.SetText("KrakenX FW Update: SUCCESS!!");
                            FirmwareUpdateProcessor.FwUpdateStatusDialog.Close();
                        }));
                    }
                }
                else
                {
                    // Reached when ack byte 0x0F was none of the three accepted values, so no
                    // chunk is ever sent.
                    result = false;
                    await Dispatcher.BeginInvoke((Action)(() =>
                    {
                        FirmwareUpdateProcessor.ResetResultDialog();
                        FirmwareUpdateProcessor.FwUpdateResultDialog.SetText("Kraken FW update FAILED...at point 0, reply message: " + readBytes[0x0F]);
                        FirmwareUpdateProcessor.FwUpdateStatusDialog.Close();
                    }));
                }
            }
            catch (Exception ex)
            {
                // An exception, such as one from an ack shorter than 17 bytes, leaves no result
                // dialog. The method returns result, which is still true if nothing had failed
                // before the throw.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.COMMON_ERROR);
            }

            return result;
        }

        /// <summary>
        /// When the watchdog elapses, this restarts the transfer for _krakenXIndex. The lock and
        /// the flag let only the first elapse after a reset start a restart. That restart rereads
        /// the file, closes the device, waits 5 s, runs InitKrakenX and calls UpdateKrakenXFirmware
        /// again, which creates a fresh timer. The restart runs on its own task, so the lock is
        /// held only while queuing it.
        /// </summary>
        private void KrakenXTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (_timerLock)
            {
                try
                {
                    if (!_isTimerTriggered)
                    {
                        _isTimerTriggered = true;
                        Task.Run(async () =>
                        {
                            using (FileStream fStream = new FileStream(FirmwareUpdateProcessor.KrakenXFirmwareFilePath, FileMode.Open, FileAccess.Read))
                            {
                                byte[] data = new byte[fStream.Length];
                                fStream.Read(data, 0, (int)fStream.Length);

                                //stop and start kraken again.
                                await FirmwareUpdateProcessor.Connection.Invoke("KrakenXDriveClose", _krakenXIndex);
                                System.Threading.Thread.Sleep(5000);
                                await FirmwareUpdateProcessor.Connection.Invoke("InitKrakenX", _krakenXIndex);

                                bool result = await UpdateKrakenXFirmware(data, _krakenXIndex);
                            }
                        });
                    }
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.COMMON_ERROR);
                }
            }
        }

        /// <summary>
        /// Runs the serial sequence for one device: a start command built with 0x4C, then 128-byte
        /// chunks, then a finish command built with 0x50 whose reply 0x03 means success. It returns
        /// true on every path, including failures and exceptions, so the outcome is shown only in
        /// the result dialog.
        /// </summary>
        public async Task<bool> UpdateHueFirmware(DevicePort product, byte[] firmwareBinFile)
        {
            try
            {
                byte[] data = new byte[1];

                byte[] replyData = new byte[1];

                // The one-byte command buffer is prepared by SetFirmwareUpdateWrite with 0x4C.
                MyProtocolBytesTransfer.SetFirmwareUpdateWrite(data, 0x4C);

                // Up to three tries. A reply of 0x01 or 0x00 ends the retries, but only 0x01 lets
                // the transfer begin, so a 0x00 reply fails with no further tries.
                for (int i = 0; i < 3; i++)
                {
                    replyData[0] = 0;

                    MySerialPortProcess.ReadWriteCommandForFirmware1(data, product, replyData);

                    if ((replyData[0] == 0x01) || (replyData[0] == 0x00))
                    {
                        break;
                    }
                }

                if (replyData[0] == 0x01)
                {
                    int fileIndexCounter = 0;

                    while (fileIndexCounter < firmwareBinFile.Length)
                    {
                        replyData[0] = 0;
                        // Each 129-byte packet is 0xAA at index 0, then up to 128 firmware bytes,
                        // and a short last chunk leaves the rest zero. For example, a 300-byte
                        // file is sent as 128, 128 and 44 bytes.
                        data = new byte[129];
                        for (int i = 1; i < 129; i++)
                        {
                            if (i == 1)
                                data[0] = 0xAA;

                            if (fileIndexCounter < firmwareBinFile.Length)
                            {
                                data[i] = firmwareBinFile[fileIndexCounter];

                                fileIndexCounter++;
                            }
                            else
                            {
                                break;
                            }
                        }

                        // The same three-try rule applies to each packet: retries continue only
                        // while the reply is neither 0x01 nor 0x00.
                        for (int i = 0; i < 3; i++)
                        {
                            replyData[0] = 0;
                            MySerialPortProcess.ReadWriteCommandForFirmware1(data, product, replyData);
                            if (replyData[0] == 0x01 || (replyData[0] == 0x00))
                            {
                                break;
                            }
                        }

                        // Any reply other than 0x01 aborts the whole transfer. The failure dialog
                        // is queued without waiting, and that dialog update closes the status
                        // dialog.
                        if (replyData[0] != 0x01)
                        {
                            Task.Run(async () =>
                               {
                                   await Dispatcher.BeginInvoke((Action)(() =>
                                   {
                                       FirmwareUpdateProcessor.ResetResultDialog();
                                       FirmwareUpdateProcessor.FwUpdateResultDialog.SetText("Hue+ FW update FAILED...at point 1, File index: " + fileIndexCounter);
                                       FirmwareUpdateProcessor.FwUpdateStatusDialog.Close();
                                   }));
                               }
                            );

                            return true;
                        }
                        else
                        {
                            // Worked example: 128 of 300 bytes gives 128*100/300 = 42.67, halved
                            // to 21.33 and shown as 21.
                            _sendingPercent = ((fileIndexCounter * 100.0) / firmwareBinFile.Length) * 0.5;//設定百分比為50 總共兩個步驟100//1:檔案傳輸  2:最後晶片更新 而目前進度為第一步驟
                            // Queued without waiting; the delegate reads _sendingPercent when it
                            // runs, which may already be a later value.
                            Task.Run(async () => { await Dispatcher.BeginInvoke((Action)(() => { FirmwareUpdateProcessor.FwUpdateStatusDialog.SetPercentage((int)_sendingPercent); })); });
                        }
                    }

                    data = new byte[1];

                    // A second-half ticker that is not awaited. After showing 50, it adds one
                    // point every 8 s for 50 steps, reaching 99 after 400 s. Nothing here cancels
                    // it once the finish reply arrives.
                    Task.Run(async () =>
                        {
                            await Dispatcher.BeginInvoke((Action)(() =>
                            {
                                FirmwareUpdateProcessor.FwUpdateStatusDialog.SetPercentage(50);
                                FirmwareUpdateProcessor.FwUpdateStatusDialog.SetStatusText("Chipset is transfering(3~5 min). \nDO NOT TURN OFF the POWER or Unplug USB!!!");
                            }));

                            for (int i = 0; i < 50; i++)
                            {
                                await Task.Delay(8000);
                                await Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    FirmwareUpdateProcessor.FwUpdateStatusDialog.SetPercentage(50 + i);
                                }));
                            }
                        }
                    );

                    // The finish command goes through ReadWriteCommandForFirmwareStop and is tried
                    // once, since the loop makes a single pass.
                    MyProtocolBytesTransfer.SetFirmwareUpdateWrite(data, 0x50);

                    for (int i = 0; i < 1; i++)
                    {
                        replyData[0] = 0;

                        MySerialPortProcess.ReadWriteCommandForFirmwareStop(data, product, replyData);

                        if (replyData[0] == 0x03)
                        {
                            break;
                        }
                    }

                    // The status dialog is closed before the reply is judged, and closed again in
                    // the success branch.
                    await Dispatcher.BeginInvoke((Action)(() =>
                    {
                        FirmwareUpdateProcessor.FwUpdateStatusDialog.Close();
                    }));

                    // Only 0x03 counts as success. Any other reply, including the 0 preset before
                    // the call, is reported as failing at point 2.
                    if (replyData[0] == 0x03)
                    {
                        await Dispatcher.BeginInvoke((Action)(() =>
                        {
                            FirmwareUpdateProcessor.FwUpdateStatusDialog.Close();
                            FirmwareUpdateProcessor.ResetResultDialog();
                            FirmwareUpdateProcessor.FwUpdateResultDialog.SetText("Hue+ FW Update: SUCCESS!!");
                        }));
                    }
                    else
                    {
                        await Dispatcher.BeginInvoke((Action)(() =>
                        {
                            FirmwareUpdateProcessor.ResetResultDialog();
                            FirmwareUpdateProcessor.FwUpdateResultDialog.SetText("FW update FAILED...at point 2, reply message: " + replyData[0]);
                        }));
                    }
                }
                else
                {
                    // Reached when the start command never got 0x01 within its tries.
                    await Dispatcher.BeginInvoke((Action)(() =>
                    {
                        FirmwareUpdateProcessor.ResetResultDialog();
                        FirmwareUpdateProcessor.FwUpdateResultDialog.SetText("Can't update, please try again, or Report A Bug.");
                        FirmwareUpdateProcessor.FwUpdateStatusDialog.Close();
                    }));

                    return true;
                }
            }
            catch (Exception ex)
            {
                // An exception skips any result dialog, and the method still returns true below.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.COMMON_ERROR);
            }

            return true;
        }
    }
}
