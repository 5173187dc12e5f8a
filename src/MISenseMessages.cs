/*
 * Shared message strings: a fixed tool header, then three composite format strings that each take
 * one argument in their {0} slot.
 */
#region using

#endregion using

namespace TeltaTro.RasterEngine.OM
{
    /// <summary>
    /// Constant defining Messages that would be
    /// sent to Teltatrobrowser
    /// </summary>
    public static class MISenseMessages
    {
        #region Constants

        public static string MISenseMessage_ToolHeader = "RasterAddIn";

        public static string MISenseMessage_ToolOpened = "Raster Control Window Opened Named {0}";

        public static string MISenseMessage_OpPerformed = "Raster Operation Performed Named {0}";

        /// <summary>
        /// Static but not const or readonly, so any of these texts can be reassigned at run time.
        /// </summary>
        public static string MISenseMessage_ErrorOccured = "Raster Error Occured {0}";
        #endregion Constants
    }
}
