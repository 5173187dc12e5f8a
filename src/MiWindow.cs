/*
 * Wraps a host window as a MiWindow that the add-in can tag with its tool type, a document file
 * name and the layers it shows. Basic window facts are copied once at construction. Name,
 * IsEmbedded, the activation times, Clone, ToggleHide and Close go to the wrapped IWindowInfo on
 * every call. For a map window, the first constructor asks MapperUtility for the layers. It then
 * names the document after the first layer's table in MiUtility's table list, so that table must
 * already be registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TeltaTro.Types;

namespace TeltaTro.RasterEngine.OM
{
    public interface IMiWindow: IWindowInfo
    {
        string WindowName { get; set; }
        string WindowDocumentName { get; set; }
        RasterAddInWindowType AddInWindowType { get; set; }
        bool IsActive { get; set; }
    }

    /// <summary>
    /// Values come from position, so inserting a member changes the number of every later one.
    /// </summary>
    public enum RasterAddInWindowType
    {
        RasterAddInOthers,
        RasterAddInInfo,
        RasterAddInStatistics,
        RasterAddInConvert,
        RasterAddInReproject,
        RasterAddInResample,
        RasterAddInClip,
        RasterAddInPointInspection,
        RasterAddInRegionInspection,
        RasterAddInClassify,
        RasterAddInColor,
        RasterAddInCalculator,
        RasterAddInHillShade,
        RasterAddInMerge,
        RasterAddInRasterize,
        RasterAddInLineInspection,
        RasterAddInCellValue,
        RasterAddInContours,
        RasterAddinFilter,
        RasterAddinViewShed,
        RasterAddinSlopeAspect,
        RasterAddinCrossSection,
        RasterAddinLineOfSight,
        RasterAddinProxy,
        RasterAddInImport,
        RasterAddInExport,
        RasterAddInGridding,
        RasterAddInCombine,
        RasterAddinVolume,
        RasterAddInRenderingTemplate,
        RasterAddInTemporalRender,
        RasterAddinAlign,
        RasterAddInPolygonise,
        RasterAddInWarpImage,
        RasterAddInRenderToFile,
        RasterAddInRasterProcessor
    }

    public class MiWindow: IMiWindow
    {
        #region Constructor

        private IWindowInfo WindowInfo { get; set; }

        /// <summary>
        /// Copies Caption, group, id and type as they are now; later host changes to them are not
        /// picked up.
        /// </summary>
        public MiWindow(IWindowInfo window)    // constructor
        {
            IsActive = false;

            if (AssociatedLayers == null)
                AssociatedLayers = new List<IMiLayer>();

            // set properties
            WindowInfo = window;
            Caption = window.Caption;
            IsDocumentWindow = window.IsDocumentWindow;
            Visible = window.Visible;
            WindowGroup = window.WindowGroup;
            WindowId = window.WindowId;
            WindowType = window.WindowType;

            // Only map windows get layers and a document name; other window types keep an empty
            // layer list and a null WindowDocumentName.
            if (WindowType == WindowType.Mapper)
            {
                var mapperUtility = new MapperUtility();
                AssociatedLayers = mapperUtility.GetAllLayersInMapperWindow(WindowId);

                var filename = "";
                // A matching raster table's ImageFileName wins, otherwise a vector table's
                // TableFileName is used; if neither alias matches the first layer's name, the name
                // is an empty string. Alias matching is case-sensitive.
                var rasterTbl = MiUtility.Instance.TableList.FirstOrDefault(v => v.TableAlias == AssociatedLayers[0].LayerName && v.IsRasterImage);
                if (rasterTbl != null)
                    filename = rasterTbl.ImageFileName;
                else
                {
                    var vectorTbl = MiUtility.Instance.TableList.FirstOrDefault(v => v.TableAlias == AssociatedLayers[0].LayerName && v.IsVectorTable);
                    if (vectorTbl != null)
                        filename = vectorTbl.TableFileName;
                }

                WindowDocumentName = filename;
            }
        }

        /// <summary>
        /// Used when the caller already knows the file: no layers are read from the host, and the
        /// type defaults to RasterAddInOthers with an empty WindowName.
        /// </summary>
        public MiWindow(IWindowInfo window, string filename, RasterAddInWindowType addinwndtype = RasterAddInWindowType.RasterAddInOthers,string windowName="")
        {
            IsActive = false;

            if (AssociatedLayers == null)
                AssociatedLayers = new List<IMiLayer>();

            // set properties
            Caption = window.Caption;
            IsDocumentWindow = window.IsDocumentWindow;
            Visible = window.Visible;
            WindowGroup = window.WindowGroup;
            WindowId = window.WindowId;
            WindowType = window.WindowType;
            WindowDocumentName = filename;

            AddInWindowType = addinwndtype;
            WindowName = windowName;
            WindowInfo = window;
        }

        #endregion

        #region IWindowInfo Members
 
        public string Caption { get; set; }

        public bool IsDocumentWindow { get; set; }

        public bool Visible { get; set; }

        public string WindowGroup { get; set; }

        public int WindowId { get; set; }

        public WindowType WindowType { get; set; }

        public bool IsHideOnCloseButton { get; set; }

        #endregion

        /// <summary>
        /// Live pass-throughs to the wrapped window, unlike the properties copied in the
        /// constructors.
        /// </summary>
        public bool IsReparented => WindowInfo.IsReparented;

        public string Name => WindowInfo.Name;

        public bool IsEmbedded => WindowInfo.IsEmbedded;

        public DateTime ActivatedTime => WindowInfo.ActivatedTime;

        public DateTime CreationTime => WindowInfo.CreationTime;

        public int EmbeddedParentWindowId => WindowInfo.EmbeddedParentWindowId;

        public bool IsEmbeddedActivatable => WindowInfo.IsEmbeddedActivatable;

        public bool IsPrismWindow => WindowInfo.IsPrismWindow;

      
        public void ActivateEmbeddedWindow()
        {
            WindowInfo.ActivateEmbeddedWindow();
        }

        public void Clone()
        {
            WindowInfo.Clone();
        }

        public void ToggleHide()
        {
            WindowInfo.ToggleHide();
        }

        public void Close(bool bInteractive = false)
        {
            WindowInfo?.Close(bInteractive);
        }

        #region MiWindow Members

        public string WindowDocumentName { get; set; }

        public bool IsActive { get; set; }

        private RasterAddInWindowType _mRasterAddInWindowType;
        public RasterAddInWindowType AddInWindowType
        {
            get => _mRasterAddInWindowType;
            set => _mRasterAddInWindowType = value;
        }

        public string WindowName { get; set; }

        public IList<IMiLayer> AssociatedLayers { get; set; }

        /// <summary>
        /// A layer matches on LayerNumber and on LayerName ignoring case, so layer 2 "Roads"
        /// matches layer 2 "ROADS" but not layer 3 "Roads".
        /// </summary>
        public bool LayerExist(IMiLayer miLayer)
        {
            return AssociatedLayers.FirstOrDefault(v => v.LayerNumber == miLayer.LayerNumber && v.LayerName.Equals(miLayer.LayerName, StringComparison.InvariantCultureIgnoreCase)) != null;
        }
        public void AddLayer(IMiLayer miLayer)
        {
            // Keeps the list free of duplicates under the LayerExist rule.
            if (!LayerExist(miLayer))
                AssociatedLayers.Add(miLayer);
        }

        public void RemoveLayer(IMiLayer miLayer)
        {
            // Uses the same match as LayerExist and removes only the first hit; no match is
            // ignored.
            var existingLayer = AssociatedLayers.FirstOrDefault(v => v.LayerNumber == miLayer.LayerNumber && v.LayerName.Equals(miLayer.LayerName, StringComparison.InvariantCultureIgnoreCase));

            if (existingLayer != null)
                AssociatedLayers.Remove(existingLayer);
        }

        public object GetDocumentControl()
        {

            return null;
        }
        #endregion
    }
}
