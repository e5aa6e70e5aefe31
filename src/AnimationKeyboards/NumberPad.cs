/*
 * A digit keypad with clear, backspace and OK, and no behaviour of its own.
 */
namespace Dispatcher.AnimationKeyboards
{
    public class NumberPad : AnimatableKeyboard
    {
        public NumberPad() : base("7 8 9|4 5 6|1 2 3|CE 0 ←|OK")
        {
        }
    }
}
