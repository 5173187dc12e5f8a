/*
 * Describes an open host table as the add-in sees it, with numeric codes for column kinds, data
 * formats and table types. MiUtility keys tables on TableAlias and IsTableOpen on TableFileName.
 * MiWindow reads IsRasterImage, IsVectorTable, ImageFileName and TableFileName to name map
 * documents.
 */
using System.Collections.Generic;

namespace TeltaTro.RasterEngine.OM
{
    public interface IMiTable
    {
        string TableFileName { get; set; }
        bool IsMappable { get; }
        bool IsRasterImage { get; }
        bool IsReadOnly { get; }
        bool IsTemporary { get; }
        bool IsVectorTable { get; }
        string ParentTableId { get; }
        string TableAlias { get; set; }
        string TableId { get; }
        string TableName { get; set; }
        TableType TableType { get; }
        TableDataFormat TableDataFormat { get; }
        string ImageFileName { get; set; }
        IList<ColumnDetail> Columns { get; }

      
        double GetTableHeight(string coordinateSystem);
        double GetTableWidth(string coordinateSystem);
        string CoOrdinateName { get; }
        string CoordsysClause { get; }
        string UnitName { get; }
        /// <summary>
        /// Tables reporting true here are never registered by MiUtility.AddMiTable.
        /// </summary>
        bool IsSeamlessTable { get; }
        bool IsRasterHandlerUsed { get; }
    }

    // ColumnType Enumeration 
    public enum ColumnType
    {
        /// <summary>
        /// Values are explicit and jump from 8 to 37, so members must keep their numbers.
        /// </summary>
        UNKNOWN = 0, /* Null means nothing assigned  */
        CHAR = 1, /* Double-quoted char field      */
        DECIMAL = 2, /* decimal type. n.n             */
        INTEGER = 3, /* Integer 4 bytes               */
        SMALLINT = 4, /* Integer 2 bytes               */
        DATE = 5, /* Date "8/5/93"                 */
        LOGICAL = 6, /* Logical True/False            */
        GRAPHIC = 7, /* TeltaTro type. Objx := Point   */
        FLOAT = 8, /* Float type. n.n               */
        TIME = 37, /* Time value */
        DATETIME = 38 /* Date & Time value */
    }

    public enum TableDataFormat
    {
        /// <summary>
        /// Explicit, non-contiguous values; a code with no member still casts to this type without
        /// error.
        /// </summary>
        None = 0,
        Dbase = 1, /* DBASE III & IV    *.dbf    */
        Lotus = 2, /* LOTUS 1-2-3 FMT *.wk1    */
        Ascii = 3, /* Ascii delimited   *.asc    */
        Excel = 4, /* Excel             *.xls    */
        Native = 5, /* TeltaTro           *.TAB    */
        Dao = 8, /* Personal Geo     *.Mdb */
        Odbc = 10,
        NativeX = 14,
        Gpkg = 15
    }

    public enum TableType
    {
        Unknown = 0, /* Type unknown                     */
        Table = 1, /* Table (read-only or writable)    */
        /// <summary>
        /// FindAndAddAllTables compares against this value to keep query results out of the
        /// registry.
        /// </summary>
        QueryResult = 2, /* Query result                     */
        View = 3, /* View                             */
        RasterImage = 4, /* TeltaTro Raster Table         */
        Linked = 5, /* Linked Table                     */
        WMSTable = 6, /* OGC WMS service                  */
        WFSTable = 7, /* OGC WFS service                  */
        FMETable = 8, /* FME service                      */
        TileServerRasterImage = 9, /* TeltaTro Tile Server Raster Table */
    }
}
