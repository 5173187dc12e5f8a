/*
 * The host's command-language codes that the add-in names, with the host's values.
 */
namespace TeltaTro.RasterEngine.OM
{
    public static class MapBasicEnums
    {
        /// <summary>
        /// Each value is the number the host expects as the attribute argument of the matching info
        /// function.
        /// </summary>
        public enum MAPPER_INFO_ATTRIBUTE
        {
            /// <summary>
            /// Attribute 9 gives a map window's layer count; the replies MapperInfo(3, 9) elsewhere
            /// answer with that count.
            /// </summary>
            MAPPER_INFO_LAYERS = 9
        }

        public enum LAYER_INFO_ATTRIBUTE
        {
            LAYER_INFO_NAME = 1,
            /// <summary>
            /// Attribute 24 gives the layer's type as a LAYER_INFO_TYPE value; the grid tests
            /// answer 4 for grids, 2 for images and 0 for the vector layer.
            /// </summary>
            LAYER_INFO_TYPE = 24
        }

        public enum LAYER_INFO_TYPE
        {
            LAYER_INFO_TYPE_NORMAL = 0,
            LAYER_INFO_TYPE_IMAGE = 2,
            LAYER_INFO_TYPE_THEMATIC = 3,
            LAYER_INFO_TYPE_GRID = 4
        }

        public enum PEN_STYLE_ATTRIBUTES
        {
            PEN_WIDTH = 1,
            PEN_PATTERN = 2,
            PEN_COLOR = 4,
            PEN_INDEX = 5,
            PEN_INTERLEAVED = 6
        }

        public enum BRUSH_STYLE_ATTRIBUTES
        {
            BRUSH_PATTERN = 1,
            BRUSH_FORECOLOR = 2,
            BRUSH_BACKCOLOR = 3
        }

        public enum LICENSE_KIND
        {
            LICENSE_KIND_NOLICENSE = 0
        }

        public enum TELTATRO_DATAFILE_PATH
        {
        }

        public enum OBJ_INFO_TYPE
        {
        }
    }

    public enum WIN_INFO_TYPE
    {
        /// <summary>
        /// WindowInfo(id, 3) is how the window type is asked; the tests answer 1, WIN_MAPPER, for
        /// map windows.
        /// </summary>
        WIN_INFO_TYPE = 3
    }

    public enum WIN_TYPE
    {
        WIN_MAPPER = 1
    }
}
