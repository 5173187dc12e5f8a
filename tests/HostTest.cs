using System;
using TeltaTro.Events;
using TeltaTro.RasterEngine.OM;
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
            typeof(MiUtility).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            MiApplication.MiApp = Host;
            MiApplication.MiAppEvents = TeltaTroEvents.InitializeEvents(Host, null);
            MiApplication.MiRasterFilesPreferences = new UI.Preferences.RasterFilesPreferences();
            new MiProEventsSubscriber().Subscribe();
        }

        protected void Reply(string expression, string answer) => Host.Replies[expression] = answer;
    }
}
