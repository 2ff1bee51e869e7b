/*
 * Stand-in for the media-center host's windows and skin controls (MediaPortal.GUI.Library):
 * a window loads its skin file, creates the controls it lists and binds them to the fields
 * marked [SkinControl]; the controls only keep the state the window sets (label, visible,
 * enabled, focus, items, selection, image file). Nothing is drawn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace MediaPortal.GUI.Library
{
  public class GUIWindow
  {
    public enum Window
    {
      WINDOW_HOME = 0,
      WINDOW_DIALOG_YES_NO = 2000,
      WINDOW_DIALOG_OK = 2002,
      WINDOW_DIALOG_NOTIFY = 2016
    }

    int windowId = -1;

    /// <summary>
    /// The controls created from the skin file, in its order.
    /// </summary>
    public readonly List<GUIControl> Children = new List<GUIControl>();

    public virtual int GetID
    {
      get { return windowId; }
      set { windowId = value; }
    }

    public virtual bool Init()
    {
      return true;
    }

    /// <summary>
    /// Reads the skin file: &lt;window&gt;&lt;controls&gt;&lt;control&gt; with a type (button, image,
    /// fadelabel, facadeview), an id, an optional label and visible false for a control that starts hidden.
    /// </summary>
    public virtual bool Load(string skinFileName)
    {
      XmlDocument skin = new XmlDocument();
      try
      {
        using (Stream stream = File.OpenRead(skinFileName))
        {
          skin.Load(stream);
        }
      }
      catch (Exception e)
      {
        Log.Info("Unable to load skin file {0}: {1}", skinFileName, e.Message);
        return false;
      }

      Children.Clear();
      foreach (XmlNode node in skin.SelectNodes("/window/controls/control"))
      {
        GUIControl control;
        switch (node.SelectSingleNode("type").InnerText)
        {
          case "button": control = new GUIButtonControl(); break;
          case "image": control = new GUIImage(); break;
          case "fadelabel": control = new GUIFadeLabel(); break;
          case "facadeview": control = new GUIFacadeControl(); break;
          default: control = new GUIControl(); break;
        }
        control.GetID = int.Parse(node.SelectSingleNode("id").InnerText);
        control.WindowId = GetID;
        XmlNode label = node.SelectSingleNode("label");
        control.Label = label == null ? string.Empty : label.InnerText;
        control.Visible = node.SelectSingleNode("visible[.='false']") == null;
        Children.Add(control);
      }

      for (Type type = GetType(); type != typeof(GUIWindow); type = type.BaseType)
      {
        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
          SkinControlAttribute attribute = (SkinControlAttribute)Attribute.GetCustomAttribute(field, typeof(SkinControlAttribute));
          GUIControl control = attribute == null ? null : GetControl(attribute.ID);
          if (control != null && field.FieldType.IsInstanceOfType(control))
          {
            field.SetValue(this, control);
          }
        }
      }
      return true;
    }

    public GUIControl GetControl(int controlId)
    {
      return Children.Find(delegate(GUIControl control) { return control.GetID == controlId; });
    }

    internal void PageLoad()
    {
      OnPageLoad();
    }

    protected virtual void OnPageLoad()
    {
    }

    /// <summary>
    /// Select (Enter) clicks the focused control when it is visible and enabled.
    /// </summary>
    public virtual void OnAction(Action action)
    {
      // Only Select is handled here; MediaPortal's own window also answers ACTION_PREVIOUS_MENU by
      // going back to the previous window, which this stub does not do.
      if (action.wID == Action.ActionType.ACTION_SELECT_ITEM)
      {
        GUIControl focused = Children.Find(delegate(GUIControl control) { return control.Focus; });
        if (focused != null && focused.Visible && !focused.Disabled)
        {
          OnClicked(focused.GetID, focused, action.wID);
        }
      }
    }

    protected virtual void OnClicked(int controlId, GUIControl control, Action.ActionType actionType)
    {
    }

    /// <summary>
    /// GUI_MSG_ITEM_SELECTED answers the selected index of the target control in Param1.
    /// </summary>
    public virtual bool OnMessage(GUIMessage message)
    {
      if (message.Message == GUIMessage.MessageType.GUI_MSG_ITEM_SELECTED)
      {
        GUIFacadeControl facade = GetControl(message.TargetControlId) as GUIFacadeControl;
        message.Param1 = facade == null ? -1 : facade.SelectedListItemIndex;
      }
      return true;
    }
  }

  public class GUIControl
  {
    public int GetID;
    public int WindowId;
    public string Label = string.Empty;
    public bool Visible = true;
    public bool Disabled;
    public bool Focusable = true;
    public bool Focus;
    public bool Selected;

    static GUIControl Find(int windowId, int controlId)
    {
      GUIWindow window = GUIWindowManager.GetWindow(windowId);
      return window == null ? null : window.GetControl(controlId);
    }

    public static void SetControlLabel(int windowId, int controlId, string label)
    {
      GUIControl control = Find(windowId, controlId);
      if (control != null) control.Label = label ?? string.Empty;
    }

    public static void ShowControl(int windowId, int controlId)
    {
      GUIControl control = Find(windowId, controlId);
      if (control != null) control.Visible = true;
    }

    public static void HideControl(int windowId, int controlId)
    {
      GUIControl control = Find(windowId, controlId);
      if (control != null) control.Visible = false;
    }

    public static void EnableControl(int windowId, int controlId)
    {
      GUIControl control = Find(windowId, controlId);
      if (control != null) control.Disabled = false;
    }

    public static void DisableControl(int windowId, int controlId)
    {
      GUIControl control = Find(windowId, controlId);
      if (control != null) control.Disabled = true;
    }

    /// <summary>
    /// Moves the focus of the window to this control.
    /// </summary>
    public static void FocusControl(int windowId, int controlId)
    {
      GUIWindow window = GUIWindowManager.GetWindow(windowId);
      if (window == null || window.GetControl(controlId) == null) return;
      foreach (GUIControl control in window.Children)
      {
        control.Focus = control.GetID == controlId;
      }
    }

    public static void SelectControl(int windowId, int controlId)
    {
      GUIControl control = Find(windowId, controlId);
      if (control != null) control.Selected = true;
    }

    public static void ClearControl(int windowId, int controlId)
    {
      GUIFacadeControl facade = Find(windowId, controlId) as GUIFacadeControl;
      if (facade != null) facade.Clear();
    }

    public static GUIListItem GetSelectedListItem(int windowId, int controlId)
    {
      GUIFacadeControl facade = Find(windowId, controlId) as GUIFacadeControl;
      return facade == null ? null : facade.SelectedListItem;
    }
  }

  public class GUIButtonControl : GUIControl
  {
  }

  public class GUIFadeLabel : GUIControl
  {
  }

  public class GUIImage : GUIControl
  {
    public string FileName = string.Empty;

    public void SetFileName(string fileName)
    {
      FileName = fileName;
    }
  }

  public class GUIListItem
  {
    public delegate void RetrieveCoverArtHandler(GUIListItem item);
    public delegate void ItemSelectedHandler(GUIListItem item, GUIControl parent);

    public event RetrieveCoverArtHandler OnRetrieveArt;
    public event ItemSelectedHandler OnItemSelected;

    public string Label = string.Empty;
    public string ThumbnailImage = string.Empty;
    public string IconImage = string.Empty;
    public bool IsFolder;
    public bool IsRemote;

    internal void RetrieveArt()
    {
      if (OnRetrieveArt != null) OnRetrieveArt(this);
    }

    internal void ItemSelected(GUIControl parent)
    {
      if (OnItemSelected != null) OnItemSelected(this, parent);
    }
  }

  public class GUIListControl
  {
    public readonly List<GUIListItem> ListItems = new List<GUIListItem>();
    public int SelectedListItemIndex;

    public GUIListItem SelectedListItem
    {
      get { return SelectedListItemIndex >= 0 && SelectedListItemIndex < ListItems.Count ? ListItems[SelectedListItemIndex] : null; }
    }
  }

  public class GUIFacadeControl : GUIControl
  {
    public enum ViewMode
    {
      List,
      SmallIcons,
      LargeIcons,
      Filmstrip
    }

    public ViewMode View;
    public readonly GUIListControl ListView = new GUIListControl();

    /// <summary>
    /// Adds the item and asks for its art, as the list does when it shows the item.
    /// </summary>
    public void Add(GUIListItem item)
    {
      ListView.ListItems.Add(item);
      item.RetrieveArt();
    }

    public void Clear()
    {
      ListView.ListItems.Clear();
      ListView.SelectedListItemIndex = 0;
    }

    public GUIListItem SelectedListItem
    {
      get { return ListView.SelectedListItem; }
    }

    /// <summary>
    /// Moving the cursor onto an item raises its OnItemSelected.
    /// </summary>
    public int SelectedListItemIndex
    {
      get { return ListView.SelectedListItemIndex; }
      set
      {
        ListView.SelectedListItemIndex = value;
        if (SelectedListItem != null) SelectedListItem.ItemSelected(this);
      }
    }
  }
}
