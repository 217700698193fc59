/*
 * Appends error entries to XML logs, newest first, and skips an entry when the same kind of error
 * is already logged for the current clock hour of the same day. Exceptions and login failures
 * share one log, and client-side exceptions go to a separate one. Each call loads the whole list,
 * scans it from the front for a duplicate, inserts the new entry at index 0, trims the oldest
 * entries beyond GlobalSettings.MaxLogRecordSize and saves the whole list back. SetErrorNode and
 * SetErrorNodeLogin fill one ErrorXMLstructure passed by ref. Any failure while logging is posted
 * to GlobalMessageQueue instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CAMV2.Hardware.Detect;
using CAMV2.Hardware;
namespace CAMV2.Core.XMLRecord
{
    public class ErrorXMLProcess
    {
        /// <summary>
        /// These are relative names, so the log is read and written in the process's current
        /// working directory; each log name is passed together with its damaged-file name to
        /// XMLProcessHelper.LoadXMLRecord.
        /// </summary>
        public const string Path = @"ErrorLog.xml";
        public const string DamagedFilePath = @"ErrorLog_damaged.xml";

        /// <summary>
        /// ExceptionForClient keeps its exceptions here, apart from the ones in Path, with its own
        /// damaged-file name.
        /// </summary>
        public const string ClientPath = @"ErrorLog-ClientSide.xml";
        public const string DamagedClientPath = @"ErrorLog-ClientSide_damaged.xml";

        /// <summary>
        /// Stamps the entry with local time to the minute and keys it by the exception's type name
        /// and the name of the method that threw; the duplicate checks compare those two keys.
        /// </summary>
        public static void SetErrorNode(ref ErrorXMLstructure errorLog, Exception e)
        {
            errorLog.Year = DateTime.Now.Year;
            errorLog.Month = DateTime.Now.Month;
            errorLog.Day = DateTime.Now.Day;
            errorLog.Hour = DateTime.Now.Hour;
            errorLog.Minute = DateTime.Now.Minute;
            errorLog.ErrorType = e.GetType().ToString();
            // When there is an inner exception, its message and stack trace are appended; the
            // stack part is an empty string when the inner exception has none.
            if (e.InnerException != null)
                errorLog.ErrorMessage = e.Message + ", Inner : " + e.InnerException.Message + ", starck " + ((e.InnerException.StackTrace == null)?"": e.InnerException.StackTrace.ToString());
            else
                errorLog.ErrorMessage = e.Message;
            errorLog.OccurAt = e.TargetSite.Name;
            // CallBy holds the outer stack trace, while ErrorMessage carries only the inner
            // exception's stack trace.
            errorLog.CallBy = e.StackTrace;
        }

        /// <summary>
        /// Reuses the exception fields for login results: status goes to ErrorMessage, message goes
        /// to OccurAt and code goes to CallBy.
        /// </summary>
        public static void SetErrorNodeLogin(ref ErrorXMLstructure errorLog, string status, string message, string code)
        {
            errorLog.Year = DateTime.Now.Year;
            errorLog.Month = DateTime.Now.Month;
            errorLog.Day = DateTime.Now.Day;
            errorLog.Hour = DateTime.Now.Hour;
            errorLog.Minute = DateTime.Now.Minute;
            // ExceptionProcessLogin compares against this fixed type string to tell login entries
            // apart from exception entries in the shared log.
            errorLog.ErrorType = "Login Process";
            errorLog.ErrorMessage = status;
            errorLog.OccurAt = message;
            errorLog.CallBy = code;
        }

        public static void ExceptionProcess(Exception e)
        {
            List<ErrorXMLstructure> currentData = new List<ErrorXMLstructure>();
            ErrorXMLstructure eachData = new ErrorXMLstructure();
            // This starts true, so a missing or empty log always receives the new entry.
            bool IfRecord = true;

            try
            {
                // Without the file the list stays empty, and the new entry becomes the only one
                // saved.
                if (File.Exists(Path))
                {
                    XMLProcessHelper.LoadXMLRecord<ErrorXMLstructure>(ref currentData, Path, DamagedFilePath);
                }

                if (currentData.Count > 0)
                {
                    //檢查最新出現的錯誤特徵是否在一小時內重複出現, 避免錯誤數過多
                    for (int i = 0; i < currentData.Count; i++)
                    {
                        // The list is newest-first, so the scan starts at the latest entry and
                        // stops at the first entry from another hour. Only the clock hour counts:
                        // an error at 13:59 and the same error at 14:00 are both logged.
                        if (currentData[i].Hour == DateTime.Now.Hour)
                        {
                            // A duplicate needs the same date, hour, exception type name and
                            // throwing method. Messages and stack traces are not compared, so the
                            // same error with a different message is still skipped.
                            if (currentData[i].Year == DateTime.Now.Year &&
                                currentData[i].Month == DateTime.Now.Month &&
                                currentData[i].Day == DateTime.Now.Day &&
                                currentData[i].ErrorType == e.GetType().ToString() &&
                                currentData[i].OccurAt == e.TargetSite.Name
                                )
                            {
                                IfRecord = false;
                                break;
                            }
                            // An entry from the same hour on an earlier day ends the scan, because
                            // every entry after it is older. Same-day entries of this hour that
                            // are not duplicates move the scan on to the next index.
                            if (!(currentData[i].Year >= DateTime.Now.Year &&
                                currentData[i].Month >= DateTime.Now.Month &&
                                currentData[i].Day >= DateTime.Now.Day))
                            {
                                break;
                            }
                        }
                        else
                        {
                            //record error
                            break;
                        }
                    }
                }

                if (IfRecord)
                {
                    SetErrorNode(ref eachData, e);
                    // Inserting at index 0 keeps the newest-first order that the scan above relies
                    // on.
                    currentData.Insert(0, eachData);
                    // Removes entries from the end, which drops the oldest ones until the count is
                    // within GlobalSettings.MaxLogRecordSize.
                    while (currentData.Count > GlobalSettings.MaxLogRecordSize)
                        currentData.RemoveAt(currentData.Count - 1);
                    XMLProcessHelper.SaveXMLRecord<ErrorXMLstructure>(currentData, Path);
                }
            }
            catch (Exception ex)
            {
                // The failure is not rethrown, and only the failing exception's stack trace is
                // posted, not its message.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }

        }

        /// <summary>
        /// Follows the same flow as ExceptionProcess on the same log, but a duplicate here is a
        /// login entry with the same message in the same date and hour.
        /// </summary>
        public static void ExceptionProcessLogin(string status, string message, string code)
        {
            List<ErrorXMLstructure> currentData = new List<ErrorXMLstructure>();
            ErrorXMLstructure eachData = new ErrorXMLstructure();
            bool IfRecord = true;

            try
            {
                if (File.Exists(Path))
                {
                    XMLProcessHelper.LoadXMLRecord<ErrorXMLstructure>(ref currentData, Path, DamagedFilePath);
                }

                if (currentData.Count > 0)
                {
                    //檢查最新出現的錯誤特徵是否在一小時內重複出現, 避免錯誤數過多
                    for (int i = 0; i < currentData.Count; i++)
                    {
                        if (currentData[i].Hour == DateTime.Now.Hour)
                        {
                            // This matches only entries made by SetErrorNodeLogin, because their
                            // OccurAt holds the login message.
                            if (currentData[i].Year == DateTime.Now.Year &&
                                currentData[i].Month == DateTime.Now.Month &&
                                currentData[i].Day == DateTime.Now.Day &&
                                currentData[i].ErrorType == "Login Process" &&
                                currentData[i].OccurAt == message
                                )
                            {
                                IfRecord = false;
                                break;
                            }
                            if (!(currentData[i].Year >= DateTime.Now.Year &&
                                currentData[i].Month >= DateTime.Now.Month &&
                                currentData[i].Day >= DateTime.Now.Day))
                            {
                                break;
                            }
                        }
                        else
                        {
                            //record error
                            break;
                        }
                    }
                }

                if (IfRecord)
                {
                    SetErrorNodeLogin(ref eachData, status, message, code);
                    currentData.Insert(0, eachData);
                    while (currentData.Count > GlobalSettings.MaxLogRecordSize)
                        currentData.RemoveAt(currentData.Count - 1);
                    // Login entries share Path with ExceptionProcess, so both kinds count toward
                    // the same MaxLogRecordSize trim.
                    XMLProcessHelper.SaveXMLRecord<ErrorXMLstructure>(currentData, Path);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Follows the same flow as ExceptionProcess but uses the client-side log, so its duplicate
        /// check sees only client-side entries.
        /// </summary>
        public static void ExceptionForClient(Exception e)
        {
            List<ErrorXMLstructure> currentData = new List<ErrorXMLstructure>();
            ErrorXMLstructure eachData = new ErrorXMLstructure();
            bool IfRecord = true;

            try
            {

                if (File.Exists(ClientPath))
                    XMLProcessHelper.LoadXMLRecord<ErrorXMLstructure>(ref currentData, ClientPath, DamagedClientPath);

                if (currentData.Count > 0)
                {
                    //檢查最新出現的錯誤特徵是否在一小時內重複出現, 避免錯誤數過多
                    for (int i = 0; i < currentData.Count; i++)
                    {
                        if (currentData[i].Hour == DateTime.Now.Hour)
                        {
                            if (currentData[i].Year == DateTime.Now.Year &&
                                currentData[i].Month == DateTime.Now.Month &&
                                currentData[i].Day == DateTime.Now.Day &&
                                currentData[i].ErrorType == e.GetType().ToString() &&
                                currentData[i].OccurAt == e.TargetSite.Name
                                )
                            {
                                IfRecord = false;
                                break;
                            }
                            if (!(currentData[i].Year >= DateTime.Now.Year &&
                                currentData[i].Month >= DateTime.Now.Month &&
                                currentData[i].Day >= DateTime.Now.Day))
                            {
                                break;
                            }
                        }
                        else
                        {
                            //record error
                            break;
                        }
                    }
                }

                if (IfRecord)
                {
                    SetErrorNode(ref eachData, e);
                    currentData.Insert(0, eachData);
                    while (currentData.Count > GlobalSettings.MaxLogRecordSize)
                        currentData.RemoveAt(currentData.Count - 1);
                    // Saving uses only ClientPath; DamagedClientPath is passed only when loading.
                    XMLProcessHelper.SaveXMLRecord<ErrorXMLstructure>(currentData, ClientPath);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
    }
}
