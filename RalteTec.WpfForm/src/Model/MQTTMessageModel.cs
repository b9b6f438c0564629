/*
 * Keeps two persistent lists of message IDs, free of duplicates, as JSON string arrays in text
 * files. Received IDs go to PathConfig.MessageIDsConfigPath and read IDs to
 * PathConfig.ReadMsgIDsConfigPath. Each Save call reads the whole file, skips an ID that is
 * already present, appends a new one and rewrites the file, so the lists only grow.
 */
using RalteTec.Common;
using RalteTec.Config;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalteTec.WpfForm.Model
{
    class MQTTMessageModel
    {
        /// <summary>
        /// Returns false for a null or empty ID and for a duplicate, and true after writing.
        /// Example: if the file holds ["a"], saving "b" writes ["a","b"] and returns true; saving
        /// "b" again returns false and leaves the file untouched.
        /// </summary>
        public static bool SaveMessageID(string messageId)
        {
            if (messageId == null || messageId.Length <= 0)
            {
                return false;
            }

            List<string> messageIDs = ReadMessageIDs();
            // A missing file, empty text or an empty array all lead to a fresh list.
            if (messageIDs != null && messageIDs.Count > 0)
            {
                if (messageIDs.Contains(messageId))
                {
                    return false;
                }
            }
            else
            {
                messageIDs = new List<string>();
            }
            messageIDs.Add(messageId);
            string json = JsonConvert.SerializeObject(messageIDs);

            TextFileHelper.WriteFile(PathConfig.MessageIDsConfigPath, json);

            return true;
        }
        /// <summary>
        /// Returns null when the file text is null or empty. Otherwise it returns what Json.NET
        /// parses, which throws on text that isn't a JSON string array.
        /// </summary>
        public static List<string> ReadMessageIDs()
        {
            string strJson = TextFileHelper.ReadFile(PathConfig.MessageIDsConfigPath);
            if (!String.IsNullOrEmpty(strJson) && !String.IsNullOrEmpty(strJson))
            {
                return JsonConvert.DeserializeObject<List<string>>(strJson);
            }
            return null;
        }

        /// <summary>
        /// Same steps as SaveMessageID, applied to the read-IDs file.
        /// </summary>
        public static bool SaveReadMsgID(string messageId)
        {
            if (messageId == null || messageId.Length <= 0)
            {
                return false;
            }

            List<string> messageIDs = ReadReadMsgIDs();
            if (messageIDs != null && messageIDs.Count > 0)
            {
                if (messageIDs.Contains(messageId))
                {
                    return false;
                }
            }
            else
            {
                messageIDs = new List<string>();
            }
            messageIDs.Add(messageId);
            string json = JsonConvert.SerializeObject(messageIDs);

            TextFileHelper.WriteFile(PathConfig.ReadMsgIDsConfigPath, json);

            return true;
        }
        public static List<string> ReadReadMsgIDs()
        {
            string strJson = TextFileHelper.ReadFile(PathConfig.ReadMsgIDsConfigPath);
            if (!String.IsNullOrEmpty(strJson) && !String.IsNullOrEmpty(strJson))
            {
                return JsonConvert.DeserializeObject<List<string>>(strJson);
            }
            return null;
        }
    }
}
