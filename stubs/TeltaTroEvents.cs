/*
 * Stand-in for the host SDK's event source (namespace TeltaTro.Events), which can't be had.
 */
using TeltaTro.Types;

namespace TeltaTro.Events
{
    public static class TeltaTroEvents
    {
        /// <summary>Hands back the events of that host.</summary>
        public static ITeltaTroEvents InitializeEvents(ITeltaTroPro teltaTroApplication, object dispatcher)
        {
            return (ITeltaTroEvents)teltaTroApplication;
        }
    }
}
