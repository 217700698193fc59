/*
 * Saves objects to XML files and loads them back with XmlSerializer, in single-object and List
 * forms, and every read and write holds one lock that all methods of the same instance share. A
 * save overwrites the target file and posts any failure's stack trace to GlobalMessageQueue
 * instead of throwing. A load does nothing if the file is missing. On success it replaces the
 * caller's ref variable. On a parse failure it copies the file to the damaged-file path, deletes
 * the original and leaves the ref variable as it was, so the next load finds no file and keeps the
 * caller's defaults.
 */
using CAMV2;
using CAMV2.Core;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace CAM
{
    public class AllWindowProcess
    {
        /// <summary>
        /// Guards one instance only: separate AllWindowProcess instances do not block each other on
        /// the same path.
        /// </summary>
        private object _lockNum = new object();

        #region Read Save Operation
        /// <summary>
        /// save by T
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="_obj"></param>
        /// <param name="_TabSettingsXMLPath"></param>
        public void SaveXMLRecord<T>(T _obj, string _TabSettingsXMLPath)
        {
            lock (_lockNum)
            {

                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    // The false argument makes the writer truncate and overwrite an existing file
                    // rather than append; a missing file is created.
                    TextWriter textWriter = new StreamWriter(_TabSettingsXMLPath, false);
                    serializer.Serialize(textWriter, _obj);
                    textWriter.Close();
                }
                catch (Exception e)
                {
                    // Only the stack trace is posted, not the exception message.
                    GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
                }
            }
        }
        /// <summary>
        /// load by List of T
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="_saveList"></param>
        /// <param name="path"></param>
        /// <param name="damagedFilePath"></param>
        public void LoadXMLRecord<T>(ref List<T> _saveList, string path, string damagedFilePath)
        {
            // With no file, the method returns at once and _saveList keeps whatever value the
            // caller passed in.
            if (File.Exists(path))
            {
                lock (_lockNum)
                {
                    // The root type is List<T>, so this reads files written by the List overload
                    // of SaveXMLRecord.
                    XmlSerializer x = new XmlSerializer(typeof(List<T>));

                    using (XmlReader reader = XmlReader.Create(path))
                    {
                        try
                        {
                            // _saveList is assigned only after a full successful parse, so a bad
                            // file never leaves it half-filled.
                            _saveList = (List<T>)x.Deserialize(reader);
                            reader.Close();
                        }
                        catch
                        {
                            // Closes the reader so the file handle is released before the file is
                            // copied and deleted.
                            reader.Close();
                            // Overwrite is true, so an earlier damaged copy is replaced;
                            // exceptions from Copy or Delete are not caught here and reach the
                            // caller.
                            System.IO.File.Copy(path, damagedFilePath, true);
                            //delete the xml profile that is damaged 

                            System.IO.File.Delete(path);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// load by T
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="_saveList"></param>
        /// <param name="path"></param>
        /// <param name="damagedFilePath"></param>
        public void LoadXMLRecord<T>(ref T _saveList, string path, string damagedFilePath)
        {
            if (File.Exists(path))
            {
                lock (_lockNum)
                {
                    // Same flow as the List overload, but the root type is T itself, so it pairs
                    // with the single-object SaveXMLRecord.
                    XmlSerializer x = new XmlSerializer(typeof(T));

                    using (XmlReader reader = XmlReader.Create(path))
                    {
                        try
                        {
                            _saveList = (T)x.Deserialize(reader);
                            reader.Close();
                        }
                        catch
                        {
                            reader.Close();
                            System.IO.File.Copy(path, damagedFilePath, true);
                            //delete the xml profile that is damaged 

                            System.IO.File.Delete(path);
                        }

                    }
                }
            }
        }

        // Save by List
        /// <summary>
        /// save by List of T
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="_saveXML"></param>
        /// <param name="path"></param>
        public void SaveXMLRecord<T>(List<T> _saveXML, string path)
        {
            lock (_lockNum)
            {

                try
                {
                    // Serializes as List<T>, matching the List overload of LoadXMLRecord.
                    XmlSerializer serializer = new XmlSerializer(typeof(List<T>));
                    TextWriter textWriter = new StreamWriter(path, false);
                    serializer.Serialize(textWriter, _saveXML);
                    textWriter.Close();
                }
                catch (Exception e)
                {
                    GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
                }
            }
        }
        #endregion
 
    }
}
