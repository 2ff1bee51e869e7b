/*
 * Answers showtime lookups by running XPath queries against the shared ShowTimesGUI.movieXML
 * document, matching names, theaters and dates with contains(), which is a substring test rather
 * than an exact match. Every caller-supplied value goes through XPathLiteral before it is placed
 * in a query. GetTheaters and GetMoviesByTheater return nothing; they fill the static Theaters,
 * Movies and NumMovies fields for callers to read afterwards. The list methods size an array to
 * the node count plus one, fill it, then trim it to the filled count. Most of them pass the result
 * through ShowTimesGUI.RemoveDups.
 */
using System;
using MediaPortal.GUI.Library;
using System.Xml;

namespace MediaPortal.GUI.ShowTimesGUI
{
  class TheaterInfo
  {
    /// <summary>
    /// Returned when a single-value lookup finds no node; the three-argument GetShowTimes returns
    /// "" instead.
    /// </summary>
    const string NA = "N/A";
    /// <summary>
    /// Holds 200 null slots until GetTheaters replaces it with the split list.
    /// </summary>
    public static string[] Theaters = new string[200];
    public static int NumMovies = 0;
    public static string[] Movies = new string[200];

    /// <summary>
    /// Builds an XPath string literal for any text, since XPath 1.0 has no escape for quotes. For
    /// example, He said "hi" it's has both kinds of quote, so it becomes concat("He said
    /// ",'"',"hi",'"'," it's"). A null value gives an empty literal, and contains() with an empty
    /// string is true for every node.
    /// </summary>
    internal static string XPathLiteral(string value)
    {
      if (value == null) return "\"\"";
      if (!value.Contains("\"")) return "\"" + value + "\"";
      if (!value.Contains("'")) return "'" + value + "'";
      return "concat(\"" + value.Replace("\"", "\",'\"',\"") + "\")";
    }

    public static void GetTheaters()
    {
      string theaterString;

      XmlDocument xDoc = new XmlDocument();
      xDoc.Load(ShowTimesGUI.LOCFILE);

      // If there is no Active node, the method returns early and Theaters keeps its earlier
      // contents.
      XmlNode theaters = xDoc.SelectSingleNode("/child::LocationList/child::LocationDetails/child::Active");

      if (theaters == null)
      {
        return;
      }

      theaterString = theaters.InnerText;

      // For example, "A|B" gives two entries, "A" and "B".
      Theaters = theaterString.Split('|');

      if (PluginSettings.DebugMode) Log.Debug("Number of theaters found = {0}", Theaters.Length);

    }

    public static string GetShowTimes(string MovieName)
    {
      string filter = string.Format("/MediaLibrary/Locations[contains(MediaName,{0})]/Times", XPathLiteral(MovieName));
      // SelectSingleNode returns only the first matching Locations, so a movie shown at several
      // theaters yields one theater's times.
      XmlNode showTimes = ShowTimesGUI.movieXML.SelectSingleNode(filter);

      if (showTimes == null)
      {
        return NA;
      }

      return showTimes.InnerText;
    }

    public static string GetShowTimes(string MovieName, string TheaterName)
    {
      string filter = string.Format("/MediaLibrary/Locations[contains(MediaName,{0})][contains(Name,{1})]/Times", XPathLiteral(MovieName), XPathLiteral(TheaterName));
      XmlNode showTimes = ShowTimesGUI.movieXML.SelectSingleNode(filter);

      if (showTimes == null)
      {
        return NA;
      }

      return showTimes.InnerText;
    }

    public static string GetShowTimes(string MovieName, string TheaterName, string showDate)
    {
      // Returning "" rather than NA lets GetShowDates(MovieName, TheaterName) test for dates that
      // have no times.
      string filter = string.Format("/MediaLibrary/Locations[contains(MediaName,{0})][contains(Name,{1})][contains(Date,{2})]/Times", XPathLiteral(MovieName), XPathLiteral(TheaterName), XPathLiteral(showDate));
      XmlNode showTimes = ShowTimesGUI.movieXML.SelectSingleNode(filter);

      if (showTimes == null)
      {
        return "";
      }

      return showTimes.InnerText;
    }

    public static string[] GetShowDates(string MovieName)
    {
      string[] showDates = new string[200];
      string filter;
      
      int i = 0;

      filter = string.Format("/MediaLibrary/Locations[contains(MediaName,{0})]/Date", XPathLiteral(MovieName));
      XmlNodeList nodeList = ShowTimesGUI.movieXML.SelectNodes(filter);
      Array.Resize(ref showDates, nodeList.Count + 1);

      foreach (XmlNode node in nodeList)
      {
        showDates[i] = node.InnerText;
        if (PluginSettings.DebugMode) Log.Debug("Movie {0} showing on {1}", MovieName, showDates[i]);
        i++;
      }
      // Trims the spare slot so the array holds exactly the dates read.
      Array.Resize(ref showDates, i);

      return ShowTimesGUI.RemoveDups(showDates, true);
    }


    public static string[] GetUniqueShowDates(string TheaterName)
    {
      string[] showDates = new string[200];
      string filter;

      int i = 0;

      filter = string.Format("/MediaLibrary/Locations[contains(Name,{0})]/Date", XPathLiteral(TheaterName));
      XmlNodeList nodeList = ShowTimesGUI.movieXML.SelectNodes(filter);
      Array.Resize(ref showDates, nodeList.Count + 1);

      foreach (XmlNode node in nodeList)
      {
        showDates[i] = node.InnerText;
        i++;
      }
      // This index is the spare slot, so the write stays in bounds even when no nodes matched.
      showDates[i] = null;

      Array.Resize(ref showDates, i);

      return ShowTimesGUI.RemoveDups(showDates, true);
    }

    public static string[] GetShowDates(string MovieName, string TheaterName)
    {
      string[] showDates = new string[200];
      string filter;

      int i = 0;

      filter = string.Format("/MediaLibrary/Locations[contains(MediaName,{0})][contains(Name,{1})]/Date", XPathLiteral(MovieName), XPathLiteral(TheaterName));
      XmlNodeList nodeList = ShowTimesGUI.movieXML.SelectNodes(filter);
      Array.Resize(ref showDates, nodeList.Count + 1);

      foreach (XmlNode node in nodeList)
      {
        // Runs one extra query per date node and keeps only the dates whose times are non-empty.
        // The result is not deduplicated.
        if (TheaterInfo.GetShowTimes(MovieName, TheaterName, node.InnerText) != "")
        {
          showDates[i] = node.InnerText;
          i++;
        }
      }
      showDates[i] = null;

      Array.Resize(ref showDates, i);

      return showDates;
    }

    public static string GetFirstShowDate(string TheaterName)
    {
      // Predicates apply in order, so position() = 1 picks the first Locations among those whose
      // Name matches, per parent.
      string filter = string.Format("/MediaLibrary/Locations[contains(Name,{0})][position() = 1]/Date", XPathLiteral(TheaterName));
      XmlNode showDate = ShowTimesGUI.movieXML.SelectSingleNode(filter);

      if (showDate == null)
      {
        return NA;
      }

      return showDate.InnerText;
    }

    public static string[] GetTheatersByMovie(string MovieName)
    {
      string[] theaternames = new string[200];
      string filter;

      int i = 0;

      filter = string.Format("/MediaLibrary/Locations[contains(MediaName,{0})]/Name", XPathLiteral(MovieName));
      XmlNodeList nodeList = ShowTimesGUI.movieXML.SelectNodes(filter);
      Array.Resize(ref theaternames, nodeList.Count + 1);

      foreach (XmlNode node in nodeList)
      {
        theaternames[i] = node.InnerText;
        i++;
      }
      theaternames[i] = null;

      Array.Resize(ref theaternames, i);

      return ShowTimesGUI.RemoveDups(theaternames, true);
    }

    public static void GetMoviesByTheater(string TheaterName, string firstDate)
    {
      int i = 0;

      // Grows the shared array back before it is resized to this query's count.
      Array.Resize(ref TheaterInfo.Movies, 200);

      string filter = string.Format("/MediaLibrary/Locations[contains(Name,{0})][contains(Date,{1})]/MediaName", XPathLiteral(TheaterName), XPathLiteral(firstDate));
      XmlNodeList nodeList = ShowTimesGUI.movieXML.SelectNodes(filter);

      // Sets a shared variable. Not a good practice but I want to avoid if possible to run two queries,
      // just to know how many movies are in the theaterInfo
      NumMovies = nodeList.Count;
      Array.Resize(ref TheaterInfo.Movies, NumMovies);

      if (PluginSettings.DebugMode) Log.Debug("Number of movies for Theater {0} = {1}", TheaterName, NumMovies);

      foreach (XmlNode node in nodeList)
      {
        TheaterInfo.Movies[i] = node.InnerText;
        i++;
      }

      // Here i always equals NumMovies, so this resize leaves the array unchanged.
      Array.Resize(ref TheaterInfo.Movies, i);
    }
  }
}
