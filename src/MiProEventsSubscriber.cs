/*
 * Keeps the add-in's shared state in step with host application events. Subscribe attaches
 * fourteen handlers to MiApplication.MiAppEvents and UnSubscribe detaches the same ones, so both
 * must be called on one instance. The handlers update MiUtility's table, mapper-window and
 * selected-layer lists through TableUtility and MapperUtility, creating new helpers on each event.
 * A flag records whether the last event was a layer-selection change, so the window change that
 * follows refreshes that mapper's layers. Key presses aimed at add-in windows are replayed on the
 * focused WPF element, and tagged context help is forwarded to MiUtility.
 */
using TeltaTro.Types;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using SelectionChangedEventArgs = TeltaTro.Types.SelectionChangedEventArgs;

namespace TeltaTro.RasterEngine.OM
{
    public class MiProEventsSubscriber
    {
        /// <summary>
        /// Variable to store the state of previous event notification
        /// LayerSelectionChanged or WindowChanged
        /// There are instances where LayerSelectionChanged and Window changed are notified
        /// simultaneously. To reduce the processing this flag is used
        /// </summary>
        private bool _isPrevEventLayerSelection;

        /// <summary>
        /// Each call adds the handlers again, so calling it twice without UnSubscribe makes every
        /// event run its handler twice.
        /// </summary>
        public void Subscribe()
        {
            MiApplication.MiAppEvents.FrontWindowChanged += MiAppEvents_FrontWindowChanged;
            MiApplication.MiAppEvents.WindowActivated += MiAppEvents_WindowActivated;
            MiApplication.MiAppEvents.WindowClosed += MiAppEvents_WindowClosed;
            MiApplication.MiAppEvents.WindowChanged += MiAppEvents_WindowChanged;
            MiApplication.MiAppEvents.TableClosed += MiAppEvents_TableClosed;
            MiApplication.MiAppEvents.TableOpened += MiAppEvents_TableOpened;
            MiApplication.MiAppEvents.CloseAllExecuted += MiAppEvents_CloseAllExecuted;
            MiApplication.MiAppEvents.TableRenamed += MiAppEvents_TableRenamed;
            MiApplication.MiAppEvents.LayerSelectionChanged += MiAppEvents_LayerSelectionChanged;
            MiApplication.MiAppEvents.LayerUpdated += MiAppEvents_LayerUpdated;
            MiApplication.MiAppEvents.SelectionChanged += MiAppEvents_SelectionChanged;
            MiApplication.MiAppEvents.WorkspacesOpened += MiAppEvents_WorkspacesOpened;
            MiApplication.MiAppEvents.HelpExecuted += MiAppEvents_HelpExecuted;
            MiApplication.MiAppEvents.KeyPressed += MiAppEvents_KeyPressed;
        }

        /// <summary>
        /// Removes only handlers bound to this instance, so it must be the instance Subscribe was
        /// called on.
        /// </summary>
        public void UnSubscribe()
        {
            MiApplication.MiAppEvents.FrontWindowChanged -= MiAppEvents_FrontWindowChanged;
            MiApplication.MiAppEvents.WindowActivated -= MiAppEvents_WindowActivated;
            MiApplication.MiAppEvents.WindowClosed -= MiAppEvents_WindowClosed;
            MiApplication.MiAppEvents.WindowChanged -= MiAppEvents_WindowChanged;
            MiApplication.MiAppEvents.TableClosed -= MiAppEvents_TableClosed;
            MiApplication.MiAppEvents.TableOpened -= MiAppEvents_TableOpened;
            MiApplication.MiAppEvents.CloseAllExecuted -= MiAppEvents_CloseAllExecuted;
            MiApplication.MiAppEvents.TableRenamed -= MiAppEvents_TableRenamed;
            MiApplication.MiAppEvents.LayerSelectionChanged -= MiAppEvents_LayerSelectionChanged;
            MiApplication.MiAppEvents.LayerUpdated -= MiAppEvents_LayerUpdated;
            MiApplication.MiAppEvents.SelectionChanged -= MiAppEvents_SelectionChanged;
            MiApplication.MiAppEvents.WorkspacesOpened -= MiAppEvents_WorkspacesOpened;
            MiApplication.MiAppEvents.HelpExecuted -= MiAppEvents_HelpExecuted;
            MiApplication.MiAppEvents.KeyPressed -= MiAppEvents_KeyPressed;
        }

        private void MiAppEvents_FrontWindowChanged(object sender, IWindowInfo e)
        {
            #region info

            // A null window info is ignored, and the layer-selection flag is then left unchanged.
            if (e == null) return;
            PrintWindowInfo(e);
            var mapperUtility = new MapperUtility();
            //If mapper window is not avaliable add to list
            if (e.IsDocumentWindow && e.WindowType == WindowType.Mapper && !mapperUtility.IsMiWindowExist(e.WindowId))
            {
                // Only document mapper windows not yet tracked are added to the window list.
                mapperUtility.AddMapperWindow(e);
            }
            // Runs for every non-null front window, whether or not it is a mapper.
            mapperUtility.SetActiveMapperWindow(e.WindowId);
            // Clearing the flag means a later WindowChanged does not refresh layers unless a new
            // layer selection comes first.
            _isPrevEventLayerSelection = false;
            #endregion
        }

        private void MiAppEvents_WindowChanged(object sender, IWindowInfo e)
        {
            PrintWindowInfo(e);
            var mapperUtility = new MapperUtility();
            // A mapper's layers are refreshed only when the previous event was a layer-selection
            // change, which avoids repeated work when the host sends both events together.
            if (e.IsDocumentWindow && e.WindowType == WindowType.Mapper && _isPrevEventLayerSelection)
            {
                mapperUtility.UpdateMapperWindowForLayerAdd(e.WindowId);
            }
            // Reset so that only the first window change after a layer selection triggers a
            // refresh.
            _isPrevEventLayerSelection = false;
        }

        private void MiAppEvents_WindowActivated(object sender, WindowActivatedEventArgs e)
        {
            PrintWindowInfo(e.ActivatedWinInfo);
            _isPrevEventLayerSelection = false;
            // Only the deactivated window's IsActive is cleared here; this handler never sets the
            // activated window active.
            if (e.DeactivatedWinInfo != null)
            {
                var deactivatedWindow = MiProAddInBase.AddInWindowInfoList.FirstOrDefault(v => v.WindowId == e.DeactivatedWinInfo.WindowId);
                if (deactivatedWindow != null)
                {
                    deactivatedWindow.IsActive = false;
                }
            }
        }

        private void MiAppEvents_WindowClosed(object sender, IWindowInfo e)
        {
            var mapperUtility = new MapperUtility();
            // Only tracked document mapper windows are removed; other closed windows leave the
            // lists unchanged.
            if (e.IsDocumentWindow && e.WindowType == WindowType.Mapper && mapperUtility.IsMiWindowExist(e.WindowId))
            {
                mapperUtility.RemoveMapperWindow(e.WindowId);
            }
        }

        private void MiAppEvents_TableOpened(object sender, TableEventArgs e)
        {
            var tableUtility = new TableUtility();
            tableUtility.AddNewTable(e.TableAlias);
        }

        private void MiAppEvents_TableClosed(object sender, TableEventArgs e)
        {
            var tableUtility = new TableUtility();
            tableUtility.RemoveTable(e.TableAlias);
        }

        private void MiAppEvents_CloseAllExecuted(object sender, EventArgs e)
        {
            // Closing everything empties the shared table list in one step instead of removing
            // tables one by one.
            MiUtility.Instance.ClearTableList();
        }

        private void MiAppEvents_TableRenamed(object sender, TableRenameEventArgs e)
        {
            var tableUtility = new TableUtility();
            tableUtility.ReNameTable(e);
        }

        private void MiAppEvents_LayerUpdated(object sender, LayerEventArgs e)
        {
            var mapperUtility = new MapperUtility();
            // Add and Move are both handled as a layer add, which refreshes the window's layer
            // data.
            if (e.EventType == LayerEventTypes.Add)
            {
                mapperUtility.UpdateMapperWindowForLayerAdd(e.WindowInfo.WindowId);
            }
            if (e.EventType == LayerEventTypes.Move)
            {
                mapperUtility.UpdateMapperWindowForLayerAdd(e.WindowInfo.WindowId);
            }
            if (e.EventType == LayerEventTypes.Remove)
            {
                // The layer number is passed plus one; example: LayerNumber 0 is sent as 1.
                mapperUtility.UpdateMapperWindowForLayerRemove(e.WindowInfo.WindowId, e.LayerNumber + 1);
            }
        }


        private void MiAppEvents_LayerSelectionChanged(object sender, LayerSelectionEventArgs e)
        {
            // Set before the null check, so even an empty notification arms the refresh in
            // MiAppEvents_WindowChanged.
            _isPrevEventLayerSelection = true;
            // Groups the selected layers by window id, in order of first appearance. Example:
            // items (5,1), (5,3), (7,2) become [(5,[1,3]), (7,[2])].
            IList<Tuple<int, List<int>>> selectedLayers = new List<Tuple<int, List<int>>>();
            if (e != null && e.Items != null)
            {
                foreach (var item in e.Items)
                {
                    var existingLayer = selectedLayers.FirstOrDefault(v => v.Item1 == item.Key);
                    if (existingLayer != null)
                    {
                        existingLayer.Item2.Add(item.Value);
                    }
                    else
                    {
                        var list = new List<int>() { item.Value };
                        selectedLayers.Add(new Tuple<int, List<int>>(item.Key, list));
                    }
                }
                // Replaces the shared list as a whole; when e or its items are null, the previous
                // list is kept.
                MiUtility.Instance.SelectedLayers = selectedLayers;
                PrintLayers(e);
            }
        }

        private void MiAppEvents_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The setting is read from the registry on each selection change, through
            // MiProAddInBase.
            if (MiProAddInBase.PassiveSelectionEventHandlingEnabled)
            {
            }
        }

        private void MiAppEvents_KeyPressed(object sender, KeyBoardEventArgs e)
        {
            // Any exception is swallowed, so Handled keeps whatever value it had when the
            // exception was thrown.
            try
            {
                // Only key presses in windows listed in MiProAddInBase.AddInWindowInfoList are
                // handled; all others are left to the host.
                if (e.Window == null)
                {
                    return;
                }
                if (!MiProAddInBase.AddInWindowInfoList.Any(miWindow => e.Window.WindowId == miWindow.WindowId))
                {
                    return;
                }

                // The WPF element that currently has keyboard focus on this thread; commands and
                // replayed keys target it.
                var focusedObject = Keyboard.FocusedElement;
                if (focusedObject == null)
                {
                    Debug.Write("Focus is null");
                    return;
                }

                // The key is marked handled up front, and only the final else clears it. Every
                // recognised key is therefore consumed, even when its command cannot run.
                e.Handled = true;
                // With either Ctrl key held, X, C, V, Z and R run Cut, Copy, Paste, Undo and Redo
                // on the focused element.
                if (System.Windows.Input.Key.X == e.Key &&
                    (Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) ||
                     Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl)))
                {
                    ApplicationCommands.Cut.Execute(null, focusedObject);
                }
                else if (System.Windows.Input.Key.C == e.Key &&
                    (Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) ||
                     Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl)))
                {
                    ApplicationCommands.Copy.Execute(null, focusedObject);
                }
                else if (System.Windows.Input.Key.V == e.Key &&
                    (Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) ||
                     Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl)))
                {
                    ApplicationCommands.Paste.Execute(null, focusedObject);
                }
                else if (System.Windows.Input.Key.Z == e.Key &&
                    (Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) ||
                     Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl)))
                {
                    ApplicationCommands.Undo.Execute(null, focusedObject);
                }
                else if (System.Windows.Input.Key.R == e.Key &&
                    (Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) ||
                     Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl)))
                {
                    ApplicationCommands.Redo.Execute(null, focusedObject);
                }
                else if (e.Key == System.Windows.Input.Key.Left || e.Key == System.Windows.Input.Key.Right || e.Key == System.Windows.Input.Key.Up || e.Key == System.Windows.Input.Key.Down || e.Key == System.Windows.Input.Key.Home || e.Key == System.Windows.Input.Key.End || e.Key == System.Windows.Input.Key.Home)
                {
                    // Navigation keys are replayed only when the focused element is a Visual
                    // inside a presentation source; otherwise nothing is raised, but the key stays
                    // handled.
                    var uiElement = focusedObject as Visual;
                    if (uiElement != null)
                    {
                        var ps = PresentationSource.FromVisual(uiElement);
                        if (ps != null)
                        {
                            var arg = new KeyEventArgs(Keyboard.PrimaryDevice, ps, 0, e.Key)
                            {
                                RoutedEvent = Keyboard.PreviewKeyDownEvent
                            };
                            // The tunnelling PreviewKeyDown is raised first, and KeyDown only if
                            // nothing handled the preview, matching the order WPF uses for real
                            // input.
                            focusedObject.RaiseEvent(arg);
                            if (!arg.Handled)
                            {
                                var arg2 = new KeyEventArgs(Keyboard.PrimaryDevice, ps, 0, e.Key)
                                {
                                    RoutedEvent = Keyboard.KeyDownEvent
                                };
                                focusedObject.RaiseEvent(arg2);
                            }
                        }
                    }
                }
                else if (System.Windows.Input.Key.Tab == e.Key)
                {
                    // Tab moves focus to the next element, and Shift+Tab, with either Shift key,
                    // moves it to the previous one.
                    var traversalRequest = new TraversalRequest(Keyboard.IsKeyDown(System.Windows.Input.Key.LeftShift) || Keyboard.IsKeyDown(System.Windows.Input.Key.RightShift) ? FocusNavigationDirection.Previous : FocusNavigationDirection.Next);
                    var uiElement = Keyboard.FocusedElement as UIElement;
                    if (uiElement != null)
                    {
                        uiElement.MoveFocus(traversalRequest);
                    }
                }
                else
                {
                    // Unrecognised keys are handed back to the host.
                    e.Handled = false;
                }
            }
            catch (Exception)
            {
            }
        }

        private void MiAppEvents_HelpExecuted(object sender, ITeltaTroControl e)
        {
            if (e != null)
            {
                // Only a Tuple<string,int> whose first item equals "RasterHelp" (ordinal,
                // case-sensitive) is forwarded, with the second item as the help topic id.
                if (e.ContextHelpIdentifier is Tuple<string, int>)
                {
                    var data = e.ContextHelpIdentifier as Tuple<string, int>;
                    if (data.Item1.Equals("RasterHelp"))
                    {
                        var helpEventArgs = new HelpEventArgs
                        {
                            HelpTopicId = data.Item2
                        };
                        MiUtility.OnHelpExecuted(helpEventArgs);
                    }
                }
            }
        }

        private void MiAppEvents_WorkspacesOpened(object sender, WorkSpaceEventArgs e)
        {
            var tableUtility = new TableUtility();
            // After a workspace opens, tables and windows are collected again before each window's
            // associated layers are refreshed, so the loop sees the windows the workspace added.
            tableUtility.FindAndAddAllTables();
            var mapperUtility = new MapperUtility();
            mapperUtility.FindAlreadyOpenedWindows();
            foreach (MiWindow window in MiUtility.Instance.WindowList)
            {
                window.AssociatedLayers = mapperUtility.GetAllLayersInMapperWindow(window.WindowId);
            }
        }

        #region Print info statements

        /// <summary>
        /// Errors are written to debug output rather than thrown, so logging cannot break the
        /// calling event handler.
        /// </summary>
        private void PrintWindowInfo(IWindowInfo windowInfo)
        {
            try
            {
                if (windowInfo == null) return;
                #region info
                Debug.WriteLine("--------------------PrintWindowInfo----------------");
                Debug.WriteLine($@"Type : {windowInfo.WindowType}");
                Debug.WriteLine($@"Title : {windowInfo.Caption}");
                Debug.WriteLine($@"IsDocWindow : {windowInfo.IsDocumentWindow}");
                Debug.WriteLine($@"WindowID : {windowInfo.WindowId}");
                Debug.WriteLine(@"---------------------------------------------------");
                #endregion
            }
            catch (Exception ex)
            {
                Debug.WriteLine("--------------------PrintWindowInfo Error------------------");
                Debug.WriteLine(ex.ToString());
                Debug.WriteLine(@"---------------------------------------------------");
            }
        }

        private void PrintLayers(LayerSelectionEventArgs e)
        {
            try
            {
                if (e == null || e.Items == null)
                {
                    return;
                }
                #region info

                Debug.WriteLine("--------------------PrintLayers----------------");
                foreach (var input in e.Items)
                {
                    Debug.WriteLine($@"WindowId : {input.Key}  LayerId : {input.Value}");
                }
                Debug.WriteLine(@"---------------------------------------------------");

                #endregion

                // Prints the grouped list that MiAppEvents_LayerSelectionChanged stored just
                // before this call.
                if (MiUtility.Instance.SelectedLayers != null)
                {
                    Debug.WriteLine("--------------------Selected Layer List----------------");
                    foreach (var selectedLayer in MiUtility.Instance.SelectedLayers)
                    {
                        foreach (var layerIndex in selectedLayer.Item2)
                        {
                            Debug.WriteLine($@"WindowId : {selectedLayer.Item1}  LayerNumber : {layerIndex}");
                        }
                    }

                    Debug.WriteLine(@"---------------------------------------------------");
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("--------------------PrintLayers Error------------------");
                Debug.WriteLine(ex.ToString());
                Debug.WriteLine(@"---------------------------------------------------");
            }
        }
        #endregion
    }
}
