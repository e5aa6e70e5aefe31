/*
 * Adds up to six suggestion buttons above a QWERTY layout. ShowKeyboard reads the entry list from
 * the parameters before the base shows the keyboard. After that, every text change reruns
 * ShowText, which rebuilds the suggestions from entries whose Text starts with the typed text,
 * ignoring case. Picking a suggestion replaces the text with its Value and hides the keyboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Interfaces.ClientService;
using Interfaces.UI.Interfaces;
using Button = Dispatcher.Controls.Button;

namespace Dispatcher.AnimationKeyboards.AutoComplete
{
    /// <summary>
    /// Letters, with the entries that start with the typed text above them.
    /// </summary>
    public class AutoCompleteKeyboard : AnimatableKeyboard
    {
        private readonly WrapPanel suggestions = new WrapPanel { HorizontalAlignment = HorizontalAlignment.Center };
        /// <summary>
        /// Starts as an empty array, so ShowText never enumerates null.
        /// </summary>
        private IEnumerable<AutoCompleteEntry> entries = new AutoCompleteEntry[0];

        public AutoCompleteKeyboard() : base("Q W E R T Y U I O P ←|A S D F G H J K L CE|Z X C V B N M ' - OK|␣")
        {
            // Index 0 places the suggestions above the key rows.
            Keys.Children.Insert(0, suggestions);
        }

        public override void ShowKeyboard(ITextInput target, Dictionary<string, object> parameters = null, IClientService clientService = null)
        {
            // The first list present wins, in the order UA, RU, EN; when none is present the list
            // is empty and no suggestions appear.
            entries = Get<IEnumerable<AutoCompleteEntry>>(parameters, "EntriesUA")
                ?? Get<IEnumerable<AutoCompleteEntry>>(parameters, "EntriesRU")
                ?? Get<IEnumerable<AutoCompleteEntry>>(parameters, "EntriesEN")
                ?? new AutoCompleteEntry[0];
            base.ShowKeyboard(target, parameters, clientService);
        }

        protected override void ShowText()
        {
            suggestions.Children.Clear();
            var typed = Text;
            // Empty typed text matches every entry that has a Text, so the first six appear;
            // entries whose Text is null are skipped.
            foreach (var entry in entries.Where(e => e.Text != null && e.Text.StartsWith(typed, StringComparison.OrdinalIgnoreCase)).Take(6))
                suggestions.Children.Add(new Button(entry.Text, () =>
                {
                    // Setting Text rebuilds the suggestions through ShowText before the keyboard
                    // hides.
                    Text = entry.Value;
                    HideControl();
                }));
        }
    }
}
