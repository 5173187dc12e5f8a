/*
 * Pairs a string identifier for each raster tool window with the file name of that tool's 16x16
 * icon image. The fields are matched by the tool suffix after WINDOWNAME_ or WINDOWICON_, not by
 * position, because the two blocks list some tools in a different order. All are public static
 * fields rather than const or readonly, so any code can reassign them at run time.
 */
namespace TeltaTro.RasterEngine.OM
{
    /// <summary>
    /// Constant defining the existing windows in Raster AddIn
    /// </summary>
    public static class RasterAddInConstants
    {
        #region Constants
        /// <summary>
        /// Constants defining the existing windows in Rater AddIn
        /// </summary>
        public static string RASTERADDIN_WINDOWNAME_INFO = "RasterAddIn_Info";
        /// <summary>
        /// The window name values are all distinct. A new tool needs its own value, because a
        /// window is known by this string.
        /// </summary>
        public static string RASTERADDIN_WINDOWNAME_STATISTICS = "RasterAddIn_Stat";
        public static string RASTERADDIN_WINDOWNAME_CELLVALUE = "RasterAddIn_CellValue";
        public static string RASTERADDIN_WINDOWNAME_CONVERT = "RasterAddIn_Convert";
        public static string RASTERADDIN_WINDOWNAME_RESAMPLE = "RasterAddIn_Resample";
        public static string RASTERADDIN_WINDOWNAME_REPROJECT = "RasterAddIn_Reproject";
        public static string RASTERADDIN_WINDOWNAME_CLIP = "RasterAddIn_Clip";
        public static string RASTERADDIN_WINDOWNAME_POINTINSPECTION = "RasterAddIn_PointInspection";
        public static string RASTERADDIN_WINDOWNAME_REGIONINSPECTION = "RasterAddIn_RegionInspection";
        /// <summary>
        /// CLASSIFY comes before CALCULATOR here but after it in the icon block, so pair the two
        /// fields by suffix and not by order.
        /// </summary>
        public static string RASTERADDIN_WINDOWNAME_CLASSIFY = "RasterAddIn_Classify";
        public static string RASTERADDIN_WINDOWNAME_CALCULATOR = "RasterAddIn_Calculator";
        public static string RASTERADDIN_WINDOWNAME_COLOR = "RasterAddIn_Color";
        public static string RASTERADDIN_WINDOWNAME_HILLSHADE = "RasterAddIn_HillShade";
        public static string RASTERADDIN_WINDOWNAME_MERGE = "RasterAddIn_Merge";
        public static string RASTERADDIN_WINDOWNAME_RASTERIZE = "RasterAddIn_Rasterize";
        public static string RASTERADDIN_WINDOWNAME_LINEINSPECTION = "RasterAddIn_LineInspection";
        public static string RASTERADDIN_WINDOWNAME_CONTOURS = "RasterAddIn_Contours";
        /// <summary>
        /// This value has no RasterAddIn_ prefix, unlike the other window names, so matching on
        /// that prefix will not pick it up.
        /// </summary>
        public static string RASTERADDIN_WINDOWNAME_FILTER = "Filter";
        public static string RASTERADDIN_WINDOWNAME_VIEWSHED = "RasterAddIn_ViewShed";
        public static string RASTERADDIN_WINDOWNAME_SLOPEASPECT = "RasterAddIn_SlopeAspect";
        public static string RASTERADDIN_WINDOWNAME_CROSSSECTION = "RasterAddIn_CrossSection";
        public static string RASTERADDIN_WINDOWNAME_LINEOFSIGHT = "RasterAddIn_LineOfSight";
        public static string RASTERADDIN_WINDOWNAME_IMPORT = "RasterAddIn_Import";
        public static string RASTERADDIN_WINDOWNAME_EXPORT = "RasterAddIn_Export";
        public static string RASTERADDIN_WINDOWNAME_GRIDDING = "RasterAddIn_Gridding";
        /// <summary>
        /// GRIDDING and COMBINE also swap order between this block and the icon block.
        /// </summary>
        public static string RASTERADDIN_WINDOWNAME_COMBINE = "RasterAddIn_Combine";
        public static string RASTERADDIN_WINDOWNAME_VOLUME = "RasterAddIn_Volume";
        /// <summary>
        /// This window name has no WINDOWICON counterpart in this class, and its value keeps the
        /// upper-case suffix of the field name.
        /// </summary>
        public static string RASTERADDIN_WINDOWNAME_TEMPLATE_RENDER = "RasterAddIn_TEMPLATE_RENDER";
        public static string RASTERADDIN_WINDOWNAME_TEMPORALRENDER = "RasterAddIn_TemporalRender";
        public static string RASTERADDIN_WINDOWNAME_ALIGN = "RasterAddIn_Align";
        public static string RASTERADDIN_WINDOWNAME_POLYGONISE = "RasterAddIn_Polygonise";
        public static string RASTERADDIN_WINDOWNAME_WARPIMAGE = "RasterAddIn_WarpImage";
        public static string RASTERADDIN_WINDOWNAME_RENDERTOFILE = "RasterAddIn_RenderToFile";
        /// <summary>
        /// Last window name. A new tool is added here and, if it has an icon, at the end of the
        /// icon block too.
        /// </summary>
        public static string RASTERADDIN_WINDOWNAME_RASTERPROCESSOR = "RasterAddIn_RasterProcessor";

        /// <summary>
        /// Icon values are bare file names with an extension, each tied to the window name that has
        /// the same suffix.
        /// </summary>
        public static string RASTERADDIN_WINDOWICON_INFO = "infoTool_16x16.png";
        public static string RASTERADDIN_WINDOWICON_STATISTICS = "statsWindow_16x16.png";
        public static string RASTERADDIN_WINDOWICON_CELLVALUE = "extractCellValues_16x16.png";
        public static string RASTERADDIN_WINDOWICON_CONVERT = "convert_16x16.png";
        public static string RASTERADDIN_WINDOWICON_RESAMPLE = "resample_16x16.png";
        public static string RASTERADDIN_WINDOWICON_REPROJECT = "reproject_16x16.png";
        public static string RASTERADDIN_WINDOWICON_CLIP = "clip_16x16.png";
        public static string RASTERADDIN_WINDOWICON_POINTINSPECTION = "pointinspection_16x16.png";
        public static string RASTERADDIN_WINDOWICON_REGIONINSPECTION = "regionInspection_16x16.png";
        public static string RASTERADDIN_WINDOWICON_CALCULATOR = "calculator_16x16.png";
        public static string RASTERADDIN_WINDOWICON_CLASSIFY = "classifyReclassify_16x16.png";
        public static string RASTERADDIN_WINDOWICON_COLOR = "colorTool_16x16.png";
        public static string RASTERADDIN_WINDOWICON_HILLSHADE = "histogram_16x16.png";
        public static string RASTERADDIN_WINDOWICON_MERGE = "merge_16x16.png";
        public static string RASTERADDIN_WINDOWICON_RASTERIZE = "rasterize_16x16.png";
        public static string RASTERADDIN_WINDOWICON_LINEINSPECTION = "LineStatistics_16x16.png";
        public static string RASTERADDIN_WINDOWICON_CONTOURS = "regionContours_16x16.png";
        /// <summary>
        /// The suffix here is FILTERS while the window field ends in FILTER, so a pairing built by
        /// swapping WINDOWICON_ for WINDOWNAME_ will not find it.
        /// </summary>
        public static string RASTERADDIN_WINDOWICON_FILTERS = "filterTool_16x16.png";
        public static string RASTERADDIN_WINDOWICON_VIEWSHED = "viewshed_16x16.png";
        public static string RASTERADDIN_WINDOWICON_SLOPEASPECT = "SlopeAndAspect_16x16.png";
        public static string RASTERADDIN_WINDOWICON_CROSSSECTION = "crossSectionTool_16x16.png";
        public static string RASTERADDIN_WINDOWICON_LINEOFSIGHT = "lineOfSightTool_16x16.png";
        public static string RASTERADDIN_WINDOWICON_IMPORT = "importASCII_16x16.png";
        public static string RASTERADDIN_WINDOWICON_EXPORT = "exportToASCII_16x16.png";
        public static string RASTERADDIN_WINDOWICON_COMBINE = "combine_16x16.png";
        /// <summary>
        /// This file name follows a menu name rather than the tool name and uses an upper-case
        /// 16X16, so copy it exactly as written.
        /// </summary>
        public static string RASTERADDIN_WINDOWICON_GRIDDING = "CreateRasterMenu_16X16.png";
        public static string RASTERADDIN_WINDOWICON_VOLUME = "volume_16x16.png";
        public static string RASTERADDIN_WINDOWICON_ALIGN = "align_16x16.png";
        /// <summary>
        /// This name has no underscore before 16X16, unlike most icon names here.
        /// </summary>
        public static string RASTERADDIN_WINDOWICON_TEMPORALRENDER = "temporalRender16X16.png";
        public static string RASTERADDIN_WINDOWICON_POLYGONISE = "polygonise_16x16.png";
        public static string RASTERADDIN_WINDOWICON_WARPIMAGE = "warpimage_16x16.png";
        /// <summary>
        /// This is the same file name as the export icon, so both windows show one image.
        /// </summary>
        public static string RASTERADDIN_WINDOWICON_RENDERTOFILE = "exportToASCII_16x16.png";
        /// <summary>
        /// Last icon. It keeps the usual lower-case _16x16.png ending.
        /// </summary>
        public static string RASTERADDIN_WINDOWICON_RASTERPROCESSOR = "rasterprocessor_16x16.png";
        #endregion Constants
    }
}
