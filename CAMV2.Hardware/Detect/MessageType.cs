using System;

namespace CAMV2.Hardware.Detect
{
    /// <summary>
    /// Kind of a message posted to GlobalMessageQueue (every spelling the code uses).
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// Members take implicit values in declaration order, so inserting one renumbers every
        /// member after it. Names that differ only in case, such as Error, ERROR and error, are
        /// separate values, not aliases.
        /// </summary>
        Normal,
        Error,
        Trace,
        Loading,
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
        DEBUG,
        ErrorMessage,
        LogException,
        WARNING,
        InternalError,
        CommonException,
        FATAL_ERROR,
        Log,
        RELEASE_ERROR,
        BackgroundVerbose,
        UI,
        NOTIFY,
        // the start's numbered loading steps are posted under these names
        Developer = Loading,
        Message = Loading,
        RemarkMessage = Loading
    }

    /// <summary>
    /// Payload of MessageReceive. MessageType holds the kind the poster chose, so a Loading alias
    /// arrives as Loading.
    /// </summary>
    public class MessageSubscribeArgs : EventArgs
    {
        public string Message { get; set; }
        public MessageType MessageType { get; set; }
    }
}
