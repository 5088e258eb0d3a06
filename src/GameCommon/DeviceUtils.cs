/*
 * Answers platform questions and finds the game's writable folder. IsDesktopOS reads
 * Application.platform, which Program can override. GetDataDirectory builds and creates a folder
 * under the persistent data path, and SessionUploader writes its session files there.
 */
using System.IO;
using UnityEngine;

namespace GameCommon
{
    public static class DeviceUtils
    {
        public static bool IsDesktopOS()
        {
            // Linux, Windows and macOS count as desktop, whether as player or editor; every other
            // platform value returns false.
            switch (Application.platform)
            {
                case RuntimePlatform.LinuxPlayer:
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.LinuxEditor:
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXEditor:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The game's data folder, or a subfolder of it, under persistentDataPath; created if absent.
        /// </summary>
        public static string GetDataDirectory(string subdirectory = null)
        {
            string path = subdirectory == null
                ? Application.persistentDataPath
                : Path.Combine(Application.persistentDataPath, subdirectory);
            // CreateDirectory has no effect when the folder already exists, so callers can call
            // this every time and get the same path back.
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
