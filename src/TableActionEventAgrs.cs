using System;

namespace TeltaTro.RasterEngine.OM
{
    /// <summary>
    /// Hold the arguments information for table actions
    /// </summary>
    public class TableActionEventAgrs : EventArgs
    {
        /// <summary>
        /// Used to store the table action type
        /// </summary>
        public TableActionType ActionType { get; private set; }

        /// <summary>
        /// Record the table which is associated with the event
        /// </summary>
        public IMiTable Table { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="table">collection that is currently clicked in layer manager</param>
        /// <param name="actionType">Type of action that was performed</param>
        public TableActionEventAgrs(IMiTable table, TableActionType actionType)
        {
            ActionType = actionType;
            Table = table;
        }
    }
}
