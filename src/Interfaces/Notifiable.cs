/*
 * Callbacks for the inactivity timeout and for a closing window.
 */
namespace Interfaces
{
    public interface ITimeoutNotifiable
    {
        void TimerTimeout();
    }

    public interface ICloseNotifiable
    {
        void WindowClosing();
    }
}
