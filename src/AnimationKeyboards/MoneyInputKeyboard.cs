/*
 * A keypad for a decimal amount that writes to a client service rather than to the text input. The
 * typed text lives in a private field, and each change parses it with the invariant culture and
 * sets Amount on the service. That service is the one passed to ShowKeyboard or, when none was
 * passed, the manager's current item. Type allows a single point and at most two decimals. An
 * optional line above the keys shows PageTools.Due after each change.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Dispatcher.Context;
using Dispatcher.Xaml;
using Interfaces.ClientService;
using Interfaces.UI.Interfaces;

namespace Dispatcher.AnimationKeyboards
{
    /// <summary>
    /// Types the amount of the given client service, else of the current item.
    /// </summary>
    public class MoneyInputKeyboard : AnimatableKeyboard
    {
        private readonly TextBlock total = new TextBlock { FontSize = 28, HorizontalAlignment = HorizontalAlignment.Center };
        private IClientService service;
        private string typed = string.Empty;

        public MoneyInputKeyboard() : base("7 8 9|4 5 6|1 2 3|. 0 ←|CE OK")
        {
            Keys.Children.Insert(0, total);
        }

        /// <summary>
        /// Re-evaluated on each access, so the fallback follows the manager's current item as it
        /// changes.
        /// </summary>
        private IClientService Service => service ?? ModuleContext.ClientServiceManager?.CurrentItem;

        protected override string Text
        {
            get { return typed; }
            set
            {
                typed = value;
                if (Service != null)
                    Service.Amount = decimal.TryParse(typed, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var amount) ? amount : 0;
                ShowText();
            }
        }

        public override void ShowKeyboard(ITextInput target, Dictionary<string, object> parameters = null, IClientService clientService = null)
        {
            service = clientService;
            // Each show starts from empty text; the service amount is left as it is until the
            // first key, since the base ShowKeyboard calls ShowText, not the Text setter.
            typed = string.Empty;
            // The total line is hidden unless ShowTotal is true.
            total.Visibility = Get<bool>(parameters, "ShowTotal") ? Visibility.Visible : Visibility.Collapsed;
            base.ShowKeyboard(target, parameters, clientService);
        }

        protected override string Type(string key)
        {
            // Example: "12.5" plus "7" gives 4 - 2 = 2, which is not over 2, so the result is
            // "12.57"; after that 5 - 2 = 3, so every key is dropped, and a second "." is always
            // dropped. CE and backspace bypass this filter.
            return typed.Contains(".") && (key == "." || typed.Length - typed.IndexOf('.') > 2) ? string.Empty : key;
        }

        protected override void ShowText()
        {
            // Formatted with two decimals and a point whatever the machine culture.
            total.Text = "Σ " + PageTools.Due.ToString("0.00", CultureInfo.InvariantCulture);
        }
    }
}
