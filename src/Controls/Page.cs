using System.Windows.Controls;
using Dispatcher.Helpers;
using Interfaces;
using Interfaces.UI.Interfaces;

namespace Dispatcher.Controls
{
    /// <summary>
    /// A kiosk screen: starts the inactivity countdown when shown and goes to the default page
    /// when it runs out.
    /// </summary>
    public class Page : UserControl, IPage, ITimeoutNotifiable
    {
        public Page()
        {
            Loaded += (sender, args) => UIDispatcher.StartTimer();
        }

        public bool ShowTimer { get; set; }

        public virtual void TimerTimeout()
        {
            UIDispatcher.LoadDefaultPage();
        }
    }
}
