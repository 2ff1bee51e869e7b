/*
 * Stand-in for the media-center host's dialogs (MediaPortal.Dialogs), shown on the console:
 * OK and Notify print their text, YesNo prints its question and reads the answer from the
 * console (yes or y; an empty line takes the default).
 */
using System;
using MediaPortal.GUI.Library;

namespace MediaPortal.Dialogs
{
  public abstract class GUIDialog : GUIWindow
  {
    protected string heading = string.Empty;
    protected readonly string[] lines = new string[5];

    public void Reset()
    {
      ClearAll();
    }

    public void ClearAll()
    {
      heading = string.Empty;
      Array.Clear(lines, 0, lines.Length);
    }

    public void SetHeading(string text)
    {
      heading = text;
    }

    public void SetLine(int line, string text)
    {
      lines[line] = text;
    }

    protected void Print()
    {
      lock (Console.Out)
      {
        Console.WriteLine("+-- [" + GetType().Name + "] " + heading);
        foreach (string line in lines)
        {
          if (line != null) Console.WriteLine("| " + line.Replace("\n", "\n| "));
        }
        Console.WriteLine("+--");
      }
    }
  }

  public class GUIDialogOK : GUIDialog
  {
    public GUIDialogOK()
    {
      GetID = (int)Window.WINDOW_DIALOG_OK;
    }

    public void DoModal(int parentWindowId)
    {
      Print();
    }
  }

  public class GUIDialogYesNo : GUIDialog
  {
    bool defaultYes;

    public GUIDialogYesNo()
    {
      GetID = (int)Window.WINDOW_DIALOG_YES_NO;
    }

    public bool IsConfirmed { get; private set; }

    public void SetDefaultToYes(bool yes)
    {
      defaultYes = yes;
    }

    public void DoModal(int parentWindowId)
    {
      Print();
      Console.WriteLine("yes/no [" + (defaultYes ? "yes" : "no") + "]?");
      string answer = (Console.ReadLine() ?? string.Empty).Trim().ToLowerInvariant();
      IsConfirmed = answer == string.Empty ? defaultYes : answer == "yes" || answer == "y";
    }
  }

  public class GUIDialogNotify : GUIDialog
  {
    public GUIDialogNotify()
    {
      GetID = (int)Window.WINDOW_DIALOG_NOTIFY;
    }

    /// <summary>
    /// TimeOut is kept but never read, so the notice is only printed; MediaPortal's notify dialog
    /// closes itself once that many seconds pass.
    /// </summary>
    public int TimeOut;

    public void SetText(string text)
    {
      lines[1] = text;
    }

    public void DoModal(int parentWindowId)
    {
      Print();
    }
  }
}
