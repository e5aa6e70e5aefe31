/*
 * A one-second DispatcherTimer drives the number shown in a TextBlock. StartTimer sets the length
 * and starts counting, and NotifyScreenContentChanged decides whether the control is visible at
 * all. A touch restart reuses startSeconds, so it keeps the length chosen by the last StartTimer
 * call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Dispatcher.Context;
using Dispatcher.Helpers;
using Interfaces.UI;
using Utilities;

namespace Dispatcher.Controls
{
    /// <summary>
    /// The inactivity countdown: shows the seconds left and at zero hands over to
    /// UIDispatcher.OnTimerTimeout. A touch restarts a running countdown.
    /// </summary>
    public class TimerTimeout : UserControl, IUiManager
    {
        private const int DefaultSeconds = 60;
        private readonly DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        private readonly TextBlock secondsText = new TextBlock { FontSize = 32 };
        /// <summary>
        /// This is the length of the current countdown. The touch handler restarts with it.
        /// </summary>
        private int startSeconds;
        private int secondsLeft;

        public TimerTimeout()
        {
            Content = secondsText;
            timer.Tick += (sender, args) => Tick();
            var appContext = DependencyManager.Resolve<ApplicationContext>();
            // Without a registered ApplicationContext, touches never restart the countdown.
            if (appContext != null)
                appContext.ScreenTouched += (sender, args) => { if (timer.IsEnabled) StartTimer(startSeconds); };
        }

        public void StartTimer(int? seconds = null)
        {
            // An explicit argument wins, then the "TimerTimeout" setting, then 60. The last ??
            // also covers a null ServiceDictionary.
            startSeconds = seconds ?? ModuleContext.ServiceDictionary?.GetValue(string.Empty, "TimerTimeout", DefaultSeconds) ?? DefaultSeconds;
            secondsLeft = startSeconds;
            secondsText.Text = secondsLeft.ToString();
            timer.Start();
        }

        public void StopTimer()
        {
            timer.Stop();
        }

        /// <summary>
        /// The countdown is shown only on a page that asks for it.
        /// </summary>
        public void NotifyScreenContentChanged()
        {
            // The == true comparison treats a null ScreenPage as a page without a timer, so the
            // control collapses.
            Visibility = UIDispatcher.ScreenPage?.ShowTimer == true ? Visibility.Visible : Visibility.Collapsed;
        }

        private void Tick()
        {
            // The decrement comes before the display. From 60, the first tick shows 59, and the
            // sixtieth shows 0 and ends the countdown.
            secondsText.Text = (--secondsLeft).ToString();
            if (secondsLeft > 0)
                return;
            StopTimer();
            UIDispatcher.OnTimerTimeout();
        }
    }
}
