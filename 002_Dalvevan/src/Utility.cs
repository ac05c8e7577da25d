/*
 * Reads and writes one Storage object as JSON in a single file under persistentDataPath.
 * SaveStorage replaces the whole file. LoadStorage falls back to a fresh Storage (installed false)
 * when the file is missing, empty or malformed, so whenever it returns, the result is non-null.
 */
using System;
using UnityEngine;
using System.IO;
using LitJson;

namespace Dalvevan
{
    static class Utility
    {
        // paths
        internal static string storagePath = Application.persistentDataPath + "/" + Constants.storageFileName;

        // Save storage file to Application.persistentDataPath
        internal static void SaveStorage(Storage storage)
        {
            string jsonString = JsonMapper.ToJson(storage);
            Logger.Debug("Save storage jsonString " + jsonString);
            // Runs from DalvevanManager.Update after storageSuccess is set. Any earlier content is
            // replaced.
            File.WriteAllText(storagePath, jsonString);
        }

        // Load storage file to memory
        internal static Storage LoadStorage()
        {
            Storage storage = new Storage();
            string jsonString = string.Empty;
            Logger.Debug(storagePath);
            if (!File.Exists(storagePath))
            {
                return storage;
            }
            using(StreamReader reader = File.OpenText(storagePath))
            {
                string line =  String.Empty;
                while((line = reader.ReadLine()) != null)
                {
                    // Lines are joined without newlines. That is harmless for JSON whitespace, so
                    // a file spread over several lines still parses.
                    jsonString += line;
                }
            }
            Logger.Debug ("Installed jsonString" + jsonString);
            // An empty or malformed file yields defaults too (empty maps to null, malformed throws).
            try
            {
                storage = JsonMapper.ToObject<Storage>(jsonString) ?? new Storage();
            }
            catch (JsonException)
            {
                storage = new Storage();
            }
            return storage;
        }
    }
}
