/*
 * Sets up and tears down the raster add-in inside the host application. Initialize installs a
 * dialog for unhandled exceptions and registers the pack URI scheme. It then stores the host and
 * its event source in MiApplication, fills the table and mapper-window lists, and subscribes host
 * events through MiProEventsSubscriber before calling the AddIn_StartUp hook. Static lists track
 * add-in windows and their user controls so AddIn_ShutDown can close them. Selection changes from
 * the MapBasic side arrive in OnObjSelChange, which turns point strings into a stable object id
 * and a point list and raises MiObjSelChange. A reference counter decides when the MapBasic
 * selection handler is switched on and off.
 */
using TeltaTro.Types;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Text;
using System.Windows.Controls;
namespace TeltaTro.RasterEngine.OM
{
    public class MiProAddInBase : IMiProfessionalAddIn
    {
        /// <summary>
        /// Keyed by window type, so at most one user control is held per type;
        /// RemoveFromAddinWindowList drops the entry for a closed window's type.
        /// </summary>
        public static IDictionary<RasterAddInWindowType, UserControl> RasterUserControlList = new Dictionary<RasterAddInWindowType, UserControl>();

        /// <summary>
        /// Shared with MiProEventsSubscriber, which looks windows up here by id when handling
        /// deactivation and key presses.
        /// </summary>
        public static IList<IMiWindow> AddInWindowInfoList = new List<IMiWindow>();

        /// <summary>
        /// Counts outstanding enable requests for the MapBasic selection handler; it is static, so
        /// all instances share it.
        /// </summary>
        private static int _selChangeHandlerCounter;
        private const string CurrentUserRegistryPath = @"Software\TeltaTro\TeltaTro\Professional\1700\Tools64\40000";
        private const string PassiveSelectionEventHandlingRegistryKey = "EnablePassiveSelectionEventHandling";
        private MiProEventsSubscriber _miProEventsSubscriber;
        /// <summary>
        /// Maps a normalized point-string key to a sequential object id; created lazily by
        /// ObjectIdDict.
        /// </summary>
        private Dictionary<string, int> _objectIdDict;

        public event EventHandler<MiObjSelChangeEventArgs> MiObjSelChange;

        public virtual void AddIn_StartUp()
        {

        }

        public virtual void Initialize(ITeltaTroPro teltaTroApplication, string mbxname)
        {
            AppDomain.CurrentDomain.UnhandledException += AppDomainExceptionHandler;
            // Registers the pack scheme with a generic-authority parser so that pack URIs can be
            // parsed in this host process.
            UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
            MiApplication.MiApp = teltaTroApplication;
            MiApplication.MiAppEvents = Events.TeltaTroEvents.InitializeEvents(teltaTroApplication, null);
            // ThisApplication must be set before anything calls CallMapBasicSubroutine, such as
            // EnableObjSelChangeHandler or ForceObjSelChangeHandlerOff.
            ThisApplication = teltaTroApplication.GetMapBasicApplication(mbxname);
            TableUtility tableUtility = new TableUtility();
            // Tables and already open windows are collected before events are subscribed, so the
            // handlers start from a filled state.
            tableUtility.FindAndAddAllTables();
            MapperUtility mapperUtility = new MapperUtility();
            mapperUtility.FindAlreadyOpenedWindows();
            //-------------subscribe events
            _miProEventsSubscriber = new MiProEventsSubscriber();
            // The subscriber is kept in a field so that AddIn_ShutDown can unsubscribe this same
            // instance.
            _miProEventsSubscriber.Subscribe();
            // The derived-class hook runs last, once the application, the lists and the events are
            // in place.
            AddIn_StartUp();
        }

        public virtual void AddIn_ShutDown()
        {
            // Any exception is swallowed, including the null subscriber case when Initialize never
            // ran; the steps after the failing one are then skipped.
            try
            {
                _miProEventsSubscriber.UnSubscribe();
                foreach (var miWindow in AddInWindowInfoList)
                {
                    if (miWindow != null)
                    {
                        var win = MiApplication.MiApp.Windows.FromId(miWindow.WindowId);
                        // FromId can return null for a window the host no longer has, and the
                        // null-conditional call skips it.
                        win?.Close(false);
                    }
                }
                MiUtility.Instance.CleanUpWindowList();
                // Switches the handler off even when enable requests are still outstanding.
                ForceObjSelChangeHandlerOff();
            }
            catch (Exception)
            {
                //Ignore all exceptions in Shutdown
            }
        }

        public virtual void RasterAddIn_About()
        {
        }

        public virtual void RasterAddIn_Help()
        {
        }

        public IMapBasicApplication ThisApplication { get; set; }

        public void AddToAddinWindowList(IMiWindow miWindow)
        {
            AddInWindowInfoList.Add(miWindow);
        }

        public void ClearAddInWindowsList()
        {
            AddInWindowInfoList.Clear();
        }

        public void RemoveFromAddinWindowList(int windowId)
        {
            // If no tracked window has this id, nothing is removed.
            var window = AddInWindowInfoList.FirstOrDefault(w => w.WindowId == windowId);
            if (window != null)
            {
                // Removes the control entry keyed by this window's type.
                RasterUserControlList.Remove(window.AddInWindowType);
                AddInWindowInfoList.Remove(window);
            }
        }

        private void ForceObjSelChangeHandlerOff()
        {
            _selChangeHandlerCounter = 0;
            ThisApplication.CallMapBasicSubroutine("EnableSelChangedHandler", new[] { "0" });
        }

        /// <summary>
        /// Works as a reference count. Each enable adds one and sends "1". A disable subtracts one
        /// only while the count is positive, and sends "0" only when it reaches zero. Example:
        /// enable, enable, disable leaves a count of 1 and the handler on; a second disable reaches
        /// 0 and sends "0"; further disables do nothing.
        /// </summary>
        public virtual void EnableObjSelChangeHandler(bool bEnable) // allows or disallows the MapBasic side to call OnObjSelChange()
        {
            if (bEnable)
            {
                ++_selChangeHandlerCounter;
                ThisApplication.CallMapBasicSubroutine("EnableSelChangedHandler", new[] { "1" });
            }
            else
            {
                if (0 < _selChangeHandlerCounter)
                {
                    --_selChangeHandlerCounter;
                    if (0 == _selChangeHandlerCounter)
                    {
                        ThisApplication.CallMapBasicSubroutine("EnableSelChangedHandler", new[] { "0" });
                    }
                }
            }
        }

        public virtual void ChangeSymbolStyle(int symbolCode, decimal size, int r, int g, int b)
        {
            // The arguments go out in a different order from the parameters: code, r, g, b, then
            // size. Size is formatted with the invariant culture, so its decimal separator is
            // always a dot.
            ThisApplication.CallMapBasicSubroutine("ChangeSymbolStyle", new[] { symbolCode.ToString(), r.ToString(), g.ToString(), b.ToString(), size.ToString(CultureInfo.InvariantCulture) });
        }

        public virtual void ShowMarkerOnMap(MiPoint p)
        {
            // A null point sends two empty strings.
            ThisApplication.CallMapBasicSubroutine("ShowMarkerOnMap", new[] { p == null ? "" : p.X.ToString(CultureInfo.InvariantCulture), p == null ? "" : p.Y.ToString(CultureInfo.InvariantCulture) });
        }

        public Dictionary<string, int> ObjectIdDict
        {
            get
            {
                if (_objectIdDict == null) _objectIdDict = new Dictionary<string, int>();
                return _objectIdDict;
            }
            set
            {
                _objectIdDict = value;
            }
        }

        /// <summary>
        /// A known key returns its stored id. A new key gets one more than the current maximum, or
        /// 1 when the dictionary is empty. Example: with ids 1 and 2 stored, a new key gets 3.
        /// </summary>
        private int GetObjectId(string hashCode)
        {
            int id = 1;
            if (!ObjectIdDict.ContainsKey(hashCode))
            {
                if (ObjectIdDict.Count > 0)
                {
                    id = ObjectIdDict.Values.Max() + 1;
                }
                ObjectIdDict.Add(hashCode, id);
            }
            else
            {
                id = ObjectIdDict.First(x => x.Key == hashCode).Value;
            }
            return id;
        }

        public virtual void OnObjSelChange(int selectionType, int objType, string[] rasterLayerPaths, string[] points, string selectedObjInfo)
        {
            try
            {
                // Stays 0 when selectionType is 0.
                int id = 0;
                // Each entry of points may hold several "x#y" pairs separated by '|'. They are
                // joined into one key, skipping blank parts. Example: ["1#2|3#4", " "] becomes
                // "1#2|3#4|". Text after a second '#' is dropped. A pair without '#' throws, and
                // the catch below reports it.
                StringBuilder sb = new StringBuilder(string.Empty);
                if (points != null)
                {
                    foreach (var item in points)
                    {
                        if (!string.IsNullOrWhiteSpace(item))
                        {
                            var pointArray = item.Split('|');
                            foreach (string point in pointArray)
                            {
                                if (!string.IsNullOrWhiteSpace(point))
                                {
                                    var xy = point.Split(new[] { '#' });
                                    sb.Append(xy[0] + "#" + xy[1] + "|");
                                }
                            }
                        }
                    }
                }


                if (selectionType != 0)
                {
                    // The same set of points in the same order yields the same id on every call.
                    id = GetObjectId(sb.ToString());
                }

                // The selection is flagged invalid when the key contains the localized string for
                // resource "MB_4"; in that case no points are added below.
                var e = new MiObjSelChangeEventArgs(selectionType)
                {
                    SelectedObjIndex = id,
                    ObjectType = (MapBasicEnums.OBJ_INFO_TYPE)objType,
                    SelectedObjInfo = selectedObjInfo,
                    IsObjSelectionInvalid = sb.ToString().Contains(TeltaTro.RasterEngine.UI.Resources.Strings.ResourceManager.GetString("MB_4"))
                };

                if (rasterLayerPaths != null)
                {
                    e.VisibleRasterLayers.AddRange(rasterLayerPaths);
                }

                if (!e.IsObjSelectionInvalid && points != null)
                {
                    foreach (var item in points)
                    {
                        if (!string.IsNullOrWhiteSpace(item))
                        {
                            var pointArray = item.Split('|');
                            foreach (string point in pointArray)
                            {
                                if (!string.IsNullOrWhiteSpace(point))
                                {
                                    var xy = point.Split(new[] { '#' });
                                    // Coordinates are parsed with the current culture.
                                    e.Points.Add(new Point(Convert.ToDouble(xy[0]), Convert.ToDouble(xy[1])));
                                }
                            }
                        }
                    }
                }

                // Copying the delegate to a local before the null check keeps an unsubscribe
                // between check and call from causing a null invocation.
                EventHandler<MiObjSelChangeEventArgs> handler = MiObjSelChange;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
            catch (Exception exception)
            {
                // On any exception the event is not raised, and the error is shown instead.
                MiApplication.ExceptionUtility.DisplayMessage(exception);
            }
        }

        private static void AppDomainExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
            // Shows the message of any exception that goes unhandled in the app domain, titled
            // with the raster title resource.
            MessageBox.Show(((Exception)args.ExceptionObject).Message, TeltaTro.RasterEngine.UI.Resources.Strings.ResourceManager.GetString("TeltaTro_Raster_Title"), MessageBoxButton.OK, MessageBoxImage.Hand);
        }

        private static string ReadCurrentUserRegistry(string inputkey, string registrypath)
        {
            // Returns an empty string when the key path is absent, and null when the value is
            // missing or not a string.
            var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registrypath);
            if (key == null)
            {
                return string.Empty;
            }
            var value = key.GetValue(inputkey) as string;

            key.Close();

            return value;
        }

        /// <summary>
        /// The registry is read on every access. A missing or blank value counts as enabled;
        /// otherwise only "1" enables. Example: "0" gives false.
        /// </summary>
        public static bool PassiveSelectionEventHandlingEnabled
        {
            get
            {
                var value = ReadCurrentUserRegistry(PassiveSelectionEventHandlingRegistryKey, CurrentUserRegistryPath);
                if (string.IsNullOrWhiteSpace(value)) return true;
                return value == "1";
            }
        }
    }
}
