using System;

namespace CAMV2.Hardware.Detect
{
    /// <summary>
    /// Kind of a message posted to GlobalMessageQueue (every spelling the code uses).
    /// </summary>
    public enum MessageType
    {
        Normal,
        Error,
        Trace,
        Loading,
        Developer,
        UIMessage,
        Hint,
        Alert,
        Exception,
        ERROR,
        Info,
        RenderMessage,
        error,
        MES_KERNEL_11_UPDATE_FAIL,
        Debug,
        Status,
        System,
        DebugPrint,
        Critical,
        ComponentError,
        BLETest,
        FatalError,
        COMMON_ERROR,
        EXCEPTION,
        Error_Icon,
        Warning,
        Message,
        DEBUG,
        ErrorMessage,
        LogException,
        WARNING,
        RemarkMessage,
        InternalError,
        CommonException,
        FATAL_ERROR,
        Log,
        RELEASE_ERROR,
        BackgroundVerbose,
        UI,
        NOTIFY
    }

    public class MessageSubscribeArgs : EventArgs
    {
        public string Message { get; set; }
        public MessageType MessageType { get; set; }
    }
}
