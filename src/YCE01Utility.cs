using System;
using System.Collections.Generic;

namespace GARDAREL
{
    /// <summary>
    /// ** Settings and shared objects of the programming sequence
    /// </summary>
    internal static class YCE01Utility
    {
        /// <summary>
        /// Pause between commands, in ms
        /// </summary>
        internal const int RetryInterval = 10;

        /// <summary>
        /// Attempts for each command
        /// </summary>
        internal const int RetryCount = 3;

        /// <summary>
        /// Wait for a reply, in ms
        /// </summary>
        internal const int Timeout = 1000;

        /// <summary>
        /// Size of the firmware image
        /// </summary>
        internal const int MemoryMapSize = 0x2000;

        /// <summary>
        /// The radio's firmware version, set by the Cvrrq reply
        /// </summary>
        internal static string version = String.Empty;

        /// <summary>
        /// Checker of the reply to each command that is waited for
        /// </summary>
        internal static readonly Dictionary<SerialManager.SendCommand, SerialResultChecker> SerialResultTable
            = new Dictionary<SerialManager.SendCommand, SerialResultChecker>
            {
                { SerialManager.SendCommand.Cvrrq, new VersionResultChecker() },
                { SerialManager.SendCommand.CommandNr, new SerialResultChecker() },
                { SerialManager.SendCommand.FlashID, new SerialResultChecker() },
                { SerialManager.SendCommand.CommandMd, new SerialResultChecker() },
                { SerialManager.SendCommand.Sync, new SerialResultChecker() },
                { SerialManager.SendCommand.FlashErase, new SerialResultChecker() },
                { SerialManager.SendCommand.CheckBlank, new SerialResultChecker() },
                { SerialManager.SendCommand.CheckStatus, new SerialResultChecker() },
                { SerialManager.SendCommand.WriteMemory, new SerialResultChecker() },
                { SerialManager.SendCommand.CommandMdr, new SerialResultChecker() },
            };

        /// <summary>
        /// Flash areas that the firmware image is written to
        /// </summary>
        internal static readonly WriteArea[] WriteAreaTable = { new WriteArea(0, MemoryMapSize) };

        private static DataManager _dataManager;

        /// <summary>
        /// Window that shows the status bar messages
        /// </summary>
        internal static MainFrame MainFrame;

        internal static DataManager GetDataManager()
        {
            if (_dataManager == null)
            {
                _dataManager = new DataManager();
            }
            return _dataManager;
        }

        internal static void SetStatusBarMessage(string message)
        {
            MainFrame.ShowStatusBar(message);
        }
    }
}
