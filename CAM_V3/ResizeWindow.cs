/*
 * Lets borderless windows be resized through the native Win32 sizing loop. When each window's
 * source is initialized, its HwndSource is kept in a static field and a logging message hook is
 * attached. Later, thumb mouse handlers send WM_SYSCOMMAND with the size command plus an edge code
 * to that stored handle. The main window accepts eight edges and the pop window only top and
 * bottom. The SourceInitialized handlers must run before any resize handler, and exceptions in the
 * hooks and resize paths are posted to the global message queue as errors.
 */
using System;
using System.Windows;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using CAMV2.Core.XMLRecord;
using CAM;
using CAMV2.Hardware.Detect;

namespace CAMV2
{
    class ResizeWindow
    {
        /// <summary>
        /// Win32 WM_SYSCOMMAND message id; the hooks compare against it and the resize methods send
        /// it.
        /// </summary>
        const int WM_SYSCOMMAND = 0x0112;
        const int PopWM_SYSCOMMAND = 0x0112;
        /// <summary>
        /// Static, so one main window and one pop window are tracked; a second SourceInitialized
        /// call replaces the earlier source and its handle.
        /// </summary>
        static HwndSource hwndSource;
        static HwndSource PophwndSource;

        #region Private method    
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
        IntPtr retInt = IntPtr.Zero;
        #endregion

        #region Listen system resize message
        public static void MainWindow_SourceInitialized(object sender, EventArgs e)
        {
            // There is no try here: a sender that is not a Visual makes the cast throw, and a
            // source that is not an HwndSource leaves the field null so AddHook throws.
            hwndSource = PresentationSource.FromVisual((Visual)sender) as HwndSource;
            hwndSource.AddHook(new HwndSourceHook(WndProc));
        }

        public static void PopWindow_SourceInitialized(object sender, EventArgs e)
        {
            PophwndSource = PresentationSource.FromVisual((Visual)sender) as HwndSource;
            PophwndSource.AddHook(new HwndSourceHook(PopWndProc));
        }

        /// <summary>
        /// Logs every message id to debug output and returns zero without setting handled, so WPF
        /// still processes each message normally.
        /// </summary>
        static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            Debug.WriteLine("WndProc messages: " + msg.ToString());
            try
            {
                if (msg == WM_SYSCOMMAND)
                {
                    Debug.WriteLine("WndProc messages: " + msg.ToString());
                }
            }
            catch(Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.error);
            }
            return IntPtr.Zero;
        }

        static IntPtr PopWndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            Debug.WriteLine("WndProc messages: " + msg.ToString());
            try
            {
                if (msg == PopWM_SYSCOMMAND)
                {
                    Debug.WriteLine("WndProc messages: " + msg.ToString());
                }
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.error);
            }
            return IntPtr.Zero;
        }
        #endregion

        #region Public resize method
        /// <summary>
        /// 61440 is the Win32 SC_SIZE system command, and adding the edge code picks the border the
        /// sizing loop drags; for example, Top (3) sends 61443. If MainWindow_SourceInitialized has
        /// not run, hwndSource is null and the exception is posted instead.
        /// </summary>
        static void StartResizeWindow(ResizeDirection direction)
        {
            try
            {
                SendMessage(hwndSource.Handle, WM_SYSCOMMAND, (IntPtr)(61440 + (int)direction), IntPtr.Zero);
            }
            catch(Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.error);
            }
        }

        /// <summary>
        /// Pop window counterpart, sending to the handle stored by PopWindow_SourceInitialized.
        /// </summary>
        static void StartResizePopWindow(ResizeDirection direction)
        {
            try
            {
                SendMessage(PophwndSource.Handle, WM_SYSCOMMAND, (IntPtr)(61440 + (int)direction), IntPtr.Zero);
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.error);
            }
        }

        /// <summary>
        /// The thumb's Name picks the edge and an unknown name does nothing. A sender that is not a
        /// Thumb leaves t null, and the resulting exception is posted.
        /// </summary>
        public static void SelectWhichDirection_Resize(object sender, MouseButtonEventArgs e)
        {
            Thumb t = sender as Thumb;
            try
            {
                switch (t.Name.ToString())
                {
                    case "ResizeTop": StartResizeWindow(ResizeDirection.Top); break;
                    case "ResizeBottom": StartResizeWindow(ResizeDirection.Bottom); break;
                    case "ResizeLeft": StartResizeWindow(ResizeDirection.Left); break;
                    case "ResizeRight": StartResizeWindow(ResizeDirection.Right); break;
                    case "ResizeTopLeft": StartResizeWindow(ResizeDirection.TopLeft); break;
                    case "ResizeTopRight": StartResizeWindow(ResizeDirection.TopRight); break;
                    case "ResizeBottomLeft": StartResizeWindow(ResizeDirection.BottomLeft); break;
                    case "ResizeBottomRight": StartResizeWindow(ResizeDirection.BottomRight); break;
                }
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.error);
            }
        }

        /// <summary>
        /// Only the top and bottom thumbs start a pop window resize; every other name is ignored.
        /// </summary>
        public static void PopSelectWhichDirection_Resize(object sender, MouseButtonEventArgs e)
        {
            Thumb t = sender as Thumb;
            try
            {
                switch (t.Name.ToString())
                {
                    case "ResizeTop": StartResizePopWindow(ResizeDirection.Top); break;
                    case "ResizeBottom": StartResizePopWindow(ResizeDirection.Bottom); break;
                }
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.error);
            }
        }
        #endregion

        /// <summary>
        /// Values match the Win32 sizing edge codes, so they can be added straight onto SC_SIZE;
        /// changing a value changes which edge is dragged.
        /// </summary>
        public enum ResizeDirection
        {
            Left = 1,
            Right = 2,
            Top = 3,
            TopLeft = 4,
            TopRight = 5,
            Bottom = 6,
            BottomLeft = 7,
            BottomRight = 8,
        }
    }
}
