/*
 * Supplies the fixed identity and setup hooks MediaPortal reads for this plugin, each as a
 * constant return, plus a method that opens the configuration form. ShowTimes inherits from this
 * class, so the name returned here is also the one it writes in its log entries and gives its
 * timer thread.
 */
using System;

namespace ProcessPlugins.ShowTimesGrabber
{
    /// <summary>
    /// This class supports setup environment for plugin.  This includes
    /// 
    /// 	*  Plugin Descriptions
    /// 	*  SetupForm/Config Utility
    /// 
    /// </summary>

    // Lets disable warning CS0108 because the signatures are different

#pragma warning disable 0108

    public class PluginSetup
    {

        /// <summary>
        /// One constant feeds both PluginName and the ShowTimes log lines, so the two always show
        /// the same text.
        /// </summary>
        internal const string PLUGIN_NAME = "ShowTimes Grabber";

        #region Description Info
        /// <summary>
        /// Defines Plugin Name ( by default - Must not be empty )
        /// </summary>
        /// <returns>Plugin Name</returns>
        public string PluginName()
        {
            return PLUGIN_NAME;
        }

        /// <summary>
        /// Defines Plugin Description ( by default - Can be Empty )
        /// </summary>
        /// <returns>Plugin Description</returns>
        public string Description()
        {
            return "Grabber for local movie times";
        }

        /// <summary>
        /// Defines Plugin Author ( by default - Can be Empty )
        /// </summary>
        /// <returns>Plugin Author</returns>
        public string Author()
        {
            return "Robin Calder";
        }

        /// <summary>
        /// Defines if Plugin can be disabled ( by default - Can be Disabled )
        /// </summary>
        /// <returns>True/False</returns>
        public bool CanEnable()
        {
            return true;
        }

        /// <summary>
        /// Defines Plugin Current Window Id ( by default - Returns -1 )
        /// </summary>
        /// <returns>Window ID</returns>
        public int GetWindowId()
        {
            return -1;
        }

        /// <summary>
        /// Gets Default Value for Plugin Enable/Disable from Plugin ( by default - True/Enabled )
        /// </summary>
        /// <returns>True/False</returns>
        public bool DefaultEnabled()
        {
            // Returns false, so the plugin is off by default until it is enabled in configuration.
            return false;
        }

        #endregion

        #region Setup Form
        /// <summary>
        /// Define if Plugin has SetupForm ( by default - Returns False )
        /// </summary>
        /// <returns>True/False</returns>
        public bool HasSetup()
        {
            return true;
        }

        /// <summary>
        /// Called when SetupForm is called 
        /// </summary>
        public void ShowPlugin()
        {
            // The using block disposes the form as soon as the modal dialog closes.
            using (showtimesSetup setup = new showtimesSetup())
            {
                // Appends the assembly version to the window title with three parts,
                // major.minor.build, giving a title ending such as " v1.2.3".
                setup.Text += " v" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
                // showtimesLoad is called before ShowDialog, so whatever it does is finished
                // before the form becomes visible.
                setup.showtimesLoad();
                setup.ShowDialog();
            }
        }
        #endregion

        #region Home screen - Button view (for Mediaportal 1.2+ only!)

        /// <summary>
        /// Gets data values for our home screen plugin button view (for Mediaportal 1.2+ only!)
        /// </summary>
        /// <param name="strButtonText">Button display text</param>
        /// <param name="strButtonImage">Normal button appearance graphic - 42x42 px</param>
        /// <param name="strButtonImageFocus">Highlighted button appearance graphic - 42x42 px</param>
        /// <param name="strPictureImage">Background graphic for this plugin - max 720x576 px</param>
        /// <returns>False (will show in Mediaportal Programs plugins list if False)</returns>
        public bool GetHome(out string strButtonText, out string strButtonImage, out string strButtonImageFocus, out string strPictureImage)
        {
            // Every out parameter must be assigned before the method returns, hence the empty
            // strings even though no button is used.
            strButtonText = string.Empty;
            strButtonImage = string.Empty;
            strButtonImageFocus = string.Empty;
            strPictureImage = string.Empty;
            return false;        // show in home plugin list?
        }
        #endregion
    }
    
#pragma warning restore 0108

}
