/*
 * Checks that a help request raised by the host reaches MiUtility.HelpExecutedEvent only when the
 * control's help identifier is a ("RasterHelp", topic) pair, and that the event carries the topic
 * number.
 */
using System;
using System.Collections.Generic;
using TeltaTro.Types;
using Xunit;

namespace TeltaTro.RasterEngine.OM.Tests
{
    public class HelpTests : HostTest
    {
        private class HelpControl : ITeltaTroControl
        {
            public object ContextHelpIdentifier { get; set; }
        }

        [Fact]
        public void RasterHelpTopicReachesHelpExecutedEventAndOtherHelpIsIgnored()
        {
            var topics = new List<int>();
            EventHandler<HelpEventArgs> handler = (s, e) => topics.Add(e.HelpTopicId);
            // The event is static, so the handler is removed in finally to keep it from firing
            // during other tests.
            MiUtility.HelpExecutedEvent += handler;
            try
            {
                Host.Raise("HelpExecuted", new HelpControl { ContextHelpIdentifier = Tuple.Create("OtherHelp", 7) });
                Host.Raise("HelpExecuted", new HelpControl { ContextHelpIdentifier = Tuple.Create("RasterHelp", 42) });
            }
            finally
            {
                MiUtility.HelpExecutedEvent -= handler;
            }

            Assert.Equal(new[] { 42 }, topics);
        }
    }
}
