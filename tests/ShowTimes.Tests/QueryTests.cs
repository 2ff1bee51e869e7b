/*
 * Checks the TheaterInfo and MovieInfo XPath queries against a small document put into the static
 * ShowTimesGUI.movieXML. xUnit builds a new instance for each test, so the constructor rebuilds
 * this document before every test, even after one test has reloaded it with its own data. The data
 * holds three Media entries and four showings. Joe's showings are added out of date order (20, 18,
 * 19), and the one on the 19th has empty Times, which the date tests depend on.
 */
using System.Xml;
using MediaPortal.GUI.ShowTimesGUI;
using Xunit;

namespace ShowTimes.Tests
{
  /// <summary>
  /// The XPath queries the window's jobs rest on.
  /// </summary>
  public class QueryTests
  {
    /// <summary>
    /// Holds both an apostrophe and double quotes; an XPath 1.0 literal cannot contain its own
    /// delimiter, so a query must treat this name specially to match it.
    /// </summary>
    const string Joes = "Joe's \"Big\" Screen";

    /// <summary>
    /// Builds one Locations element by plain concatenation, so its arguments must not contain
    /// '&lt;' or '&amp;'; quotes and apostrophes are fine in element text.
    /// </summary>
    static string Show(string theater, string movie, string date, string times)
    {
      return "<Locations><Name>" + theater + "</Name><MediaName>" + movie + "</MediaName><Date>" + date + "</Date><Times>" + times + "</Times></Locations>";
    }

    public QueryTests()
    {
      ShowTimesGUI.movieXML = new XmlDocument();
      ShowTimesGUI.movieXML.LoadXml("<MediaLibrary>"
        + "<Media><MediaID>1</MediaID><Name>The King's Speech</Name><ImdbUserReview>8.0/10</ImdbUserReview><CriticsGrade>A</CriticsGrade><Actors>Colin Firth</Actors></Media>"
        + "<Media><MediaID>2</MediaID><Name>Lost Summit</Name><CriticsGrade>B+</CriticsGrade></Media>"
        + "<Media><MediaID>3</MediaID><Name>Paper Planets</Name></Media>"
        + Show(Joes, "The King's Speech", "2026-12-20", "7:00 PM") + Show(Joes, "The King's Speech", "2026-12-18", "1:00 PM")
        + Show(Joes, "The King's Speech", "2026-12-19", "") + Show("Polo Park Cinemas", "The King's Speech", "2026-12-18", "2:00 PM")
        + "</MediaLibrary>");
    }

    [Fact]
    public void TheaterQueriesTakeQuotesAndApostrophesAndSayWhenNothingMatches()
    {
      Assert.Equal("1:00 PM", TheaterInfo.GetShowTimes("The King's Speech", Joes, "2026-12-18"));
      Assert.Equal("2:00 PM", TheaterInfo.GetShowTimes("The King's Speech", "Polo Park Cinemas"));
      Assert.Equal(new[] { Joes, "Polo Park Cinemas" }, TheaterInfo.GetTheatersByMovie("The King's Speech"));
      // With no date, a movie that has no showing gives "N/A", but with a date it gives an empty
      // string; these lines pin down that difference.
      Assert.Equal("N/A", TheaterInfo.GetShowTimes("Lost Summit"));
      Assert.Equal("N/A", TheaterInfo.GetShowTimes("Lost Summit", Joes));
      Assert.Equal("", TheaterInfo.GetShowTimes("Lost Summit", Joes, "2026-12-18"));
      Assert.Equal("N/A", TheaterInfo.GetFirstShowDate("Grant Park Theatre"));

      // The result is not checked here: the call fills the static TheaterInfo.Movies, which is
      // read on the next line.
      TheaterInfo.GetMoviesByTheater(Joes, "2026-12-20");
      Assert.Equal(new[] { "The King's Speech" }, TheaterInfo.Movies);
    }

    [Fact]
    public void ShowDatesAreDeduplicatedSortedAndOnlyThoseWithTimesPerTheater()
    {
      // Across theaters the 18th occurs twice (Joe's and Polo Park) and appears once; the dates
      // come out sorted.
      Assert.Equal(new[] { "2026-12-18", "2026-12-19", "2026-12-20" }, TheaterInfo.GetShowDates("The King's Speech"));
      Assert.Equal(new[] { "2026-12-18", "2026-12-19", "2026-12-20" }, TheaterInfo.GetUniqueShowDates(Joes));
      // Per theater, the 19th is dropped because its Times are empty, and the remaining dates keep
      // document order (20 before 18) instead of being sorted; GetUniqueShowDates above still
      // lists the 19th.
      Assert.Equal(new[] { "2026-12-20", "2026-12-18" }, TheaterInfo.GetShowDates("The King's Speech", Joes));
    }

    [Fact]
    public void QueriesTakeMoreThan200ShowingsOfAMovieOrAtATheater()
    {
      string data = "<MediaLibrary>";
      string[] dates = { "2026-12-18", "2026-12-19", "2026-12-20", "2026-12-21", "2026-12-22" };
      foreach (string date in dates)
      {
        // Five dates times fifty values of i (10 to 59) give 250 showings of Lost Summit at 50
        // theaters, and 250 showings at Polo Park. Both counts pass 200.
        for (int i = 10; i < 60; i++) data += Show("Cinema " + i, "Lost Summit", date, "7:00 PM") + Show("Polo Park Cinemas", "Feature " + i, date, "8:00 PM");
      }
      ShowTimesGUI.movieXML.LoadXml(data + "</MediaLibrary>");

      Assert.Equal(dates, TheaterInfo.GetShowDates("Lost Summit"));
      // The 250 showings reduce to 50 distinct theaters.
      Assert.Equal(50, TheaterInfo.GetTheatersByMovie("Lost Summit").Length);
      Assert.Equal(dates, TheaterInfo.GetUniqueShowDates("Polo Park Cinemas"));
    }

    [Fact]
    public void MovieQueriesTakeApostrophesPreferTheImdbReviewAndSayWhenNothingMatches()
    {
      // The King's Speech has both a user review and a grade, and the review wins; Lost Summit has
      // only a grade; Paper Planets has neither, so it gets "N/A".
      Assert.Equal("8.0/10", MovieInfo.GetCriticsGrade("The King's Speech"));
      Assert.Equal("B+", MovieInfo.GetCriticsGrade("Lost Summit"));
      Assert.Equal("N/A", MovieInfo.GetCriticsGrade("Paper Planets"));
      Assert.Equal("Colin Firth", MovieInfo.GetActors("The King's Speech"));
      Assert.Equal("N/A", MovieInfo.GetActors("Lost Summit"));
      Assert.Equal("Lost Summit", MovieInfo.GetMovieName(2));
      Assert.Equal("N/A", MovieInfo.GetMovieName(9));
      Assert.Equal(1, MovieInfo.GetMovieID("The King's Speech"));

      MovieInfo.GetAllMovies();
      // The names come back sorted, not in document order, and only from Media entries; MediaName
      // in the showings adds nothing.
      Assert.Equal(new[] { "Lost Summit", "Paper Planets", "The King's Speech" }, MovieInfo.Movies);
    }
  }
}
