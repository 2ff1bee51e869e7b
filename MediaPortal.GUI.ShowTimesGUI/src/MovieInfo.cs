/*
 * Looks up film details in ShowTimesGUI.movieXML. MovieInfo runs XPath queries against
 * /MediaLibrary/Media entries, and every lookup returns "N/A" when nothing matches. GetAllMovies
 * fills the shared Movies array and NumMovies. movieXML must be loaded before any MovieInfo call,
 * because every method dereferences it.
 */
using System;
using System.Xml;

using MediaPortal.GUI.Library;

namespace MediaPortal.GUI.ShowTimesGUI
{
	class MovieInfo
	{
		/// <summary>
		/// Starts with 200 empty slots. GetAllMovies replaces it with an array sized to the names
		/// it found.
		/// </summary>
		public static string[] Movies = new string[200];
		/// <summary>
		/// Holds the raw count of Name nodes taken before RemoveDups runs, so it can be larger than
		/// Movies.Length.
		/// </summary>
		public static int NumMovies;

		const string NA = "N/A";

		/// <summary>
		/// Matches the MediaID text exactly against the decimal form of index. Returns "N/A" if no
		/// entry has that ID.
		/// </summary>
		public static string GetMovieName(int index)
		{
			string xpathExp = string.Format("/MediaLibrary/Media[MediaID=\"{0}\"]/Name", index);
			XmlNode node = ShowTimesGUI.movieXML.SelectSingleNode(xpathExp);

			if (node == null)
				return NA;
			else
				return node.InnerText;
		}

		public static int GetMovieID(string MovieName)
		{
			// contains() matches a substring, so the first Media in document order whose Name
			// contains the text wins. For example, "Up" would match an earlier "Upside".
			// Int32.Parse throws if the MediaID text is not numeric.
			string xpathExp = string.Format("/MediaLibrary/Media[contains(Name,{0})]/MediaID", TheaterInfo.XPathLiteral(MovieName));
			XmlNode node = ShowTimesGUI.movieXML.SelectSingleNode(xpathExp);

			if (node == null)
				return -1;
			else
				return Int32.Parse(node.InnerText);
		}

		public static void GetAllMovies()
		{
			// For 3 names, the array stays at 200, slots 0 to 2 are filled, slot 3 is set to null,
			// and the resize to 3 drops that null. For 250 names, it grows to 251, fills 0 to 249,
			// nulls slot 250, then shrinks to 250.
			int i = 0;

			// Restores the 200-slot capacity on every call, because a previous call shrank the
			// array to its used length.
			Array.Resize<string>(ref MovieInfo.Movies, 200);

			XmlNodeList nodeList = ShowTimesGUI.movieXML.SelectNodes("/MediaLibrary/Media/Name");
			MovieInfo.NumMovies = nodeList.Count;

			// make room for every movie plus the trailing null element
			if (nodeList.Count >= MovieInfo.Movies.Length)
				Array.Resize<string>(ref MovieInfo.Movies, nodeList.Count + 1);

			if (PluginSettings.DebugMode) Log.Debug("Number of movies found = {0}", MovieInfo.NumMovies);

			//for each movie entry found in media.xml
			foreach (XmlNode item in nodeList)
			{
				// Copies names in document order. i ends equal to the node count.
				Movies[i] = item.InnerText;
				i = i + 1;
			}

			// append a null element to the end
			Movies[i] = null;

			//size the array down to what was used - speeds up array search
			Array.Resize<string>(ref MovieInfo.Movies, i);

			// Movies is replaced by whatever RemoveDups returns, and the log line below compares
			// that length with NumMovies.
			Movies = ShowTimesGUI.RemoveDups(Movies, true);
			
			if (PluginSettings.DebugMode) Log.Debug("GetAllMovies::Num Movies = {0} after dup = {1}", MovieInfo.NumMovies, MovieInfo.Movies.Length);
		}
		public static string GetPosterImage(string MovieName)
		{
			// Like every Name-based lookup here, this takes only the first entry whose Name
			// contains MovieName.
			string xpathExp = string.Format("/MediaLibrary/Media[contains(Name,{0})]/image", TheaterInfo.XPathLiteral(MovieName));
			XmlNode node = ShowTimesGUI.movieXML.SelectSingleNode(xpathExp);

			// Without braces, the else binds to the inner if, so both messages are logged only in
			// debug mode.
			if (PluginSettings.DebugMode)
				if(node != null)
					Log.Debug("Poster Image = {0}", node.InnerText);
				else
					Log.Debug("Poster Image = Not found");
			
			if (node == null)
				return NA;
			else
				return node.InnerText;
		}

		public static string GetBackdropImage(string MovieName)
		{
			// Reads the capitalised Backdrop element, while the poster lookup reads the lowercase
			// image element.
			string xpathExp = string.Format("/MediaLibrary/Media[contains(Name,{0})]/Backdrop", TheaterInfo.XPathLiteral(MovieName));
			XmlNode node = ShowTimesGUI.movieXML.SelectSingleNode(xpathExp);

			if (PluginSettings.DebugMode)
				if(node != null)
					Log.Debug("Backdrop Image = {0}", node.InnerText);
				else
					Log.Debug("Backdrop Image = Not found");

			if (node == null)
				return NA;
			else
				return node.InnerText;
		}

		public static string GetRating(string MovieName)
		{
			string xpathExp = string.Format("/MediaLibrary/Media[contains(Name,{0})]/Rating", TheaterInfo.XPathLiteral(MovieName));
			XmlNode node = ShowTimesGUI.movieXML.SelectSingleNode(xpathExp);

			if (node == null)
				return NA;
			else
				return node.InnerText;
		}

		public static string GetRunTime(string MovieName)
		{
			string xpathExp = string.Format("/MediaLibrary/Media[contains(Name,{0})]/Runtime", TheaterInfo.XPathLiteral(MovieName));
			XmlNode node = ShowTimesGUI.movieXML.SelectSingleNode(xpathExp);

			if (node == null)
				return NA;
			else
				return node.InnerText;
		}

		/// <summary>
		/// Prefers ImdbUserReview, falls back to CriticsGrade when that element is absent, and
		/// returns "N/A" only when both are missing.
		/// </summary>
		public static string GetCriticsGrade(string MovieName)
		{
			string xpathExp = string.Format("/MediaLibrary/Media[contains(Name,{0})]/ImdbUserReview", TheaterInfo.XPathLiteral(MovieName));
			XmlNode node = ShowTimesGUI.movieXML.SelectSingleNode(xpathExp);

			if (node == null)
			{
				xpathExp = string.Format("/MediaLibrary/Media[contains(Name,{0})]/CriticsGrade", TheaterInfo.XPathLiteral(MovieName));
				XmlNode node1 = ShowTimesGUI.movieXML.SelectSingleNode(xpathExp);

				if (node1 == null)
					return NA;
				else
					return node1.InnerText;
			}
			else
				return node.InnerText;
		}

		public static string GetReleaseDate(string MovieName)
		{
			string xpathExp = string.Format("/MediaLibrary/Media[contains(Name,{0})]/ReleaseDate", TheaterInfo.XPathLiteral(MovieName));
			XmlNode node = ShowTimesGUI.movieXML.SelectSingleNode(xpathExp);

			if (node == null)
				return NA;
			else
				return node.InnerText;
		}

		public static string GetActors(string MovieName)
		{
			string xpathExp = string.Format("/MediaLibrary/Media[contains(Name,{0})]/Actors", TheaterInfo.XPathLiteral(MovieName));
			XmlNode node = ShowTimesGUI.movieXML.SelectSingleNode(xpathExp);

			if (node == null)
				return NA;
			else
				return node.InnerText;
		}

		public static string GetDirector(string MovieName)
		{
			string xpathExp = string.Format("/MediaLibrary/Media[contains(Name,{0})]/Director", TheaterInfo.XPathLiteral(MovieName));
			XmlNode node = ShowTimesGUI.movieXML.SelectSingleNode(xpathExp);

			if (node == null)
				return NA;
			else
				return node.InnerText;
		}

		public static string GetPlot(string MovieName)
		{
			string xpathExp = string.Format("/MediaLibrary/Media[contains(Name,{0})]/PlotSummary", TheaterInfo.XPathLiteral(MovieName));
			XmlNode node = ShowTimesGUI.movieXML.SelectSingleNode(xpathExp);

			if (node == null)
				return NA;
			else
				return node.InnerText;
		}

		public static string GetGenre(string MovieName)
		{
			string xpathExp = string.Format("/MediaLibrary/Media[contains(Name,{0})]/Genre", TheaterInfo.XPathLiteral(MovieName));
			XmlNode node = ShowTimesGUI.movieXML.SelectSingleNode(xpathExp);

			if (node == null)
				return NA;
			else
				return node.InnerText;
		}

		/// <summary>
		/// Returns the Trailer element's text as written, not a boolean.
		/// </summary>
		public static string GetTrailerExists(string MovieName)
		{
			string xpathExp = string.Format("/MediaLibrary/Media[contains(Name,{0})]/Trailer", TheaterInfo.XPathLiteral(MovieName));
			XmlNode node = ShowTimesGUI.movieXML.SelectSingleNode(xpathExp);

			if (node == null)
				return NA;
			else
				return node.InnerText;
		}

		public static string GetTrailerLoc(string MovieName)
		{
			// XPath names are case-sensitive, so only a lowercase location element matches.
			string xpathExp = string.Format("/MediaLibrary/Media[contains(Name,{0})]/location", TheaterInfo.XPathLiteral(MovieName));
			XmlNode node = ShowTimesGUI.movieXML.SelectSingleNode(xpathExp);

			if (node == null)
				return NA;
			else
				return node.InnerText;
		}
	}
}
