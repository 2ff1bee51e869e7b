/*
 * Drives a MediaPortal window that browses movie and theater listings read from XML files: the
 * user pages through movies, picks a theater and a date, reads show times and plays trailers. Init
 * reads display settings and calls loadXML, which takes file paths from the grabber's config file
 * and loads the movie data into movieXML. The click and page-load paths do nothing until xmlLoaded
 * is true. Navigation is a state machine held in static flags (movOrTheater, theaterDatesShown,
 * showMoviesForTheater, getShowTimes, showTheater) plus selectedItem and the selected movie,
 * theater and date, so OnPageLoad can rebuild the last screen on each entry. Handlers flip these
 * flags and call the Show* methods, which fill facadeView from MovieInfo and TheaterInfo and
 * publish details through #st_ skin properties.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using MediaPortal.Configuration;
using MediaPortal.Dialogs;
using MediaPortal.GUI.Library;
using MediaPortal.Player;
using MediaPortal.Profile;
using MediaPortal.Util;

namespace MediaPortal.GUI.ShowTimesGUI
{
  /// <summary>
  /// Names the embedded icon resources for the enabled and disabled states.
  /// </summary>
  [PluginIcons("ShowTimesGUI.movietimes.png", "ShowTimesGUI.movietimes_disabled.png")]
  public class ShowTimesGUI : GUIWindow, ISetupForm
  {
    #region Constants

    /// <summary>
    /// Matches the "N/A" that MovieInfo lookups return when nothing is found; the poster and
    /// trailer checks compare against it.
    /// </summary>
    const string NA = "N/A";

    /// <summary>
    /// Also the settings section name: Init reads pluginName, NextPollMultiline and DefaultView
    /// from it, the same section PluginSettings uses.
    /// </summary>
    internal const string PLUGIN_NAME = "ShowTimes Grabber";
    #endregion

		#region Class Variables

    /// <summary>
    /// Text of the home-screen button; Init replaces it with the pluginName setting, and OnPageLoad
    /// copies it into #currentmodule.
    /// </summary>
    internal static string GUI_PLUGIN_NAME = "ShowTimes";
    /// <summary>
    /// Kept as a string and compared with "true" exactly, so any other value, such as "True",
    /// selects the one-line next-update text.
    /// </summary>
    internal static string GUI_NEXTREFRESH_MULTILINE = "true";

    #region Skin Vars

    [SkinControlAttribute(2)]
    protected GUIButtonControl buttonOne = null;
    [SkinControlAttribute(3)]
    protected GUIButtonControl btnMovieTheaters = null;
    [SkinControlAttribute(23)]
    protected GUIImage posterBorder = null;
    [SkinControlAttribute(24)]
    protected GUIImage poster = null;
    [SkinControlAttribute(40)]
    protected GUIButtonControl btnShowTimes = null;
    [SkinControlAttribute(41)]
    protected GUIButtonControl btnPlayTrailer = null;
    [SkinControlAttribute(42)]
    protected GUIButtonControl btnNextMovie = null;
    [SkinControlAttribute(43)]
    protected GUIButtonControl btnPreviousMovie = null;
    [SkinControlAttribute(46)]
    protected GUIFadeLabel ShowTimesCtl = null;
    [SkinControlAttribute(47)]
    protected GUIFadeLabel TheaterListCtl = null;
    [SkinControlAttribute(50)]
    protected GUIFacadeControl facadeView = null;
    #endregion

    /// <summary>
    /// Set by loadXML only when the config file, the location file and the movie data file all
    /// load. OnClicked and OnClick ignore input while it is false, and OnPageLoad shows an error
    /// dialog instead.
    /// </summary>
    private static bool xmlLoaded = false;
    /// <summary>
    /// These flags are static, so they outlive one visit to the window, and OnPageLoad reads their
    /// combination to choose the screen to rebuild. When movOrTheater is true, OnClick shows a
    /// movie's details; when it is false, OnClick treats the list row as a theater or a date.
    /// </summary>
    private static bool movOrTheater = false;
    /// <summary>
    /// True while the facade lists dates for the selected theater, so the next OnClick loads the
    /// movies for the chosen date.
    /// </summary>
    private static bool theaterDatesShown = false;
    /// <summary>
    /// True once a theater and date are chosen. Next and Previous then walk TheaterInfo.Movies
    /// instead of MovieInfo.Movies, and show times are looked up for the current movie.
    /// </summary>
    private static bool showMoviesForTheater = false;
    /// <summary>
    /// Set by OnShowTimes when it starts from a movie's details; it marks the movie-first path
    /// (movie, then theater, then date) as distinct from the theater-first path.
    /// </summary>
    private static bool getShowTimes = false;
    /// <summary>
    /// True while ShowTheatersView's list is on screen; the back action uses it to unwind that
    /// list, and OnClicked and OnMovieTheaters clear it.
    /// </summary>
    private static bool showTheater = false;
    /// <summary>
    /// Current facade layout as a View value. Init loads it from DefaultView, OnButtonOne advances
    /// it, and SetButtonOne applies it when a list is rebuilt.
    /// </summary>
    private static int mView = (int)View.BigIcons;
    /// <summary>
    /// Index of the last chosen row in whichever list was shown. Next, Previous and the back action
    /// use it, and it is not reset when the list changes.
    /// </summary>
    public static int selectedItem = 0;
    /// <summary>
    /// An empty string means no choice in these three selection fields; the checks throughout
    /// compare with "" rather than null.
    /// </summary>
    public static string selectedMovieName = "";
    public static string selectedTheaterName = "";
    public static string selectedMovieDate = "";
    public static string POSTER_LOC = "";
    public static string TRAILER_LOC = "";
    /// <summary>
    /// Path of the location file named in the grabber config; loadXML only checks that it exists,
    /// and the error dialogs name it.
    /// </summary>
    public static string LOCFILE = "";
    /// <summary>
    /// Path of the movie data file that loadXML loads into movieXML.
    /// </summary>
    public static string MOVIEDATA = "";
    /// <summary>
    /// Holds "next" or "prev"; ShowMovieControls focuses the matching button, so after stepping,
    /// the same button keeps focus.
    /// </summary>
    public static string lastButtonPressed = "next";    
    /// <summary>
    /// Set just before this window writes #showtimes_nextupdate itself, so OnPropertyChanged skips
    /// that one change instead of reloading the data; the handler then clears it.
    /// </summary>
    public static bool mChangingNextUpdate = false;

    /// <summary>
    /// The movie data that MovieInfo queries. loadXML replaces it with a new document on every
    /// call, before trying to load the file.
    /// </summary>
    public static XmlDocument movieXML;
    private enum SortMethod
    {
      Name = 0,
      Date = 1,
      Size = 2,
    }

    /// <summary>
    /// Numbered to match the stored DefaultView value and MapSettings.ViewAs; OnClick also stores 5
    /// in ViewAs, which no member of this enum uses.
    /// </summary>
    private enum View
    {
      List = 0,
      Icons = 1,
      BigIcons = 2,
      Filmstrip = 3
    }
    /// <summary>
    /// Serializable through XmlSerializer with fixed element names; the constructor defaults are
    /// SortBy 0, ascending order and the big-icon view.
    /// </summary>
    [Serializable]
    public class MapSettings
    {
      #region Variables

      protected int _SortBy;
      protected int _ViewAs;
      protected bool _SortAscending;

      #endregion

      public MapSettings()
      {
        _SortBy = 0;
        _ViewAs = (int)View.BigIcons;
        _SortAscending = true;
      } // MapSettings;

      #region Serialised

      [XmlElement("SortBy")] public int SortBy
      {
        get { return _SortBy; }
        set { _SortBy = value; }
      } // SortBy

      [XmlElement("ViewAs")] public int ViewAs
      {
        get { return _ViewAs; }
        set { _ViewAs = value; }
      } // ViewAs

      [XmlElement("SortAscending")] public bool SortAscending
      {
        get { return _SortAscending; }
        set { _SortAscending = value; }
      } // SortAscending

      #endregion
    } // MapSettings
    #endregion

    #region Base Variables

    /// <summary>
    /// Per-instance view state. ViewAs tracks the facade layout and is set to 5 while show times
    /// are on screen, which OnPageLoad checks.
    /// </summary>
    MapSettings mapSettings = new MapSettings();
    #endregion

    public ShowTimesGUI()
    {
    }
    public void Start() { }

    public void Stop() { }

    #region BasicHome Screen Implementation
    public string PluginName()
    {
      return "ShowTimes";
    }

    public string Description()
    {
      return "ShowTimes";
    }

    public string Author()
    {
      return "Jordan Miles";
    }

    /// <summary>
    /// The setup entry only shows a message box; the options themselves live in the grabber's
    /// settings section.
    /// </summary>
    public void ShowPlugin()
    {
      MessageBox.Show("Configuration done using the ShowTimes Grabber Plugin");
    }

    public bool CanEnable()
    {
      return true;
    }

    /// <summary>
    /// Kept equal to the GetID override, which returns the same number.
    /// </summary>
    public int GetWindowId()
    {
      return 7111992;
    }

    /// <summary>
    /// Indicates if plugin is enabled by default;
    /// </summary>
    /// <returns>true if plugin is enabled by default</returns>
    public bool DefaultEnabled()
    {
      return true;
    }
    /// <summary>
    /// indicates if a plugin has its own setup screen
    /// </summary>
    /// <returns></returns>
    public bool HasSetup()
    {
      return true;
    }

    /// <summary>
    /// Supplies the home-menu button text from GUI_PLUGIN_NAME and leaves all three images empty.
    /// </summary>
    public bool GetHome(out string strButtonText, out string strButtonImage, out string strButtonImageFocus, out string strPictureImage)
    {
      strButtonText = GUI_PLUGIN_NAME;
      strButtonImage = String.Empty;
      strButtonImageFocus = String.Empty;
      strPictureImage = String.Empty;
      return true;
    }
    #endregion

    #region GUIWindow Members
    public override int GetID
    {
      get { return 7111992; }
      // The setter is ignored, so the id stays fixed.
      set { }
    }

    /// <summary>
    /// Runs once when the window is created: it hooks the property-change handler, reads display
    /// settings, loads the data files and then the skin file. The result is the skin load's result,
    /// so a failed data load does not stop the window from loading.
    /// </summary>
    public override bool Init()
    {
      // Register event handler
      GUIPropertyManager.OnPropertyChanged += new GUIPropertyManager.OnPropertyChangedHandler(OnPropertyChanged);
        
      // Uses its own Settings reader instead of PluginSettings, on the same section; DefaultView
      // is kept as the View enum's integer.
      using (Settings xmlreader = new Settings("MediaPortal.xml"))
      {
        GUI_PLUGIN_NAME = xmlreader.GetValueAsString(ShowTimesGUI.PLUGIN_NAME, "pluginName", "ShowTimes");
        GUI_NEXTREFRESH_MULTILINE = xmlreader.GetValueAsString(ShowTimesGUI.PLUGIN_NAME, "NextPollMultiline", "true");
        mView = xmlreader.GetValueAsInt(ShowTimesGUI.PLUGIN_NAME, "DefaultView", (int)View.BigIcons);        
      }

      // Passing true also sets movOrTheater, so the first visit meets the movie-list branch of
      // OnPageLoad.
      loadXML(true);
      return Load(GUIGraphicsContext.Skin + @"\ShowTimesGUI.xml");
    }

    /// <summary>
    /// Runs on every entry to the window. It reloads the strings, may request a data update,
    /// rebuilds the movie list, then picks a screen from the four static flags so the user returns
    /// to where they left off. If the data has not loaded, it only shows an error.
    /// </summary>
    protected override void OnPageLoad()
    {
      base.OnPageLoad();

      // Load Strings for current language
      GUILocalizeStrings.Load(MediaPortal.GUI.Library.GUILocalizeStrings.CurrentLanguage());

      // Init Buttons
      GUIControl.SetControlLabel(GetID, btnPlayTrailer.GetID, GUILocalizeStrings.Get(3));
      // Labels come from the plug-in's own GUILocalizeStrings, which this namespace resolves
      // before the library class of the same name; an id missing from the language file gives an
      // empty label.
      GUIControl.SetControlLabel(GetID, btnShowTimes.GetID, GUILocalizeStrings.Get(4));
      
      // Days is the whole-day part of the difference and is negative when NextPoll lies in the
      // future. With UpdateDays 5, a NextPoll 7 days ago gives 7 > 6 and requests an update, while
      // 6 days ago does not.
      if ((DateTime.Now - PluginSettings.NextPoll).Days > PluginSettings.UpdateDays + 1)
      {
        // The update request is raised only when the grabber property reads "no" or has not been
        // set at all.
        if (GUIPropertyManager.GetProperty("#showtimes_grabber_running") == "no" ||
            String.IsNullOrEmpty(GUIPropertyManager.GetProperty("#showtimes_grabber_running")))
        {
          GUIPropertyManager.SetProperty("#showtimes_update", "true");
        }
      }

      GUIPropertyManager.SetProperty("#currentmodule", GUI_PLUGIN_NAME);

      if (PluginSettings.DebugMode)
      {
        Log.Debug(@"OnPageLoad::Selected {0},{1},{2},{3}", selectedItem, selectedMovieName, selectedMovieDate, selectedTheaterName);
        Log.Debug(@"OnPageLoad::Properties {0},{1},{2},{3}", selectedItem, GUIPropertyManager.GetProperty("#st_title"), GUIPropertyManager.GetProperty("#st_theater"), GUIPropertyManager.GetProperty("#st_moviedate"));
        Log.Debug(@"OnPageLoad::Selected movOrTheater={0},theaterDatesShown={1},showMoviesForTheater={2},getShowTimes={3}", movOrTheater, theaterDatesShown, showMoviesForTheater, getShowTimes);
      }

      if (xmlLoaded)
      {        
        // Takes the title back from the skin property only when no name is held, so a selection
        // kept in the static field wins.
        if (!String.IsNullOrEmpty(GUIPropertyManager.GetProperty("#st_title")) && selectedMovieName == "")
        {
          selectedMovieName = GUIPropertyManager.GetProperty("#st_title");
        }

        // A blank theater or date is stored as a single space; Trim makes these checks treat that
        // space as empty on later visits too.
        if (String.IsNullOrEmpty(GUIPropertyManager.GetProperty("#st_theater").Trim()))
        {
          GUIPropertyManager.SetProperty("#st_theater", " ");
        }

        if (String.IsNullOrEmpty(GUIPropertyManager.GetProperty("#st_moviedate").Trim()))
        {
          GUIPropertyManager.SetProperty("#st_moviedate", " ");
        }

        // On the movie-first path, the theater and date are taken from the skin properties when
        // those hold real values.
        if (getShowTimes)
        {
          if (!String.IsNullOrEmpty(GUIPropertyManager.GetProperty("#st_theater").Trim()))
          {
            selectedTheaterName = GUIPropertyManager.GetProperty("#st_theater");
          }

          if (!String.IsNullOrEmpty(GUIPropertyManager.GetProperty("#st_moviedate")))
          {
            selectedMovieDate = GUIPropertyManager.GetProperty("#st_moviedate");
          }
        }

        // TheaterInfo.GetTheaters and the rebuild of MovieInfo.Movies from movieXML both run on
        // every entry, before any branch below reads these lists.
        TheaterInfo.GetTheaters();
        MovieInfo.GetAllMovies();
        // Each branch matches one exact combination of (movOrTheater, theaterDatesShown,
        // getShowTimes, showMoviesForTheater). Here it is (false, true, false, true): the date
        // list was up, and clearing theaterDatesShown sends OnClick down its theater branch, which
        // rebuilds the dates for selectedTheaterName.
        if (!movOrTheater && theaterDatesShown && !getShowTimes && showMoviesForTheater)
        {
          if (PluginSettings.DebugMode)
            Log.Debug("OnPageLoad::Calling OnMovieTheaters");
          theaterDatesShown = false;
          getShowTimes = false;
          OnClick(selectedItem);
          return;
        }
        else if (!movOrTheater && !theaterDatesShown && !getShowTimes && showMoviesForTheater)
        {
          showMoviesForTheater = false;
          movOrTheater = true;
          if (PluginSettings.DebugMode)
            Log.Debug("OnPageLoad::Calling OnShowTimes for theaters");
          OnMovieTheaters();
          return;
        }
        else if (movOrTheater && !theaterDatesShown && !getShowTimes && showMoviesForTheater)
        {
          if (PluginSettings.DebugMode)
            Log.Debug("OnPageLoad::Calling OnClick mapSettings.ViewAs = {0}", mapSettings.ViewAs);
          if (mapSettings.ViewAs != 5)
          {
            movOrTheater = false;
          }
          theaterDatesShown = true;
          OnClick(selectedItem);
          return;
        }
        else if (!movOrTheater && !theaterDatesShown && getShowTimes && !showMoviesForTheater)
        {
          if (PluginSettings.DebugMode)
            Log.Debug("OnPageLoad::Calling OnShowTimes");
          OnShowTimes();
          return;
        }
        else if (!movOrTheater && theaterDatesShown && getShowTimes && !showMoviesForTheater)
        {
          if (PluginSettings.DebugMode)
            Log.Debug("OnPageLoad::Calling OnClick to get the movie dates to pick for {0}", selectedTheaterName);
          theaterDatesShown = false;
          OnClick(selectedItem);
          return;
        }
        else if (!movOrTheater && theaterDatesShown && getShowTimes && showMoviesForTheater)
        {
          if (PluginSettings.DebugMode)
            Log.Debug("OnPageLoad::Calling OnClick to view the movie data for {0},{1},{2}", selectedMovieName, selectedTheaterName, selectedMovieDate);
          showMoviesForTheater = false;
          OnClick(selectedItem);
          return;
        }
        else if (movOrTheater && !theaterDatesShown && !getShowTimes && !showMoviesForTheater)
        {
          HideMovieControls(true);
          GUIControl.ShowControl(GetID, buttonOne.GetID);
          GUIControl.ShowControl(GetID, btnMovieTheaters.GetID);
          GUIControl.EnableControl(GetID, buttonOne.GetID);
          GUIControl.EnableControl(GetID, btnMovieTheaters.GetID);
          GUIControl.SetControlLabel(GetID, btnMovieTheaters.GetID, GUILocalizeStrings.Get(2));
          GUIControl.ShowControl(GetID, facadeView.GetID);
          facadeView.Disabled = false;
          facadeView.Focusable = true;
          ShowListView(MovieInfo.Movies);
          // SetButtonOne below replaces this label with the one for the remembered mView.
          GUIControl.SetControlLabel(GetID, buttonOne.GetID, GUILocalizeStrings.Get(417));

          // The next-update text is written only when the property is blank, so a value already
          // present is kept.
          if (String.IsNullOrEmpty(GUIPropertyManager.GetProperty("#showtimes_nextupdate").Trim()))
          {
            string newval = "";
            // With "true" the text is the label, the long date and "@" plus the short time on
            // three lines; otherwise it is one line joined by " - " and " @".
            if (GUI_NEXTREFRESH_MULTILINE == "true")
              newval = GUILocalizeStrings.Get(5) + "\n" + PluginSettings.NextPoll.ToLongDateString() + "\n@" + PluginSettings.NextPoll.ToShortTimeString();
            else
              newval = GUILocalizeStrings.Get(5) + " - " + PluginSettings.NextPoll.ToLongDateString() + " @" + PluginSettings.NextPoll.ToShortTimeString();

            // Set before SetProperty so that OnPropertyChanged treats this write as the window's
            // own and does not reload the data.
            mChangingNextUpdate = true;
            GUIPropertyManager.SetProperty("#showtimes_nextupdate", newval);
          }

          SetButtonOne();
          GUIControl.FocusControl(GetID, facadeView.GetID);
        }
        else
        {
          // Any other flag combination falls back to the selected movie's details: movOrTheater is
          // forced true so OnClick takes its details branch.
          GUIControl.SetControlLabel(GetID, buttonOne.GetID, GUILocalizeStrings.Get(417));
          if (String.IsNullOrEmpty(GUIPropertyManager.GetProperty("#showtimes_nextupdate").Trim()))
          {
            string newval = "";
            if (GUI_NEXTREFRESH_MULTILINE == "true")
              newval = GUILocalizeStrings.Get(5) + "\n" + PluginSettings.NextPoll.ToLongDateString() + "\n@" + PluginSettings.NextPoll.ToShortTimeString();
            else
              newval = GUILocalizeStrings.Get(5) + " - " + PluginSettings.NextPoll.ToLongDateString() + " @" + PluginSettings.NextPoll.ToShortTimeString();

            mChangingNextUpdate = true;
            GUIPropertyManager.SetProperty("#showtimes_nextupdate", newval);
          }
          GUIPropertyManager.SetProperty("#selecteditem", selectedMovieName);
          GUIPropertyManager.SetProperty("#st_title", selectedMovieName);
          GUIPropertyManager.SetProperty("#st_backdrop", MovieInfo.GetBackdropImage(selectedMovieName));
          movOrTheater = true;
          OnClick(selectedItem);
        }
      }
      else
      {
        if (PluginSettings.DebugMode)
        {
          Log.Info(@"OnPageLoad::Missing XML files {0} {1} {2}", PluginSettings.grabberCfgXml, LOCFILE, MOVIEDATA);
        }        
        // Names all three paths because loadXML does not record which of them failed.
        okDialog("Unable to load some required XML files", "Can't load " + PluginSettings.grabberCfgXml, "or " + LOCFILE, "or " + MOVIEDATA);
      }
    }

    /// <summary>
    /// Reuses the shared yes/no dialog window, fills only the non-empty lines, waits for the modal
    /// answer and returns whether the user confirmed. The finally block clears the dialog even if
    /// showing it throws.
    /// </summary>
    private bool ShowCustomYesNo(string heading, string line1, string line2, string line3, string line4, bool defaultYes)
    {
      GUIDialogYesNo dlgYesNo = (GUIDialogYesNo)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_YES_NO);
      try
      {
        dlgYesNo.Reset();
        dlgYesNo.SetHeading(heading);
        if (!String.IsNullOrEmpty(line1)) dlgYesNo.SetLine(1, line1);
        if (!String.IsNullOrEmpty(line2)) dlgYesNo.SetLine(2, line2);
        if (!String.IsNullOrEmpty(line3)) dlgYesNo.SetLine(3, line3);
        if (!String.IsNullOrEmpty(line4)) dlgYesNo.SetLine(4, line4);
        dlgYesNo.SetDefaultToYes(defaultYes);
        dlgYesNo.DoModal(GetID);
        return dlgYesNo.IsConfirmed;
      }
      finally
      {
        if (dlgYesNo != null)
        {
          dlgYesNo.ClearAll();
        }
      }
    }

    /// <summary>
    /// Same pattern as ShowCustomYesNo for the shared OK dialog, with no result returned.
    /// </summary>
    private void ShowCustomOK(string heading, string line1, string line2, string line3, string line4)
    {
      GUIDialogOK dlg = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
      try
      {
        dlg.Reset();
        dlg.SetHeading(heading);
        if (!String.IsNullOrEmpty(line1)) dlg.SetLine(1, line1);
        if (!String.IsNullOrEmpty(line2)) dlg.SetLine(2, line2);
        if (!String.IsNullOrEmpty(line3)) dlg.SetLine(3, line3);
        if (!String.IsNullOrEmpty(line4)) dlg.SetLine(4, line4);
        dlg.DoModal(GetID);
      }
      finally
      {
        if (dlg != null)
        {
          dlg.ClearAll();
        }
      }
    }

    /// <summary>
    /// Fired when a facade row gains selection. The poster property takes the row's thumbnail,
    /// which SetCover fills, and the backdrop and details are looked up by the row's label.
    /// </summary>
    private void item_OnItemSelected(GUIListItem item, GUIControl parent)
    {
      GUIPropertyManager.SetProperty("#st_poster", item.ThumbnailImage);
      GUIPropertyManager.SetProperty("#st_backdrop", MovieInfo.GetBackdropImage(item.Label));
      GetMovieInfo(item.Label, selectedTheaterName, selectedMovieDate);
    }

    /// <summary>
    /// Handles only the context-menu and back actions itself; every other action goes to the base
    /// window.
    /// </summary>
    public override void OnAction(MediaPortal.GUI.Library.Action action)
    {
      switch (action.wID)
      {
        case MediaPortal.GUI.Library.Action.ActionType.ACTION_CONTEXT_MENU:
          {
            // The context menu offers a manual update only when the grabber is idle, and otherwise
            // shows an OK dialog. The idle check repeats after the modal dialog returns, so a
            // grabber that started meanwhile is not asked again.
            if (GUIPropertyManager.GetProperty("#showtimes_grabber_running") == "no" ||
                String.IsNullOrEmpty(GUIPropertyManager.GetProperty("#showtimes_grabber_running")))
            {
              if (ShowCustomYesNo(GUILocalizeStrings.Get(6), "", GUILocalizeStrings.Get(7), "", "", false))
              {
                if (GUIPropertyManager.GetProperty("#showtimes_grabber_running") == "no" ||
                    String.IsNullOrEmpty(GUIPropertyManager.GetProperty("#showtimes_grabber_running")))
                {
                  GUIPropertyManager.SetProperty("#showtimes_update", "true");
                }
              }
            }
            else
            {
              ShowCustomOK(GUILocalizeStrings.Get(6), "", GUILocalizeStrings.Get(8), "", "");
            }
            break;
          }
        case MediaPortal.GUI.Library.Action.ActionType.ACTION_PREVIOUS_MENU:
          {
            // Back unwinds one level. A visible poster, or a theater or date list on screen, means
            // the user is inside a movie or a theater choice rather than at the top movie list.
            if (poster.Visible || theaterDatesShown || showTheater)
            {
              if (theaterDatesShown || showTheater)
              {
                theaterDatesShown = false;
                showTheater = false;
                // An incomplete theater and date pair is cleared. A complete pair is cleared only
                // on the movie-first path, which also turns off getShowTimes and movOrTheater.
                if (selectedMovieDate == "" || selectedTheaterName == "")
                {
                  selectedTheaterName = "";
                  selectedMovieDate = "";
                  GUIPropertyManager.SetProperty("#st_theater", selectedTheaterName);
                  GUIPropertyManager.SetProperty("#st_moviedate", selectedMovieDate);  
                }
                else if (getShowTimes)
                {
                  getShowTimes = false;
                  movOrTheater = false;
                  selectedTheaterName = "";
                  selectedMovieDate = "";
                  GUIPropertyManager.SetProperty("#st_theater", selectedTheaterName);
                  GUIPropertyManager.SetProperty("#st_moviedate", selectedMovieDate);  
                }
              }

              // When getShowTimes survives the step above, back returns to the selected movie's
              // details instead of a list.
              if (getShowTimes && selectedItem >= 0)
              {
                getShowTimes = false;
                theaterDatesShown = false;
                movOrTheater = true;
                OnClick(selectedItem);
                return;
              }

              // Without a theater, the theater-first state is dropped before OnMovieTheaters picks
              // the next list.
              if (selectedTheaterName == "")
              {
                showMoviesForTheater = false;
              } 
              GUIControl.EnableControl(GetID, btnMovieTheaters.GetID);
              selectedMovieName = "";
              GUIPropertyManager.SetProperty("#st_title", " ");
              GUIPropertyManager.SetProperty("#st_showtimes", " ");
              GUIControl.SetControlLabel(GetID, ShowTimesCtl.GetID, "");
              // getShowTimes is false here unless selectedItem is negative, so the selected
              // theater and date are normally kept and OnMovieTheaters can return to that
              // theater's movies.
              OnMovieTheaters(getShowTimes);
            }
            else if (showMoviesForTheater)
            {
              // At a theater's movie list, back clears the theater and date and returns to the
              // full movie list through OnMovieTheaters with a reset.
              showMoviesForTheater = false;
              movOrTheater = false;
              selectedTheaterName = "";
              selectedMovieDate = "";
              GUIPropertyManager.SetProperty("#st_theater", selectedTheaterName);
              GUIPropertyManager.SetProperty("#st_moviedate", selectedMovieDate);  
              GUIControl.EnableControl(GetID, btnMovieTheaters.GetID);
              OnMovieTheaters();
            }
            else
            {
              if (PluginSettings.DebugMode)
              {
                Log.Debug(@"OnPageDestroy::Selected {0},{1},{2},{3}", selectedItem, selectedMovieName, selectedMovieDate, selectedTheaterName);
                Log.Debug(@"OnPageDestroy::Properties {0},{1},{2},{3}", selectedItem, GUIPropertyManager.GetProperty("#st_title"), GUIPropertyManager.GetProperty("#st_theater"), GUIPropertyManager.GetProperty("#st_moviedate"));
                Log.Debug(@"OnPageDestroy::Selected movOrTheater={0},theaterDatesShown={1},showMoviesForTheater={2},getShowTimes={3}", movOrTheater, theaterDatesShown, showMoviesForTheater, getShowTimes);
                Log.Debug(@"OnPageDestroy::mapSettings.ViewAs = {0}", mapSettings.ViewAs);
              }

              // Only logs when playback is running; playback is not stopped here.
              if (g_Player.Playing)
              {
                Log.Debug(@"in OnPreviousWindow and g_player is playing");
              }
              // At the top level, back clears every selection and flag and sets movOrTheater, so
              // the next visit opens on the movie list, then leaves the window.
              selectedMovieName = "";
              selectedTheaterName = "";
              selectedMovieDate = "";
              GUIPropertyManager.SetProperty("#st_title", selectedMovieName);
              GUIPropertyManager.SetProperty("#st_theater", selectedTheaterName);
              GUIPropertyManager.SetProperty("#st_moviedate", selectedMovieDate);
              GUIPropertyManager.SetProperty("#st_backdrop", " ");
              showMoviesForTheater = false;
              theaterDatesShown = false;
              getShowTimes = false;
              movOrTheater = true;
              GUIWindowManager.ShowPreviousWindow();
            }
            break;
          }
        default:
          {
            base.OnAction(action);
            break;
          }
      }
    }

    /// <summary>
    /// Each control is tested with its own if rather than else-if, and base.OnClicked runs
    /// afterwards; nothing happens at all until the data has loaded.
    /// </summary>
    protected override void OnClicked(int controlId, GUIControl control, MediaPortal.GUI.Library.Action.ActionType actionType)
    {
      showTheater = false;
      if (xmlLoaded)
      {
        if (control == buttonOne)
        {
          OnButtonOne();
        }
        if (control == btnMovieTheaters)
        {
          OnMovieTheaters();
        }
        if (control == btnPlayTrailer)
        {
          OnPlayTrailer(selectedMovieName);
        }
        if (control == btnNextMovie)
        {
          // Next wraps around. On a theater's movie list it steps selectedItem through
          // TheaterInfo.Movies; elsewhere it leaves the theater paths and finds the current name
          // in MovieInfo.Movies. With NumMovies 4 and selectedItem 3, the index goes back to 0.
          lastButtonPressed = "next";
          movOrTheater = true;
          if (showMoviesForTheater && !getShowTimes)
          {
            if (selectedItem < TheaterInfo.NumMovies - 1)
            {
              selectedItem++;
            }
            else
            {
              selectedItem = 0;
            }
            selectedMovieName = TheaterInfo.Movies[selectedItem];
          }
          else
          {
            getShowTimes = false;
            theaterDatesShown = false;
            showMoviesForTheater = false;
            // When the list has names, IndexOf gives -1 for a name it can't find, so the step
            // lands on index 0.
            selectedItem = Array.IndexOf(MovieInfo.Movies, selectedMovieName);
            if (selectedItem < MovieInfo.NumMovies - 1)
            {
              selectedItem++;
            }
            else
            {
              selectedItem = 0;
            }
            selectedMovieName = MovieInfo.Movies[selectedItem];
          }
          GUIPropertyManager.SetProperty("#selecteditem", selectedMovieName);
          GUIPropertyManager.SetProperty("#st_title", selectedMovieName);
          GUIPropertyManager.SetProperty("#st_backdrop", MovieInfo.GetBackdropImage(selectedMovieName));
          GetMovieInfo(selectedMovieName, selectedTheaterName, selectedMovieDate);
          OnClick(selectedItem);
        }
        if (control == btnPreviousMovie)
        {
          // Previous mirrors Next: from index 0 it wraps to the last index, NumMovies - 1.
          lastButtonPressed = "prev";
          movOrTheater = true;
          if (showMoviesForTheater && !getShowTimes)
          {
            if (selectedItem > 0)
            {
              selectedItem--;
            }
            else
            {
              selectedItem = TheaterInfo.NumMovies - 1;
            }
            selectedMovieName = TheaterInfo.Movies[selectedItem];
          }
          else
          {
            getShowTimes = false;
            theaterDatesShown = false;
            showMoviesForTheater = false;
            // A name that isn't found gives -1, which is not above 0, so the step wraps to
            // NumMovies - 1.
            selectedItem = Array.IndexOf(MovieInfo.Movies, selectedMovieName);
            if (selectedItem > 0)
            {
              selectedItem--;
            }
            else
            {
              selectedItem = MovieInfo.NumMovies - 1;
            }
            selectedMovieName = MovieInfo.Movies[selectedItem];
          }
          GUIPropertyManager.SetProperty("#selecteditem", selectedMovieName);
          GUIPropertyManager.SetProperty("#st_title", selectedMovieName);
          GUIPropertyManager.SetProperty("#st_backdrop", MovieInfo.GetBackdropImage(selectedMovieName));
          GetMovieInfo(selectedMovieName, selectedTheaterName, selectedMovieDate);
          OnClick(selectedItem);
        }
        if (control == btnShowTimes)
        {
          OnShowTimes();
        }
        if (control == facadeView)
        {
          // Asks the facade for its selected index by sending GUI_MSG_ITEM_SELECTED through
          // OnMessage; the answer comes back in Param1.
          GUIMessage msg1 = new GUIMessage(GUIMessage.MessageType.GUI_MSG_ITEM_SELECTED, GetID, 0, controlId, 0, 0, null);
          OnMessage(msg1);
          int iItem1 = msg1.Param1;

          // Only a select action changes the selection. The row label becomes the movie name when
          // movies are listed, and the date when dates are listed.
          if (actionType == MediaPortal.GUI.Library.Action.ActionType.ACTION_SELECT_ITEM)
          {
            GUIListItem item = GUIControl.GetSelectedListItem(GetID, controlId);
            selectedItem = iItem1;
            if (movOrTheater && item != null)
            {
              selectedMovieName = item.Label;            
            }
            if (theaterDatesShown && item != null)
            {
              selectedMovieDate = item.Label;
            }
            
            if (PluginSettings.DebugMode)
            {
              Log.Debug(@"facadeView::Selected {0},{1},{2},{3}", selectedItem, selectedMovieName, selectedMovieDate, selectedTheaterName);
              Log.Debug(@"facadeView::Selected movOrTheater={0},theaterDatesShown={1},showMoviesForTheater={2},getShowTimes={3}", movOrTheater, theaterDatesShown, showMoviesForTheater, getShowTimes);
            }
            OnClick(iItem1);
          }
        }
        base.OnClicked(controlId, control, actionType);
      }
    }

    /// <summary>
    /// Central dispatcher. Going by the flags, it shows a movie's details, loads a theater's movies
    /// for the chosen date, or lists the dates for the chosen theater. itemindex is only logged;
    /// the selection comes from the static fields or from the focused facade row.
    /// </summary>
    private void OnClick(int itemindex)
    {
      if (PluginSettings.DebugMode)
      {
        Log.Debug(@"OnClick::Movie = {0}; Theater = {1}, Date = {2}", selectedMovieName, selectedTheaterName, selectedMovieDate);
        Log.Debug(@"OnClick::Selected movOrTheater={0},theaterDatesShown={1},showMoviesForTheater={2},getShowTimes={3}", movOrTheater, theaterDatesShown, showMoviesForTheater, getShowTimes);
      }
      if (xmlLoaded)
      {
        // Reaching here with both the movie-first and date flags set means a date was just picked,
        // so the call switches to the movie details with show times.
        if (getShowTimes && theaterDatesShown)
        {
          movOrTheater = true;
          showMoviesForTheater = true;
        }
        if (movOrTheater)
        {
          // Any exception from hiding the theater list, such as a null TheaterListCtl, is
          // swallowed so the details still show.
          try
          {
            GUIControl.HideControl(GetID, TheaterListCtl.GetID);
          }
          catch (Exception)
          {
          }

          GUIPropertyManager.SetProperty("#selecteditem", selectedMovieName);
          GUIPropertyManager.SetProperty("#st_title", selectedMovieName);
          GUIPropertyManager.SetProperty("#st_moviedate", selectedMovieDate);
          GUIPropertyManager.SetProperty("#st_theatername", selectedTheaterName);
          // The details screen hides and disables the facade so focus moves to the movie buttons;
          // the view button is shown but disabled.
          GUIControl.HideControl(GetID, facadeView.GetID);
          facadeView.Disabled = true;
          facadeView.Focusable = false;
          GUIControl.ShowControl(GetID, buttonOne.GetID);
          GUIControl.DisableControl(GetID, buttonOne.GetID);
          GUIControl.SetControlLabel(GetID, btnMovieTheaters.GetID, GUILocalizeStrings.Get(1));
          GUIControl.ShowControl(GetID, btnMovieTheaters.GetID);

          // A poster of "N/A" or empty falls back to the skin's default video image; every poster
          // path in this window uses the same fallback.
          string PosterFile = MovieInfo.GetPosterImage(selectedMovieName);
          if (PosterFile.Equals(NA) || PosterFile.Equals(""))
          {
            poster.SetFileName(GUIGraphicsContext.Skin + "\\media\\defaultVideoBig.png");
          }
          else
          {
            poster.SetFileName(PosterFile);
          }
          
          string TrailerExists = MovieInfo.GetTrailerExists(selectedMovieName);
          // The trailer button is enabled unless the Trailer element is missing or reads exactly
          // "No"; any other text, such as "no", counts as present.
          if (TrailerExists.Equals(NA) || TrailerExists.Equals("No"))
          {
            GUIControl.DisableControl(GetID, btnPlayTrailer.GetID);
          }
          else
          {
            GUIControl.EnableControl(GetID, btnPlayTrailer.GetID);
          }
          ShowMovieControls();
          // Show times are looked up only once a theater path is active; otherwise just the title
          // and backdrop are refreshed.
          if (showMoviesForTheater || getShowTimes)
          {
            string showtimes = TheaterInfo.GetShowTimes(selectedMovieName, selectedTheaterName, selectedMovieDate);
            if (showtimes == "")
            {
              GUIPropertyManager.SetProperty("#st_showtimes", " ");
            }
            else
            {
              GUIPropertyManager.SetProperty("#st_showtimes", showtimes);
            }

            GUIControl.SetControlLabel(GetID, ShowTimesCtl.GetID, showtimes);
            // Refreshes TheaterInfo.Movies for this theater and date, which Next and Previous walk
            // while showMoviesForTheater is set.
            TheaterInfo.GetMoviesByTheater(selectedTheaterName, selectedMovieDate);
            GUIPropertyManager.SetProperty("#st_theater", selectedTheaterName);
            GUIPropertyManager.SetProperty("#st_backdrop", MovieInfo.GetBackdropImage(selectedMovieName));
            // On the movie-first path the details show no Next or Previous buttons, and the
            // show-times button is disabled.
            if (getShowTimes)
            {
              if (PluginSettings.DebugMode)
              {
                Log.Debug(@"OnClick::Hide Next/Prev movOrTheater={0},theaterDatesShown={1},showMoviesForTheater={2},getShowTimes={3}", movOrTheater, theaterDatesShown, showMoviesForTheater, getShowTimes);
              }
              GUIControl.HideControl(GetID, btnNextMovie.GetID);
              GUIControl.HideControl(GetID, btnPreviousMovie.GetID);
              GUIControl.DisableControl(GetID, btnShowTimes.GetID);
            }
            // 5 is no View value; it marks that show times are on screen, and OnPageLoad reads it
            // to stay on this details screen when the window is entered again.
            mapSettings.ViewAs = 5;
          }
          else
          {
            GUIPropertyManager.SetProperty("#selecteditem", selectedMovieName);
            GUIPropertyManager.SetProperty("#st_title", selectedMovieName);
            GUIPropertyManager.SetProperty("#st_backdrop", MovieInfo.GetBackdropImage(selectedMovieName));
          }

          // Clearing movOrTheater lets OnShowTimes find both flags off and start the movie-first
          // path; Next and Previous set it again.
          if (!showMoviesForTheater)
          {
            movOrTheater = false;
          }
        }
        else
        {
          // Date branch: the date is taken from the focused facade row, then the theater's movies
          // for that date are listed and the flags move to the theater's movie list.
          if (theaterDatesShown)
          {
            if (facadeView.Focus)
            {
              if(PluginSettings.DebugMode)
                Log.Debug(@"OnClick::Getting movies for {0} on date {1}", selectedTheaterName, selectedMovieDate);
              if (facadeView.ListView.SelectedListItem != null)
              { 
                // A null row leaves the previously held date in place.
                selectedMovieDate = facadeView.ListView.SelectedListItem.Label;
              }
              GUIPropertyManager.SetProperty("#st_moviedate", selectedMovieDate);              
            }

            if (PluginSettings.DebugMode)
              Log.Debug(@"Getting movies for {0} on date {1}", selectedTheaterName, selectedMovieDate);
            TheaterInfo.GetMoviesByTheater(selectedTheaterName, selectedMovieDate);
            GUIControl.SetControlLabel(GetID, buttonOne.GetID, GUILocalizeStrings.Get(417));
            SetButtonOne();
            GUIControl.EnableControl(GetID, buttonOne.GetID);
            GUIControl.EnableControl(GetID, btnMovieTheaters.GetID);
            theaterDatesShown = false;
            showMoviesForTheater = true;
            movOrTheater = true;
            ShowTheaterMoviesView();
          }
          else
          {
            // Theater branch: the theater is taken from the focused facade row, then its dates are
            // listed, meaning every date the theater has when no movie is selected, or only the
            // selected movie's dates there.
            if (PluginSettings.DebugMode)
              Log.Debug(@"OnClick::Selecting dates for {1} at theater {0}", selectedTheaterName, selectedMovieName);
            
            if (facadeView.Focus)
            {
              if (PluginSettings.DebugMode)
                Log.Debug(@"OnClick::Getting movies for {0} on date {1}", selectedTheaterName, selectedMovieDate);
              if(facadeView.ListView.SelectedListItem != null)
              {
                selectedTheaterName = facadeView.ListView.SelectedListItem.Label;
                GUIPropertyManager.SetProperty("#st_theater", selectedTheaterName);
              }
            }
            else
            {
              Log.Debug(@"facadeView::Not loaded");
            }
            if (PluginSettings.DebugMode)
              Log.Debug(@"Theater item index {0} selected {1}", itemindex, selectedTheaterName);
            // Dates are always shown as a plain list, whatever ViewAs holds.
            facadeView.View = GUIFacadeControl.ViewMode.List;
            if (selectedMovieName == "")
            {
              ShowTheaterDatesView(TheaterInfo.GetUniqueShowDates(selectedTheaterName));  
            }
            else
            {
              ShowTheaterDatesView(TheaterInfo.GetShowDates(selectedMovieName, selectedTheaterName));  
            }
            
            GUIControl.SetControlLabel(GetID, btnMovieTheaters.GetID, GUILocalizeStrings.Get(1));
            theaterDatesShown = true;
          }
        }
      }
    }

    /// <summary>
    /// The parameters share names with the static fields and hide them here, so callers can publish
    /// any movie, such as a list's first row, without changing the selection. Show times need both
    /// a theater and a date; otherwise they are blanked.
    /// </summary>
    private void GetMovieInfo(string selectedMovieName, string selectedTheaterName, string selectedMovieDate)
    {
      GUIPropertyManager.SetProperty("#st_starring", MovieInfo.GetActors(selectedMovieName));
      GUIPropertyManager.SetProperty("#st_userrating", MovieInfo.GetCriticsGrade(selectedMovieName));
      GUIPropertyManager.SetProperty("#st_director", MovieInfo.GetDirector(selectedMovieName));
      GUIPropertyManager.SetProperty("#st_genre", MovieInfo.GetGenre(selectedMovieName));
      GUIPropertyManager.SetProperty("#st_plot", MovieInfo.GetPlot(selectedMovieName));
      GUIPropertyManager.SetProperty("#st_rating", MovieInfo.GetRating(selectedMovieName));
      GUIPropertyManager.SetProperty("#st_releasedate", MovieInfo.GetReleaseDate(selectedMovieName));
      GUIPropertyManager.SetProperty("#st_runtime", MovieInfo.GetRunTime(selectedMovieName));

      if (selectedTheaterName != "" && selectedMovieDate != "")
      {
         string showtimes = TheaterInfo.GetShowTimes(selectedMovieName, selectedTheaterName, selectedMovieDate);
         if (showtimes == "")
         {
           GUIPropertyManager.SetProperty("#st_showtimes", " ");
         }
         else
         {
           GUIPropertyManager.SetProperty("#st_showtimes", showtimes);
         }
         GUIControl.SetControlLabel(GetID, ShowTimesCtl.GetID, showtimes);
      }
      else
      {
        GUIPropertyManager.SetProperty("#st_showtimes", " ");
        GUIControl.SetControlLabel(GetID, ShowTimesCtl.GetID, "");
      }
    }

    private void ClearMovieInfo()
    {
      GUIPropertyManager.SetProperty("#st_starring", " ");
      GUIPropertyManager.SetProperty("#st_userrating", " ");
      GUIPropertyManager.SetProperty("#st_director", " ");
      GUIPropertyManager.SetProperty("#st_genre", " ");
      GUIPropertyManager.SetProperty("#st_plot", " ");
      GUIPropertyManager.SetProperty("#st_rating", " ");
      GUIPropertyManager.SetProperty("#st_releasedate", " ");
      GUIPropertyManager.SetProperty("#st_runtime", " ");
      GUIPropertyManager.SetProperty("#st_showtimes", " ");
      GUIControl.SetControlLabel(GetID, ShowTimesCtl.GetID, "");
    }

    private void HideMovieControls(bool hideposter)
    {
      if (hideposter)
      {
        GUIControl.HideControl(GetID, poster.GetID);
        GUIControl.HideControl(GetID, posterBorder.GetID);
      }
      GUIControl.HideControl(GetID, btnShowTimes.GetID);
      GUIControl.HideControl(GetID, btnPlayTrailer.GetID);
      GUIControl.HideControl(GetID, btnNextMovie.GetID);
      GUIControl.HideControl(GetID, btnPreviousMovie.GetID);
    }

    /// <summary>
    /// Shows the poster and all four movie buttons; focus goes to Next or Previous according to
    /// lastButtonPressed.
    /// </summary>
    private void ShowMovieControls()
    {
      GUIControl.ShowControl(GetID, poster.GetID);
      GUIControl.ShowControl(GetID, posterBorder.GetID);
      GUIControl.ShowControl(GetID, btnShowTimes.GetID);
      GUIControl.ShowControl(GetID, btnPlayTrailer.GetID);
      GUIControl.ShowControl(GetID, btnNextMovie.GetID);
      GUIControl.ShowControl(GetID, btnPreviousMovie.GetID);
      if (lastButtonPressed == "next")
      {
        GUIControl.FocusControl(GetID, btnNextMovie.GetID);
      }
      else
      {
        GUIControl.FocusControl(GetID, btnPreviousMovie.GetID);
      }
    }

    /// <summary>
    /// Cycles the layout Icons to BigIcons to Filmstrip to List and back to Icons, keeping
    /// mapSettings.ViewAs and mView in step. Any other ViewAs, including 5, goes to Icons. The
    /// label names the layout now shown.
    /// </summary>
    private void OnButtonOne()
    {
      if (mapSettings.ViewAs == (int)View.Icons)
      {
        GUIControl.SetControlLabel(GetID, buttonOne.GetID, GUILocalizeStrings.Get(417));
        facadeView.View = GUIFacadeControl.ViewMode.LargeIcons;
        mapSettings.ViewAs = (int)View.BigIcons;
        mView = (int) View.BigIcons;
      }
      else if (mapSettings.ViewAs == (int)View.BigIcons)
      {
        GUIControl.SetControlLabel(GetID, buttonOne.GetID, GUILocalizeStrings.Get(733));
        facadeView.View = GUIFacadeControl.ViewMode.Filmstrip;
        mapSettings.ViewAs = (int)View.Filmstrip;
        mView = (int) View.Filmstrip;      
      }
      else if (mapSettings.ViewAs == (int)View.Filmstrip)
      {
        GUIControl.SetControlLabel(GetID, buttonOne.GetID, GUILocalizeStrings.Get(101));
        facadeView.View = GUIFacadeControl.ViewMode.List;
        mapSettings.ViewAs = (int)View.List;
        mView = (int) View.List;
      }
      else
      {
        GUIControl.SetControlLabel(GetID, buttonOne.GetID, GUILocalizeStrings.Get(100));
        facadeView.View = GUIFacadeControl.ViewMode.SmallIcons;
        mapSettings.ViewAs = (int)View.Icons;
        mView = (int) View.Icons;
      }

      // After the layout change, the poster, selected-item and backdrop properties are refreshed
      // from the selected row; an empty or "N/A" thumbnail falls back to the default image.
      if (facadeView.SelectedListItem != null)
      {
        string PosterImage = facadeView.SelectedListItem.ThumbnailImage;
        if (PosterImage.Equals("") || PosterImage.Equals(NA))
        {
          PosterImage = GUIGraphicsContext.Skin + "\\media\\defaultVideoBig.png";
        }
        GUIPropertyManager.SetProperty("#st_poster", PosterImage);
        GUIPropertyManager.SetProperty("#selecteditem", facadeView.SelectedListItem.Label);
        GUIPropertyManager.SetProperty("#st_backdrop", MovieInfo.GetBackdropImage(facadeView.SelectedListItem.Label));
      }
    }

    /// <summary>
    /// Applies the remembered mView without advancing it, so a rebuilt movie list opens in the last
    /// chosen layout; any value other than Icons, List or Filmstrip gives BigIcons.
    /// </summary>
    private void SetButtonOne()
    {
      if (mView == (int) View.Icons)
      {
        GUIControl.SetControlLabel(GetID, buttonOne.GetID, GUILocalizeStrings.Get(100));
        facadeView.View = GUIFacadeControl.ViewMode.SmallIcons;
        mapSettings.ViewAs = (int)View.Icons;
      }
      else if (mView == (int) View.List)
      {
        GUIControl.SetControlLabel(GetID, buttonOne.GetID, GUILocalizeStrings.Get(101));
        facadeView.View = GUIFacadeControl.ViewMode.List;
        mapSettings.ViewAs = (int)View.List;
      }
      else if (mView == (int) View.Filmstrip)
      {
        GUIControl.SetControlLabel(GetID, buttonOne.GetID, GUILocalizeStrings.Get(733));
        facadeView.View = GUIFacadeControl.ViewMode.Filmstrip;
        mapSettings.ViewAs = (int)View.Filmstrip;
      }
      else
      {
        GUIControl.SetControlLabel(GetID, buttonOne.GetID, GUILocalizeStrings.Get(417));
        facadeView.View = GUIFacadeControl.ViewMode.LargeIcons;
        mapSettings.ViewAs = (int)View.BigIcons;
      }

      if (facadeView.SelectedListItem != null)
      {
        string PosterImage = facadeView.SelectedListItem.ThumbnailImage;
        if (PosterImage.Equals("") || PosterImage.Equals(NA))
        {
          PosterImage = GUIGraphicsContext.Skin + "\\media\\defaultVideoBig.png";
        }
        GUIPropertyManager.SetProperty("#st_poster", PosterImage);
        GUIPropertyManager.SetProperty("#selecteditem", facadeView.SelectedListItem.Label);
        GUIPropertyManager.SetProperty("#st_backdrop", MovieInfo.GetBackdropImage(facadeView.SelectedListItem.Label));
      }
    }

    private void OnMovieTheaters()
    {
      // The parameterless form always resets the selections.
      OnMovieTheaters(true);
    }

    /// <summary>
    /// Switches between the theater list and a movie list. If a theater's movies were showing,
    /// movOrTheater is forced false so a movie list follows. With resetstate false, the theater and
    /// date survive and that theater's movies come back.
    /// </summary>
    private void OnMovieTheaters(bool resetstate)
    {
      showTheater = false;
      try
      {
        GUIControl.HideControl(GetID, TheaterListCtl.GetID);
      }
      catch (Exception)
      {
      }
      
      HideMovieControls(true);
      GUIControl.ShowControl(GetID, facadeView.GetID);
      facadeView.Disabled = false;
      facadeView.Focusable = true;
      if (showMoviesForTheater)
      {
        movOrTheater = false;
      }

      // From a movie list to the theater list: the movie buttons are disabled, and
      // showMoviesForTheater is set in advance so a theater click continues the theater-first
      // path.
      if (movOrTheater)
      {
        facadeView.View = GUIFacadeControl.ViewMode.List;
        GUIControl.SetControlLabel(GetID, btnMovieTheaters.GetID, GUILocalizeStrings.Get(1));
        GUIControl.DisableControl(GetID, btnMovieTheaters.GetID);
        GUIControl.DisableControl(GetID, buttonOne.GetID);
        GUIControl.DisableControl(GetID, btnShowTimes.GetID );
        GUIControl.FocusControl(GetID, facadeView.GetID);
        ShowTheatersView(TheaterInfo.Theaters);
        if(PluginSettings.DebugMode)
          Log.Debug("Movies Changed to Theaters");
        getShowTimes = false;
        showMoviesForTheater = true;
        movOrTheater = false;
      }
      else
      {
        GUIControl.EnableControl(GetID, buttonOne.GetID);
        GUIControl.EnableControl(GetID, btnShowTimes.GetID);
        GUIControl.SetControlLabel(GetID, btnMovieTheaters.GetID, GUILocalizeStrings.Get(2));
        // Restores the facade layout from ViewAs; both 5 and BigIcons land in the last branch.
        if (mapSettings.ViewAs == (int)View.List)
        {
          GUIControl.SetControlLabel(GetID, buttonOne.GetID, GUILocalizeStrings.Get(101));
          facadeView.View = GUIFacadeControl.ViewMode.List;
          mapSettings.ViewAs = (int)View.List;
        }
        else if (mapSettings.ViewAs == (int)View.Icons)
        {
          GUIControl.SetControlLabel(GetID, buttonOne.GetID, GUILocalizeStrings.Get(100));
          facadeView.View = GUIFacadeControl.ViewMode.SmallIcons;
          mapSettings.ViewAs = (int)View.Icons;
        }
        else if (mapSettings.ViewAs == (int)View.Filmstrip)
        {
          GUIControl.SetControlLabel(GetID, buttonOne.GetID, GUILocalizeStrings.Get(733));
          facadeView.View = GUIFacadeControl.ViewMode.Filmstrip;
          mapSettings.ViewAs = (int)View.Filmstrip;
        }
        else
        {
          GUIControl.SetControlLabel(GetID, buttonOne.GetID, GUILocalizeStrings.Get(417));
          facadeView.View = GUIFacadeControl.ViewMode.LargeIcons;
          mapSettings.ViewAs = (int)View.BigIcons;
        }

        theaterDatesShown = false;
        getShowTimes = false;
        if (resetstate)
        {
          selectedMovieDate = string.Empty;
          selectedMovieName = string.Empty;
          selectedTheaterName = string.Empty;
          showMoviesForTheater = false;
          GUIPropertyManager.SetProperty("#st_theater", selectedTheaterName);
          GUIPropertyManager.SetProperty("#st_moviedate", selectedMovieDate);
          GUIPropertyManager.SetProperty("#st_title", selectedMovieName);
          GUIPropertyManager.SetProperty("#st_showtimes", " ");
          GUIControl.SetControlLabel(GetID, ShowTimesCtl.GetID, "");
          GUIPropertyManager.SetProperty("#st_backdrop", " "); 
        }
        // With no theater chosen, the full movie list is rebuilt from movieXML. Otherwise the
        // theater's movies for selectedMovieDate are loaded first, which ShowTheaterMoviesView
        // needs.
        if (!showMoviesForTheater || selectedTheaterName == "")
        {
          MovieInfo.GetAllMovies();
          movOrTheater = true;
          ShowListView(MovieInfo.Movies);
          if (PluginSettings.DebugMode)
            Log.Debug("Theaters Changed to Movies");
        }
        else
        {
          TheaterInfo.GetMoviesByTheater(selectedTheaterName, selectedMovieDate);
          GUIControl.SetControlLabel(GetID, btnMovieTheaters.GetID, GUILocalizeStrings.Get(1));
          GUIControl.SetControlLabel(GetID, buttonOne.GetID, GUILocalizeStrings.Get(417));
          SetButtonOne();
          GUIControl.EnableControl(GetID, buttonOne.GetID);
          GUIControl.EnableControl(GetID, btnMovieTheaters.GetID);
          theaterDatesShown = false;
          showMoviesForTheater = true;
          movOrTheater = true;
          ShowTheaterMoviesView();
        }
      }
    }

    private void OnPlayTrailer(string MovieName)
    {
      if (g_Player.Playing)
      {
        g_Player.Stop();
      }

      GUIWindowManager.ActivateWindow(2005);

      GUIGraphicsContext.IsFullScreenVideo = true;
      g_Player.FullScreen = true;

      // These short pauses, and the 2 second wait in UpdatePlaybackInfo, all run on the calling
      // thread.
      System.Threading.Thread.Sleep(50);

      string TrailerFile = MovieInfo.GetTrailerLoc(MovieName);
      if (TrailerFile.ToLower().StartsWith("http://"))
      {
        g_Player.PlayVideoStream(TrailerFile, MovieName);
      }
      else
      {
        g_Player.Play(TrailerFile, g_Player.MediaType.Video);
      }
      
      // The player's title and file name are both set to the movie name, not to the trailer path.
      g_Player.currentDescription = GUIPropertyManager.GetProperty("#st_plot");
      g_Player.currentTitle = MovieName;
      g_Player.currentFileName = MovieName;
        
      System.Threading.Thread.Sleep(50);
      
      UpdatePlaybackInfo(MovieName); 
    }

    /// <summary>
    /// After a 2 second wait, fills the now-playing properties from movieXML and appends "
    /// (Trailer)" to the title; nothing is set for an empty name.
    /// </summary>
    private void UpdatePlaybackInfo(string MovieName)
    {

      // lets give the media engine some time to get started
      System.Threading.Thread.Sleep(2000);
      if (MovieName != "")
      {
        GUIPropertyManager.SetProperty("#Play.Current.Title", MovieName + " (Trailer)");
        GUIPropertyManager.SetProperty("#Play.Current.Plot", MovieInfo.GetPlot(MovieName));
        GUIPropertyManager.SetProperty("#Play.Current.Thumb", MovieInfo.GetPosterImage(MovieName));
        GUIPropertyManager.SetProperty("#Play.Current.Year", MovieInfo.GetReleaseDate(MovieName));
        GUIPropertyManager.SetProperty("#Play.Current.Genre", MovieInfo.GetGenre(MovieName));
      }
    }

    /// <summary>
    /// Fills the facade with one row per name, each wired to OnRetrieveCoverArt for its poster and
    /// to item_OnItemSelected for details. The first name's details are published directly, so the
    /// panel is filled before any selection event.
    /// </summary>
    public void ShowListView(string[] _List)
    {
      int i = 0;
      GUIControl.ClearControl(GetID, facadeView.GetID);
      GUIListItem item;
      string currentMovie;
      if (PluginSettings.DebugMode)
      {
        Log.Debug(@"ShowListView::List size {0}", _List.Length);
      }
      GUIPropertyManager.SetProperty("#st_title", " ");
      for (i = 0; i < _List.Length; i++)
      {
        item = new GUIListItem();
        item.Label = _List[i];
        item.OnRetrieveArt += new GUIListItem.RetrieveCoverArtHandler(OnRetrieveCoverArt);
        item.OnItemSelected += new GUIListItem.ItemSelectedHandler(item_OnItemSelected);
        facadeView.Add(item);
        if (PluginSettings.DebugMode)
        {
          Log.Debug("Adding {0} to facadeView", _List[i]);
        }
      }
      GUIControl.SelectControl(GetID, facadeView.GetID);
      GUIControl.FocusControl(GetID, facadeView.GetID);
      // An empty list skips the detail refresh and leaves the previous properties in place.
      if (_List.Length > 0)
      {
        GUIPropertyManager.SetProperty("#selecteditem", _List[0]);
        GUIPropertyManager.SetProperty("#st_backdrop", MovieInfo.GetBackdropImage(_List[0]));
        currentMovie = MovieInfo.GetPosterImage(_List[0]);
        if (currentMovie.Equals("") || currentMovie.Equals(NA))
        {
          currentMovie = GUIGraphicsContext.Skin + "\\media\\defaultVideoBig.png";
        }
        GUIPropertyManager.SetProperty("#st_poster", currentMovie);
        GetMovieInfo(_List[0], selectedTheaterName, selectedMovieDate);
      }
    }

    /// <summary>
    /// Lists only theaters with at least one date: any date at all when no movie is selected,
    /// otherwise dates for selectedMovieName. With three theaters where only the second shows the
    /// movie, one row is added and its log line reports pos 1.
    /// </summary>
    public void ShowTheatersView(string[] _Theaters)
    {
      try
      {
        GUIControl.ShowControl(GetID, TheaterListCtl.GetID);
      }
      catch(Exception )
      {}
      showTheater = true;

      GUIControl.ClearControl(GetID, facadeView.GetID);
      int i = 0;
      bool DateFound;
      GUIListItem item;
      if (PluginSettings.DebugMode)
      {
        Log.Debug(@"Theater List size {0}", _Theaters.Length);
      }
      // Theater rows have no poster, so the poster and backdrop are blanked with a single space.
      GUIPropertyManager.SetProperty("#st_poster", " ");
      GUIPropertyManager.SetProperty("#st_backdrop", " ");
      for (i = 0; i < _Theaters.Length; i++)
      {
        DateFound = true;

        if (selectedMovieName == "")
        {
          DateFound = TheaterInfo.GetUniqueShowDates(_Theaters[i]).Length > 0;  
        }
        else
        {
          DateFound = TheaterInfo.GetShowDates(selectedMovieName, _Theaters[i]).Length > 0;  
        }

        if (DateFound)
        {
          item = new GUIListItem();
          item.Label = _Theaters[i];
          if (PluginSettings.DebugMode)
          {
            Log.Debug("Adding {0} to facadeView at pos {1}", _Theaters[i], i);
          }
          facadeView.Add(item);
        }
      }
      GUIControl.SelectControl(GetID, facadeView.GetID);
      GUIControl.FocusControl(GetID, facadeView.GetID);
      // #selecteditem gets the first row that passed the filter, not the first theater passed in.
      if (facadeView.ListView.ListItems.Count > 0)
      {
        GUIPropertyManager.SetProperty("#selecteditem", facadeView.ListView.ListItems[0].Label);
      }
    }

    /// <summary>
    /// Lists the dates as given, with no filtering or sorting, and publishes the first as
    /// #selecteditem.
    /// </summary>
    public void ShowTheaterDatesView(string[] _Dates)
    {
      GUIControl.ClearControl(GetID, facadeView.GetID);
      int i = 0;  
      GUIListItem item;
      if (PluginSettings.DebugMode)
      {
        Log.Debug(@"Date List size {0}", _Dates.Length);
      }
      GUIPropertyManager.SetProperty("#st_poster", " ");
      GUIPropertyManager.SetProperty("#st_backdrop", " ");
      for (i = 0; i < _Dates.Length; i++)
      {
        item = new GUIListItem();
        item.Label = _Dates[i];
        if (PluginSettings.DebugMode)
        {
          Log.Debug("Adding {0} to facadeView at pos {1}", _Dates[i], i);
        }
        facadeView.Add(item);
      }
      GUIControl.SelectControl(GetID, facadeView.GetID);
      GUIControl.FocusControl(GetID, facadeView.GetID);
      if (facadeView.ListView.ListItems.Count > 0)
      {
        GUIPropertyManager.SetProperty("#selecteditem", facadeView.ListView.ListItems[0].Label);
      }
    }

    /// <summary>
    /// Lists TheaterInfo.Movies, which the caller must fill with GetMoviesByTheater first;
    /// otherwise names from an earlier theater and date appear.
    /// </summary>
    public void ShowTheaterMoviesView()
    {
      try
      {
        GUIControl.HideControl(GetID, TheaterListCtl.GetID);
      }
      catch (Exception)
      {
      }
      
      GUIControl.ClearControl(GetID, facadeView.GetID);
      int i = 0;
      GUIListItem item;
      string currentMovie, PosterImage;
      if (PluginSettings.DebugMode)
      {
        Log.Debug(@"Theater Movies List size {0}", TheaterInfo.Movies.Length);
      }
      GUIPropertyManager.SetProperty("#st_title", " ");
      for (i = 0; i < TheaterInfo.Movies.Length; i++)
      {
          
        if (PluginSettings.DebugMode)
        {
          Log.Debug("Adding {0} to facadeView at pos {1}", TheaterInfo.Movies[i], i);
        }
        item = new GUIListItem();
        item.Label = TheaterInfo.Movies[i];
        item.OnRetrieveArt += new GUIListItem.RetrieveCoverArtHandler(OnRetrieveCoverArt);
        item.OnItemSelected += new GUIListItem.ItemSelectedHandler(item_OnItemSelected);
        facadeView.Add(item);
      }
      GUIControl.SelectControl(GetID, facadeView.GetID);
      GUIControl.FocusControl(GetID, facadeView.GetID);
      if (facadeView.ListView.ListItems.Count > 0)
      {
        currentMovie = facadeView.ListView.ListItems[0].Label;
        GUIPropertyManager.SetProperty("#selecteditem", currentMovie);
        GUIPropertyManager.SetProperty("#st_backdrop", MovieInfo.GetBackdropImage(currentMovie));
        PosterImage = MovieInfo.GetPosterImage(currentMovie);
        if (PosterImage.Equals("") || PosterImage.Equals(NA))
        {
          PosterImage = GUIGraphicsContext.Skin + "\\media\\defaultVideoBig.png";
        }
        GUIPropertyManager.SetProperty("#st_poster", PosterImage);
        GetMovieInfo(currentMovie, selectedTheaterName, selectedMovieDate);
      }
    }

    private void OnRetrieveCoverArt(GUIListItem item)
    {
      SetCover(item);
    }

    /// <summary>
    /// Called when a row needs artwork. Remote rows are skipped and folders get only default icons;
    /// any other row's thumbnail is replaced by the movie's poster, or by the default image when it
    /// has none.
    /// </summary>
    private void SetCover(GUIListItem item)
    {
      if (item.IsRemote)
        return;

      Utils.SetDefaultIcons(item);

      if (!item.IsFolder)
      {
        Utils.SetThumbnails(ref item);
        string PosterImage = MovieInfo.GetPosterImage(item.Label);
        if (PluginSettings.DebugMode)
        {
          Log.Debug(@"SetCover::Thumbnail Image = {0}", PosterImage);
        }
        if (PosterImage.Equals(NA) || PosterImage.Equals(""))
        {
          item.ThumbnailImage = GUIGraphicsContext.Skin + "\\media\\defaultVideoBig.png";
        }
        else
        {
          item.ThumbnailImage = PosterImage;
        }
      }
    }

    #endregion


    /// <summary>
    ///  Removes duplicates in a string[], with or without sorting
    ///  returns a new array without dups (sorted, if specified)
    /// </summary>
    public static string[] RemoveDups(string[] items, bool sort)
    {
      // ArrayList.Contains scans linearly, so n names cost about n²/2 comparisons. Names are
      // trimmed before the check, so " Up" and "Up" count as one. For {"B ", "A", "B"}, the store
      // holds {"B", "A"}, and sorting gives {"A", "B"}.
      ArrayList uniqueStore = new ArrayList();
      int index = 0;
      for (index = 0; index < items.Length; index++)
      {
        // Trim is called on every element, so the input must hold no null; GetAllMovies cuts its
        // array to the used length before calling.
        if (!uniqueStore.Contains(items[index].Trim()))
          uniqueStore.Add(items[index].Trim());
      }
      // Sort uses the default comparer, which orders strings by the current culture.
      if (sort)
        uniqueStore.Sort();
      string[] temp = new string[uniqueStore.Count];
      uniqueStore.CopyTo(temp);
      return temp;
    }

    /// <summary>
    /// Registered in Init. When #showtimes_nextupdate changes, this window's own write is not
    /// flagged, and the grabber is idle, the data files are reloaded and both lists rebuilt; the
    /// screen itself is not redrawn here.
    /// </summary>
    private void OnPropertyChanged(string tag, string tagValue)
    {
      if (PluginSettings.DebugMode)
        Log.Debug("OnPropertyChanged::Received " + tag + " = " + tagValue);

      if (tag == "#showtimes_nextupdate")
      {
        if (!mChangingNextUpdate)
        {
          if (GUIPropertyManager.GetProperty("#showtimes_grabber_running") == "no" ||
              String.IsNullOrEmpty(GUIPropertyManager.GetProperty("#showtimes_grabber_running")))
          {
            if (PluginSettings.DebugMode)
              Log.Debug("OnPropertyChanged::Changing NextRefreshLabel " + tag + " = " + tagValue);
            loadXML(false);
            TheaterInfo.GetTheaters();
            MovieInfo.GetAllMovies();
          }
        }
        else
        {
          // The flag covers one notification only, so the next outside change triggers a reload.
          mChangingNextUpdate = false;
        }
      }
    }
    
    /// <summary>
    /// Unlike ShowCustomOK, this neither resets nor clears the dialog, and it sets all three lines,
    /// even blank ones.
    /// </summary>
    private void okDialog(string header, string text2, string text3, string text4)
    {
      GUIDialogOK dlgOK = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
      dlgOK.SetHeading(header);
      dlgOK.SetLine(1, text2);
      dlgOK.SetLine(2, text3);
      dlgOK.SetLine(3, text4);
      dlgOK.DoModal(GetID);
    } 

    /// <summary>
    /// Formats notifyText with args in the current culture; nothing is shown when the notify dialog
    /// window isn't found.
    /// </summary>
    protected static void NotifyPopUp(string header, string notifyText, params object[] args)
    {
      GUIDialogNotify pDlgNotify = (GUIDialogNotify)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_NOTIFY);

      if (pDlgNotify != null)
      {
        pDlgNotify.SetHeading(header);
        pDlgNotify.SetText(String.Format(CultureInfo.CurrentCulture, notifyText, args));
        pDlgNotify.TimeOut = 20;
        pDlgNotify.DoModal(GUIWindowManager.ActiveWindow);
      }
    }

    /// <summary>
    /// With a theater path active, only the show times for the current movie, theater and date are
    /// refreshed. Otherwise the theaters showing the selected movie are listed, and getShowTimes is
    /// set first when both flags are off, which starts the movie-first path.
    /// </summary>
    private void OnShowTimes()
    {
      if (PluginSettings.DebugMode)
        Log.Debug(@"OnShowTimes::Selected movOrTheater={0},theaterDatesShown={1},showMoviesForTheater={2},getShowTimes={3}", movOrTheater, theaterDatesShown, showMoviesForTheater, getShowTimes);
      
      if (!showMoviesForTheater && !movOrTheater)
      {
        getShowTimes = true;
      }

      if (showMoviesForTheater)
      { 
        if (PluginSettings.DebugMode)
          Log.Debug(@"ShowTimes for {0} on {1} = {2}", selectedMovieName, selectedMovieDate, TheaterInfo.GetShowTimes(selectedMovieName, selectedTheaterName, selectedMovieDate));
        string showtimes = TheaterInfo.GetShowTimes(selectedMovieName, selectedTheaterName, selectedMovieDate);
        
        if (showtimes == "")
        {
          GUIPropertyManager.SetProperty("#st_showtimes", " ");
        }
        else
        {
          GUIPropertyManager.SetProperty("#st_showtimes", showtimes);
        }
        
        GUIControl.SetControlLabel(GetID, ShowTimesCtl.GetID, showtimes);
        return;
      }
      else
      {
        HideMovieControls(true);
        if (PluginSettings.DebugMode)
          Log.Debug(@"Getting ShowTimes for {0}", selectedMovieName);
        GUIPropertyManager.SetProperty("#st_title", selectedMovieName);
        GUIPropertyManager.SetProperty("#st_backdrop", MovieInfo.GetBackdropImage(selectedMovieName));
        GUIControl.SetControlLabel(GetID, buttonOne.GetID, GUILocalizeStrings.Get(100));
        facadeView.View = GUIFacadeControl.ViewMode.List;
        // ShowTheatersView filters the list again, so a theater with no dates for this movie is
        // dropped.
        ShowTheatersView(TheaterInfo.GetTheatersByMovie(selectedMovieName));      
        GUIControl.ShowControl(GetID, facadeView.GetID);
        facadeView.Disabled = false;
        facadeView.Focusable = true;
        GUIControl.FocusControl(GetID, facadeView.GetID);
        showMoviesForTheater = false;
      } 
    }

    /// <summary>
    /// Reads LocationFile, PosterFolder, TrailerFolder and XmlDataFile from the grabber config,
    /// checks that the location file exists and loads the data file into movieXML. xmlLoaded ends
    /// true only if every step succeeds, and each failure shows its own dialog. If the config file
    /// is missing, nothing is read and xmlLoaded keeps its earlier value.
    /// </summary>
    private void loadXML(bool firstload)
    {
      XmlDocument xml = new XmlDocument();
      // movieXML is replaced before any check, so a failed load leaves an empty document rather
      // than the previous data.
      movieXML = new XmlDocument();

      if (firstload)
      {
        movOrTheater = true;
      }

      if (System.IO.File.Exists(PluginSettings.grabberCfgXml))
      {
        try
        {
          xml.Load(PluginSettings.grabberCfgXml);
          XmlNodeList LocationFileNodes = xml.SelectNodes("/child::ConfigurationSettings/child::LocationFile");
          XmlNodeList PosterFolderNodes = xml.SelectNodes("/child::ConfigurationSettings/child::PosterFolder");
          XmlNodeList TrailerFolderNodes = xml.SelectNodes("/child::ConfigurationSettings/child::TrailerFolder");
          XmlNodeList XmlDataFileNodes = xml.SelectNodes("/child::ConfigurationSettings/child::XmlDataFile");
          // A missing element makes [0] null and InnerText throw, which the outer catch reports as
          // a config file that can't be loaded.
          LOCFILE = LocationFileNodes[0].InnerText;					        
          POSTER_LOC = PosterFolderNodes[0].InnerText;					        
          TRAILER_LOC = TrailerFolderNodes[0].InnerText;					        
          MOVIEDATA = XmlDataFileNodes[0].InnerText;					        
          // Set early, then cleared by whichever check below fails.
          xmlLoaded = true;
          
          if (!File.Exists(LOCFILE))
          {
            okDialog("Unable to load XML files", "Can't load " + LOCFILE, " ", " ");
            xmlLoaded = false;
          }

          if (xmlLoaded)
          {
            if (System.IO.File.Exists(MOVIEDATA))
            {
              try
              {
                // A data file that exists but fails to parse is caught here and reported under
                // that file's name.
                movieXML.Load(MOVIEDATA);
              }
              catch
              {
                okDialog("Unable to load XML files", "Can't load " + MOVIEDATA, " ", " ");
                xmlLoaded = false;
              }
            }
            else
            {
              okDialog("Unable to load XML files", "Can't load " + MOVIEDATA, " ", " ");
              xmlLoaded = false;
            }
          }
        }
        catch
        {
          okDialog("Unable to load XML files", "Can't load " + PluginSettings.grabberCfgXml, " ", " ");
          xmlLoaded = false;
        }
      }
    }
  }
}
