/*
 * Checks how the window registry tracks map windows and their layers. Windows found already open,
 * or opened with a workspace, are registered with layers numbered from 1. Layer events and window
 * changes then update those layers, and a closed window is removed. The constructor registers
 * Roads, Rivers and Dem before every test.
 */
using System.Collections.Generic;
using System.Linq;
using TeltaTro.StandIn;
using TeltaTro.Types;
using Xunit;

namespace TeltaTro.RasterEngine.OM.Tests
{
    public class WindowRegistryTests : HostTest
    {
        public WindowRegistryTests()
        {
            Table("Roads", "/data/roads.tab");
            Table("Rivers", "/data/rivers.tab");
            Table("Dem", "/data/dem.tab", TableType.RasterImage);
            Reply("RasterTableInfo(Dem, 1)", "/data/dem.tif");
            new TableUtility().AddNewTableList(new[] { "Roads", "Rivers", "Dem" });
        }

        /// <summary>
        /// Single throws unless exactly one window is registered.
        /// </summary>
        private MiWindow Window => MiUtility.Instance.WindowList.Single();

        [Fact]
        public void MapWindowAlreadyOpenIsRegisteredWithItsLayersAndDocumentName()
        {
            MapWindow(3, "Dem", "Roads", "Cosmetic");
            // Only the map window is expected to be registered, not the task window. The Cosmetic
            // layer keeps its number but shows an empty alias.
            new StandInWindow(Host) { WindowId = 4, WindowType = WindowType.TaskWindow, IsDocumentWindow = true };

            new MapperUtility().FindAlreadyOpenedWindows();

            Assert.Equal(3, Window.WindowId);
            Assert.Equal(new[] { "1 Dem", "2 Roads", "3 " }, Layers(Window));
            Assert.Equal("/data/dem.tif", Window.WindowDocumentName);
        }

        [Fact]
        public void LayerUpdatesKeepTheWindowsLayersInStep()
        {
            var map = MapWindow(3, "Roads");
            new MapperUtility().FindAlreadyOpenedWindows();

            MapLayers(3, "Roads", "Rivers");
            // Add and Move events reload the window's layers from the host list, renumbered from
            // 1.
            Host.Raise("LayerUpdated", new LayerEventArgs { EventType = LayerEventTypes.Add, WindowInfo = map, LayerNumber = 1 });
            Assert.Equal(new[] { "1 Roads", "2 Rivers" }, Layers(Window));

            MapLayers(3, "Rivers", "Roads");
            Host.Raise("LayerUpdated", new LayerEventArgs { EventType = LayerEventTypes.Move, WindowInfo = map, LayerNumber = 0 });
            Assert.Equal(new[] { "1 Rivers", "2 Roads" }, Layers(Window));

            // Remove does not reread the host. It drops the entry at the zero-based LayerNumber
            // and renumbers the rest, so index 0 removes Rivers here.
            Host.Raise("LayerUpdated", new LayerEventArgs { EventType = LayerEventTypes.Remove, WindowInfo = map, LayerNumber = 0 });
            Assert.Equal(new[] { "1 Roads" }, Layers(Window));

            // Worked case: Add reloads Roads, Dem, Rivers, and Remove 1 drops Dem, leaving Roads,
            // Rivers. The next Remove 1 drops Rivers, although the host still lists three layers.
            MapLayers(3, "Roads", "Dem", "Rivers");
            Host.Raise("LayerUpdated", new LayerEventArgs { EventType = LayerEventTypes.Add, WindowInfo = map, LayerNumber = 2 });
            Host.Raise("LayerUpdated", new LayerEventArgs { EventType = LayerEventTypes.Remove, WindowInfo = map, LayerNumber = 1 });
            Assert.Equal(new[] { "1 Roads", "2 Rivers" }, Layers(Window));
            Host.Raise("LayerUpdated", new LayerEventArgs { EventType = LayerEventTypes.Remove, WindowInfo = map, LayerNumber = 1 });
            Assert.Equal(new[] { "1 Roads" }, Layers(Window));
        }

        [Fact]
        public void WindowChangedRefreshesLayersOnlyAfterALayerSelection()
        {
            var map = MapWindow(3, "Roads");
            MapWindow(7, "Rivers");
            new MapperUtility().FindAlreadyOpenedWindows();
            MapLayers(3, "Roads", "Rivers");

            // Before any layer selection, WindowChanged leaves the registered layers as they were.
            Host.Raise("WindowChanged", map);
            Assert.Equal(new[] { "1 Roads" }, Layers(MiUtility.Instance.WindowList.First()));

            // Each pair is a window id and a layer number. Pairs are grouped by window in
            // first-seen order, so (3,1), (7,1), (3,2) becomes 3: 1 2 and 7: 1.
            Host.Raise("LayerSelectionChanged", new LayerSelectionEventArgs
            {
                Items = new List<KeyValuePair<int, int>> { new KeyValuePair<int, int>(3, 1), new KeyValuePair<int, int>(7, 1), new KeyValuePair<int, int>(3, 2) }
            });
            Assert.Equal(new[] { "3: 1 2", "7: 1" }, MiUtility.Instance.SelectedLayers.Select(s => s.Item1 + ": " + string.Join(" ", s.Item2)));

            // After the selection, the same WindowChanged reloads window 3's layers from the host.
            Host.Raise("WindowChanged", map);
            Assert.Equal(new[] { "1 Roads", "2 Rivers" }, Layers(MiUtility.Instance.WindowList.First()));
        }

        [Fact]
        public void WorkspaceOpenedRegistersItsWindowsAndWindowClosedRemovesOne()
        {
            Reply("NumTables()", "0");
            var map = MapWindow(3, "Roads");

            // The workspace event registers map window 3 with its layers. WindowClosed with the
            // same window info removes it.
            Host.Raise("WorkspacesOpened", new WorkSpaceEventArgs());
            Assert.Equal(new[] { "1 Roads" }, Layers(Window));

            Host.Raise("WindowClosed", map);
            Assert.Empty(MiUtility.Instance.WindowList);
        }

        [Fact]
        public void TablesInWindowGivesTheTableOfEachNormalImageAndGridLayerOnce()
        {
            var map = MapWindow(3, "Roads", "Rivers", "Dem", "Roads");
            // LayerInfo attribute 24 is the layer's type: types 0 and 2 are kept and 3 is dropped.
            // Roads, at layers 1 and 4, appears once, in layer order.
            Reply("LayerInfo(3, 1, 24)", "0");
            Reply("LayerInfo(3, 2, 24)", "3");
            Reply("LayerInfo(3, 3, 24)", "2");
            Reply("LayerInfo(3, 4, 24)", "0");

            var tables = MiUtility.Instance.TablesInWindow(map);

            Assert.Equal(new[] { "/data/roads.tab", "/data/dem.tab" }, tables.Select(t => t.TableFileName));
        }
    }
}
