using System;
using System.Collections.Generic;
using System.Windows;

namespace TeltaTro.RasterEngine.OM
{
    /// <summary>
    /// Hold the information of an object selection change sent by the MapBasic side
    /// </summary>
    public class MiObjSelChangeEventArgs : EventArgs
    {
        public MiObjSelChangeEventArgs(int selectionType)
        {
            SelectionType = selectionType;
        }

        public int SelectionType { get; private set; }

        public int SelectedObjIndex { get; set; }

        public MapBasicEnums.OBJ_INFO_TYPE ObjectType { get; set; }

        public string SelectedObjInfo { get; set; }

        /// <summary>
        /// True when the selection's points hold the invalid-object marker
        /// </summary>
        public bool IsObjSelectionInvalid { get; set; }

        public List<string> VisibleRasterLayers { get; } = new List<string>();

        public List<Point> Points { get; } = new List<Point>();
    }
}
