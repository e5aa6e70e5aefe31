using System;
using System.Windows;
using System.Windows.Threading;

namespace Utilities
{
    public static class Run
    {
        /// <summary>
        /// Synchronous on purpose: callers read the screen right after the action returns.
        /// </summary>
        public static void OnUiThread(Action action, DispatcherPriority priority)
        {
            var dispatcher = Application.Current.Dispatcher;
            if (dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke(action, priority);
        }
    }
}
