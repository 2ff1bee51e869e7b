/*
 * Stand-in for the media-center host program. It loads the plug-in DLLs of plugins\ by type
 * (IPlugin, GUIWindow, ISetupForm), starts the enabled background plug-ins, initialises and
 * registers the windows, lists the home entries, activates the window, then reads the user's
 * actions from the console and prints the window after each:
 *   select N   move to item N of the list and press Enter on it
 *   click ID   press Enter on control ID
 *   menu       the context menu
 *   back       back (previous menu)
 *   quit       stop the plug-ins and leave
 * Started as "MediaPortal.exe config [enable NAME | disable NAME | setup NAME]" it lists the
 * plug-ins, enables or disables one, or opens the setup of one, as the configuration program does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using MediaPortal.Configuration;
using MediaPortal.GUI.Library;
using MediaPortal.Profile;

namespace MediaPortal
{
  public static class Program
  {
    public static readonly List<object> Plugins = new List<object>();
    static readonly List<IPlugin> started = new List<IPlugin>();
    static readonly Settings settings = new Settings("MediaPortal.xml");
    static readonly SortedSet<string> tags = new SortedSet<string>(StringComparer.Ordinal);
    static readonly string[] shownTags = { "#st_", "#showtimes_", "#selecteditem", "#currentmodule", "#Play.Current." };

    [STAThread]
    public static int Main(string[] args)
    {
      // the plug-ins' own dependencies lie beside them, whatever version they are asked for by
      AppDomain.CurrentDomain.AssemblyResolve += delegate(object sender, ResolveEventArgs e)
      {
        string file = Config.GetFile(Config.Dir.Plugins, new AssemblyName(e.Name).Name + ".dll");
        return File.Exists(file) ? Assembly.LoadFrom(file) : null;
      };
      List<Assembly> assemblies = new List<Assembly>();
      foreach (string file in Directory.GetFiles(Config.GetFolder(Config.Dir.Plugins), "*.dll"))
      {
        assemblies.Add(Assembly.LoadFrom(file));
      }
      Load(assemblies);

      if (args.Length > 0 && args[0] == "config")
      {
        return Configure(args.Length > 1 ? args[1] : "list", string.Join(" ", args, Math.Min(2, args.Length), Math.Max(0, args.Length - 2)));
      }

      Start();
      Run();
      return 0;
    }

    /// <summary>
    /// Creates one instance of each public plug-in class of the assemblies.
    /// </summary>
    public static void Load(IEnumerable<Assembly> assemblies)
    {
      foreach (Assembly assembly in assemblies)
      {
        Type[] types;
        try
        {
          types = assembly.GetExportedTypes();
        }
        catch (Exception)
        {
          continue;
        }
        foreach (Type type in types)
        {
          if (type.IsClass && !type.IsAbstract && (typeof(IPlugin).IsAssignableFrom(type) || typeof(GUIWindow).IsAssignableFrom(type) || typeof(ISetupForm).IsAssignableFrom(type)))
          {
            Plugins.Add(Activator.CreateInstance(type));
          }
        }
      }
    }

    public static bool IsEnabled(object plugin)
    {
      ISetupForm setup = plugin as ISetupForm;
      return setup == null || settings.GetValueAsBool("plugins", setup.PluginName(), setup.DefaultEnabled());
    }

    /// <summary>
    /// Starts the enabled background plug-ins, registers the enabled windows, lists the home
    /// entries and activates the first window that has one.
    /// </summary>
    public static void Start()
    {
      GUIPropertyManager.OnPropertyChanged += delegate(string tag, string tagValue)
      {
        lock (tags) tags.Add(tag);
        if (tag.StartsWith("#showtimes_")) Console.WriteLine("[property] " + tag + " = " + (tagValue ?? "").Replace("\n", " / "));
      };

      foreach (object plugin in Plugins.FindAll(IsEnabled))
      {
        if (plugin is IPlugin)
        {
          ((IPlugin)plugin).Start();
          started.Add((IPlugin)plugin);
        }
        if (plugin is GUIWindow)
        {
          ((GUIWindow)plugin).Init();
          GUIWindowManager.Add((GUIWindow)plugin);
        }
      }

      int home = -1;
      foreach (object plugin in Plugins.FindAll(IsEnabled))
      {
        string text, image, imageFocus, picture;
        ISetupForm setup = plugin as ISetupForm;
        if (setup != null && setup.GetHome(out text, out image, out imageFocus, out picture))
        {
          Console.WriteLine("home: " + text + " (window " + setup.GetWindowId() + ")");
          if (home < 0) home = setup.GetWindowId();
        }
      }
      if (home >= 0)
      {
        GUIWindowManager.ActivateWindow(home);
      }
      PrintWindow();
    }

    /// <summary>
    /// Reads the user's actions from the console until quit or its end, then stops the plug-ins.
    /// </summary>
    public static void Run()
    {
      string line;
      while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
      {
        string[] words = line.Trim().Split(new char[] { ' ' }, 2);
        GUIWindow window = GUIWindowManager.GetWindow(GUIWindowManager.ActiveWindow);
        try
        {
          if (words[0] == "back" && window == null)
          {
            GUIWindowManager.ShowPreviousWindow();
          }
          else if (words[0] == "back")
          {
            window.OnAction(new GUI.Library.Action(GUI.Library.Action.ActionType.ACTION_PREVIOUS_MENU));
          }
          else if (words[0] == "menu" && window != null)
          {
            window.OnAction(new GUI.Library.Action(GUI.Library.Action.ActionType.ACTION_CONTEXT_MENU));
          }
          else if (words[0] == "click" && window != null && words.Length > 1)
          {
            GUIControl.FocusControl(window.GetID, int.Parse(words[1]));
            window.OnAction(new GUI.Library.Action(GUI.Library.Action.ActionType.ACTION_SELECT_ITEM));
          }
          else if (words[0] == "select" && window != null && words.Length > 1)
          {
            GUIFacadeControl facade = (GUIFacadeControl)window.Children.Find(delegate(GUIControl control) { return control is GUIFacadeControl; });
            facade.SelectedListItemIndex = int.Parse(words[1]);
            GUIControl.FocusControl(window.GetID, facade.GetID);
            window.OnAction(new GUI.Library.Action(GUI.Library.Action.ActionType.ACTION_SELECT_ITEM));
          }
          else
          {
            Console.WriteLine("actions: select N | click ID | menu | back | quit");
            continue;
          }
        }
        catch (Exception e)
        {
          Log.Info("Action {0} failed: {1}", line, e);
          Console.WriteLine("error: " + e.Message);
        }
        PrintWindow();
      }
      Stop();
    }

    public static void Stop()
    {
      foreach (IPlugin plugin in started)
      {
        plugin.Stop();
      }
      started.Clear();
    }

    /// <summary>
    /// Prints the active window as a person would see it: its controls, its list and the skin
    /// properties that are set.
    /// </summary>
    public static void PrintWindow()
    {
      GUIWindow window = GUIWindowManager.GetWindow(GUIWindowManager.ActiveWindow);
      lock (Console.Out)
      {
        Console.WriteLine("== window " + GUIWindowManager.ActiveWindow + (window == null ? "" : " " + window.GetType().Name));
        if (window != null)
        {
          foreach (GUIControl control in window.Children)
          {
            GUIImage image = control as GUIImage;
            GUIFacadeControl facade = control as GUIFacadeControl;
            Console.WriteLine("  [" + control.GetID + "] " + control.GetType().Name + " '" + control.Label.Replace("\n", " / ") + "'"
              + (control.Visible ? "" : " hidden") + (control.Disabled ? " disabled" : "") + (control.Focus ? " focus" : "")
              + (image != null && image.FileName != "" ? " image=" + image.FileName : "")
              + (facade != null ? " view=" + facade.View : ""));
            if (facade != null && control.Visible)
            {
              for (int i = 0; i < facade.ListView.ListItems.Count; i++)
              {
                GUIListItem item = facade.ListView.ListItems[i];
                Console.WriteLine("     " + (i == facade.SelectedListItemIndex ? ">" : " ") + i + " " + item.Label + (item.ThumbnailImage == "" ? "" : " [" + item.ThumbnailImage + "]"));
              }
            }
          }
        }
        string[] set;
        lock (tags) set = new List<string>(tags).ToArray();
        foreach (string tag in set)
        {
          string value = GUIPropertyManager.GetProperty(tag);
          if (value.Trim() != "" && Array.Exists(shownTags, delegate(string prefix) { return tag.StartsWith(prefix); }))
          {
            Console.WriteLine("  " + tag + " = " + value.Replace("\n", " / "));
          }
        }
      }
    }

    /// <summary>
    /// The configuration start: list the plug-ins, enable or disable one, or open its setup.
    /// </summary>
    public static int Configure(string command, string name)
    {
      foreach (object plugin in Plugins)
      {
        ISetupForm setup = plugin as ISetupForm;
        if (setup == null || (command != "list" && setup.PluginName() != name)) continue;
        if (command == "enable" || command == "disable")
        {
          settings.SetValueAsBool("plugins", name, command == "enable");
        }
        else if (command == "setup")
        {
          setup.ShowPlugin();
          return 0;
        }
        PluginIconsAttribute icons = (PluginIconsAttribute)Attribute.GetCustomAttribute(plugin.GetType(), typeof(PluginIconsAttribute));
        Console.WriteLine(setup.PluginName() + " | " + setup.Author() + " | " + setup.Description() + " | " + (IsEnabled(plugin) ? "enabled" : "disabled")
          + (setup.HasSetup() ? " | has setup" : "")
          + (icons == null ? "" : " | icons " + Icon(plugin, icons.ActivatedResourceName) + ", " + Icon(plugin, icons.DeactivatedResourceName)));
      }
      return 0;
    }

    static string Icon(object plugin, string resource)
    {
      return resource + (plugin.GetType().Assembly.GetManifestResourceStream(resource) == null ? " (missing)" : "");
    }
  }
}
