/*
 * Kinds of table change carried by table events; values fixed explicitly.
 */
namespace TeltaTro.RasterEngine.OM
{
    public enum TableActionType
    {
        TableRemoved = 0,
        TableAdded = 1,
        TableUpdated = 2
    }
}
