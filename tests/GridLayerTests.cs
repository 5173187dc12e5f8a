/*
 * Checks which layers of map windows count as grid layers, and when a layer is thematic or read by
 * the raster handler. The constructor prepares window 3's six layers, each with answers for
 * visibility (LayerInfo 9), layer type (LayerInfo 24), the seamless flag (TableInfo 24), the
 * raster file (RasterTableInfo 1) and the file that reads it (RasterTableInfo 17). Each case
 * differs from the handler grid Dem in one of these, so every expected list shows which answer
 * drops a layer.
 */
using Xunit;

namespace TeltaTro.RasterEngine.OM.Tests
{
    public class GridLayerTests : HostTest
    {
        /// <summary>
        /// Front window 3 holds a handler grid, a hidden handler grid, a seamless raster, a handler
        /// image, a grid read by another container and a vector layer; window 5 is no map.
        /// </summary>
        public GridLayerTests()
        {
            Reply("FrontWindow()", "3");
            Reply("NumWindows()", "2");
            Reply("WindowID(1)", "3");
            Reply("WindowID(2)", "5");
            // Window 5 answers 2 rather than the map code 1 and has no layer answers, so the tests
            // pass only if the utility skips windows that are not maps.
            Reply("WindowInfo(5, 3)", "2");
            string[] names = { "Dem", "Hidden", "Sea", "Photo", "Slope", "Roads" };
            MapLayers(3, names);
            string[] visible = { "1", "0", "1", "1", "1", "1" };
            string[] types = { "4", "4", "2", "2", "4", "0" };
            string[] files = { "/data/dem.mrr", "/data/hidden.mrr", "/data/sea.tif", "/data/photo.jpg", "/data/slope.tif", "" };
            for (var i = 0; i < 6; i++)
            {
                var name = names[i];
                Reply($"LayerInfo(3, {i + 1}, 9)", visible[i]);
                Reply($"LayerInfo(3, {i + 1}, 24)", types[i]);
                Reply($"TableInfo({name}, 24)", name == "Sea" ? "T" : "F");
                Reply($"RasterTableInfo({name}, 1)", files[i]);
                // Only Slope is read by a file other than MIRasterHandler.dll.
                Reply($"RasterTableInfo({name}, 17)", name == "Slope" ? "/bin/OtherReader.dll" : "/bin/MIRasterHandler.dll");
            }
        }

        [Fact]
        public void GridLayersAreTheRasterHandlerOnesOfMapWindows()
        {
            var utility = new MiMapBasicUtility();

            // The visible list keeps Dem and Photo, dropping Hidden as invisible, Sea as seamless,
            // Slope for its reader and Roads as type 0; the full list also keeps Hidden.
            Assert.Equal(new[] { "/data/dem.mrr", "/data/photo.jpg" }, utility.GetCurrentVisibleGridLayers());
            Assert.Equal(new[] { "/data/dem.mrr", "/data/hidden.mrr", "/data/photo.jpg" }, utility.GetAllGridLayers());
        }

        [Fact]
        public void CellValueQueryKeepsGridFilesByExtension()
        {
            var utility = new MiMapBasicUtility();

            // With both flags true, Slope counts despite its reader and Photo drops out, since
            // .jpg is not among RasterFileDriverUtil's grid extensions; Sea stays out even though
            // it is a .tif.
            Assert.Equal(new[] { "/data/dem.mrr", "/data/slope.tif" }, utility.GetCurrentVisibleGridLayers(true, true));
        }

        [Fact]
        public void LayerIsThematicByItsListInfoOrType()
        {
            // Layer 1 has list info 0 and type 4, so it is not thematic; layer 2 is thematic by
            // its list info of 1, and layer 3 by its type 3, the thematic code.
            Reply("LayerListInfo(3, 1, 1)", "0");
            Reply("LayerListInfo(3, 2, 1)", "1");
            Reply("LayerListInfo(3, 3, 1)", "0");
            Reply("LayerInfo(3, 3, 24)", "3");

            Assert.False(MiMapBasicUtility.IsLayerThematic(1));
            Assert.True(MiMapBasicUtility.IsLayerThematic(2));
            Assert.True(MiMapBasicUtility.IsLayerThematic(3));
        }

        [Fact]
        public void RasterHandlerIsUsedByTheHandlersContainerOnly()
        {
            Assert.True(MiMapBasicUtility.IsRasterHandlerUsed("Dem"));
            Assert.False(MiMapBasicUtility.IsRasterHandlerUsed("Slope"));
            // An alias with no prepared answers, which makes the host throw, is expected to give
            // false.
            Assert.False(MiMapBasicUtility.IsRasterHandlerUsed(" "));
        }
    }
}
