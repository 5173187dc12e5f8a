using System;

namespace TeltaTro.RasterEngine.OM
{
        /// <summary>
        /// Provides the methods and properties for working with Helper Event Acion
        /// </summary>
        public class HelpEventArgs : EventArgs
        {
            /// <summary>
            /// Store HelpTopicId
            /// </summary>
            public int HelpTopicId { get; set; }
        }
}
