/*
 * Exposes persisted user settings as static properties: the startup-check flags, three directory
 * paths and the last update file. Each getter reads the shared Settings.Default instance, and each
 * setter assigns to it and then calls SaveConfiguration. No call order is needed, because every
 * property reads and writes Settings.Default directly and this class holds no state of its own.
 */
using System;
using DATACONNECTION.Properties;

namespace DATACONNECTION
{
    /// <summary>
    /// Every setter writes to the user settings store at once, so each assignment costs a disk
    /// save. Settings are not batched.
    /// </summary>
    static class SavedConfiguration
    {
        /// <summary>
        /// The getter returns the value held in Settings.Default. Nothing here reloads from disk,
        /// so a read returns the last assignment even if its save failed.
        /// </summary>
        public static Boolean isStartUpCheckEnabled
        {
            get
            {
                return Settings.Default.isEnableStartUpCheck;
            }
            set
            {
                Settings.Default.isEnableStartUpCheck = value;
                // The assignment runs before the save. If Save throws, the new value still stays
                // in memory for later reads, although it is not on disk.
                SaveConfiguration();
            }
        }

        /// <summary>
        /// The 70S, 70R, 70Sp and 70Rp flags each map to the setting with the same suffix. A new
        /// variant needs both a settings entry and a property written the same way.
        /// </summary>
        public static Boolean isStartUpCheckEnabled70S
        {
            get
            {
                return Settings.Default.isEnableStartUpCheck70S;
            }
            set
            {
                Settings.Default.isEnableStartUpCheck70S = value;
                SaveConfiguration();
            }
        }

        public static Boolean isStartUpCheckEnabled70R
        {
            get
            {
                return Settings.Default.isEnableStartUpCheck70R;
            }
            set
            {
                Settings.Default.isEnableStartUpCheck70R = value;
                SaveConfiguration();
            }
        }

        public static Boolean isStartUpCheckEnabled70Sp
        {
            get
            {
                return Settings.Default.isEnableStartUpCheck70Sp;
            }
            set
            {
                Settings.Default.isEnableStartUpCheck70Sp = value;
                SaveConfiguration();
            }
        }

        public static Boolean isStartUpCheckEnabled70Rp
        {
            get
            {
                return Settings.Default.isEnableStartUpCheck70Rp;
            }
            set
            {
                Settings.Default.isEnableStartUpCheck70Rp = value;
                SaveConfiguration();
            }
        }

        /// <summary>
        /// No check happens here, so null, empty or nonexistent paths are stored and returned
        /// exactly as given.
        /// </summary>
        public static String DirectorySetting
        {
            get
            {
                return Settings.Default.DirectorySetting;
            }
            set
            {
                Settings.Default.DirectorySetting = value;
                SaveConfiguration();
            }
        }

        public static String DirectoryMemory
        {
            get
            {
                return Settings.Default.DirectoryMemory;
            }

            set
            {
                Settings.Default.DirectoryMemory = value;
                SaveConfiguration();
            }
        }

        public static String DirectoryImage
        {
            get
            {
                return Settings.Default.DirectoryImage;
            }

            set
            {
                Settings.Default.DirectoryImage = value;
                SaveConfiguration();
            }
        }

        /// <summary>
        /// Stored under the DirectoryFirmware setting despite the property name, so renaming either
        /// side breaks reading values saved earlier.
        /// </summary>
        public static String lastUpdateFile
        {
            get
            {
                return Settings.Default.DirectoryFirmware;
            }

            set
            {
                Settings.Default.DirectoryFirmware = value;
                SaveConfiguration();
            }
        }

        /// <summary>
        /// Save persists user-scoped values; a failure here goes back to the caller through
        /// whichever setter triggered it.
        /// </summary>
        private static void SaveConfiguration()
        {
            // Save writes every changed setting, not only the one just assigned, so changes made
            // directly on Settings.Default elsewhere are written too.
            Settings.Default.Save();
        }
    }
}
