/*
 * Feeds table changes from the host into MiUtility's shared registry. It builds MiTable objects
 * from aliases and registers them, forwards renames, and on removal drops both the registered
 * table and its map layers. FindAndAddAllTables fills the registry from every table the host
 * reports open.
 */
using System.Collections.Generic;
using System.Linq;

using TeltaTro.Types;

namespace TeltaTro.RasterEngine.OM
{
    public class TableUtility
    {
        public void AddNewTableList(IEnumerable<string> tablelist)
        {
            foreach (var tablealias in tablelist)
            {
                // Null or empty aliases are skipped rather than turned into tables.
                if(!string.IsNullOrEmpty(tablealias))
                    AddNewTable(tablealias);
            }
        }

        public void AddNewTable(string tablealias)
        {
            var miTable = new MiTable(tablealias);
            MiUtility.Instance.AddMiTable(miTable);
        }
        public void ReNameTable(TableRenameEventArgs e)
        {
            MiUtility.Instance.OnRenameTableEventEvent(e);
        }

        public void RemoveTable(string tablealias)
        {
            var mapUtil = new MapperUtility();

            // Case-insensitive alias match; an alias not in the registry leaves the map layers
            // untouched.
            var mitable = MiUtility.Instance.TableList.FirstOrDefault(v => v.TableAlias.Equals(tablealias, System.StringComparison.InvariantCultureIgnoreCase));
            if (mitable == null)
                return;

            MiUtility.Instance.RemoveMiTable(mitable);
            // Runs after the registry removal, so TableAddRemoveEvent handlers fire before the
            // layers go.
            mapUtil.RemoveAllLayersForClosedTable(tablealias);
        }

        public void FindAndAddAllTables()
        {
            var tableCountReply = MiMapBasicUtility.EvalMapBasicCommand("NumTables()");     // no of tables open
            // A reply that isn't a number parses as 0, so nothing is added.
            int.TryParse(tableCountReply, out var tableCount);
            // loop through tables
            for (var tableNumber = 1; tableNumber <= tableCount; tableNumber++)
            {
                var tableAlias = MiMapBasicUtility.EvalMapBasicCommand($"TableInfo({tableNumber}, 1)");
                if (!string.IsNullOrEmpty(tableAlias))
                {
                    var tableTypeReply = MiMapBasicUtility.EvalMapBasicCommand($"TableInfo({tableNumber}, 3)");
                    // A type reply that doesn't parse becomes 0, which isn't QueryResult, so that
                    // table is still added.
                    int.TryParse(tableTypeReply, out var tableType);
                    if (tableType != (int)TableType.QueryResult)  // cant add query result tables
                        AddNewTable(tableAlias);
                }
            }
        }

        public bool IsTableDirty(string filename)
        {
            var ret = false;
            // Only a vector table whose file name matches exactly, including case, is checked; any
            // other file gives false.
            var mitable =
                MiUtility.Instance.TableList.FirstOrDefault(v => v.TableFileName == filename && v.IsVectorTable);
            if (mitable != null)
            {
                var isEditedCommand = $"TableInfo({mitable.TableAlias}, 9)";
                if (MiApplication.MiApp.EvalMapBasicCommand(isEditedCommand) == "T")
                    ret = true;
            }

            return ret;
        }
    }
}
