using System.Windows.Controls;
using System.Windows.Input;
using Dispatcher.Helpers;
using Interfaces.UI.Interfaces;

namespace Dispatcher.Controls
{
    /// <summary>
    /// A text field filled from the on-screen keyboard that a touch opens.
    /// </summary>
    public class TextInput : TextBox, ITextInput
    {
        public TextInput()
        {
            FontSize = 28;
            IsReadOnly = true;
        }

        /// <summary>
        /// A password is typed on the text keyboard, which does not echo it.
        /// </summary>
        public bool IsPassword { get; set; }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            ShowKeyboard();
        }

        protected virtual void ShowKeyboard()
        {
            if (IsPassword)
                UIDispatcher.ShowTextKeyboard(this, true);
            else
                UIDispatcher.ShowKeyboard(this);
        }
    }

    public class PhoneInput : TextInput, IPhoneInput
    {
        protected override void ShowKeyboard()
        {
            UIDispatcher.ShowPhoneNumberKeyboard(this);
        }
    }
}
