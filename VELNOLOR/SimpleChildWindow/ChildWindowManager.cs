/*
 * The host windows are shown modelessly. Each one's Closed handler re-enables the owner, detaches
 * the child, removes the host from the stack of open hosts and completes the waiting task. Closing
 * through the manager and closing by the user both go through that same handler.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace VELNOLOR.SimpleChildWindow
{
    /// <summary>
    /// Shows a ChildWindow in a borderless window over its owner. The task of ShowChildWindowAsync
    /// ends when the child is closed; CloseChildWindowAsync closes the one opened last.
    /// </summary>
    public static class ChildWindowManager
    {
        /// <summary>
        /// Open hosts with the most recently shown one on top; CloseChildWindowAsync closes from
        /// the top.
        /// </summary>
        private static readonly Stack<Window> _openHosts = new Stack<Window>();

        public static Task<T> ShowChildWindowAsync<T>(Window owner, ChildWindow childWindow)
        {
            // The task only signals closing; its result is always default(T).
            var closed = new TaskCompletionSource<T>();
            var host = new Window
            {
                Title = childWindow.Title,
                Content = childWindow,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen
            };
            if (owner != null)
            {
                host.Owner = owner;
                if (childWindow.IsModal)
                {
                    // Only modal children disable the owner; with no owner, nothing is disabled.
                    owner.IsEnabled = false;
                }
            }

            host.Closed += (sender, e) =>
            {
                if (owner != null)
                {
                    owner.IsEnabled = true;
                }
                // Detaching the content frees the ChildWindow from this host so it can be shown
                // again in another.
                host.Content = null;
                RemoveHost(host);
                // TrySetResult completes the task once, ending the caller's await.
                closed.TrySetResult(default);
            };

            _openHosts.Push(host);
            host.Show();
            return closed.Task;
        }

        public static Task CloseChildWindowAsync()
        {
            if (_openHosts.Count > 0)
            {
                // Close raises the host's Closed handler, which pops it through RemoveHost; with
                // nothing open this does nothing.
                _openHosts.Peek().Close();
            }
            return Task.CompletedTask;
        }

        private static void RemoveHost(Window host)
        {
            // Removes the host wherever it sits and keeps the others' order. Example: stack A, B,
            // C with C on top; closing B moves C aside, drops B and puts C back, leaving A, C.
            var others = new Stack<Window>();
            while (_openHosts.Count > 0)
            {
                var top = _openHosts.Pop();
                if (top == host)
                {
                    break;
                }
                others.Push(top);
            }
            while (others.Count > 0)
            {
                _openHosts.Push(others.Pop());
            }
        }
    }
}
