/*
 * Keeps one shared registry of the add-in's open tables and document windows, and relays host
 * changes to subscribers. Callers reach it only through Instance, which creates it on first use.
 * TableUtility and MiWindow read and change the table list and window list through that object.
 * Adding or removing a table raises TableAddRemoveEvent and clearing raises ClosedAllTablesEvent,
 * while the other On… methods just forward what their callers pass. Every event is raised with
 * typeof(MiUtility) as the sender rather than the instance, and the counter properties report how
 * many handlers are attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TeltaTro.Types;

namespace TeltaTro.RasterEngine.OM
{
    public class MiUtility
    {
        #region Constructor

        private MiUtility()
        {
            Init();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates the window list only when it is missing; the table list is readonly and is never
        /// replaced.
        /// </summary>
        public void Init()
        {
            if (WindowList == null)
                _windowList = new List<MiWindow>();
        }

        /// <summary>
        /// Collects the distinct tables behind a window's layers. The host returns the layer count
        /// as text, and layers 1..count are visited in order. Only layers whose code from
        /// FindLayerType is "0", "2" or "4" yield a MiTable, and each TableFileName is kept once,
        /// at its first layer. Example: a count of "3", where layers 1 and 3 share a file and layer
        /// 2 has code "1", gives a one-item list.
        /// </summary>
        public IList<IMiTable> TablesInWindow(IWindowInfo windowInfo)
        {
            IList<IMiTable> milist = new List<IMiTable>();
            var wi = windowInfo.WindowId;
          
            // get teltatro layer count and loop
            var layerCountReply = MiMapBasicUtility.EvalMapBasicCommand("MapperInfo(" + wi + "," + (int)MapBasicEnums.MAPPER_INFO_ATTRIBUTE.MAPPER_INFO_LAYERS + ")");
            // Stays 0 if the reply can't be parsed, so the loop is skipped and an empty list is
            // returned.
            var layercount = 0; //the count
            try
            {
                 layercount = Int32.Parse(layerCountReply);
            }
            catch (Exception e)
            {
            }
            for (var lc = 1; lc <= layercount; lc++)
            {
                var layerType = new MiMapBasicUtility().FindLayerType(wi.ToString(), lc);
                if (layerType == ((int)MapBasicEnums.LAYER_INFO_TYPE.LAYER_INFO_TYPE_NORMAL).ToString()
                    || layerType == ((int)MapBasicEnums.LAYER_INFO_TYPE.LAYER_INFO_TYPE_IMAGE).ToString()
                    || layerType == ((int)MapBasicEnums.LAYER_INFO_TYPE.LAYER_INFO_TYPE_GRID).ToString())
                {
                    // add table
                    var table = new MiTable(wi, lc);
                    // note that each table is added multiple time for seamless table and for joined tables
                    if (milist.All(t => t.TableFileName != table.TableFileName))
                        milist.Add(table);
                }
            }
            return milist;
        }

        /// <summary>
        /// Registers a table unless it is seamless, its alias begins with "~", or a table with the
        /// same alias (case-sensitive) is already listed; in those cases nothing is added and no
        /// event fires.
        /// </summary>
        public void AddMiTable(IMiTable table)
        {
            if (table.IsSeamlessTable)
                return;

            if(table.TableAlias.StartsWith("~"))
                return;

            // check if exists
            if (_tableList.Any(t => t.TableAlias == table.TableAlias))
                return;
         
            _tableList.Add(table);
            // Raised only after the list holds the table, so handlers reading TableList already
            // see it.
            OnTableAddRemoveEvent(new TableActionEventAgrs(table,TableActionType.TableAdded));
        }

        /// <summary>
        /// Looks up by alias, so a different object with the same alias removes the stored one; the
        /// event carries the argument passed in, not the stored object. Unknown aliases are ignored
        /// without an event.
        /// </summary>
        public void RemoveMiTable(IMiTable table)
        {
            // check if exists
            var tablelocate = _tableList.FirstOrDefault(t => t.TableAlias == table.TableAlias);
            if (tablelocate != null)
            {
                _tableList.Remove(tablelocate);
                OnTableAddRemoveEvent(new TableActionEventAgrs(table, TableActionType.TableRemoved));
            }
        }

        /// <summary>
        /// Returns the live list in every case, so the caller can't tell whether wnd was added; for
        /// an existing id the earlier MiWindow is kept and the new one is dropped.
        /// </summary>
        public IEnumerable<MiWindow> AddWindow(MiWindow wnd)
        {
            // check if exists, in case reopen window
            if (_windowList.Any(w => w.WindowId == wnd.WindowId))
                return _windowList;

            _windowList.Add(wnd);
            return _windowList;
        }

        /// <summary>
        /// Does nothing for an unknown id.
        /// </summary>
        public void RemoveWindow(int windowId)
        {
            // check if exists
            var wnd = WindowList.FirstOrDefault(w => w.WindowId == windowId);
            if (wnd != null)
            {
                _windowList.Remove(wnd);
            }
        }

        public bool IsTableOpen(string tableFilename)
        {
            // Compares file names case-insensitively via ToLower, so "Roads.TAB" matches
            // "roads.tab"; an empty list gives false.
            return _tableList.Where(miTable => miTable.TableFileName.ToLower() == tableFilename.ToLower()).ToList().Count > 0;
        }

        #endregion

        #region Private
        private static MiUtility _instance;
        #endregion

        #region Properties

        /// <summary>
        /// Creates the single shared object on the first read; every later read returns that same
        /// object.
        /// </summary>
        public static MiUtility Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new MiUtility();

                return _instance;
            }
        }

        /// <summary>
        /// Exposes the live list, not a copy, so enumerating it while tables are added or removed
        /// throws.
        /// </summary>
        public IEnumerable<IMiTable> TableList
        {
            get { return _tableList; }
        }

        public IEnumerable<MiWindow> WindowList
        {
            get { return _windowList; }
        }

        #endregion

        #region Layer Control Selection change event

        private IList<Tuple<int, List<int>>> _selectedLayers;

        /// <summary>
        /// Setting this always raises LayerSelectionChangedEvent, even when the same value is
        /// assigned again.
        /// </summary>
        public IList<Tuple<int, List<int>>> SelectedLayers
        {
            get
            {
                return _selectedLayers;
            }
            set
            {
                _selectedLayers = value;
                Instance.OnLayerSelectionChanged(new EventArgs());
            }
        }

        public IWindowInfo CurrentActiveWindow { get; set; }

        public event EventHandler LayerSelectionChangedEvent;

        public void OnLayerSelectionChanged(EventArgs e)
        {
            // Copies the delegate first, so a handler detaching between the null check and the
            // call can't cause a null invocation; every On… method below uses the same pattern.
            var handler = LayerSelectionChangedEvent;
            if (handler != null)
                handler(typeof(MiUtility), e);
        }
        #endregion

        #region Event in TeltaTro Application

        #region ClosedAllTablesEvent

        public event EventHandler ClosedAllTablesEvent;

        public int GetClosedAllTablesEventCounter
        {
            get
            {
                // Counts handlers attached on the shared instance; 0 when none are attached.
                return (Instance.ClosedAllTablesEvent != null) ? Instance.ClosedAllTablesEvent.GetInvocationList().Count() : 0;
            }
        }
        protected void OnClosedAllTablesEvent()
        {
            EventHandler handler = ClosedAllTablesEvent;
            // Passes null as the event args, so handlers must not read e.
            if (handler != null)
                handler(typeof(MiUtility), null);
        }

        /// <summary>
        /// Empties the registry without raising a remove event for each table; subscribers learn of
        /// it only through ClosedAllTablesEvent.
        /// </summary>
        public void ClearTableList()
        {
            // clear tablelist
            _tableList.Clear();
            OnClosedAllTablesEvent();
        }
        #endregion

        #region AddRemoveTable Event

        public event EventHandler<TableActionEventAgrs> TableAddRemoveEvent;

        public int GetTableAddRemoveEventHandlerCount
        {
            get
            {
                return (Instance.TableAddRemoveEvent != null) ? Instance.TableAddRemoveEvent.GetInvocationList().Count() : 0;
            }
        }

        protected void OnTableAddRemoveEvent(TableActionEventAgrs e)
        {
            EventHandler<TableActionEventAgrs> handler = TableAddRemoveEvent;
            if (handler != null)
                handler(typeof(MiUtility), e);
        }

        #endregion

        #region Rename Table Event

        public event EventHandler<TableRenameEventArgs> RenameTableEvent;

        public int GetRenameTableEventCounter
        {
            get
            {
                return (Instance.RenameTableEvent != null) ? Instance.RenameTableEvent.GetInvocationList().Count() : 0;
            }
        }

        public void OnRenameTableEventEvent(TableRenameEventArgs e)
        {
            var handler = RenameTableEvent;
            if (handler != null)
                handler(typeof(MiUtility), e);
        }
        #endregion

        #region Window Manipulation

        public void CleanUpWindowList()
        {
            try
            {
                if (_windowList != null)
                {
                    // Snapshot of the ids of windows outside the "Tools" and "Maps" groups; only
                    // these are closed on the host.
                    var wndIds = _windowList.Where(v => (v.WindowGroup != "Tools" && v.WindowGroup != "Maps")).Select(v => v.WindowId).ToList();
                    //wnd list could be modified so cant do foreach
                    var len = wndIds.Count();
                    for (var wndcnt=0; wndcnt<len;wndcnt++)
                    {
                        try
                        {
                            // Each close is tried on its own, so one failure doesn't stop the
                            // rest; an id the host no longer knows yields null and is skipped.
                            var wnd = MiApplication.MiApp.Windows.FromId(wndIds[wndcnt]);
                            wnd?.Close();
                        }
                        catch (Exception e)
                        {
                        }
                    }
                    // Clears every entry, including the "Tools" and "Maps" windows that were left
                    // open on the host.
                    _windowList.Clear();
                }
            }
            catch (Exception e)
            {

            }
        }

        #endregion

        #region FrontWindowChangedEvent

        public event EventHandler<IWindowInfo> FrontWindowChangedEvent;

        public int GetFrontWindowChangedEventCounter
        {
            get
            {
                return (Instance.FrontWindowChangedEvent != null) ? Instance.FrontWindowChangedEvent.GetInvocationList().Count() : 0;
            }
        }

        public void OnFrontWindowChanged(IWindowInfo e)
        {
            var handler = FrontWindowChangedEvent;
            if (handler != null)
                handler(typeof(MiUtility), e);
        }

        #endregion

        #region ObjSelectionChangeEvent

        public event EventHandler<MiObjSelChangeEventArgs> MiObjSelectionChangeEvent;

        public int GetMiObjSelectionChangeEventCounter
        {
            get
            {
                return (Instance.MiObjSelectionChangeEvent != null) ? Instance.MiObjSelectionChangeEvent.GetInvocationList().Count() : 0;
            }
        }

        public void OnObjectSelectionEvent(MiObjSelChangeEventArgs e)
        {
            var handler = MiObjSelectionChangeEvent;
            if (handler != null)
                handler(typeof(MiUtility), e);
        }

        #endregion

        #region HelpExecutedEvent

        /// <summary>
        /// Static, unlike the other events, so handlers attach on the type rather than through
        /// Instance; HelpExecutedEventCounter still reads this one shared event from any object.
        /// </summary>
        public static event EventHandler<HelpEventArgs> HelpExecutedEvent;

        public static void OnHelpExecuted(HelpEventArgs e)
        {
            EventHandler<HelpEventArgs> handler = HelpExecutedEvent;
            if (handler != null)
                handler(typeof(MiUtility), e);
        }

        public int HelpExecutedEventCounter
        {
            get
            {
                return (HelpExecutedEvent != null) ? HelpExecutedEvent.GetInvocationList().Count() : 0;
            }
        }

        #endregion

        #region AddInLoaded

        public int GetAddInLoadedEventCounter
        {
            get
            {
                return (Instance.AddInLoadedEvent != null) ? Instance.AddInLoadedEvent.GetInvocationList().Count() : 0;
            }
        }

        public event EventHandler AddInLoadedEvent;

        public void OnAddInLoaded(EventArgs e)
        {
            EventHandler handler = AddInLoadedEvent;
            if (handler != null)
                handler(typeof(MiUtility), e);
        }
        #endregion

        #endregion

        #region TeltaTro Specific Event Subscription

        #region WindowsMouseMove

        /// <summary>
        /// Attaches straight to the host's event and keeps no record here, so callers must detach
        /// the same delegate through the matching method.
        /// </summary>
        public void SubscribeToMapWindowMouseMove(EventHandler<MouseMoveEventArgs> mapWindowMouseMoveHandler)
        {
            MiApplication.MiAppEvents.MapWindowMouseMove += mapWindowMouseMoveHandler;
        }

        public void UnSubscribeFromMapWindowMouseMove(EventHandler<MouseMoveEventArgs> mapWindowMouseMoveHandler)
        {
            MiApplication.MiAppEvents.MapWindowMouseMove -= mapWindowMouseMoveHandler;
        }

        #endregion

        #region CurrentToolChanged

        public void SubscribeToTeltaTroToolChangedHandler(EventHandler<CurrentToolChangedEventArgs> currentToolChangedHandler)
        {
            MiApplication.MiAppEvents.CurrentToolChanged += currentToolChangedHandler;
        }

        public void UnSubscribeToTeltaTroToolChangedHandler(EventHandler<CurrentToolChangedEventArgs> currentToolChangedHandler)
        {
            MiApplication.MiAppEvents.CurrentToolChanged -= currentToolChangedHandler;
        }

        #endregion

        #endregion

        /// <summary>
        /// Readonly, so the reference handed out by TableList stays the same list for the object's
        /// lifetime.
        /// </summary>
        private readonly IList<IMiTable> _tableList = new List<IMiTable>();
        private IList<MiWindow> _windowList = new List<MiWindow>();
    }
}
