using System.Linq;
using TeltaTro.Types;
using Xunit;

namespace TeltaTro.RasterEngine.OM.Tests
{
    public class TableRegistryTests : HostTest
    {
        [Fact]
        public void TableOpenedRegistersTableWithHostFacts()
        {
            Reply("TableInfo(Roads, 19)", "/data/roads.tab");
            Reply("TableInfo(Roads, 3)", "1");
            Reply("TableInfo(Roads, 5)", "T");

            Host.Raise("TableOpened", new TableEventArgs { TableAlias = "Roads" });

            var table = MiUtility.Instance.TableList.Single();
            Assert.Equal("/data/roads.tab", table.TableFileName);
            Assert.True(table.IsVectorTable);
        }
    }
}
