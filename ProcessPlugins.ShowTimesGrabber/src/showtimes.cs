/*
 * Runs an external grabber process from a one-shot timer and reschedules itself from what each run
 * produced. Start arms the timer from stored settings; the timer callback checks for an Internet
 * connection and calls runGrabber; the process's Exited event then drives ProcessDone, which
 * counts downloaded dates per active theater, picks the next poll time, re-arms the timer and
 * publishes skin properties. The static Theaters array is shared state: GetTheaters fills the
 * names from the locations file and NumDownloadedShowDates fills the day counts from the movie
 * data file, so names must be loaded before counting. Setting the #showtimes_update property also
 * starts a run on request, and the static XML helpers read and write the locations file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Globalization;
using System.Xml;
using System.Diagnostics;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using MediaPortal.GUI.Library;
using MediaPortal.Dialogs;
using MediaPortal.Util;
using MediaPortal.Configuration;

namespace ProcessPlugins.ShowTimesGrabber
{
    /// <summary>
    /// The plugin itself
    /// </summary>
    public class ShowTimes : PluginSetup, IPlugin, ISetupForm, IDisposable
    {
        #region Constants
        protected const string DIALOG_TITLE = "Showtimes Download";
        /// <summary>
        /// Filled with the smallest day count over all theaters and with the next run time.
        /// </summary>
        protected const string MSG_SHOWS_UPDATED = "Showtimes updated {0} days of data. Next refresh {1}";
        /// <summary>
        /// Used both as a log format and as a pop-up format, with the grabber path or a reason as
        /// {0}.
        /// </summary>
        protected const string MSG_CANT_START = "Unable to start process {0}";
        protected const string MSG_CANT_START_NOVAR = "Unable to start process ";
        protected const string MSG_NO_INTERNET = "Unable to update Showtimes, no Internet connection detected";
        #endregion

        #region Variables
        /// <summary>
        /// Timer when Showtimes is triggered
        /// </summary>
        protected System.Threading.Timer timerThread;
        /// <summary>
        /// The process in which showtimes grabber runs
        /// </summary>
        private Process newProcess;
        /// <summary>
        /// Array holding the active theaters and the number of days downloaded for each
        /// </summary>

        public static Theater[] Theaters = new Theater[200];
        #endregion

        #region Events
        /// <summary>
        /// Event to notify when all refreshes are complete
        /// </summary>
        public event EventHandler AllFinished;
        /// <summary>
        /// Output from the grabber if it exists
        /// </summary>
        public event DataReceivedEventHandler OutputReceived;


        #endregion

        /// <summary>
        /// Class to proxy status update messages bubbling to the UI
        /// </summary>
        public class StatusUpdateEventArgs : EventArgs
        {
            /// <summary>
            /// Holds the text given to the constructor; the Status property reads it and can
            /// replace it.
            /// </summary>
            private string _Status;

            public StatusUpdateEventArgs(string StatusString)
            {
                this._Status = StatusString;
            }

            public string Status
            {
                get { return this._Status; }
                set { this._Status = value; }
            }
        }


        #region IPlugin Interface

        /// <summary>
        /// Create the refresh timer and schedule the first poll
        /// </summary>
        void IPlugin.Start()
        {
            // Set when moviedata.xml looks stale compared with the stored next poll, which forces
            // an early run.
            bool WasNotRun = false;
            // Created with only a callback, so it never fires until SetThreadTimer calls Change;
            // the callback runs on a thread-pool thread.
            timerThread = new System.Threading.Timer(new System.Threading.TimerCallback(this.RefreshShowtimes));
            // Marks this instance as hosted in MediaPortal, so failures and completion go to skin
            // properties and pop-ups instead of message boxes.
            runFromMP = true;

            Log.Info("{0}: version {1} starting", PluginName(), Assembly.GetExecutingAssembly().GetName().Version.ToString(3));
            Log.Info("Configured to download every {0} days", PluginSettings.UpdateDays);

            
            //if moviedata.xml was not updated properly then force it to be update early
            if(File.Exists(PluginSettings.grabberFiles + "\\moviedata.xml"))
            {
                DateTime lastRefreshed = File.GetLastWriteTime(PluginSettings.grabberFiles + "\\moviedata.xml");
                
                // A file written earlier today counts as fresh, so the staleness test only runs on
                // other days.
                if(lastRefreshed.Date != DateTime.Now.Date) //only make this check if we didn't refresh on this day
                {
                    // Gap between the last grab and the scheduled next poll; for example, with
                    // UpdateDays 7, a file written ten days before NextPoll gives 10 > 7 and
                    // forces a run.
                    TimeSpan tms = PluginSettings.NextPoll - lastRefreshed;
                    if (tms.TotalDays > PluginSettings.UpdateDays)
                    {
                        WasNotRun = true;
                    }

                    Log.Info("moviedata.xml last modified {0} days ago on {1}", tms.TotalDays, lastRefreshed);
                }
            }


            // How far the stored next poll lies behind now; this value is positive once that time
            // has passed.
            TimeSpan last = DateTime.Now - PluginSettings.NextPoll;

            //if our date is too old for another refresh due to it never being run or the end of last month has gone by or we don't have the file then update early
            if (PluginSettings.ForceUpdate || last.TotalDays > PluginSettings.UpdateDays || WasNotRun)
            {
                DateTime target = DateTime.Now.AddSeconds(15.0);
                Log.Info("Forcing first poll for ShowTimes at {0}", target);
                SetThreadTimer(target);
            }
            else
            {
                Log.Info("Scheduling first poll for ShowTimes at {0}", PluginSettings.NextPoll);
                SetThreadTimer(PluginSettings.NextPoll);
            }

            // Lets any code that sets the #showtimes_update skin property start the grabber
            // through OnPropertyChanged.
            GUIPropertyManager.OnPropertyChanged += new GUIPropertyManager.OnPropertyChangedHandler(OnPropertyChanged);
        }

        /// <summary>
        /// Stop the Showtimes thread if it hasn't already run
        /// </summary>
        void IPlugin.Stop()
        {
            Log.Info("{0}: stopping", PluginName());   // use Tag in the log entries
            // Disposing stops pending callbacks; nulling the field makes later SetThreadTimer
            // calls, such as one from a process that exits afterwards, do nothing.
            timerThread.Dispose();
            timerThread = null;
            GUIPropertyManager.OnPropertyChanged -= new GUIPropertyManager.OnPropertyChangedHandler(OnPropertyChanged);
            int i = 0;
            Process[] AllProcess;

            // Every process named mtsa is killed, including copies this plugin did not start, with
            // a short pause after each kill.
            AllProcess = Process.GetProcessesByName("mtsa");
            
            if (AllProcess.Length > 0)
            {
                for (i = 0; i < AllProcess.Length; i++)
                {
                    AllProcess[i].Kill();
                    Thread.Sleep(50);
                }
            }

        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose the timer
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the timer
        /// </summary>
        /// <param name="disposing">False if this is being garbage collected</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the timer is released here; unlike Stop, this does not touch running grabber
            // processes.
            if (disposing)
            {
                timerThread.Dispose();
            }
        }
        #endregion

        #region Plugin Helpers

        /// <summary>
        /// Spawned by a timer, this function runs the grabber if connected to the Internet
        /// </summary>
        /// <param name="state"></param>
        protected void RefreshShowtimes(object state)
        {
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = PluginName();
            Thread.CurrentThread.Priority = ThreadPriority.Lowest;
            Thread.CurrentThread.IsBackground = true;

            Log.Info("Starting Showtimes refresh job on thread #{0}", Thread.CurrentThread.ManagedThreadId);
            Log.Info("UTC time is {0}, local time is {1} (DST is {2})", DateTime.Now.ToUniversalTime(), DateTime.Now.ToLocalTime(), DateTime.Now.IsDaylightSavingTime());

            // When offline, the run is skipped entirely and retried in one hour instead of at the
            // normal interval.
            if (!MediaPortal.Util.Win32API.IsConnectedToInternet())
            {
                Log.Info("Not connected to Internet at this time, skipping update");
                ScheduleNextRetrievalTime();
                NotifyPopUp(ShowTimes.MSG_NO_INTERNET);
                return;
            }

            // No extra arguments are passed, so the grabber receives only the quoted configuration
            // path.
            runGrabber("");
        }

        /// <summary>
        /// Schedule the next retrieval for 60 minutes from now upon error...
        /// </summary>
        protected void ScheduleNextRetrievalTime()
        {
            DateTime target = DateTime.Now.AddHours(1.0);   // schedule in 1 hour
            Log.Info("Scheduling next poll for {0}", target);
            // Stored in NextPoll, which Start reads when it schedules the first poll.
            PluginSettings.NextPoll = target;
            SetThreadTimer(target);
        }
        
        /// <summary>
        /// Handy function for popping up a window for notification
        /// </summary>
        /// <param name="notifyText">Text to display</param>
        /// <param name="args">Arguments if the text has {0}</param>
        protected static void NotifyPopUp(string notifyText, params object[] args)
        {
            GUIDialogNotify pDlgNotify = null;

            // Any failure in the lookup or the cast is swallowed, which leaves the dialog null so
            // that no notice is shown.
            try
            {
                pDlgNotify = (GUIDialogNotify)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_NOTIFY);
            }
            catch
            { }

            if (pDlgNotify != null)
            {
                pDlgNotify.SetHeading(DIALOG_TITLE);
                pDlgNotify.SetText(string.Format(CultureInfo.CurrentCulture, notifyText, args));
                // The notice closes on its own after the timeout value of 20.
                pDlgNotify.TimeOut = 20;
                pDlgNotify.DoModal(GUIWindowManager.ActiveWindow);
            }
        }

        protected static void Notify(string notifyText, params object[] args)
        {
            GUIDialogOK dlg = null;

            try
            { dlg = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK); }
            catch
            { }

            if (dlg != null)
            {
                string[] lines = string.Format(CultureInfo.CurrentCulture, notifyText, args).Split('\n');

                dlg.SetHeading(DIALOG_TITLE);

                for (int i = 0; i < lines.Length; i++)
                {
                    dlg.SetLine((i + 1), lines[i]);
                }

                dlg.DoModal(GUIWindowManager.ActiveWindow);
            }
        }
        
        /// <summary>
        /// Grabber standard output gathered by myProcessOutputHandler, joined with no line
        /// separators and never cleared by this class between runs.
        /// </summary>
        public string CommandOutput;
        /// <summary>
        /// False until IPlugin.Start runs; while false, errors go to message boxes and ProcessDone
        /// leaves the timer and skin properties alone.
        /// </summary>
        public bool runFromMP = false;

        /// <summary>
        /// Direct call to showtimes grabber with options passed in
        /// </summary>
        /// <param name="commandline"></param>
        public void runGrabber(string commandline)
        {
            // Any running mtsa process blocks a new start, whether or not this plugin started it.
            Process[] AllProc = Process.GetProcessesByName("mtsa");
            //lets only start one copy at a time but lets notify the user and reschedule for another time
            if (AllProc.Length == 0)
            {
                ProcessStartInfo processInformation = new ProcessStartInfo();
                // Redirecting standard output requires UseShellExecute to be false; together with
                // CreateNoWindow this keeps the grabber's window hidden.
                processInformation.RedirectStandardOutput = true;
                processInformation.FileName = PluginSettings.grabberLoc;
                // The configuration path is quoted so that spaces in it survive; commandline
                // follows after a space, so an empty commandline only leaves a trailing space.
                processInformation.Arguments = "\"" + PluginSettings.grabberCfgXml + "\" " + commandline;
                processInformation.WindowStyle = ProcessWindowStyle.Hidden;
                processInformation.CreateNoWindow = true;
                processInformation.UseShellExecute = false;

                //__________________________________________ Code IMPORTANT for Redirecting Outputs.-----------------------------
                if (newProcess != null)
                    newProcess.Dispose();
                newProcess = new Process();
                newProcess.StartInfo = processInformation;
                // Without EnableRaisingEvents the Exited event never fires, and so ProcessDone
                // would never reschedule.
                newProcess.EnableRaisingEvents = true;
                newProcess.OutputDataReceived += new DataReceivedEventHandler(myProcessOutputHandler);
                newProcess.Exited += new EventHandler(ProcessDone);
                try
                {
                    newProcess.Start();
                    // Asynchronous reading has to begin after Start; without it,
                    // myProcessOutputHandler receives nothing.
                    newProcess.BeginOutputReadLine();
                }
                catch
                {
                    Log.Info(MSG_CANT_START, processInformation.FileName);

                    // After a failed start under MediaPortal, the timer is re-armed for the
                    // existing NextPoll, which SetThreadTimer moves to at least 15 seconds away if
                    // it has passed.
                    if (runFromMP)
                    {
                        SetThreadTimer(PluginSettings.NextPoll);
                        if (PluginSettings.NotifyOnCompletion)
                        {
                            NotifyPopUp(MSG_CANT_START, processInformation.FileName);
                        }
                    }
                    else
                    {
                        MessageBox.Show(MSG_CANT_START_NOVAR + processInformation.FileName);
                    }
                    return;
                }
                
                // Tells skins the grabber is running and replaces the next-update text with
                // localized string 8; errors on the GUI side are ignored.
                if (runFromMP)
                {
                    try
                    {
                        GUIPropertyManager.SetProperty("#showtimes_grabber_running", "yes");
                        GUIPropertyManager.SetProperty("#showtimes_nextupdate", MediaPortal.GUI.ShowTimesGUI.GUILocalizeStrings.Get(8));
                    }
                    catch { }
                }
            }
            else
            {
                if (PluginSettings.DebugMode)
                { Log.Debug("ShowTimes Grabber::runGrabber::mtsa.exe is currently running"); }

                // Under MediaPortal, this sets the same two properties as after a start, plus an
                // optional pop-up naming the reason, and tries again in an hour.
                if (runFromMP)
                {
                    if (PluginSettings.NotifyOnCompletion)
                    {
                        NotifyPopUp(MSG_CANT_START, "mtsa.exe is already running");
                    }

                    GUIPropertyManager.SetProperty("#showtimes_nextupdate", MediaPortal.GUI.ShowTimesGUI.GUILocalizeStrings.Get(8));
                    GUIPropertyManager.SetProperty("#showtimes_grabber_running", "yes");
                    ScheduleNextRetrievalTime();
                }
                else
                {
                    MessageBox.Show("Unable to start process " + " mtsa.exe is already running");
                }
            }
        }


        /// <summary>
        /// Called on a pool thread once for each output line; e.Data is null at the end of the
        /// stream, which appends nothing before the event is passed on.
        /// </summary>
        private void myProcessOutputHandler(object sender, DataReceivedEventArgs e)
        {
            //populate our output so the caller can check if when needed.
            this.CommandOutput += e.Data;
            if (OutputReceived != null)
                OutputReceived(this, e);
        }

        /// <summary>
        /// Handles the grabber's Exited event on a pool thread, after the grabber has finished
        /// writing its files.
        /// </summary>
        private void ProcessDone(object sender, EventArgs e)
        {
            // Refreshes the Theaters names and per-theater day counts before the minimum is taken
            // below.
            NumDownloadedShowDates(PluginSettings.grabberFiles + "\\moviedata.xml");

            string notifyText;
            // 99 serves as a not-found sentinel.
            int minDays = 99;

            Log.Info("Stopping Showtimes refresh job on thread #{0}", Thread.CurrentThread.ManagedThreadId);
            Log.Info("UTC time is {0}, local time is {1} (DST is {2})", DateTime.Now.ToUniversalTime(), DateTime.Now.ToLocalTime(), DateTime.Now.IsDaylightSavingTime());

            //lets get the days downloaded, we can use this later for refreshing ealier
            for (int i = 0; i < Theaters.Length; i++)
            {
                if (Theaters[i].DaysDownloaded < minDays)
                {
                    minDays = Theaters[i].DaysDownloaded;
                }
            }

            // Reached only when every entry reports 99 or more days; DownloadDays then supplies
            // the configured day count, or 99 if that cannot be read.
            if (minDays >= 99) //hit the default, lets get the info directly
            {
                minDays = DownloadDays();
            }

            Log.Info("ShowTimes Grabber::Downloaded {0} days of data", minDays);

            DateTime nextRun;
            // With UpdateDays 7 and minDays 3, the next run is three days ahead at TimeOfDay;
            // minDays 0 retries in one hour; minDays of 7 or more uses UpdateDays.
            if (minDays < PluginSettings.UpdateDays)
            {
                if (minDays == 0)
                {
                    nextRun = DateTime.Now.AddHours(1.0);
                }
                else
                {
                    // The date is written month first and parsed with en-US rules, so month and
                    // day keep their order once TimeOfDay is appended after a space.
                    nextRun = DateTime.Parse(DateTime.Now.AddDays(minDays).ToString("MM/dd/yyyy") + " " + PluginSettings.TimeOfDay, new System.Globalization.CultureInfo("en-US", true));
                }
            }
            else
            {
                nextRun = DateTime.Parse(DateTime.Now.AddDays(PluginSettings.UpdateDays).ToString("MM/dd/yyyy") + " " + PluginSettings.TimeOfDay, new System.Globalization.CultureInfo("en-US", true));    // move forward the requested number of days
            }

            // Stored even when not run from MediaPortal, so a later Start schedules from this
            // value.
            PluginSettings.NextPoll = nextRun;
            Log.Info("Scheduling next poll for ShowTimes at {0}", nextRun);

            // The timer and skin properties are updated only under MediaPortal; the AllFinished
            // event below is raised in either case.
            if (runFromMP)
            {
                SetThreadTimer(PluginSettings.NextPoll);
                GUIPropertyManager.SetProperty("#showtimes_grabber_running", "no");
                // NextPollMultiLine is compared with the literal string "true"; any other value
                // gives the single-line form "label: long date @time".
                if (PluginSettings.NextPollMultiLine == "true")
                {
                    GUIPropertyManager.SetProperty("#showtimes_nextupdate", MediaPortal.GUI.ShowTimesGUI.GUILocalizeStrings.Get(5) + "\n" + PluginSettings.NextPoll.ToLongDateString() + "\n@" + PluginSettings.NextPoll.ToShortTimeString());
                }
                else
                {
                    GUIPropertyManager.SetProperty("#showtimes_nextupdate", MediaPortal.GUI.ShowTimesGUI.GUILocalizeStrings.Get(5) + ": " + PluginSettings.NextPoll.ToLongDateString() + " @" + PluginSettings.NextPoll.ToShortTimeString());
                }
                
                //we're done
                notifyText = string.Format(MSG_SHOWS_UPDATED, minDays, nextRun);
                if (PluginSettings.NotifyOnCompletion)
                {
                    NotifyPopUp(notifyText);
                }
            }

            //go ahead and notify everyone else that it's finished
            if (AllFinished != null)
                AllFinished(this, new EventArgs());
        }

        /// <summary>
        /// Reset the timer to fire at the target time, but no sooner than 15 seconds from now
        /// </summary>
        /// <param name="target"></param>
        protected void SetThreadTimer(DateTime target)
        {
            // The delay is the target minus now, in milliseconds, raised to at least 15000; a
            // target that has already passed therefore gives 15 seconds.
            TimeSpan span = target.Subtract(System.DateTime.Now);
            int delay = (int)span.TotalMilliseconds;
            delay = Math.Max(delay, 15000);
            if (timerThread != null)
            {
                // A period of Infinite makes each arming fire only once, so every run must re-arm
                // the timer; the null check skips arming after Stop.
                timerThread.Change(delay, System.Threading.Timeout.Infinite);
            }
        }

        /// <summary>
        /// Load the country, locations, active and inactive theaters from the locations file
        /// </summary>
        /// <param name="locxml"></param>
        /// <returns></returns>
        public static string[] loadShowTimeLoc(string locxml)
        {
            // The four slots hold the country, the locations, the active theaters and the inactive
            // theaters, and stay empty when their element is absent.
            string[] config = { "", "", "", "" };
            XmlTextReader reader = new XmlTextReader(locxml);
            reader.XmlResolver = null;
            try
            {

                reader.MoveToContent();
                // Elements are matched by name anywhere in the document; a later element with the
                // same name overwrites the earlier value.
                while (reader.Read())
                {
                    if (reader.Name.Equals("Country") && reader.NodeType == XmlNodeType.Element)
                    {
                        config[0] = reader.ReadElementString("Country");
                    }
                    if (reader.Name.Equals("Locations") && reader.NodeType == XmlNodeType.Element)
                    {
                        config[1] = reader.ReadElementString("Locations");
                    }
                    if (reader.Name.Equals("Active") && reader.NodeType == XmlNodeType.Element)
                    {
                        config[2] = reader.ReadElementString("Active");
                        // Line breaks are removed and the ends trimmed, so the pipe-separated list
                        // carries no stray whitespace from an indented file.
                        config[2] = config[2].Replace("\r\n", "").Trim();
                    }
                    if (reader.Name.Equals("Inactive") && reader.NodeType == XmlNodeType.Element)
                    {
                        config[3] = reader.ReadElementString("Inactive");
                        config[3] = config[3].Replace("\r\n", "").Trim();
                    }
                }

                reader.Close();
            }
            catch (Exception Exp)
            {
                // On error, the values read so far are returned after a log entry and a message
                // box.
                reader.Close();
                Log.Info("Unable to load locations.xml error: {0}", Exp.Message);
                MessageBox.Show("Unable to load locations.xml error: " + Exp.Message);
            }

            return config;
        }

        /// <summary>
        /// Create a new showtime loc and save to disk
        /// </summary>
        /// <param name="locxml"></param>
        /// <param name="Country"></param>
        /// <param name="CityPC"></param>
        /// <param name="activeTheaters"></param>
        /// <param name="inactiveTheaters"></param>
        public static void createShowTimeLoc(string locxml, string Country, string CityPC, string activeTheaters, string inactiveTheaters)
        {
            // An existing file becomes locxml.bak, replacing any older backup; if that fails, the
            // failure is only logged and the new file is written anyway.
            if (File.Exists(locxml))
            {
                try
                {
                    File.Delete(locxml + ".bak");
                    File.Move(locxml, locxml + ".bak");
                }
                catch (Exception Exp)
                {
                    Log.Info("Unable to save locations.xml error: {0}", Exp.Message);
                }
            }

            // Writes LocationList/LocationDetails with Country, Locations, Active and Inactive,
            // the layout that loadShowTimeLoc and GetTheaters read back.
            XmlTextWriter Xw = new XmlTextWriter(locxml, Encoding.UTF8);
            Xw.Formatting = Formatting.Indented;

            Xw.WriteStartDocument();

            Xw.WriteStartElement("LocationList");

            Xw.WriteStartElement("LocationDetails");

            Xw.WriteElementString("Country", Country);

            // Null or empty values are written as N/A, so loadShowTimeLoc returns the literal N/A
            // for them and GetTheaters would read one theater named N/A.
            if (string.IsNullOrEmpty(CityPC))
            {
                Xw.WriteElementString("Locations", "N/A");
            }
            else
            {
                Xw.WriteElementString("Locations", CityPC);
            }

            if (string.IsNullOrEmpty(activeTheaters))
            {
                Xw.WriteElementString("Active", "N/A");
            }
            else
            {
                Xw.WriteElementString("Active", activeTheaters);
            }

            if (string.IsNullOrEmpty(inactiveTheaters))
            {
                Xw.WriteElementString("Inactive", "N/A");
            }
            else
            {
                Xw.WriteElementString("Inactive", inactiveTheaters);
            }

            // WriteEndDocument closes both open elements, so no explicit WriteEndElement calls are
            // needed.
            Xw.WriteEndDocument();

            Xw.Close();
        }

        public static void NumDownloadedShowDates(string locxml)
        {

            // Names must be loaded first, because the day counts are matched by theater name.
            GetTheaters();  //get's us a list of theaters we can look for

            // A reusable buffer, sized to the date entries found for each theater and shrunk to the
            // count.
            string[]    tmpDates = new string[200];
            string      nodePattern;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            // Stays true when the file is missing, so every theater then gets a count of 0 from
            // the empty document.
            bool parseSucces = true;
            int iDays = 0;

            if (File.Exists(locxml))
            {
                try
                {
                    xmlDoc.Load(locxml);
                }
                catch
                {
                    parseSucces = false;
                }
            }

            if (parseSucces)
            {

                for (int i = 0; i < Theaters.Length; i++)
                {
                    // Selects the Date children of every Locations entry whose Name contains the
                    // theater name as a substring.
                    nodePattern = string.Format("/MediaLibrary/Locations[contains(Name,\"{0}\")]/Date", Theaters[i].Name);

                    XmlNodeList nodeListDates = xmlDoc.SelectNodes(nodePattern);
                    Array.Resize(ref tmpDates, nodeListDates.Count);

                    foreach (XmlNode node in nodeListDates)
                    {
                        tmpDates[iDays] = node.InnerText;
                        iDays++;
                    }

                    Array.Resize(ref tmpDates, iDays);
                    // Duplicate dates across matching Locations entries count only once; for
                    // example, dates A, A and B give 2 days.
                    tmpDates = RemoveDups(tmpDates, true);

                    Theaters[i].DaysDownloaded = tmpDates.Length;
                    iDays = 0;
                    Array.Resize(ref tmpDates, 200);

                }
            }
        }

        /// <summary>
        /// Read the active theaters from the locations file into the Theaters array
        /// </summary>
        public static void GetTheaters()
        {

            string[] locations = new string[200];
            string locText;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;

            Log.Debug("GetTheaters() entered");

            try
            {
                xmlDoc.Load(PluginSettings.grabberFiles + "\\locations.xml");

                // Reads the pipe-separated Active list; for example, "A|B|C" names the first three
                // entries and shrinks Theaters to three.
                XmlNode ActiveTheaters = xmlDoc.SelectSingleNode("/child::LocationList/child::LocationDetails/child::Active");

                
                if (ActiveTheaters == null)
                {
                    // Without an Active element, the array keeps its previous names and size.
                    return;
                }

                locText = ActiveTheaters.InnerText;


                locations = locText.Split(new char[] { '|' });

                // Resizing keeps the existing entries, so DaysDownloaded values from an earlier
                // count remain until NumDownloadedShowDates overwrites them.
                Array.Resize(ref Theaters, locations.Length);

                for (int i = 0; i < locations.Length; i++)
                {
                    Theaters[i].Name = locations[i];
                }

                if (PluginSettings.DebugMode)
                {
                    Log.Debug("Number of theaters found = {0}", locations.Length);
                }
            }
            catch (Exception Exp)
            {
                // Failures are logged only in debug mode, and Theaters is left as it was.
                if (PluginSettings.DebugMode)
                {
                    Log.Info("ShowTimes::GetTheaters()::Could not load " + PluginSettings.grabberFiles + "\\locations.xml " + Exp.Message);
                }
            }
        }

        /// <summary>
        /// Load the number of days to fetch from the xml file
        /// </summary>
        /// <returns></returns>
        public static int DownloadDays()
        {
            //prep for loading the individual grabber settings file
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            XmlNode node;
            int days;

            if (File.Exists(PluginSettings.grabberCfgXml))
            {
                try
                {
                    xmlDoc.Load(PluginSettings.grabberCfgXml);

                    node = xmlDoc.SelectSingleNode("/child::ConfigurationSettings/child::NumberOfDays");

                    // int.Parse throws when the node is missing or not a number, and the catch
                    // below turns that into 99.
                    days = int.Parse(node.InnerText);
                }
                catch (Exception Exp)
                {
                    Log.Info("Unable to load {0}.  Error {1}", PluginSettings.grabberCfgXml, Exp.Message);
                    // 99 matches the sentinel in ProcessDone, so an unreadable file makes
                    // ProcessDone schedule by UpdateDays unless UpdateDays exceeds 99.
                    return 99;
                }
            }
            else
            {
                Log.Info("{0} does not exist", PluginSettings.grabberCfgXml);
                return 99;
            }

            return days;
        }

        /// <summary>
        /// Called for every skin property change; only #showtimes_update starts the grabber, on the
        /// thread that set the property.
        /// </summary>
        private void OnPropertyChanged(string tag, string tagValue)
        {
            if (PluginSettings.DebugMode)
            {
                Log.Debug("ShowTimes Grabber::OnPropertyChanged::Received " + tag + " = " + tagValue);
            }

            //this will let us hook into the grabber
            if (tag == "#showtimes_update")
            {
                runGrabber("");
            }
        }

        /// <summary>
        /// Remove the duplicate entries in an array
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static string[] RemoveDups(string[] items, bool sort)
        {
            ArrayList noDups = new ArrayList();

            for (int i = 0; i < items.Length; i++)
            {
                // Items are trimmed before they are compared, so " a" and "a" count as one and the
                // kept copy is trimmed; using Contains makes the loop quadratic in the item count.
                if (!noDups.Contains(items[i].Trim()))
                {
                    noDups.Add(items[i].Trim());
                }
            }

            // ArrayList.Sort uses the default comparer, which orders strings by the current
            // culture.
            if (sort) { noDups.Sort(); }

            string[] items2 = new string[noDups.Count];

            noDups.CopyTo(items2);

            return items2;
        }

        #endregion

        /// <summary>
        /// Theater is a struct, so Theaters[i].Name = ... updates the array element in place;
        /// copying an element into a local first would not.
        /// </summary>
        public struct Theater
        {
            public string   Name;
            public int      DaysDownloaded;
        }

    }
}
