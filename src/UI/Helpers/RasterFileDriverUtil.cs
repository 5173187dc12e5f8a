using System;
using System.Collections.Generic;

namespace TeltaTro.RasterEngine.UI.Helpers
{
    public static class RasterFileDriverUtil
    {
        /// <summary>
        /// Extensions of the raster grid formats that the raster drivers read
        /// </summary>
        private static readonly HashSet<string> GridExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            ".mrr", ".tif", ".tiff", ".asc", ".grd", ".flt", ".bil", ".img", ".dem", ".ers", ".hgt", ".nc"
        };

        /// <summary>
        /// Whether the raster drivers read a file with that extension (with its dot, any case), so
        /// its cells can be queried
        /// </summary>
        public static bool IsExtensionValid(string extension)
        {
            return GridExtensions.Contains(extension);
        }
    }
}
