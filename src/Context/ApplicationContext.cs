/*
 * Relays screen touches: a call to OnScreenTouched notifies every ScreenTouched subscriber, if
 * there are any.
 */
using System;

namespace Dispatcher.Context
{
    public class ApplicationContext
    {
        public event EventHandler ScreenTouched;

        public void OnScreenTouched()
        {
            ScreenTouched?.Invoke(this, EventArgs.Empty);
        }
    }
}
