/*
 * Reads and writes the plug-in's options in the "ShowTimes Grabber" section of MediaPortal.xml.
 * PluginSettings exposes each option as a static property: getters return a fixed default when
 * the key is absent, and setters write straight back.
 */
using System;
using System.IO;
using System.Windows.Forms;

using MediaPortal.Profile;

namespace MediaPortal.GUI.ShowTimesGUI
{
	public static class PluginSettings
	{
		/// <summary>
		/// Every property below reads and writes through this one shared instance.
		/// </summary>
		static MediaPortal.Profile.Settings mpSettings = new MediaPortal.Profile.Settings("MediaPortal.xml", true);

		public static DateTime NextPoll
		{
			get
			{
				// The value is stored in the sortable "s" pattern (yyyy-MM-ddTHH:mm:ss) so
				// DateTime.Parse can read it back. When the key is missing, the current time is
				// the default, so a poll is already due.
				return DateTime.Parse(mpSettings.GetValueAsString("ShowTimes Grabber", "NextPoll", DateTime.Now.ToString("s")));
			}
			set
			{
				mpSettings.SetValue("ShowTimes Grabber", "NextPoll", value.ToString("s"));
			}
		}

		public static string grabberCfgXml
		{
			get
			{
				// Defaults to config.xml in the folder of the running executable.
				return mpSettings.GetValueAsString("ShowTimes Grabber", "grabberCfgXml", Path.GetDirectoryName(Application.ExecutablePath) + "\\config.xml");
			}
			set
			{
				mpSettings.SetValue("ShowTimes Grabber", "grabberCfgXml", value);
			}
		}
		public static int UpdateDays
		{
			get
			{
				// Defaults to 5 when no value has been saved.
				return mpSettings.GetValueAsInt("ShowTimes Grabber", "UpdateDays", 5);
			}
			set
			{
				mpSettings.SetValue("ShowTimes Grabber", "UpdateDays", value);
			}
		}

		public static string grabberFiles
		{
			get
			{
				// Defaults to the running executable's folder.
				return mpSettings.GetValueAsString("ShowTimes Grabber", "grabberFiles", Path.GetDirectoryName(Application.ExecutablePath));
			}
			set
			{
				mpSettings.SetValue("ShowTimes Grabber", "grabberFiles", value);
			}
		}

		public static bool DebugMode
		{
			get
			{
				return mpSettings.GetValueAsBool("ShowTimes Grabber", "DebugMode", false);
			}
			set
			{
				mpSettings.SetValueAsBool("ShowTimes Grabber", "DebugMode", value);
			}
		}

		public static bool NotifyOnCompletion
		{
			get
			{
				// Defaults to on when unset.
				return mpSettings.GetValueAsBool("ShowTimes Grabber", "NotifyOnCompletion", true);
			}
			set
			{
				mpSettings.SetValueAsBool("ShowTimes Grabber", "NotifyOnCompletion", value);
			}
		}

		public static bool ForceUpdate
		{
			get
			{
				// Also defaults to on, unlike DebugMode.
				return mpSettings.GetValueAsBool("ShowTimes Grabber", "ForceUpdate", true);
			}
			set
			{
				mpSettings.SetValueAsBool("ShowTimes Grabber", "ForceUpdate", value);
			}
		}

	}
}
