using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace TeltaTro.RasterEngine.OM
{
    /// <summary>
    /// This class will provide the methods to listen the event for the changes in layers
    /// and windows in teltatro(pro/proplus) app and accordingly manage the MiWindow and
    //  MiLayer object list.It also provides methods to syc the info which is in app
    //  and the info which is in AddInPro,This is needed to create context sensitive
    //  menu in Right click context menu.
    /// </summary>
    public class MapperUtility
    {
        /// <summary>
        /// Add map window when a window is opened in TeltaTro Pro
        /// </summary>
        /// <param name="item">IWindow item to add in collection</param>
        public void AddMapperWindow(TeltaTro.Types.IWindowInfo item)
        {
            try
            {
                MiWindow miWindow = new MiWindow(item);
                MiUtility.Instance.AddWindow(miWindow);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Remove map window when a window is closed in teltaTro Pro
        /// </summary>
        /// <param name="windowId">windowId</param>
        public void RemoveMapperWindow(int windowId)
        {
            try
            {
                MiUtility.Instance.RemoveWindow(windowId);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Find already opned windows while loading addin/etc and set it properly in 
        /// use components
        /// </summary>
        public void FindAlreadyOpenedWindows()
        {
            TableUtility tableUtility = new TableUtility();
            try
            {
                int.TryParse(MiMapBasicUtility.GetFrontWindowId, out var activeWindowId);
                //  Get the mapper windows
                foreach (TeltaTro.Types.IWindowInfo item in MiApplication.MiApp.Windows)
                {
                    if (item.IsDocumentWindow && item.WindowType == TeltaTro.Types.WindowType.Mapper)
                    {
                        var mapWindow = new MiWindow(item);
                        tableUtility.AddNewTableList(mapWindow.AssociatedLayers.Select(v => v.LayerName));
                        MiUtility.Instance.AddWindow(mapWindow);
                        if (activeWindowId == item.WindowId)
                        {
                            SetActiveMapperWindow(item.WindowId);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Get all Layers in ith mapperWindow
        /// </summary>
        /// <param name="windowId">windowId</param>
        /// <returns></returns>
        public IList<IMiLayer> GetAllLayersInMapperWindow(int windowId)
        {
            IList<IMiLayer> layers = new List<IMiLayer>();
            MiMapBasicUtility mapBasicUtility = new MiMapBasicUtility();
            int count = mapBasicUtility.GetLayerCountByWindowId(windowId);
            for (int index = 1; index <= count; index++)
            {
                var tableAlias = mapBasicUtility.GetTableAliasByLayerId(windowId, index);
                if (!MiUtility.Instance.TableList.Any(v => v.TableAlias == tableAlias))
                    tableAlias = string.Empty;
                MiLayer miLayer = new MiLayer(index, tableAlias);
                layers.Add(miLayer);
            }
            return layers;
        }

        /// <summary>
        /// Update mapper window when a layer is added to window
        /// </summary>
        /// <param name="windowId"></param>
        public void UpdateMapperWindowForLayerAdd(int windowId)
        {
            try
            {
                var newLayers = GetAllLayersInMapperWindow(windowId);
                MiWindow currentWindow = MiUtility.Instance.WindowList.FirstOrDefault(v => v.WindowId == windowId);
                if (currentWindow != null)
                {
                    currentWindow.AssociatedLayers = newLayers;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Update the MapWindow when a layer is removed from map
        /// </summary>
        /// <param name="windowId"></param>
        /// <param name="layerId"></param>
        public void UpdateMapperWindowForLayerRemove(int windowId, int layerId)
        {
            try
            {
                MiWindow currentWindow = MiUtility.Instance.WindowList.FirstOrDefault(v => v.WindowId == windowId);
                if (currentWindow != null)
                {
                    var layerToRemove = currentWindow.AssociatedLayers.FirstOrDefault(v => v.LayerNumber == layerId);
                    if (layerToRemove != null)
                    {
                        currentWindow.AssociatedLayers.Remove(layerToRemove);
                        // The host renumbers the layers after the removed one.
                        foreach (var layer in currentWindow.AssociatedLayers.Where(v => v.LayerNumber > layerId))
                            layer.LayerNumber--;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Remove all layers associated in map window when  a table is closed
        /// </summary>
        /// <param name="tablealias"></param>
        public void RemoveAllLayersForClosedTable(string tablealias)
        {
            foreach (MiWindow item in MiUtility.Instance.WindowList)
            {
                var layers = GetAllLayersInMapperWindow(item.WindowId);
                item.AssociatedLayers = layers;
            }
        }

        /// <summary>
        /// //  Is window exist in window list
        /// </summary>
        /// <param name="windowId">window Id</param>
        /// <returns></returns>
        public bool IsMiWindowExist(int windowId)
        {
            return MiUtility.Instance.WindowList.Any(w => w.WindowId == windowId);
        }

        /// <summary>
        /// Set the user controls for the mapper window
        /// </summary>
        /// <param name="windowId">windowid</param>
        public void SetActiveMapperWindow(int windowId)
        {
            var mapWindow = MiUtility.Instance.WindowList.FirstOrDefault(w => w.WindowId == windowId);

            if (mapWindow == null)
                return;
            if (MiUtility.Instance.CurrentActiveWindow != null)
            {
                if (MiUtility.Instance.CurrentActiveWindow.WindowId == mapWindow.WindowId)
                    return;
            }   //  Set the current active mapper window to the passed window id
            MiUtility.Instance.CurrentActiveWindow = mapWindow;
            //  fire the event so that user controls can be initialized for the window
            MiUtility.Instance.OnFrontWindowChanged(MiUtility.Instance.CurrentActiveWindow);

            MiMapBasicUtility.SetUserControlInActive(windowId);
        }

        /// <summary>
        /// For DEbug Purpose print the windows and layers in console
        /// </summary>
        public void PrintWindowsAndLayers()
        {
            try
            {
                Debug.WriteLine("Number of Windows :" + MiUtility.Instance.WindowList.Count());
                foreach (MiWindow window in MiUtility.Instance.WindowList)
                {
                    foreach (IMiLayer layer in window.AssociatedLayers)
                    {
                        Debug.WriteLine("layer associated Is : " + layer.LayerName);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// For DEbug Purpose print the opened tables in console
        /// </summary>
        public void PrintOpenedTables()
        {
            try
            {
                foreach (IMiTable item in MiUtility.Instance.TableList)
                {
                    Debug.WriteLine("Table name :" + item.TableAlias);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
