/*
 * Wraps MapBasic statements and expressions, built as strings and sent to the host through
 * MiApplication.MiApp. EvalMapBasicCommand returns the reply text of an expression, and
 * ExecuteMapBasicCommand runs a statement that has no reply; nearly every other method builds a
 * command string, passes it through one of these two, and compares or parses the reply text.
 * Several methods change MapBasic session state for a while (coordinate system, current pen and
 * brush, dimmed variables) and then restore it, so their steps must stay in order. A static flag,
 * read from the registry when the type initialises, decides whether every command is also echoed
 * with a Print statement. The window helpers keep IsActive consistent across the add-in's window
 * list.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Windows;
using TeltaTro.RasterEngine.UI.Helpers;
using TeltaTro.RasterEngine.UI.Preferences;
using TeltaTro.RasterEngine.UI.Resources;

namespace TeltaTro.RasterEngine.OM
{
    /// <summary>
    /// Provides abstraction on top of map basic commands and functions.
    /// </summary>
    public class MiMapBasicUtility
    {
        /// <summary>
        /// Determines whether or not Debug messages are written to the MapBasics Console
        /// </summary>
        private static bool _printProDebugMessage = IsMapBasicDebugEnabled;

        /// <summary>
        /// Asks MapBasic for GetLicenseKind() and casts the integer reply straight to LICENSE_KIND;
        /// LICENSE_KIND_NOLICENSE comes back only when an exception reaches the catch.
        /// </summary>
        public static MapBasicEnums.LICENSE_KIND GetLicenseKind()
        {
            try
            {
                string validation = EvalMapBasicCommand("GetLicenseKind()");
                int validationInteger = 0;
                // The TryParse result is ignored, so an empty or non-numeric reply leaves 0 and
                // the method returns (LICENSE_KIND)0; a reply of "2" gives (LICENSE_KIND)2.
                int.TryParse(validation, out validationInteger);
                return (MapBasicEnums.LICENSE_KIND)validationInteger;
            }
            catch (Exception)
            {
                //gulp
            }

            return MapBasicEnums.LICENSE_KIND.LICENSE_KIND_NOLICENSE;
        }

        #region Utility Methods

        /// <summary>
        /// checks whether or not to debug MapBasic scripts
        /// </summary>
        private static bool IsMapBasicDebugEnabled
        {
            // Opens the HKLM key read-only. A missing key, a missing value (which defaults to 0)
            // or any exception leaves debugging off. A value that is not stored as an int makes
            // the cast throw, and the catch handles that too.
            get
            {
                bool debugIsOn = false;
                try
                {
                    //--retrieve the Key
                    using (RegistryKey rasterKey = Registry.LocalMachine.OpenSubKey("Software\\TeltaTro\\TeltaTro\\Raster\\400", false))
                    {
                        if (rasterKey != null)
                        {
                            // Any nonzero value turns logging on, for example 1 or 5; 0 turns it
                            // off.
                            debugIsOn = (int)rasterKey.GetValue("EnableMapbasicLogging", 0) != 0;
                        }
                    }
                }
                catch { }
                return debugIsOn;
            }
        }

        /// <summary>
        /// Calls the native function or proc of MapBasic and returns the output
        /// </summary>
        /// <param name="cmd">Function or proc of MapBasic</param>
        /// <returns>string</returns>
        public static string EvalMapBasicCommand(string cmd)
        {
            // Returns the host's reply to a MapBasic expression. A null or empty cmd, a null MiApp
            // or any exception all give string.Empty, so a caller cannot tell a failure from an
            // empty reply.
            try
            {
                if (!string.IsNullOrEmpty(cmd))
                {
                    if (_printProDebugMessage)
                    {
                        // Embedded double quotes are doubled so the command can sit inside a
                        // MapBasic string literal; TableInfo("a",1) is echoed as Print "Debug
                        // Eval:  TableInfo(""a"",1)".
                        string debugMessage = "Print \"Debug Eval:  " + cmd.Replace("\"", "\"\"") + "\"";

                        // The echo is only sent when a host is present; the null check below
                        // guards the real evaluation the same way.
                        if (MiApplication.MiApp != null)
                        {
                            MiApplication.MiApp.RunMapBasicCommand(debugMessage, false);
                        }
                    }
                    if (MiApplication.MiApp != null)
                    {
                        return MiApplication.MiApp.EvalMapBasicCommand(cmd);
                    }
                }
            }
            catch (Exception ex)
            {
                string errMessage = string.Format(Strings.ResourceManager.GetString("MIMapBasicUtility_EvalMapBasicCommandError"), cmd) + "\n" + ex.Message;
            }
            // Reached on empty input, on a missing host and after any exception.
            return string.Empty;
        }

        /// <summary>
        /// Executes the map basic command
        /// </summary>
        /// <param name="cmd">string</param>
        public static void ExecuteMapBasicCommand(string cmd)
        {
            // Runs a MapBasic statement that has no reply, and an empty cmd does nothing. MiApp is
            // not null-checked here, so if it is null the resulting exception is caught like any
            // other, and the statement is not run.
            try
            {
                if (!string.IsNullOrEmpty(cmd))
                {
                    if (_printProDebugMessage)
                    {
                        // Quotes are doubled as in EvalMapBasicCommand, so the echoed text stays
                        // one MapBasic string literal.
                        string debugMessage = "Print \"Debug Exec:  " + cmd.Replace("\"", "\"\"") + "\"";
                        MiApplication.MiApp.RunMapBasicCommand(debugMessage, true);
                    }
                    // The logging flag is also passed as the second argument of
                    // RunMapBasicCommand, so that argument follows the registry setting.
                    MiApplication.MiApp.RunMapBasicCommand(cmd, _printProDebugMessage);
                }
            }
            catch (Exception ex)
            {
                string errMessage = string.Format("Error in executing" + "-ExecuteMapBasicCommand- Map Basic Command ={0}", cmd) + "\n" + ex.Message;
            }
        }

        public static string GetTeltaTroDataFilePath(MapBasicEnums.TELTATRO_DATAFILE_PATH dataFileName)
        {
            // Embeds the enum's integer value in a LocateFile$ call; a member whose value is 3
            // gives LocateFile$(3). The path comes back as reply text, or as an empty string on
            // failure.
            var locateFileMBCommand = $"LocateFile$({(int)dataFileName})";
            return EvalMapBasicCommand(locateFileMBCommand);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Opens the file in a map window
        /// </summary>
        /// <param name="fileName">File name</param>
        public void OpenMapWindow(string fileName)
        {
            // Uses the user's stored OpenFileInto preference as the mapper choice.
            OpenMapWindow(fileName, PreferenceManager.GetPreferences().RasterFiles.OpenFileInto);
        }

        /// <summary>
        /// Opens the file in a map window
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <param name="mapperPreference">Mapper preference</param>
        public void OpenMapWindow(string fileName,
                                  OpenFileInto mapperPreference)
        {
            // Ensures a .tab exists for the raster, opens it with Open Table, and then either
            // leaves it opened, maps it in a new window, adds it to the current map or opens it
            // with View Automatic. Exceptions, including the one ConvertToTab throws, are shown to
            // the user through ExceptionUtility.
            try
            {
                // May run an interactive Register Table when no .tab sits beside the file, so the
                // user can be prompted before the table opens.
                string tabFileName = ConvertToTab(fileName);

                String openCmd = "Open Table \"" + tabFileName + "\"";
                string tableName = string.Empty;
                // The alias is derived from the original file name, not from the .tab path, but
                // both share the same base name; "7roads.tif" gives "7roads".
                string alias = Path.GetFileNameWithoutExtension(fileName);
                // An alias that starts with a digit gets an underscore, so "7roads" becomes
                // "_7roads". An empty file name makes alias[0] throw, and the catch below displays
                // that.
                if (char.IsDigit(alias[0]))
                {
                    alias = "_" + alias;
                }
                switch (mapperPreference)
                {
                    case OpenFileInto.OpenInNewWindow:
                        ExecuteMapBasicCommand(openCmd);
                        break;
                    case OpenFileInto.OpenInNewLayer:
                        ExecuteMapBasicCommand(openCmd);
                        // The alias recorded in the table list for this .tab path wins over the
                        // derived one; if the lookup finds nothing, the derived alias is used.
                        tableName = GetTableNameForTabFile(tabFileName);
                        if (!string.IsNullOrEmpty(tableName))
                        {
                            alias = tableName;
                        }
                        // The alias is quoted into a Map From statement, which maps the table in a
                        // new map window.
                        ExecuteMapBasicCommand("Map From  \"" + alias + "\"");
                        break;
                    case OpenFileInto.AddToCurrentWindow:
                        ExecuteMapBasicCommand(openCmd);
                        tableName = GetTableNameForTabFile(tabFileName);
                        if (!string.IsNullOrEmpty(tableName))
                        {
                            alias = tableName;
                        }
                        // Add Map Auto Layer adds the table as a layer of the front map window.
                        ExecuteMapBasicCommand("Add Map Auto Layer \"" + alias + "\"");
                        break;
                    case OpenFileInto.OpenInAutoLayout:
                        ExecuteMapBasicCommand(openCmd + "View Automatic");
                        break;
                }
            }
            catch (Exception ex)
            {
                MiApplication.ExceptionUtility.DisplayMessage(ex);
            }
        }
        /// <summary>
        /// Opens the tab file in a map window
        /// </summary>
        /// <param name="fileName">Tab File name</param>
        /// <param name="openMapperPref">Mapper preference</param>
        public void OpenMapWindowForTabFile(string fileName,
                                            OpenFileInto openMapperPref)
        {
            // Follows the same flow as OpenMapWindow, but takes a path that is already a .tab, so
            // no registration happens, and it discards every exception silently instead of
            // displaying it.
            try
            {
                string openCmd = "Open Table \"" + fileName + "\"";
                String tableName = string.Empty;
                string aliasForMaptable = Path.GetFileNameWithoutExtension(fileName);
                // The same leading-digit rule as OpenMapWindow: "3dem.tab" gives the alias
                // "_3dem".
                if (char.IsDigit(aliasForMaptable[0]))
                {
                    aliasForMaptable = "_" + aliasForMaptable;
                }
                switch (openMapperPref)
                {
                    case OpenFileInto.OpenInNewWindow:
                        ExecuteMapBasicCommand(openCmd);
                        break;
                    case OpenFileInto.OpenInNewLayer:
                        ExecuteMapBasicCommand(openCmd);
                        // The lookup compares the full .tab path case-insensitively, so the path
                        // must match the one held in the table list.
                        tableName = GetTableNameForTabFile(fileName);
                        if (!string.IsNullOrEmpty(tableName))
                        {
                            aliasForMaptable = tableName;
                        }
                        ExecuteMapBasicCommand("Map From  \"" + aliasForMaptable + "\"");
                        break;
                    case OpenFileInto.AddToCurrentWindow:
                        ExecuteMapBasicCommand(openCmd);
                        tableName = GetTableNameForTabFile(fileName);
                        if (!string.IsNullOrEmpty(tableName))
                        {
                            aliasForMaptable = tableName;
                        }
                        ExecuteMapBasicCommand("Add Map Auto Layer \"" + aliasForMaptable + "\"");
                        break;
                    case OpenFileInto.OpenInAutoLayout:
                        ExecuteMapBasicCommand(openCmd + "View Automatic");
                        break;
                }
            }
            catch (Exception)
            {
                //gulp
            }
        }

        /// <summary>
        /// Opens the tab file in a map window
        /// </summary>
        /// <param name="fileName">Tab File name</param>
        public void OpenMapWindowForTabFile(string fileName)
        {
            // Uses the user's stored OpenFileInto preference.
            OpenMapWindowForTabFile(fileName, PreferenceManager.GetPreferences().RasterFiles.OpenFileInto);
        }

        /// <summary>
        /// Returns the FrontWindow() reply as text; callers treat "0" as no window, and an empty
        /// string means the evaluation failed.
        /// </summary>
        public static string GetFrontWindowId
        {
            get
            {
                {
                    return EvalMapBasicCommand("FrontWindow()");
                }
            }
        }

        public int GetLayerCountByWindowId(int windowId)
        {
            
            // GetMapperInfo returns null for a window that is not a mapper, which gives 0 here. A
            // non-blank, non-numeric reply makes int.Parse throw to the caller.
            string layerCountStr = GetMapperInfo(windowId, MapBasicEnums.MAPPER_INFO_ATTRIBUTE.MAPPER_INFO_LAYERS);
            if (!String.IsNullOrWhiteSpace(layerCountStr))
            {
                return int.Parse(layerCountStr);
            }
            return 0;
        }

        public string GetTableAliasByLayerId(int windowId, int layerId)
        {
            {
                // Builds LayerInfo(window, layer, LAYER_INFO_NAME); window 5, layer 2 gives
                // LayerInfo(5,2,n), where n is the enum's integer. Layer numbers start at 1, as in
                // the loop in GetGridLayers.
                string layerInfoCmd = string.Format("LayerInfo({0},{1},{2})", windowId, layerId, (int)MapBasicEnums.LAYER_INFO_ATTRIBUTE.LAYER_INFO_NAME);
                return EvalMapBasicCommand(layerInfoCmd);
            }
        }

        public string FindLayerType(string windowId,
                                    int layerId)
        {
            {
                // Takes the window id as a string and returns the raw type reply without parsing
                // it; compare it with LAYER_INFO_TYPE values after parsing.
                String mbCommandStr = String.Format("LayerInfo({0},{1},{2})",
                                                    windowId,
                                                    layerId,
                                                    (int)MapBasicEnums.LAYER_INFO_ATTRIBUTE.LAYER_INFO_TYPE);
                return EvalMapBasicCommand(mbCommandStr);
            }
        }

        /// <summary>
        /// Interactively allows the user to draw a polyline and fires an event with the points of the line once the 
        /// user finishes the polyline
        /// </summary>
        public static List<Point> InteractiveCrossSectionPolyLinePoints()
        {
            // Copies CommandInfo(1) into a MapBasic variable aPline and reads its node coordinates
            // in the front window's coordinate system, restoring the session coordinate system at
            // the end. The result is empty unless the object is a polyline.
            List<Point> polyLinePoints = new List<Point>();
            string sessionCoordsys = MiMapBasicUtility.EvalMapBasicCommand("SessionInfo(1)");
            MiMapBasicUtility.ExecuteMapBasicCommand("Dim aPline as object");
            MiMapBasicUtility.ExecuteMapBasicCommand("aPline = commandInfo(1)");
            // str$ of an object gives its type name, so only the exact text "Polyline" leads to
            // reading nodes.
            string objectType = MiMapBasicUtility.EvalMapBasicCommand("str$(aPline)");

            // Switches the session coordinate system to the front window's, so the node values
            // come back in the map's own units; the switch must precede the node reads.
            MiMapBasicUtility.ExecuteMapBasicCommand("Run Command \"Set Coordsys Window FrontWindow()\"");
            if (objectType == "Polyline")
            {
                int nodeCount = 0;
                // The reply of ObjectInfo with attribute 22 sets how many nodes are read; an
                // unparsable reply leaves 0 and an empty list.
                if (int.TryParse(MiMapBasicUtility.EvalMapBasicCommand(string.Format("ObjectInfo (aPline, {0})", 22)), out nodeCount))
                {
                    for (int i = 0; i < nodeCount; i++)
                    {
                        // The format mask uses the installed UI culture's decimal separator, and
                        // the parse below uses the same culture, so "1234.5" or "1234,5" both
                        // round-trip.
                        string formatStr = "\"##############" + CultureInfo.InstalledUICulture.NumberFormat.NumberDecimalSeparator + "###############\"";
                        double pointX;
                        // Node indices start at 1 within section 1, so i = 0 reads node 1. An
                        // unparsable X becomes 0 through TryParse.
                        double.TryParse(MiMapBasicUtility.EvalMapBasicCommand(string.Format("format$(ObjectNodeX(aPline,1,{0}),{1})", i + 1, formatStr)), NumberStyles.Any, CultureInfo.InstalledUICulture, out pointX);
                        // Y uses double.Parse, so an unparsable reply throws out of the method
                        // before the coordinate system at the end is restored.
                        double pointY = double.Parse(MiMapBasicUtility.EvalMapBasicCommand(string.Format("format$(ObjectNodeY(aPline,1,{0}),{1})", i + 1, formatStr)), CultureInfo.InstalledUICulture);
                        Point clickedPoint = new Point(pointX, pointY);
                        polyLinePoints.Add(clickedPoint);
                    }
                }
            }
            // Prefixes Set to the SessionInfo(1) text captured at the start to reapply the earlier
            // coordinate system.
            MiMapBasicUtility.ExecuteMapBasicCommand(string.Format("Set {0}", sessionCoordsys));
            return polyLinePoints;
        }

        /// <summary>
        /// Opens up the line style dialog and returns the properties of the line style selected
        /// </summary>
        /// <returns>Dictionary <MapBasicEnum, string></returns>
        public Dictionary<string, string> ShowLineStyleDialog(string selectedPen)
        {
            // Saves the current pen, applies selectedPen if one is given, runs menu command 501,
            // reads five attributes of the pen that is current afterwards, and then restores the
            // saved pen. Keys are enum member names such as "PEN_COLOR", and values are the raw
            // replies.
            string currentPen = EvalMapBasicCommand("CurrentPen()");

            if (!string.IsNullOrEmpty(selectedPen))
            {
                // An empty selectedPen leaves the session pen as it is, so the dialog then starts
                // from the current pen.
                ExecuteMapBasicCommand("Set Style " + selectedPen);
            }
            //Show line style dialog
            ExecuteMapBasicCommand("Run Menu Command " + 501);

            //get the final selected value
            selectedPen = EvalMapBasicCommand("CurrentPen()");

            Dictionary<string, string> dict = new Dictionary<string, string>();
            // Each attribute is read with StyleAttr(CurrentPen(), n), where n is the enum's
            // integer, while the dialog's choice is still current; these reads must come before
            // the restore at the end.
            string cmd = String.Format("StyleAttr(CurrentPen(), {0})", (int)MapBasicEnums.PEN_STYLE_ATTRIBUTES.PEN_COLOR);
            string attributeValue = EvalMapBasicCommand(cmd);
            dict.Add(MapBasicEnums.PEN_STYLE_ATTRIBUTES.PEN_COLOR.ToString(), attributeValue);

            cmd = String.Format("StyleAttr(CurrentPen(), {0})", (int)MapBasicEnums.PEN_STYLE_ATTRIBUTES.PEN_INDEX);
            attributeValue = EvalMapBasicCommand(cmd);
            dict.Add(MapBasicEnums.PEN_STYLE_ATTRIBUTES.PEN_INDEX.ToString(), attributeValue);

            cmd = String.Format("StyleAttr(CurrentPen(), {0})", (int)MapBasicEnums.PEN_STYLE_ATTRIBUTES.PEN_PATTERN);
            attributeValue = EvalMapBasicCommand(cmd);
            dict.Add(MapBasicEnums.PEN_STYLE_ATTRIBUTES.PEN_PATTERN.ToString(), attributeValue);

            cmd = String.Format("StyleAttr(CurrentPen(), {0})", (int)MapBasicEnums.PEN_STYLE_ATTRIBUTES.PEN_WIDTH);
            attributeValue = EvalMapBasicCommand(cmd);
            dict.Add(MapBasicEnums.PEN_STYLE_ATTRIBUTES.PEN_WIDTH.ToString(), attributeValue);

            cmd = String.Format("StyleAttr(CurrentPen(), {0})", (int)MapBasicEnums.PEN_STYLE_ATTRIBUTES.PEN_INTERLEAVED);
            attributeValue = EvalMapBasicCommand(cmd);
            dict.Add(MapBasicEnums.PEN_STYLE_ATTRIBUTES.PEN_INTERLEAVED.ToString(), attributeValue);

            // The restore goes to MiApp directly rather than through ExecuteMapBasicCommand, so it
            // is not echoed, and an exception here propagates to the caller.
            MiApplication.MiApp.RunMapBasicCommand("Set Style " + currentPen, true);
            return dict;
        }

        /// <summary>
        /// Method that shows the region style dialog
        /// </summary>
        /// <param name="selectedBrush">Currently selected brush</param>
        /// <param name="selectedBorderPen">Currently selected border pen</param>
        /// <returns>dictionary of items <MapBasicEnum, String></returns>
        public Dictionary<string, string> ShowRegionStyleDialog(string selectedBrush, string selectedBorderPen)
        {
            //Set the selected brush style and Border Pen style
            string currentBrush = EvalMapBasicCommand("CurrentBrush()");
            // The border pen is saved as well as the brush, because both are restored at the end.
            string currentBorderPen = EvalMapBasicCommand("CurrentBorderPen()");

            // Each style is applied only when given, so an empty argument leaves the current brush
            // or border pen in place for the dialog.
            if (!string.IsNullOrEmpty(selectedBrush))
            {
                ExecuteMapBasicCommand("Set Style " + selectedBrush);
            }

            if (!string.IsNullOrEmpty(selectedBorderPen))
            {
                ExecuteMapBasicCommand("Set Style " + selectedBorderPen);
            }

            //show the Region style dialog
            ExecuteMapBasicCommand("Run Menu Command " + 502);

            //get the selected values
            selectedBrush = EvalMapBasicCommand("CurrentBrush()");
            selectedBorderPen = EvalMapBasicCommand("CurrentBorderPen()");

            //Brush Attribute fetch commands
            const string BrushAttr = "StyleAttr(CurrentBrush(), {0})";
            // The brush and border pen attributes are read through these two templates, filled
            // with each enum's integer value.
            const string PenAttr = "StyleAttr(CurrentBorderPen(), {0})";

            // Holds three brush attributes and four border-pen attributes, keyed by enum member
            // names such as "BRUSH_PATTERN" and "PEN_WIDTH"; the seven names differ, so Add never
            // meets a duplicate key.
            Dictionary<string, string> dict = new Dictionary<string, string>();

            //Brush related
            string cmd = String.Format(BrushAttr, (int)MapBasicEnums.BRUSH_STYLE_ATTRIBUTES.BRUSH_PATTERN);
            dict.Add(MapBasicEnums.BRUSH_STYLE_ATTRIBUTES.BRUSH_PATTERN.ToString(), EvalMapBasicCommand(cmd));
            cmd = String.Format(BrushAttr, (int)MapBasicEnums.BRUSH_STYLE_ATTRIBUTES.BRUSH_FORECOLOR);
            dict.Add(MapBasicEnums.BRUSH_STYLE_ATTRIBUTES.BRUSH_FORECOLOR.ToString(), EvalMapBasicCommand(cmd));
            cmd = String.Format(BrushAttr, (int)MapBasicEnums.BRUSH_STYLE_ATTRIBUTES.BRUSH_BACKCOLOR);
            dict.Add(MapBasicEnums.BRUSH_STYLE_ATTRIBUTES.BRUSH_BACKCOLOR.ToString(), EvalMapBasicCommand(cmd));

            //Pen Related
            cmd = String.Format(PenAttr, (int)MapBasicEnums.PEN_STYLE_ATTRIBUTES.PEN_COLOR);
            dict.Add(MapBasicEnums.PEN_STYLE_ATTRIBUTES.PEN_COLOR.ToString(), EvalMapBasicCommand(cmd));
            cmd = String.Format(PenAttr, (int)MapBasicEnums.PEN_STYLE_ATTRIBUTES.PEN_INDEX);
            dict.Add(MapBasicEnums.PEN_STYLE_ATTRIBUTES.PEN_INDEX.ToString(), EvalMapBasicCommand(cmd));
            cmd = String.Format(PenAttr, (int)MapBasicEnums.PEN_STYLE_ATTRIBUTES.PEN_PATTERN);
            dict.Add(MapBasicEnums.PEN_STYLE_ATTRIBUTES.PEN_PATTERN.ToString(), EvalMapBasicCommand(cmd));
            cmd = String.Format(PenAttr, (int)MapBasicEnums.PEN_STYLE_ATTRIBUTES.PEN_WIDTH);
            dict.Add(MapBasicEnums.PEN_STYLE_ATTRIBUTES.PEN_WIDTH.ToString(), EvalMapBasicCommand(cmd));

            //Restore Existing Brush and Pen Styles
            ExecuteMapBasicCommand("Set Style " + currentBrush);
            // Both restores run after every attribute read; moving them earlier would make the
            // reads return the old styles.
            ExecuteMapBasicCommand("Set Style " + currentBorderPen);

            return dict;
        }

        /// <summary>
        /// Check layer is thematic or not.
        /// </summary>
        /// <param name="layerNumber">layer number.</param>
        /// <returns>Current layer.</returns>
        public static bool IsLayerThematic(int layerNumber)
        {
            // Returns false when there is no front window or when it is not a mapper. It returns
            // true when LayerListInfo with attribute 1 replies 1. Otherwise it returns true only
            // when LayerInfo reports the thematic layer type.
            string frontWindowId = GetFrontWindowId;
            int layerType;
            if (frontWindowId == "0")
            {
                return false;
            }

            {
                String mbCommandStr = String.Format("WindowInfo({0}, {1})",
                                                    frontWindowId,
                                                    (int)WIN_INFO_TYPE.WIN_INFO_TYPE);
                // An empty WindowInfo reply, for example when no host is present, makes int.Parse
                // throw FormatException to the caller.
                if (int.Parse(EvalMapBasicCommand(mbCommandStr)) != ((int)WIN_TYPE.WIN_MAPPER))
                {
                    return false;
                }
            }

            {
                var layerListInfoCommand = String.Format("LayerListInfo({0},{1},{2})",
                                                       frontWindowId,
                                                       layerNumber,
                                                       1);
                var layerListType = EvalMapBasicCommand(layerListInfoCommand);
                // EvalMapBasicCommand returns string.Empty on failure, and an empty reply reaches
                // int.Parse here and throws.
                if (layerListType == null
                    || int.Parse(layerListType) == 1)
                {
                    return true;
                }
            }
            {
                var layerTypeCommand = String.Format("LayerInfo({0},{1}, {2})",
                                                        frontWindowId,
                                                        layerNumber,
                                                        (int)MapBasicEnums.LAYER_INFO_ATTRIBUTE.LAYER_INFO_TYPE);

                // TryParse makes an unparsable type reply count as not thematic.
                return (int.TryParse(EvalMapBasicCommand(layerTypeCommand), out layerType)
                        && layerType == ((int)MapBasicEnums.LAYER_INFO_TYPE.LAYER_INFO_TYPE_THEMATIC));
            }
        }

        /// <summary>
        /// GetAllGridLayers will return all layers of grid type in currently
        /// opened mapbasic windows
        /// </summary>
        /// <returns></returns>
        public string[] GetAllGridLayers(bool isCellValue = false)
        {
            // Walks window positions 1 to NumWindows(), maps each to an id through WindowID(i),
            // keeps only mapper windows, and gathers their grid layers with filterVisible false,
            // so hidden layers are included. GetGridLayers can return null, and AddRange then
            // throws ArgumentNullException.
            List<string> listofGridLayers = new List<string>();
            int noOfMapWindows = int.Parse(EvalMapBasicCommand("NumWindows()"));
            for (int i = 1; i <= noOfMapWindows; i++)
            {
                int windowId = int.Parse(EvalMapBasicCommand(string.Format("WindowID({0})", i)));
                if (int.Parse(EvalMapBasicCommand(string.Format("WindowInfo({0}, {1})",
                                windowId, (int)WIN_INFO_TYPE.WIN_INFO_TYPE))) == (int)WIN_TYPE.WIN_MAPPER)
                {
                    string[] gridLayersPerMapWindow = GetGridLayers(windowId.ToString(), false, isCellValue);
                    listofGridLayers.AddRange(gridLayersPerMapWindow);
                }
            }
            return listofGridLayers.ToArray();
        }

        /// <summary>
        /// GetCurrentVisibleGridLayers will return only visiable grid layers of the front window
        /// </summary>
        /// <param name="filterVisible">flag for filtering the invisible layers</param>
        /// <returns>list of grid layers.</returns>
        public string[] GetCurrentVisibleGridLayers(bool filterVisible = true,
                                                    bool isCellValue = false)
        {
            // Returns an empty array when there is no front window; otherwise it returns whatever
            // GetGridLayers gives for the front window, which can be null.
            List<string> listofVisibleGridLayers = new List<string>();
            string frontWindowId = GetFrontWindowId;
            if (frontWindowId == "0")
            {
                return listofVisibleGridLayers.ToArray();
            }
            
            // Get grid layers containers for the window id provided
            var gridLayers = GetGridLayers(frontWindowId, filterVisible, isCellValue);
            return gridLayers;
        }

        /// <summary>
        /// Filters the window's layers in order: visibility (only when filterVisible is set), image
        /// or grid type, a TableInfo reply of "t" (which skips the layer), and then either a valid
        /// file extension (isCellValue) or a container name test. The kept values are
        /// RasterTableInfo(name, 1) replies, not layer aliases. Returns an empty array for window
        /// "0" and null when the layer count reply is empty.
        /// </summary>
        public string[] GetGridLayers(string mapperWindowId, bool filterVisible, bool isCellValue)
        {
            List<string> listofGridLayers = new List<string>();
            if (mapperWindowId == "0")
            {
                return listofGridLayers.ToArray();
            }
            
            {
                // int.Parse throws on a non-numeric window id such as "".
                string layerCountReply = GetMapperInfo(int.Parse(mapperWindowId),
                                                       MapBasicEnums.MAPPER_INFO_ATTRIBUTE.MAPPER_INFO_LAYERS);

                if (string.IsNullOrEmpty(layerCountReply))
                {
                    return null;
                }
                int layerCount = int.Parse(layerCountReply);
                #region find grid layers

                string layerName = string.Empty;
                for (int layerIdx = 1; layerIdx <= layerCount; layerIdx++)
                {
                    int layerType;
                    bool found;

                    //--skip the query if only the visible layers will be returned,
                    //--otherwise it will defult to visible anyway.
                    if (filterVisible)
                    {
                        string visibilityCmd = String.Format("LayerInfo({0},{1}, {2})",
                                                            mapperWindowId,
                                                            layerIdx,
                                                            9);

                        // The reply of LayerInfo with attribute 9 decides visibility: 0 or an
                        // unparsable reply skips the layer.
                        found = int.TryParse(EvalMapBasicCommand(visibilityCmd), out layerType);
                    }
                    else
                    {
                        // Without filtering, the code pretends the reply was 1 so the shared check
                        // below lets every layer through.
                        found = true;
                        layerType = 1;
                    }

                    if (found == false || layerType == 0)
                    {
                        continue;
                    }
                    else
                    {
                        string displayLayerTypecmd = String.Format("LayerInfo({0},{1}, {2})",
                                                                    mapperWindowId,
                                                                    layerIdx,
                                                                    (int)MapBasicEnums.LAYER_INFO_ATTRIBUTE.LAYER_INFO_TYPE);

                        found = int.TryParse(EvalMapBasicCommand(displayLayerTypecmd), out layerType);
                         
                        // Only image and grid layer types go on to the name and container checks.
                        if (found && (layerType == (int)MapBasicEnums.LAYER_INFO_TYPE.LAYER_INFO_TYPE_IMAGE
                                      || layerType== (int)MapBasicEnums.LAYER_INFO_TYPE.LAYER_INFO_TYPE_GRID))
                        {
                            {
                                string layernamecmd = String.Format("LayerInfo({0},{1}, {2})",
                                                                    mapperWindowId,
                                                                    layerIdx,
                                                                    (int)MapBasicEnums.LAYER_INFO_ATTRIBUTE.LAYER_INFO_NAME);
                                // layerName is reused by the TableInfo and RasterTableInfo calls
                                // below, which place it unquoted as a table reference.
                                layerName = EvalMapBasicCommand(layernamecmd);
                            }

                            {
                                string seamlessTableCmd = String.Format("TableInfo({0},{1})",
                                                                    layerName,
                                                                    24);
                                // The comparison is case-insensitive, so "T" and "t" both skip the
                                // layer.
                                if (EvalMapBasicCommand(seamlessTableCmd).ToLower().Equals("t"))
                                {
                                    continue;
                                }
                            }

                            {
                                string layerContainerCmd = string.Format("RasterTableInfo({0}, {1})",
                                                                         layerName,
                                                                         17);

                                string layerNameCmd = string.Format("RasterTableInfo({0}, {1})",
                                                                        layerName,
                                                                        1);

                                string layerContainer = EvalMapBasicCommand(layerContainerCmd);
                                string layerTabName = EvalMapBasicCommand(layerNameCmd);

                                // Based on the cell value in query
                                if (isCellValue)
                                {
                                    // Path.GetExtension keeps the dot, so "C:\x\dem.tif" gives
                                    // ".tif", which is what IsExtensionValid receives.
                                    string extension = Path.GetExtension(layerTabName);
                                    if (RasterFileDriverUtil.IsExtensionValid(extension))
                                    {
                                        listofGridLayers.Add(layerTabName);
                                    }
                                }
                                else if (!string.IsNullOrWhiteSpace(layerContainer) 
                                            && Path.GetFileName(layerContainer).ToLower().Contains("mirasterhandler"))
                                {
                                    listofGridLayers.Add(layerTabName);
                                }
                                #endregion

                            }
                        }
                    }
                }
            }
            return listofGridLayers.ToArray();
        }

        /// <summary>
        /// Check the layer is rasterhandler used or not.
        /// </summary>
        /// <param name="layerName">layer name.</param>
        /// <returns>true/ false.</returns>
        public static bool IsRasterHandlerUsed(String layerName)
        {
            // A blank name returns false without querying MapBasic. Otherwise it applies the same
            // container test as GetGridLayers: a non-blank RasterTableInfo(name, 17) reply whose
            // file name contains "mirasterhandler" in any case.
            if (string.IsNullOrWhiteSpace(layerName))
            {
                return false;
            }

            {
                string layerContainerCmd = string.Format("RasterTableInfo({0}, 17)",
                                                         layerName);

                string layerContainer = EvalMapBasicCommand(layerContainerCmd);
                return !string.IsNullOrWhiteSpace(layerContainer)
                        && Path.GetFileName(layerContainer)
                        .ToLower().Contains("mirasterhandler");
            }
        }

        /// <summary>
        /// REturns the clicked point in the current mapbasic coordinate system
        /// </summary>
        public string[] GetClickedCoordinates()
        {
            //Store the current coordsys setting
            string sessionCoordsys = EvalMapBasicCommand("SessionInfo(1)");

            // Switching to the front window's coordinate system makes CommandInfo return the click
            // in the map's units; the SessionInfo(1) text captured just before is reapplied
            // afterwards.
            ExecuteMapBasicCommand("Run Command \"Set Coordsys Window FrontWindow()\"");

            //Get Clicked Pixel Value
            string[] returnCoordinates = new string[2];

            // The mask allows up to fifteen optional decimal digits. The values stay as text:
            // element 0 comes from CommandInfo(1) and element 1 from CommandInfo(2).
            string commandInfo1 = "FORMAT$(CommandInfo(1),\".###############\")";
            returnCoordinates[0] = EvalMapBasicCommand(commandInfo1);

            string commandInfo2 = "FORMAT$(CommandInfo(2),\".###############\")";
            returnCoordinates[1] = EvalMapBasicCommand(commandInfo2);

            //Restore the coordsys setting
            ExecuteMapBasicCommand(string.Format("Set {0}", sessionCoordsys));

            return returnCoordinates;
        }

        /// <returns>point in raster coordsys which is converted from the clicked point in mapper coordsys</returns>
        /// <param name="mapperCoordsys">source mapper coordinate system</param>
        /// <param name="rasterCoordsys">raster coordinate system</param>
        /// <param name="pointX">x for converting mapper coordinate system</param>
        /// <param name="pointY">y for converting mapper coordinate system</param>
        public static string[] ConvertPointToRasterCoordsys(string mapperCoordsys, string rasterCoordsys, double pointX, double pointY)
        {

            // Saves the session coordinate system, creates a point in the mapper system, switches
            // to the raster system so ObjectGeography reports the point there, then undims the
            // variable and restores the saved system.
            string strPreCoordsys = EvalMapBasicCommand("SessionInfo(1)");
            // A NonEarth system without Bounds gets fixed bounds appended: "CoordSys NonEarth
            // Units \"m\"" gains " Bounds (-1000000,-1000000) (1000000,1000000)". A null or empty
            // system is left as it is.
            if (!string.IsNullOrEmpty(mapperCoordsys) && mapperCoordsys.Contains("NonEarth") &&
                !mapperCoordsys.Contains("Bounds"))
                mapperCoordsys = mapperCoordsys + " Bounds (-1000000,-1000000) (1000000,1000000)";
            string[] pointCoordsys = new string[2];

            var rasterSystem = string.Format("Set {0}", rasterCoordsys);


            // Formatting with en-us keeps "." as the decimal point whatever the current culture,
            // so 12.5 is written as 12.5 and not 12,5.
            var commandInfo = string.Format(CultureInfo.GetCultureInfo("en-us"),
                                            "CreatePoint({0}, {1})",
                                                                    pointX,
                                                                    pointY);
            // The four statements are joined with newlines and run in one Execute call, in order:
            // mapper system, Dim, point creation, raster system.
            var macroCmd = string.Format("Set {0}\n"
                                            + "Dim pto as object\n"
                                            + "pto = {1}\n"
                                            + "{2}",
                                            mapperCoordsys,
                                            commandInfo,
                                            rasterSystem);
            ExecuteMapBasicCommand(macroCmd);

            // These reads must follow the switch to the raster system and come before the UnDim
            // and the restore below.
            pointCoordsys[0] = EvalMapBasicCommand("ObjectGeography(pto,1)");
            pointCoordsys[1] = EvalMapBasicCommand("ObjectGeography(pto,2)");
            // Undim, so that same object name can be reused
            ExecuteMapBasicCommand("UnDim pto");
            ExecuteMapBasicCommand(string.Format("Set {0}", strPreCoordsys));

            return pointCoordsys;
        }

        /// <summary>
        /// Returns string value for Mappers Coordinate System 
        /// </summary>
        public static string GetMapperCoordinateSystem()
        {
            // Throws with the resource message when FrontWindow() replies "0", then returns the
            // MapperInfo reply for attribute 17. It does not check that the front window is a
            // mapper.
            string noMapperWindow = Strings.ResourceManager.GetString("MIMapBasicUtility_NoFrontWindow");
            string frontWindowId = GetFrontWindowId;
            if (frontWindowId == "0")
            {
                throw new Exception(noMapperWindow);
            }

            String mapperProjectionInfoCmd = String.Format("MapperInfo({0},{1})",
                                                           frontWindowId,
                                                           17);

            return EvalMapBasicCommand(mapperProjectionInfoCmd);
        }


        public static string GetMapperInfo(int windowId, MapBasicEnums.MAPPER_INFO_ATTRIBUTE infoAttribute)
        {
            // Returns null when the window is not a mapper; an empty or non-numeric WindowInfo
            // reply makes int.Parse throw instead.
            if (int.Parse(EvalMapBasicCommand(String.Format("WindowInfo({0}, {1})",
                                                                  windowId,
                                                                  (int)WIN_INFO_TYPE.WIN_INFO_TYPE))) != (int)WIN_TYPE.WIN_MAPPER)
            {
                return null;
            }

            // Passes the attribute's integer value; window 4 with an attribute of value 1 gives
            // MapperInfo(4, 1).
            String mapperProjectionInfoCmd = String.Format("MapperInfo({0}, {1})", windowId, (int)infoAttribute);

            return EvalMapBasicCommand(mapperProjectionInfoCmd);
        }

        /// <summary>
        /// Returns the clicked point in the given raster coordinate system
        /// </summary>
        public static string[] GetClickedCoordinatesForRaster(string rasterCoordinate, double x = 0.0D, double y = 0.0D, bool callCmndInfo = true)
        {
            //Get Clicked Pixel Value
            string[] returnCoordinates = new string[2];
            // Throws when there is no front window. When a raster system is given and differs from
            // the mapper's as an exact string, x and y are converted into it. Otherwise
            // callCmndInfo chooses between the formatted CommandInfo replies and x and y written
            // in invariant culture.
            string noMapperWindow = Strings.ResourceManager.GetString("MIMapBasicUtility_NoFrontWindow");
            string frontWindowId = GetFrontWindowId;
            if (frontWindowId == "0")
            {
                throw new Exception(noMapperWindow);
            }

            string mapperProjectionInfoCmd = String.Format("MapperInfo({0},{1})",
                                                            frontWindowId,
                                                            17);
            var mapperProjection = EvalMapBasicCommand(mapperProjectionInfoCmd);

            // The exact string comparison means the same system written differently still goes
            // through conversion.
            if (!string.IsNullOrEmpty(rasterCoordinate) && !mapperProjection.Equals(rasterCoordinate))
            {
                returnCoordinates = ConvertPointToRasterCoordsys(mapperProjection, rasterCoordinate, x, y);
            }
            else if (callCmndInfo)
            {
                //callCmndInfo = true for mouse click Event, hence getting commandinfo
                string commandInfo1 = "FORMAT$(CommandInfo(1),\".###############\")";
                returnCoordinates[0] = EvalMapBasicCommand(commandInfo1);

                string commandInfo2 = "FORMAT$(CommandInfo(2),\".###############\")";
                returnCoordinates[1] = EvalMapBasicCommand(commandInfo2);
            }
            else
            {
                //callCmndInfo = false for locate, value = x and y
                returnCoordinates[0] = x.ToString(CultureInfo.InvariantCulture);
                // Invariant formatting gives "12.5" for 12.5 in every culture.
                returnCoordinates[1] = y.ToString(CultureInfo.InvariantCulture);
            }
            return returnCoordinates;
        }

        /// <summary>
        /// The separator byte is passed as a decimal character code: "," gives 44 and ";" gives 59.
        /// Encoding.ASCII turns a non-ASCII separator into '?', which gives 63.
        /// </summary>
        public static void RegisterFileToTab(string fileName, string tabFileName)
        {
            //The below logic is used as the comma separator in file could differ from the regional formatting of Tab delimiter
            string fileSeparator = Encoding.ASCII.GetBytes(CultureInfo.CurrentCulture.TextInfo.ListSeparator)[0].ToString();
            // Registers the delimited text file with a title row and the WindowsLatin1 charset
            // into the given .tab path.
            ExecuteMapBasicCommand(string.Format("Register Table \"{0}\" TYPE ASCII Delimiter {1} Titles Charset \"WindowsLatin1\" Into \"{2}\" ", fileName, fileSeparator, tabFileName));
        }

        /// <summary>
        /// Display the Select Projection dialog
        /// </summary>
        /// <returns>
        /// The projection info. If user cancels the dialog, 
        /// the properties are set to the current values</returns>
        public static string SelectProjectionInfo()
        {
            // Returns the ChooseProjection$ reply as is; a failed evaluation gives an empty
            // string.
            string projInfo = MiMapBasicUtility.EvalMapBasicCommand("ChooseProjection$(\"\",0)");

            return projInfo;
        }
        /// <summary>
        /// Display the Select Projection dialog
        /// </summary>
        /// <param name="coOrdinateSysString"></param>
        /// <returns>
        /// The projection info. If user cancels the dialog, 
        /// the properties are set to the current values
        /// </returns>
        public static string SelectProjectionInfo(string coOrdinateSysString)
        {
            try
            {
                // Doubles embedded quotes and wraps the text with a space inside each quote, so
                // CoordSys Earth Projection 1, 104 is sent as CoordSysName$(" CoordSys Earth
                // Projection 1, 104 "). An empty reply falls back to the input, so a null input
                // can come back as null.
                string quotedCoordSysString = (coOrdinateSysString ?? string.Empty).Replace("\"", "\"\"");
                string convertedCoordSysString = MiMapBasicUtility.EvalMapBasicCommand("CoordSysName$(" + "\" " + quotedCoordSysString + " \")");
                if (string.IsNullOrEmpty(convertedCoordSysString))
                    convertedCoordSysString = coOrdinateSysString;

                return convertedCoordSysString;
            }
            catch (Exception)
            {
                return coOrdinateSysString;
            }
        }

        public static bool IsUserControlActive(int windowId)
        {

            try
            {
                // Looks at the first entry with a matching WindowId; no match or any exception
                // gives false.
                IMiWindow window = MiProAddInBase.AddInWindowInfoList.FirstOrDefault(v => v.WindowId == windowId);
                if (window != null)
                {
                    return window.IsActive;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static void SetUserControlActive(int windowId)
        {
            // Shows the window through MapBasic, marks its first matching entry active, and then
            // clears IsActive on every entry with a different id. Windows not in the list are left
            // alone.
            IMiWindow window = MiProAddInBase.AddInWindowInfoList.FirstOrDefault(v => v.WindowId == windowId);
            if (window != null)
            {
                ExecuteMapBasicCommand(string.Format("set window {0} show", windowId));
                window.IsActive = true;
                SetUserControlInActive(window.WindowId);
            }
        }

        /// <summary>
        /// Hide the user control
        /// </summary>
        public static void HideUserControl(int windowId)
        {
            // Hides the window and clears its flag; the other entries keep their flags.
            IMiWindow window = MiProAddInBase.AddInWindowInfoList.FirstOrDefault(v => v.WindowId == windowId);

            if (window != null)
            {
                ExecuteMapBasicCommand(string.Format("set window {0} hide", windowId));
                window.IsActive = false;
            }
        }

        /// <summary>
        /// Set some controls as inactive
        /// </summary>
        /// <param name="windowId"></param>
        public static void SetUserControlInActive(int windowId)
        {
            // Every entry whose id differs loses its IsActive flag; entries with the same id keep
            // theirs, and an empty result does nothing.
            var otherWindows =
                MiProAddInBase.AddInWindowInfoList.Where(v => v.WindowId != windowId).ToArray();
            if (otherWindows.Any())
            {
                otherWindows.ToList().ForEach(v =>
                {
                    v.IsActive = false;
                });
            }
        }

        public static void SetOperationProgressTaskBarActive(string OperationName = null)
        {
            // A null OperationName formats as empty text in the logged message. The log call and
            // the window list lookup run outside the try, so their exceptions reach the caller.
            MiApplication.LogEvent(string.Format(MISenseMessages.MISenseMessage_OpPerformed, OperationName), null);
            

            var taskWnd = MiUtility.Instance.WindowList.FirstOrDefault(x => x != null
                                                    && x.WindowType == TeltaTro.Types.WindowType.TaskWindow);
            try
            {
                if (taskWnd != null)
                {
                    var miTaskWindow = MiApplication.MiApp.Windows.FirstOrDefault(x => x.WindowId == taskWnd.WindowId);
                    if (miTaskWindow != null)
                    {
                        var isVisible = miTaskWindow.Visible;
                    }
                }
            }
            catch (Exception)
            {
                //do nothing
            }
        }
        #endregion

        #region Private helpers
        /// <summary>
        /// Converts the file to tab file if required
        /// </summary>
        /// <param name="filename">FileName of source Raster file</param>
        /// <Remarks>Raster files without tab not taken into account</Remarks>
        /// <returns>the tab file name</returns>
        [HandleProcessCorruptedStateExceptions]
        private static String ConvertToTab(string filename)
        {
            // The .tab path sits beside the source with the same base name, so C:\data\dem.tif
            // gives C:\data\dem.tab. An existing .tab is reused as it is; otherwise the raster is
            // registered interactively. Errors are rethrown as a new Exception whose message
            // combines the resource text with the original message, without keeping the original
            // exception.
            string tabFile;
            try
            {
                tabFile = Path.ChangeExtension(filename, ".tab");
                if (!File.Exists(tabFile))
                {
                    ExecuteMapBasicCommand(String.Format("Register Table \"{0}\" type raster interactive into \"{1}\"", filename, tabFile));
                }
            }
            catch (Exception ex)
            {
                var msg = String.Format(Strings.ResourceManager.GetString("MIMapBasicUtility_ConvertToTabError"), filename);
                if (!string.IsNullOrEmpty(ex.Message))
                {
                    msg += (":\n" + ex.Message);
                }
                throw new Exception(msg);
            }
            return tabFile;
        }

        private static String GetTableName(String filename)
        {
            // Returns the alias of the first table whose image file name matches
            // case-insensitively, or an empty string when none matches.
            var table = MiUtility.Instance.TableList.FirstOrDefault(v => v.ImageFileName.ToLower().Equals(filename, StringComparison.CurrentCultureIgnoreCase));
            if (table != null)
            {
                return table.TableAlias;
            }
            return string.Empty;
        }

        private static String GetTableNameForTabFile(String filename)
        {
            // Matches the full .tab path case-insensitively, so "C:\Data\a.tab" matches
            // "c:\data\A.TAB", but a relative path does not match an absolute one. No match gives
            // an empty string, which callers treat as keeping their derived alias.
            var table = MiUtility.Instance.TableList.FirstOrDefault(v => v.TableFileName.ToLower().Equals(filename, StringComparison.CurrentCultureIgnoreCase));
            if (table != null)
            {
                return table.TableAlias;
            }
            return string.Empty;
        }

        #endregion

    }
}
