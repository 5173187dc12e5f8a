/*
 * Checks the host commands sent to open a raster file, or its .tab file, in each place a
 * preference names. Each test works in its own new temporary folder, which is deleted afterwards.
 * Whether a .tab file already exists beside the raster decides whether a Register Table command
 * comes first; the expected lists give each command's exact text.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using TeltaTro.RasterEngine.UI.Preferences;
using Xunit;

namespace TeltaTro.RasterEngine.OM.Tests
{
    public class OpenFileTests : HostTest, IDisposable
    {
        /// <summary>
        /// Each test instance gets a randomly named folder, and Dispose deletes it along with its
        /// contents.
        /// </summary>
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose() => Directory.Delete(_folder, true);

        [Fact]
        public void OpenMapWindowSendsTheCommandsOfEachPreference()
        {
            var tif = Path.Combine(_folder, "dem.tif");
            var tab = Path.Combine(_folder, "dem.tab");
            // An empty .tab is enough for the file to exist, so none of the expected commands
            // register the raster.
            File.WriteAllText(tab, "");
            Table("Elevation", tab);
            new TableUtility().AddNewTable("Elevation");
            var utility = new MiMapBasicUtility();

            utility.OpenMapWindow(tif, OpenFileInto.OpenInNewWindow);
            utility.OpenMapWindow(tif, OpenFileInto.OpenInNewLayer);
            utility.OpenMapWindow(tif, OpenFileInto.AddToCurrentWindow);
            utility.OpenMapWindow(tif, OpenFileInto.OpenInAutoLayout);
            MiApplication.MiRasterFilesPreferences.OpenFileInto = OpenFileInto.AddToCurrentWindow;
            // With no second argument, the preference set just above decides, giving the same
            // commands as AddToCurrentWindow.
            utility.OpenMapWindow(tif);
            utility.OpenMapWindowForTabFile(tab, OpenFileInto.OpenInNewLayer);

            var open = $"Open Table \"{tab}\"";
            // The two spaces after Map From and the missing space before View Automatic are part
            // of the expected text.
            Assert.Equal(new[]
            {
                open,
                open, "Map From  \"Elevation\"",
                open, "Add Map Auto Layer \"Elevation\"",
                open + "View Automatic",
                open, "Add Map Auto Layer \"Elevation\"",
                open, "Map From  \"Elevation\""
            }, Host.Commands);
        }

        [Fact]
        public void RasterFileWithoutTabIsRegisteredFirstAndAnAliasStartingWithADigitGetsUnderscore()
        {
            // No .tab exists, so the raster is first registered into one beside it, and the alias
            // 2019dem, which starts with a digit, becomes _2019dem.
            var tif = Path.Combine(_folder, "2019dem.tif");
            var tab = Path.Combine(_folder, "2019dem.tab");
            MiApplication.MiRasterFilesPreferences.OpenFileInto = OpenFileInto.OpenInNewLayer;

            new MiMapBasicUtility().OpenMapWindow(tif);

            Assert.Equal(new[]
            {
                $"Register Table \"{tif}\" type raster interactive into \"{tab}\"",
                $"Open Table \"{tab}\"",
                "Map From  \"_2019dem\""
            }, Host.Commands);
        }

        [Fact]
        public void RegisterFileToTabRegistersADelimitedFileWithTheListSeparator()
        {
            MiMapBasicUtility.RegisterFileToTab("/data/points.csv", "/data/points.tab");

            // The delimiter is expected as the number of the first ASCII byte of the current
            // culture's list separator, for example 44 for a comma.
            var separator = Encoding.ASCII.GetBytes(CultureInfo.CurrentCulture.TextInfo.ListSeparator)[0];
            // The expected command ends with a trailing space.
            Assert.Equal($"Register Table \"/data/points.csv\" TYPE ASCII Delimiter {separator} Titles Charset \"WindowsLatin1\" Into \"/data/points.tab\" ", Host.Commands[0]);
        }
    }
}
