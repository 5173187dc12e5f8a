/*
 * Does the host's part on a stand-in host: two open tables and a map window showing them, the
 * add-in initialized, a table opened and a layer added, then what the add-in holds. MiProAddInBase
 * needs WPF, so this runs on .NET Framework with WPF only.
 */
using System;
using System.Linq;
using TeltaTro.RasterEngine.OM;
using TeltaTro.StandIn;
using TeltaTro.Types;

namespace RasterAddIn.Example
{
    public static class Program
    {
        /// <summary>
        /// The order matters: the host's answers are filled in first, then the add-in is
        /// initialized, then events are raised, and only then is what the add-in holds printed.
        /// </summary>
        public static void Main()
        {
            // The host answers each expression only from its Replies, and it throws for any
            // expression it has no entry for, so every query the add-in makes in this run needs an
            // entry below.
            var host = new StandInHost();
            // Constructing the window adds it to host.Windows; id 3 is the same id that the
            // FrontWindow(), WindowInfo, MapperInfo and LayerInfo entries below name.
            var map = new StandInWindow(host) { WindowId = 3, Caption = "Roads Map", WindowType = WindowType.Mapper, IsDocumentWindow = true, WindowGroup = "Maps" };
            // Each entry is "expression=answer", and expressions are matched ignoring white space
            // and letter case; the Rivers entries serve the table opened later, and MapperInfo(3,
            // 9)=2 gives window 3 two layers at the start.
            foreach (var reply in new[]
            {
                "NumTables()=2", "TableInfo(1, 1)=Roads", "TableInfo(1, 3)=1", "TableInfo(2, 1)=Elevation", "TableInfo(2, 3)=4",
                "TableInfo(Roads, 19)=C:\\Data\\Roads.tab", "TableInfo(Roads, 3)=1", "TableInfo(Roads, 5)=T",
                "TableInfo(Elevation, 19)=C:\\Data\\Elevation.tab", "TableInfo(Elevation, 3)=4", "RasterTableInfo(Elevation, 1)=C:\\Data\\Elevation.tif",
                "TableInfo(Rivers, 19)=C:\\Data\\Rivers.tab", "TableInfo(Rivers, 3)=1", "TableInfo(Rivers, 5)=T",
                "FrontWindow()=3", "WindowInfo(3, 3)=1", "MapperInfo(3, 9)=2", "LayerInfo(3, 1, 1)=Roads", "LayerInfo(3, 2, 1)=Elevation", "LayerInfo(3, 3, 1)=Rivers"
            })
            {
                // Piece 0 of the split is the expression and piece 1 the answer, so an answer
                // holding a further '=' keeps only the text before it.
                host.Replies[reply.Split('=')[0]] = reply.Split('=')[1];
            }

            var addIn = new MiProAddInBase();
            // Events raised below reach the add-in only through handlers attached to the host's
            // events, because Raise does nothing for an event that has no handler.
            addIn.Initialize(host, "RasterAddIn.mbx");

            // Rivers' TableInfo answers (19, 3 and 5) are prepared above, so any query about the
            // newly opened table can be answered.
            host.Raise("TableOpened", new TableEventArgs { TableAlias = "Rivers" });
            // Window 3 now reports three layers, matching the prepared LayerInfo(3, 3, 1)=Rivers,
            // before the layer-added event is raised.
            host.Replies["MapperInfo(3, 9)"] = "3";
            host.Raise("LayerUpdated", new LayerEventArgs { EventType = LayerEventTypes.Add, WindowInfo = map, LayerNumber = 3 });

            // Each table prints as raster with its image file when IsRasterImage holds, otherwise
            // as vector.
            foreach (var table in MiUtility.Instance.TableList)
                Console.WriteLine($"Table {table.TableAlias}: {table.TableFileName} {(table.IsRasterImage ? "raster " + table.ImageFileName : "vector")}");
            foreach (var window in MiUtility.Instance.WindowList)
                Console.WriteLine($"Window {window.WindowId} '{window.Caption}' ({window.WindowDocumentName}): {string.Join(", ", window.AssociatedLayers.Select(l => l.LayerNumber + " " + l.LayerName))}");

            addIn.AddIn_ShutDown();
            // The host records each subroutine call as "name(arg1, arg2)", so this shows what
            // shutting down asked of the host.
            Console.WriteLine("Host subroutines called: " + string.Join("; ", host.Subroutines));
        }
    }
}
