/*
 * Gives the grabber plug-in typed, static access to its saved options. Each property maps to one
 * entry in the "ShowTimes Grabber" section of MediaPortal.xml and goes through one shared Settings
 * object. A getter returns the stored value, or a built-in default when the entry is missing. A
 * setter writes the value back under the same entry, and no property depends on another.
 */
using System;
using System.IO;
using MediaPortal.Profile;
using MediaPortal.GUI.Library;
using MediaPortal.Player;
using MediaPortal.Util;
using MediaPortal.Dialogs;

namespace ProcessPlugins.ShowTimesGrabber
{
    using System.Windows.Forms;

    public static class PluginSettings 
    {
        /// <summary>
        /// Opened once, on first use of the class; every property reads and writes through this one
        /// instance.
        /// </summary>
        static MediaPortal.Profile.Settings mpSettings = new MediaPortal.Profile.Settings("MediaPortal.xml", true);

        public static DateTime NextPoll
        {
            // Stored with the "s" pattern (yyyy-MM-ddTHH:mm:ss), which Parse reads back but
            // without fractions of a second; with no entry the next poll is now. Stored text that
            // is not a date makes Parse throw FormatException.
            get { return DateTime.Parse(mpSettings.GetValueAsString("ShowTimes Grabber", "NextPoll", DateTime.Now.ToString("s"))); }
            set { mpSettings.SetValue("ShowTimes Grabber", "NextPoll", value.ToString("s")); }
        }

        public static string NextPollMultiLine
        {
            // Kept as text, not a bool, so its default is the string "true"; the stored key spells
            // "Multiline" with a lower-case l, unlike the property.
            get { return mpSettings.GetValueAsString("ShowTimes Grabber", "NextPollMultiline", "true"); }
            set { mpSettings.SetValue("ShowTimes Grabber", "NextPollMultiline", value); }
        }

        public static int UpdateDays
        {
            get { return mpSettings.GetValueAsInt("ShowTimes Grabber", "UpdateDays", 5); }
            set { mpSettings.SetValue("ShowTimes Grabber", "UpdateDays", value); }
        }

        public static string TimeOfDay
        {
            // Dots become colons only on read: a stored "04.30" is returned as "04:30", while the
            // setter saves whatever it is given.
            get { return mpSettings.GetValueAsString("ShowTimes Grabber", "TimeOfDay", "04:00").Replace(".", ":"); }
            set { mpSettings.SetValue("ShowTimes Grabber", "TimeOfDay", value); }
        }

        public static string grabberLoc
        {
            // Application is the Windows Forms class brought in by the using inside the namespace;
            // the default is mtsa.exe in the running program's folder, joined with a backslash.
            get { return mpSettings.GetValueAsString("ShowTimes Grabber", "grabberLoc", System.IO.Path.GetDirectoryName(Application.ExecutablePath)+"\\mtsa.exe"); }
            set { mpSettings.SetValue("ShowTimes Grabber", "grabberLoc", value); }
        }

        public static string grabberFiles
        {
            get { return mpSettings.GetValueAsString("ShowTimes Grabber", "grabberFiles", System.IO.Path.GetDirectoryName(Application.ExecutablePath)); }
            set { mpSettings.SetValue("ShowTimes Grabber", "grabberFiles", value); }
        }

        public static string grabberCfgXml
        {
            get { return mpSettings.GetValueAsString("ShowTimes Grabber", "grabberCfgXml", System.IO.Path.GetDirectoryName(Application.ExecutablePath)+"\\config.xml"); }
            set { mpSettings.SetValue("ShowTimes Grabber", "grabberCfgXml", value); }
        }

        public static bool NotifyOnCompletion
        {
            // Bool entries are written by SetValueAsBool and read by GetValueAsBool, so the stored
            // text stays in the form the reader expects.
            get { return mpSettings.GetValueAsBool("ShowTimes Grabber", "NotifyOnCompletion", true); }
            set { mpSettings.SetValueAsBool("ShowTimes Grabber", "NotifyOnCompletion", value); }
        }

        public static bool ShowAdvancedCfg
        {
            get { return mpSettings.GetValueAsBool("ShowTimes Grabber", "ShowAdvancedCfg", false); }
            set { mpSettings.SetValueAsBool("ShowTimes Grabber", "ShowAdvancedCfg", value); }
        }

        public static bool DebugMode
        {
            get { return mpSettings.GetValueAsBool("ShowTimes Grabber", "DebugMode", false); }
            set { mpSettings.SetValueAsBool("ShowTimes Grabber", "DebugMode", value); }
        }
        public static int SetupState
        {
            get { return mpSettings.GetValueAsInt("ShowTimes Grabber", "SetupState", 1); }
            set { mpSettings.SetValue("ShowTimes Grabber", "SetupState", value); }
        }

        public static bool ForceUpdate
        {
            get { return mpSettings.GetValueAsBool("ShowTimes Grabber", "ForceUpdate", true); }
            set { mpSettings.SetValueAsBool("ShowTimes Grabber", "ForceUpdate", value); }
        }

        public static bool FirstRun
        {
            get { return mpSettings.GetValueAsBool("ShowTimes Grabber", "FirstRun", true); }
            set { mpSettings.SetValueAsBool("ShowTimes Grabber", "FirstRun", value); }
        }

        public static string guiPluginName
        {
            // The stored key is "pluginName", not the property's name.
            get { return mpSettings.GetValueAsString("ShowTimes Grabber", "pluginName", "ShowTimes"); }
            set { mpSettings.SetValue("ShowTimes Grabber", "pluginName", value); }
        }

        public static int guiDefaultView
        {
            get { return mpSettings.GetValueAsInt("ShowTimes Grabber", "DefaultView", 2); }
            set { mpSettings.SetValue("ShowTimes Grabber", "DefaultView", value); }
        }

    }
}
