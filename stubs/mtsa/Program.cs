/*
 * Stand-in for the external show-times grabber mtsa.exe. It takes the quoted path of config.xml,
 * then optionally /UpdateTheatersOnly, and reads listings.xml beside itself in place of the web:
 * theaters (country, the cities or postal codes they serve, the movies they show with their
 * times) and each movie's details. With /UpdateTheatersOnly it rewrites the LocationFile with the
 * theaters found for its Country and Locations; otherwise it writes the XmlDataFile for the
 * Active theaters and NumberOfDays days from today, and stores each poster, backdrop and local
 * trailer as a blank placeholder under the folders config.xml names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;

/// <summary>
/// Main compares each theater's country and areas with the first two values of the locations file,
/// so that only those theaters are kept, then either rewrites that file or writes the data file.
/// The data file holds one Locations record per active theater, show and day, then one Media record
/// per distinct movie, numbered from 1 in the order first seen.
/// </summary>
class Program
{
    const string NA = "N/A";

    static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: mtsa \"config.xml\" [/UpdateTheatersOnly]");
            return 1;
        }

        XmlDocument config = new XmlDocument();
        config.Load(args[0]);
        XmlDocument listings = new XmlDocument();
        listings.Load(Path.Combine(Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName), "listings.xml"));

        string locationFile = Setting(config, "LocationFile");
        string[] location = ReadLocations(locationFile);
        Console.WriteLine("Looking up theaters in {0}, {1}", location[1], location[0]);
        Thread.Sleep(1000);

        List<string> found = new List<string>();
        foreach (XmlElement theater in listings.SelectNodes("/listings/theater"))
        {
            if (string.Equals(theater.GetAttribute("country"), location[0], StringComparison.OrdinalIgnoreCase)
                && Array.Exists(theater.GetAttribute("areas").Split('|'), delegate(string area) { return string.Equals(area.Trim(), location[1].Trim(), StringComparison.OrdinalIgnoreCase); }))
            {
                found.Add(theater.GetAttribute("name"));
            }
        }

        if (args.Length > 1 && args[1].Equals("/UpdateTheatersOnly", StringComparison.OrdinalIgnoreCase))
        {
            List<string> active = new List<string>(location[2].Split('|'));
            List<string> keep = found.FindAll(delegate(string name) { return active.Contains(name); });
            List<string> others = found.FindAll(delegate(string name) { return !active.Contains(name); });
            WriteLocations(locationFile, location[0], location[1], keep, others);
            Console.WriteLine("Found {0} theaters, {1} active", found.Count, keep.Count);
            return 0;
        }

        int days = int.Parse(Setting(config, "NumberOfDays"));
        bool imdb = Setting(config, "DownloadExtraDetails") == "True";
        XmlTextWriter data = new XmlTextWriter(Setting(config, "XmlDataFile"), Encoding.UTF8);
        data.Formatting = Formatting.Indented;
        data.WriteStartDocument();
        data.WriteStartElement("MediaLibrary");

        List<string> movies = new List<string>();
        foreach (string name in location[2].Split('|'))
        {
            XmlElement theater = (XmlElement)listings.SelectSingleNode("/listings/theater[@name=" + Literal(name) + "]");
            if (theater == null || !found.Contains(name))
                continue;
            Console.WriteLine("Downloading show times for {0}", name);
            Thread.Sleep(1000);
            foreach (XmlElement show in theater.SelectNodes("show"))
            {
                string movie = show.GetAttribute("movie");
                if (!movies.Contains(movie))
                    movies.Add(movie);
                int showDays = show.HasAttribute("days") ? Math.Min(days, int.Parse(show.GetAttribute("days"))) : days;
                for (int day = 0; day < showDays; day++)
                {
                    data.WriteStartElement("Locations");
                    data.WriteElementString("Name", name);
                    data.WriteElementString("MediaName", movie);
                    data.WriteElementString("Date", DateTime.Today.AddDays(day).ToString("yyyy-MM-dd"));
                    data.WriteElementString("Times", show.GetAttribute("times"));
                    data.WriteEndElement();
                }
            }
        }

        for (int i = 0; i < movies.Count; i++)
        {
            XmlElement movie = (XmlElement)listings.SelectSingleNode("/listings/movie[@name=" + Literal(movies[i]) + "]");
            Console.WriteLine("Downloading details of {0}", movies[i]);
            data.WriteStartElement("Media");
            data.WriteElementString("MediaID", (i + 1).ToString());
            data.WriteElementString("Name", movies[i]);
            data.WriteElementString("image", Fetch(movie.GetAttribute("poster"), Setting(config, "PosterFolder")));
            data.WriteElementString("Backdrop", Fetch(movie.GetAttribute("backdrop"), Setting(config, "BackDropFolder")));
            data.WriteElementString("Rating", movie.GetAttribute("rating"));
            data.WriteElementString("Runtime", movie.GetAttribute("runtime"));
            data.WriteElementString(imdb ? "ImdbUserReview" : "CriticsGrade", movie.GetAttribute("grade"));
            data.WriteElementString("ReleaseDate", movie.GetAttribute("release"));
            data.WriteElementString("Actors", movie.GetAttribute("actors"));
            data.WriteElementString("Director", movie.GetAttribute("director"));
            data.WriteElementString("PlotSummary", movie.GetAttribute("plot"));
            data.WriteElementString("Genre", movie.GetAttribute("genre"));
            string trailer = movie.GetAttribute("trailer");
            data.WriteElementString("Trailer", trailer == "" ? "No" : "Yes");
            if (trailer != "")
                data.WriteElementString("location", Fetch(trailer, Setting(config, "TrailerFolder")));
            data.WriteEndElement();
        }

        data.WriteEndDocument();
        data.Close();
        Console.WriteLine("Wrote {0} movies for {1} days to {2}", movies.Count, days, Setting(config, "XmlDataFile"));
        return 0;
    }

    static string Setting(XmlDocument config, string name)
    {
        XmlNode node = config.SelectSingleNode("/ConfigurationSettings/" + name);
        return node == null ? "" : node.InnerText;
    }

    static string Literal(string value)
    {
        return value.Contains("\"") ? "'" + value + "'" : "\"" + value + "\"";
    }

    /// <summary>
    /// Country, Locations, Active and Inactive of the locations file; N/A reads as empty.
    /// </summary>
    static string[] ReadLocations(string file)
    {
        XmlDocument xml = new XmlDocument();
        xml.Load(file);
        string[] values = new string[4];
        string[] names = { "Country", "Locations", "Active", "Inactive" };
        for (int i = 0; i < names.Length; i++)
        {
            XmlNode node = xml.SelectSingleNode("/LocationList/LocationDetails/" + names[i]);
            values[i] = node == null || node.InnerText.Trim() == NA ? "" : node.InnerText.Trim();
        }
        return values;
    }

    static void WriteLocations(string file, string country, string locations, List<string> active, List<string> inactive)
    {
        XmlTextWriter xml = new XmlTextWriter(file, Encoding.UTF8);
        xml.Formatting = Formatting.Indented;
        xml.WriteStartDocument();
        xml.WriteStartElement("LocationList");
        xml.WriteStartElement("LocationDetails");
        xml.WriteElementString("Country", country);
        xml.WriteElementString("Locations", locations == "" ? NA : locations);
        xml.WriteElementString("Active", active.Count == 0 ? NA : string.Join("|", active.ToArray()));
        xml.WriteElementString("Inactive", inactive.Count == 0 ? NA : string.Join("|", inactive.ToArray()));
        xml.WriteEndDocument();
        xml.Close();
    }

    /// <summary>
    /// An http address is kept as it is; a file name is stored under the folder as a blank
    /// placeholder and its path returned.
    /// </summary>
    static string Fetch(string source, string folder)
    {
        if (source == "" || source.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            return source;
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, source);
        if (!File.Exists(path))
            File.WriteAllBytes(path, new byte[0]);
        return path;
    }
}
