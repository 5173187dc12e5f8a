/*
 * Checks how the table registry follows host table events and bulk table queries. Opened tables
 * are added and closed tables are removed. A close-all empties the registry. Bulk listing filters
 * out temporary, seamless, query and duplicate entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TeltaTro.Types;
using Xunit;

namespace TeltaTro.RasterEngine.OM.Tests
{
    public class TableRegistryTests : HostTest
    {
        [Fact]
        public void TableEventsKeepTheRegistryInStep()
        {
            Table("Roads", "/data/roads.tab");
            // Dem is declared a raster image, and its image file name is expected from attribute 1
            // of RasterTableInfo.
            Table("Dem", "/data/dem.tab", TableType.RasterImage);
            Reply("RasterTableInfo(Dem, 1)", "/data/dem.tif");
            var actions = new List<string>();
            MiUtility.Instance.TableAddRemoveEvent += (s, e) => actions.Add(e.ActionType + " " + e.Table.TableAlias);
            TableRenameEventArgs renamed = null;
            MiUtility.Instance.RenameTableEvent += (s, e) => renamed = e;
            var closedAll = false;
            MiUtility.Instance.ClosedAllTablesEvent += (s, e) => closedAll = true;

            Host.Raise("TableOpened", new TableEventArgs { TableAlias = "Roads" });
            Host.Raise("TableOpened", new TableEventArgs { TableAlias = "Dem" });

            // Registry order follows the order of the open events, so First is Roads and Last is
            // Dem.
            var roads = MiUtility.Instance.TableList.First();
            var dem = MiUtility.Instance.TableList.Last();
            Assert.Equal(new object[] { "/data/roads.tab", true, false }, new object[] { roads.TableFileName, roads.IsVectorTable, roads.IsRasterImage });
            Assert.Equal(new object[] { "/data/dem.tab", "/data/dem.tif", false, true }, new object[] { dem.TableFileName, dem.ImageFileName, dem.IsVectorTable, dem.IsRasterImage });

            var rename = new TableRenameEventArgs();
            Host.Raise("TableRenamed", rename);
            Host.Raise("TableClosed", new TableEventArgs { TableAlias = "Roads" });
            // Subscribers receive the very argument object raised by the host. The close is
            // reported as TableRemoved.
            Assert.Same(rename, renamed);
            Assert.Equal(new[] { "TableAdded Roads", "TableAdded Dem", "TableRemoved Roads" }, actions);

            // CloseAllExecuted raises ClosedAllTablesEvent and also leaves no aliases registered.
            Host.Raise("CloseAllExecuted", EventArgs.Empty);
            Assert.True(closedAll);
            Assert.Empty(Aliases);
        }

        [Fact]
        public void TablesAlreadyOpenAreRegisteredButNotQueryResults()
        {
            // Attribute 3 of TableInfo is the table's type. Query1, with type 2, is left out,
            // while Roads (type 1) and Dem (type 4) are kept.
            Reply("NumTables()", "3");
            Reply("TableInfo(1, 1)", "Roads");
            Reply("TableInfo(1, 3)", "1");
            Reply("TableInfo(2, 1)", "Query1");
            Reply("TableInfo(2, 3)", "2");
            Reply("TableInfo(3, 1)", "Dem");
            Reply("TableInfo(3, 3)", "4");

            new TableUtility().FindAndAddAllTables();

            Assert.Equal(new[] { "Roads", "Dem" }, Aliases);
        }

        [Fact]
        public void RegistryRules()
        {
            Table("Roads", "/data/Roads.TAB");
            Table("Dem", "/data/dem.tab", TableType.RasterImage);
            Reply("TableInfo(Seamless, 24)", "T");
            Reply("TableInfo(Roads, 9)", "T");
            Reply("TableInfo(Dem, 9)", "T");
            var tableUtility = new TableUtility();

            // From this list only Roads (once) and Dem are kept. ~Temp is dropped, and so is
            // Seamless, whose TableInfo attribute 24 answers T.
            tableUtility.AddNewTableList(new[] { "Roads", "~Temp", "Seamless", "Roads", "Dem" });

            Assert.Equal(new[] { "Roads", "Dem" }, Aliases);
            // Lookups by file name ignore case, so /DATA/roads.tab matches /data/Roads.TAB.
            Assert.True(MiUtility.Instance.IsTableOpen("/DATA/roads.tab"));
            // Dirtiness is read from TableInfo attribute 9 on each call. Changing the reply to F
            // therefore changes the next answer.
            Assert.True(tableUtility.IsTableDirty("/data/Roads.TAB"));
            Assert.False(tableUtility.IsTableDirty("/data/dem.tab"));
            Reply("TableInfo(Roads, 9)", "F");
            Assert.False(tableUtility.IsTableDirty("/data/Roads.TAB"));

            // Removal by alias also ignores case.
            tableUtility.RemoveTable("ROADS");
            Assert.Equal(new[] { "Dem" }, Aliases);
        }
    }
}
