/*
 * Base class for the add-in's tests. Each test gets a new host, with the add-in's static state
 * pointed at it, and helpers that prepare the host's answers for tables and map windows.
 * MiUtility's instance and MiApplication's members are static and are reset in this constructor,
 * so tests running at the same time would overwrite each other's state; the assembly attribute
 * therefore turns off parallel runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TeltaTro.Events;
using TeltaTro.StandIn;
using TeltaTro.Types;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TeltaTro.RasterEngine.OM.Tests
{
    /// <summary>
    /// A stand-in host wired as MiProAddInBase.Initialize wires it, with the shared state reset.
    /// </summary>
    public abstract class HostTest
    {
        protected readonly StandInHost Host = new StandInHost();

        protected HostTest()
        {
            // Clearing the private static _instance field keeps the MiUtility instance left by an
            // earlier test out of this one.
            typeof(MiUtility).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            MiApplication.MiApp = Host;
            // InitializeEvents here hands back the host itself, so events raised with Host.Raise
            // reach the subscriber attached next.
            MiApplication.MiAppEvents = TeltaTroEvents.InitializeEvents(Host, null);
            MiApplication.MiRasterFilesPreferences = new UI.Preferences.RasterFilesPreferences();
            new MiProEventsSubscriber().Subscribe();
        }

        protected static IEnumerable<string> Aliases => MiUtility.Instance.TableList.Select(t => t.TableAlias);

        /// <summary>
        /// Keys match ignoring white space and case, so a later Reply for the same expression
        /// replaces the earlier answer.
        /// </summary>
        protected void Reply(string expression, string answer) => Host.Replies[expression] = answer;

        /// <summary>An open base table, mappable, of the given type.</summary>
        protected void Table(string alias, string tabFile, TableType type = TableType.Table)
        {
            Reply($"TableInfo({alias}, 19)", tabFile);
            // The type is sent as its enum number, the same form that MiTable parses TableType
            // back from.
            Reply($"TableInfo({alias}, 3)", ((int)type).ToString());
            Reply($"TableInfo({alias}, 5)", "T");
        }

        /// <summary>A map window's layers, numbered from 1.</summary>
        protected void MapLayers(int windowId, params string[] layers)
        {
            // 1 marks a map window and MapperInfo 9 gives the layer count, so MapLayers(3, "A",
            // "B") also prepares LayerInfo(3, 1, 1)=A and LayerInfo(3, 2, 1)=B.
            Reply($"WindowInfo({windowId}, 3)", "1");
            Reply($"MapperInfo({windowId}, 9)", layers.Length.ToString());
            for (var i = 0; i < layers.Length; i++)
                Reply($"LayerInfo({windowId}, {i + 1}, 1)", layers[i]);
        }

        protected StandInWindow MapWindow(int windowId, params string[] layers)
        {
            MapLayers(windowId, layers);
            // Constructing the window also adds it to Host.Windows.
            return new StandInWindow(Host) { WindowId = windowId, WindowType = WindowType.Mapper, IsDocumentWindow = true, WindowGroup = "Maps" };
        }

        protected static string[] Layers(MiWindow window) => window.AssociatedLayers.Select(l => l.LayerNumber + " " + l.LayerName).ToArray();
    }
}
