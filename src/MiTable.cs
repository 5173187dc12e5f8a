/*
 * An open host table, named by its alias. Each fact is the host's answer to TableInfo,
 * RasterTableInfo or ColumnInfo; logical answers are "T" or "F".
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace TeltaTro.RasterEngine.OM
{
    public class MiTable : IMiTable
    {
        /// <summary>
        /// Construction queries the host right away: the name, the file, the type (through
        /// IsRasterImage) and, for raster tables only, the image file; a non-raster table gets an
        /// empty ImageFileName.
        /// </summary>
        public MiTable(string tableAlias)
        {
            TableAlias = tableAlias;
            // TableAlias must be set before these calls, since every TableInfo expression is built
            // from it.
            TableName = TableInfo(1);
            TableFileName = TableInfo(19);
            ImageFileName = IsRasterImage ? MiMapBasicUtility.EvalMapBasicCommand($"RasterTableInfo({TableAlias}, 1)") : string.Empty;
        }

        /// <summary>
        /// The table behind a layer of a map window
        /// </summary>
        public MiTable(int windowId, int layerNumber)
            : this(new MiMapBasicUtility().GetTableAliasByLayerId(windowId, layerNumber))
        {
        }

        public string TableAlias { get; set; }
        public string TableName { get; set; }
        public string TableFileName { get; set; }
        public string ImageFileName { get; set; }
        /// <summary>
        /// Unlike the four fields set in the constructor, this and the computed properties below
        /// ask the host anew on every read, so they follow the host's current answers.
        /// </summary>
        public string TableId => TableInfo(2);
        public string ParentTableId { get; }
        /// <summary>
        /// ParseInt turns an unparsable or empty answer into 0, so TableType is then the enum's
        /// zero value.
        /// </summary>
        public TableType TableType => (TableType)ParseInt(TableInfo(3));
        public TableDataFormat TableDataFormat { get; }
        /// <summary>
        /// Only the exact answer "T" counts as true; any other answer, including "t", is false.
        /// </summary>
        public bool IsMappable => TableInfo(5) == "T";
        public bool IsReadOnly => TableInfo(6) == "T";
        public bool IsTemporary => TableInfo(7) == "T";
        public bool IsSeamlessTable => TableInfo(24) == "T";
        public bool IsRasterImage => TableType == TableType.RasterImage;
        public bool IsVectorTable => TableType == TableType.Table && IsMappable;
        public bool IsRasterHandlerUsed => MiMapBasicUtility.IsRasterHandlerUsed(TableAlias);
        public string CoordsysClause => TableInfo(29);
        public string CoOrdinateName => MiMapBasicUtility.SelectProjectionInfo(CoordsysClause);

        /// <summary>
        /// The unit quoted in the coordsys clause
        /// </summary>
        public string UnitName
        {
            get
            {
                // For a clause such as CoordSys Earth Projection 8, 104, "m", 0, the split on
                // quotes gives three parts and parts[1] is m; with no quote or with a single quote
                // there are at most two parts and the result is empty.
                var parts = CoordsysClause.Split('"');
                return parts.Length > 2 ? parts[1] : string.Empty;
            }
        }

        /// <summary>
        /// The count comes from TableInfo attribute 4; a count of 0 or an unparsable answer gives
        /// an empty list, and the list is rebuilt with fresh host queries on each read.
        /// </summary>
        public IList<ColumnDetail> Columns =>
            Enumerable.Range(1, ParseInt(TableInfo(4)))
                      .Select(n => new ColumnDetail(ColumnInfo(n, 1), (ColumnType)ParseInt(ColumnInfo(n, 3))))
                      .ToList();

        public double GetTableWidth(string coordinateSystem)
        {
            var bounds = GetBounds(coordinateSystem);
            // Width is max x minus min x, both read in the coordsys that was passed in.
            return bounds[2] - bounds[0];
        }

        public double GetTableHeight(string coordinateSystem)
        {
            var bounds = GetBounds(coordinateSystem);
            return bounds[3] - bounds[1];
        }

        /// <summary>
        /// Min x, min y, max x and max y in the given coordsys; the session's coordsys is set back
        /// </summary>
        private double[] GetBounds(string coordinateSystem)
        {
            // The session coordsys is read before switching so it can be set back afterwards,
            // leaving the session as it was.
            var sessionCoordsys = MiMapBasicUtility.EvalMapBasicCommand("SessionInfo(1)");
            MiMapBasicUtility.ExecuteMapBasicCommand($"Set {coordinateSystem}");
            // InvariantCulture makes "12.5" parse the same whatever the machine's culture uses as
            // its decimal separator.
            var bounds = new[] { 20, 21, 22, 23 }.Select(n => double.Parse(TableInfo(n), CultureInfo.InvariantCulture)).ToArray();
            MiMapBasicUtility.ExecuteMapBasicCommand($"Set {sessionCoordsys}");
            return bounds;
        }

        private string TableInfo(int attribute)
        {
            return MiMapBasicUtility.EvalMapBasicCommand($"TableInfo({TableAlias}, {attribute})");
        }

        private string ColumnInfo(int column, int attribute)
        {
            // Columns are named by position, so column 2 of Roads is asked as ColumnInfo(Roads,
            // "COL2", 3).
            return MiMapBasicUtility.EvalMapBasicCommand($"ColumnInfo({TableAlias}, \"COL{column}\", {attribute})");
        }

        private static int ParseInt(string value)
        {
            // The success flag is dropped, so null, "" or "abc" all give TryParse's 0.
            int.TryParse(value, out var result);
            return result;
        }
    }

    /// <summary>
    /// A table column: its name and type
    /// </summary>
    public class ColumnDetail
    {
        public ColumnDetail(string columnName, ColumnType columnType)
        {
            ColumnName = columnName;
            ColumnType = columnType;
        }

        public string ColumnName { get; private set; }
        public ColumnType ColumnType { get; private set; }
    }
}
