/*
 * Stand-in for the media-center host's GUI library (MediaPortal.GUI.Library): the plug-in
 * interfaces and attributes, the log, the skin properties, actions, messages and the window
 * manager, with only the members the plug-ins and the stand-in host program call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MediaPortal.Configuration;

namespace MediaPortal.GUI.Library
{
  public interface IPlugin
  {
    void Start();
    void Stop();
  }

  public interface ISetupForm
  {
    string PluginName();
    string Description();
    string Author();
    void ShowPlugin();
    bool CanEnable();
    int GetWindowId();
    bool DefaultEnabled();
    bool HasSetup();
    bool GetHome(out string strButtonText, out string strButtonImage, out string strButtonImageFocus, out string strPictureImage);
  }

  /// <summary>
  /// Names the embedded images the configuration shows for an enabled and a disabled plug-in.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public class PluginIconsAttribute : Attribute
  {
    public PluginIconsAttribute(string activatedResourceName, string deactivatedResourceName)
    {
      ActivatedResourceName = activatedResourceName;
      DeactivatedResourceName = deactivatedResourceName;
    }

    public string ActivatedResourceName { get; private set; }
    public string DeactivatedResourceName { get; private set; }
  }

  /// <summary>
  /// Binds a window's field to the skin control with this id when the window loads its skin.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field)]
  public class SkinControlAttribute : Attribute
  {
    public SkinControlAttribute(int id)
    {
      ID = id;
    }

    public int ID { get; private set; }
  }

  public static class GUILocalizeStrings
  {
    public static string CurrentLanguage()
    {
      return "English";
    }
  }

  /// <summary>
  /// Appends to MediaPortal.log in the host's folder.
  /// </summary>
  public static class Log
  {
    static readonly object sync = new object();

    public static void Info(string format, params object[] arg)
    {
      Write("Info", format, arg);
    }

    public static void Debug(string format, params object[] arg)
    {
      Write("Debug", format, arg);
    }

    static void Write(string level, string format, object[] arg)
    {
      string text = arg == null || arg.Length == 0 ? format : string.Format(format, arg);
      lock (sync)
      {
        File.AppendAllText(Config.GetFile(Config.Dir.Log, "MediaPortal.log"), DateTime.Now.ToString("s") + " [" + level + "] " + text + Environment.NewLine);
      }
    }
  }

  /// <summary>
  /// The skin properties: an unset tag reads as the empty string, and every SetProperty raises
  /// OnPropertyChanged.
  /// </summary>
  public static class GUIPropertyManager
  {
    public delegate void OnPropertyChangedHandler(string tag, string tagValue);

    public static event OnPropertyChangedHandler OnPropertyChanged;

    static readonly Dictionary<string, string> properties = new Dictionary<string, string>();

    public static string GetProperty(string tag)
    {
      lock (properties)
      {
        string value;
        return properties.TryGetValue(tag, out value) ? value : string.Empty;
      }
    }

    public static void SetProperty(string tag, string tagValue)
    {
      lock (properties)
      {
        properties[tag] = tagValue ?? string.Empty;
      }
      OnPropertyChangedHandler handler = OnPropertyChanged;
      if (handler != null)
      {
        handler(tag, tagValue);
      }
    }
  }

  public static class GUIGraphicsContext
  {
    public static string Skin = Config.GetFolder(Config.Dir.Skin);
    public static bool IsFullScreenVideo;
  }

  public class Action
  {
    public enum ActionType
    {
      ACTION_INVALID = 0,
      ACTION_SELECT_ITEM = 7,
      ACTION_PREVIOUS_MENU = 10,
      ACTION_CONTEXT_MENU = 117
    }

    public ActionType wID;

    public Action(ActionType action)
    {
      wID = action;
    }
  }

  public class GUIMessage
  {
    public enum MessageType
    {
      GUI_MSG_ITEM_SELECTED
    }

    public GUIMessage(MessageType message, int targetWindowId, int senderControlId, int targetControlId, int param1, int param2, object obj)
    {
      Message = message;
      TargetWindowId = targetWindowId;
      SenderControlId = senderControlId;
      TargetControlId = targetControlId;
      Param1 = param1;
      Param2 = param2;
      Object = obj;
    }

    public MessageType Message;
    public int TargetWindowId;
    public int SenderControlId;
    public int TargetControlId;
    public int Param1;
    public int Param2;
    public object Object;
  }

  /// <summary>
  /// The windows by id (the dialogs are always there), the active one and the way back.
  /// </summary>
  public static class GUIWindowManager
  {
    static readonly Dictionary<int, GUIWindow> windows = new Dictionary<int, GUIWindow>();
    static readonly Stack<int> previous = new Stack<int>();
    static int activeWindow = (int)GUIWindow.Window.WINDOW_HOME;

    static GUIWindowManager()
    {
      Add(new MediaPortal.Dialogs.GUIDialogOK());
      Add(new MediaPortal.Dialogs.GUIDialogYesNo());
      Add(new MediaPortal.Dialogs.GUIDialogNotify());
    }

    public static void Add(GUIWindow window)
    {
      windows[window.GetID] = window;
    }

    public static GUIWindow GetWindow(int windowId)
    {
      GUIWindow window;
      return windows.TryGetValue(windowId, out window) ? window : null;
    }

    public static int ActiveWindow
    {
      get { return activeWindow; }
    }

    public static void ActivateWindow(int windowId)
    {
      previous.Push(activeWindow);
      Show(windowId);
    }

    public static void ShowPreviousWindow()
    {
      Show(previous.Count > 0 ? previous.Pop() : (int)GUIWindow.Window.WINDOW_HOME);
    }

    static void Show(int windowId)
    {
      activeWindow = windowId;
      GUIWindow window = GetWindow(windowId);
      if (window != null)
      {
        window.PageLoad();
      }
    }
  }
}
