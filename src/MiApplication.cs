#region using
using System.Collections.Generic;
using TeltaTro.RasterEngine.UI.Preferences;
using TeltaTro.Types;
using TeltaTro.Events;
#endregion using

namespace TeltaTro.RasterEngine.OM
{
    /// <summary>
    /// Here the singleton instance of the HMmApplication
    /// Each add in has a exception utility to handle the exception and 
    /// show the exceptions in particular message boxes
    /// </summary>
    public class MiApplication
    {
        #region Public Fields

        /// <summary>
        /// TeltaTro Application Object
        /// </summary>
        public static ITeltaTroPro MiApp = null;

        /// <summary>
        /// TeltaTro MiAppEvents object to register for ui based events
        /// </summary>
        public static ITeltaTroEvents MiAppEvents = null;

        public static RasterFilesPreferences MiRasterFilesPreferences = new RasterFilesPreferences();
        public static TeltaTro.RasterEngine.UI.Preferences.Preferences MiPreferences = new TeltaTro.RasterEngine.UI.Preferences.Preferences();
        #endregion Public Fields

        #region Internal Fields

        /// <summary>
        /// Exception Manager
        /// </summary>
        private static ExceptionManager _exceptionManager = null;

        #endregion Internal Fields
        /// <summary>
        /// Get the exception manager for addin
        /// </summary>
        public static ExceptionManager ExceptionUtility => _exceptionManager ??
                                                           (_exceptionManager = new ExceptionManager());
        /// <summary>
        /// Log event to analytics
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="messageDetails">Details</param>
        public static void LogEvent(string message, Dictionary<string, string> messageDetails = null)
        {
            MiApp.LogEvent("RasterAddIn", message, messageDetails);
        }

    }
}
