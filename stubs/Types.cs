/*
 * Stand-in for the host's SDK (namespace TeltaTro.Types), which can't be had: only the members
 * that the add-in calls, written from its callers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace TeltaTro.Types
{
    public interface ITeltaTroPro
    {
        string EvalMapBasicCommand(string command);
        void RunMapBasicCommand(string command, bool echo);
        IMapBasicApplication GetMapBasicApplication(string mbxname);
        IWindowCollection Windows { get; }
        void LogEvent(string source, string message, Dictionary<string, string> messageDetails);
    }

    public interface IMapBasicApplication
    {
        void CallMapBasicSubroutine(string name, string[] arguments);
    }

    public interface IWindowCollection : IEnumerable<IWindowInfo>
    {
        /// <summary>The window with that id, or null.</summary>
        IWindowInfo FromId(int windowId);
    }

    public enum WindowType
    {
        Mapper,
        TaskWindow
    }

    public interface IWindowInfo
    {
        string Caption { get; }
        bool IsDocumentWindow { get; }
        bool Visible { get; }
        string WindowGroup { get; }
        int WindowId { get; }
        WindowType WindowType { get; }
        bool IsReparented { get; }
        string Name { get; }
        bool IsEmbedded { get; }
        DateTime ActivatedTime { get; }
        DateTime CreationTime { get; }
        int EmbeddedParentWindowId { get; }
        bool IsEmbeddedActivatable { get; }
        bool IsPrismWindow { get; }
        void ActivateEmbeddedWindow();
        void Clone();
        void ToggleHide();
        void Close(bool bInteractive = false);
    }

    public interface ITeltaTroControl
    {
        object ContextHelpIdentifier { get; }
    }

    public interface ITeltaTroEvents
    {
        event EventHandler<IWindowInfo> FrontWindowChanged;
        event EventHandler<WindowActivatedEventArgs> WindowActivated;
        event EventHandler<IWindowInfo> WindowClosed;
        event EventHandler<IWindowInfo> WindowChanged;
        event EventHandler<TableEventArgs> TableClosed;
        event EventHandler<TableEventArgs> TableOpened;
        event EventHandler CloseAllExecuted;
        event EventHandler<TableRenameEventArgs> TableRenamed;
        event EventHandler<LayerSelectionEventArgs> LayerSelectionChanged;
        event EventHandler<LayerEventArgs> LayerUpdated;
        event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        event EventHandler<WorkSpaceEventArgs> WorkspacesOpened;
        event EventHandler<ITeltaTroControl> HelpExecuted;
        event EventHandler<KeyBoardEventArgs> KeyPressed;
        event EventHandler<MouseMoveEventArgs> MapWindowMouseMove;
        event EventHandler<CurrentToolChangedEventArgs> CurrentToolChanged;
    }

    public class TableEventArgs : EventArgs
    {
        public string TableAlias { get; set; }
    }

    public class TableRenameEventArgs : EventArgs
    {
    }

    public enum LayerEventTypes
    {
        Add,
        Move,
        Remove
    }

    public class LayerEventArgs : EventArgs
    {
        public LayerEventTypes EventType { get; set; }
        public IWindowInfo WindowInfo { get; set; }
        public int LayerNumber { get; set; }
    }

    public class LayerSelectionEventArgs : EventArgs
    {
        /// <summary>Window id / layer number pairs; a window repeats for each of its layers.</summary>
        public IList<KeyValuePair<int, int>> Items { get; set; }
    }

    public class WindowActivatedEventArgs : EventArgs
    {
        public IWindowInfo ActivatedWinInfo { get; set; }
        public IWindowInfo DeactivatedWinInfo { get; set; }
    }

    public class KeyBoardEventArgs : EventArgs
    {
        public IWindowInfo Window { get; set; }
        public Key Key { get; set; }
        public bool Handled { get; set; }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
    }

    public class WorkSpaceEventArgs : EventArgs
    {
    }

    public class MouseMoveEventArgs : EventArgs
    {
    }

    public class CurrentToolChangedEventArgs : EventArgs
    {
    }
}
