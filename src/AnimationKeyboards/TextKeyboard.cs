/*
 * A full keyboard of digits, letters and a few symbols that echoes the text above the keys.
 * ShowKeyboard reads IsPassword and Substitution before calling the base, so the first ShowText
 * already uses them. A masked echo repeats the substitution once per typed character.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Interfaces.ClientService;
using Interfaces.UI.Interfaces;

namespace Dispatcher.AnimationKeyboards
{
    /// <summary>
    /// Echoes the typed text above the keys; a password is echoed as its "Substitution" ("*"
    /// when none is given).
    /// </summary>
    public class TextKeyboard : AnimatableKeyboard
    {
        private readonly TextBlock echo = new TextBlock { FontSize = 28, HorizontalAlignment = HorizontalAlignment.Center };
        private bool isPassword;
        private string substitution;

        public TextKeyboard() : base("1 2 3 4 5 6 7 8 9 0 ←|Q W E R T Y U I O P CE|A S D F G H J K L @|Z X C V B N M - . _ OK|␣")
        {
            Keys.Children.Insert(0, echo);
        }

        public override void ShowKeyboard(ITextInput target, Dictionary<string, object> parameters = null, IClientService clientService = null)
        {
            isPassword = Get<bool>(parameters, "IsPassword");
            // A missing Substitution, or one that is not a string, falls back to "*".
            substitution = Get<string>(parameters, "Substitution") ?? "*";
            base.ShowKeyboard(target, parameters, clientService);
        }

        protected override void ShowText()
        {
            var text = Text;
            // For example, "abc" gives "***"; a longer substitution repeats as a whole, so "#-"
            // over two characters gives "#-#-".
            echo.Text = isPassword ? string.Concat(Enumerable.Repeat(substitution, text.Length)) : text;
        }
    }
}
