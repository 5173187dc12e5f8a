/*
 * The add-in's preferences. There is one set, held by MiApplication: GetPreferences hands back
 * MiApplication.MiPreferences, whose RasterFiles is MiApplication.MiRasterFilesPreferences.
 */
using TeltaTro.RasterEngine.OM;

namespace TeltaTro.RasterEngine.UI.Preferences
{
    /// <summary>
    /// Where a raster file opens
    /// </summary>
    public enum OpenFileInto
    {
        OpenInNewWindow,
        OpenInNewLayer,
        AddToCurrentWindow,
        OpenInAutoLayout
    }

    public class RasterFilesPreferences
    {
        public OpenFileInto OpenFileInto { get; set; }
    }

    public class Preferences
    {
        public RasterFilesPreferences RasterFiles => MiApplication.MiRasterFilesPreferences;
    }

    public static class PreferenceManager
    {
        public static Preferences GetPreferences()
        {
            return MiApplication.MiPreferences;
        }
    }
}
