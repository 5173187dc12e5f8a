/*
 * Stand-in for the host program, which can't be had: it answers each expression from the replies
 * its caller gives it as the host's state (matched ignoring white space and letter case) and
 * throws for one it has none for, records the commands run, subroutines called and events
 * logged, holds its windows, and raises each of its events on request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TeltaTro.Types;

namespace TeltaTro.StandIn
{
    public class StandInHost : ITeltaTroPro, ITeltaTroEvents, IMapBasicApplication
    {
        public IDictionary<string, string> Replies { get; } = new Dictionary<string, string>(new ExpressionComparer());
        public List<string> Commands { get; } = new List<string>();
        public List<string> Subroutines { get; } = new List<string>();
        public List<string> LoggedEvents { get; } = new List<string>();
        public WindowList Windows { get; } = new WindowList();

        IWindowCollection ITeltaTroPro.Windows => Windows;

        public string EvalMapBasicCommand(string command)
        {
            if (Replies.TryGetValue(command, out var reply))
                return reply;
            throw new InvalidOperationException("The host can't evaluate " + command);
        }

        public void RunMapBasicCommand(string command, bool echo) => Commands.Add(command);

        public IMapBasicApplication GetMapBasicApplication(string mbxname) => this;

        public void CallMapBasicSubroutine(string name, string[] arguments) => Subroutines.Add(name + "(" + string.Join(", ", arguments) + ")");

        public void LogEvent(string source, string message, Dictionary<string, string> messageDetails) => LoggedEvents.Add(source + ": " + message);

        /// <summary>Raises the named event to its handlers, as the host does.</summary>
        public void Raise(string eventName, object args)
        {
            var handler = (Delegate)typeof(StandInHost).GetField(eventName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this);
            handler?.DynamicInvoke(this, args);
        }

        public event EventHandler<IWindowInfo> FrontWindowChanged;
        public event EventHandler<WindowActivatedEventArgs> WindowActivated;
        public event EventHandler<IWindowInfo> WindowClosed;
        public event EventHandler<IWindowInfo> WindowChanged;
        public event EventHandler<TableEventArgs> TableClosed;
        public event EventHandler<TableEventArgs> TableOpened;
        public event EventHandler CloseAllExecuted;
        public event EventHandler<TableRenameEventArgs> TableRenamed;
        public event EventHandler<LayerSelectionEventArgs> LayerSelectionChanged;
        public event EventHandler<LayerEventArgs> LayerUpdated;
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<WorkSpaceEventArgs> WorkspacesOpened;
        public event EventHandler<ITeltaTroControl> HelpExecuted;
        public event EventHandler<KeyBoardEventArgs> KeyPressed;
        public event EventHandler<MouseMoveEventArgs> MapWindowMouseMove;
        public event EventHandler<CurrentToolChangedEventArgs> CurrentToolChanged;

        private class ExpressionComparer : IEqualityComparer<string>
        {
            public bool Equals(string x, string y) => Key(x) == Key(y);

            public int GetHashCode(string expression) => Key(expression).GetHashCode();

            private static string Key(string expression) => new string(expression.Where(c => !char.IsWhiteSpace(c)).ToArray()).ToLowerInvariant();
        }
    }

    public class WindowList : List<IWindowInfo>, IWindowCollection
    {
        public IWindowInfo FromId(int windowId) => this.FirstOrDefault(w => w.WindowId == windowId);
    }

    /// <summary>A host window; it opens in the host it is made for, and Close takes it away.</summary>
    public class StandInWindow : IWindowInfo
    {
        private readonly StandInHost _host;

        public StandInWindow(StandInHost host)
        {
            _host = host;
            host.Windows.Add(this);
        }

        public string Caption { get; set; }
        public bool IsDocumentWindow { get; set; }
        public bool Visible { get; set; } = true;
        public string WindowGroup { get; set; }
        public int WindowId { get; set; }
        public WindowType WindowType { get; set; }
        public bool IsReparented { get; set; }
        public string Name { get; set; }
        public bool IsEmbedded { get; set; }
        public DateTime ActivatedTime { get; set; }
        public DateTime CreationTime { get; set; } = DateTime.Now;
        public int EmbeddedParentWindowId { get; set; }
        public bool IsEmbeddedActivatable { get; set; }
        public bool IsPrismWindow { get; set; }

        public void ActivateEmbeddedWindow() => ActivatedTime = DateTime.Now;

        public void Clone() => new StandInWindow(_host) { Caption = Caption, IsDocumentWindow = IsDocumentWindow, WindowGroup = WindowGroup, WindowId = _host.Windows.Max(w => w.WindowId) + 1, WindowType = WindowType, Name = Name };

        public void ToggleHide() => Visible = !Visible;

        public void Close(bool bInteractive = false) => _host.Windows.Remove(this);
    }
}
