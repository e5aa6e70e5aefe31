/*
 * A digit keypad that also types '+', with no behaviour of its own.
 */
namespace Dispatcher.AnimationKeyboards
{
    public class PhoneNumberKeyboard : AnimatableKeyboard
    {
        public PhoneNumberKeyboard() : base("7 8 9|4 5 6|1 2 3|+ 0 ←|CE OK")
        {
        }
    }
}
