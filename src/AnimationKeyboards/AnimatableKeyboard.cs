/*
 * Builds an on-screen keyboard from a layout string and slides it in and out of view. The
 * constructor turns each '|'-separated row into a centred horizontal panel of buttons, and each
 * button sends its key to Press. Press reads the current text, edits it for the special keys or
 * appends the key after it passes through the overridable Type filter, then writes it back through
 * Text. Writing Text updates the target input and calls ShowText, so subclasses can refresh what
 * they display. ShowKeyboard hides the other keyboards in the same panel, binds the target and
 * slides this one up; HideControl slides it down and collapses it once the animation ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Interfaces.ClientService;
using Interfaces.UI.Interfaces;
using Button = Dispatcher.Controls.Button;

namespace Dispatcher.AnimationKeyboards
{
    /// <summary>
    /// Keys from a layout: rows split by '|', keys by spaces; "←" deletes, "CE" clears, "OK" hides,
    /// "␣" is a space. Slides up (hiding the other keyboards) and down.
    /// </summary>
    public abstract class AnimatableKeyboard : UserControl, IAnimatableKeyboard
    {
        private const double SlideDistance = 400;
        /// <summary>
        /// The keyboard starts 400 units below its resting place; Slide animates Y between this
        /// offset and 0.
        /// </summary>
        private readonly TranslateTransform slide = new TranslateTransform(0, SlideDistance);
        /// <summary>
        /// Holds the requested state; the completion handler of a hide reads it, so a show that
        /// arrives mid-slide keeps the control visible.
        /// </summary>
        private bool shown;
        /// <summary>
        /// May be null: Text then reads as empty and writes only refresh the display.
        /// </summary>
        private ITextInput target;

        protected AnimatableKeyboard(string layout)
        {
            // Collapsed until ShowKeyboard, so the keyboard takes no space and no touches while it
            // is not in use.
            Visibility = Visibility.Collapsed;
            Background = Brushes.WhiteSmoke;
            RenderTransform = slide;
            foreach (var row in layout.Split('|'))
            {
                var line = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
                foreach (var key in row.Split(' '))
                {
                    // The foreach variable is fresh on each pass, so every lambda presses its own
                    // key; the space key gets a 480 minimum width against 80 for the others.
                    line.Children.Add(new Button(key, () => Press(key)) { MinWidth = key == "␣" ? 480 : 80 });
                }
                // Keys already exists here because property initializers run before the
                // constructor body.
                Keys.Children.Add(line);
            }
            // Subclasses then insert their own elements at index 0 of Keys, which places them
            // above these rows.
            Content = Keys;
        }

        protected StackPanel Keys { get; } = new StackPanel();

        protected virtual string Text
        {
            // With no target bound, the keys edit an empty string.
            get { return target?.Text ?? string.Empty; }
            set
            {
                if (target != null)
                    target.Text = value;
                // Runs even when there is no target, so the subclass display still follows the
                // edit.
                ShowText();
            }
        }

        public virtual void ShowKeyboard(ITextInput target, Dictionary<string, object> parameters = null, IClientService clientService = null)
        {
            // Only runs when the keyboard sits directly in a Panel; the loop also reaches this
            // keyboard, which then re-shows below because shown is set back to true before the
            // collapse check runs.
            if (Parent is Panel panel)
                foreach (var keyboard in panel.Children.OfType<IAnimatableKeyboard>())
                    keyboard.HideControl();
            // The target is set before ShowText, so the first display reflects the new input;
            // subclass overrides set their own state before calling here for the same reason.
            this.target = target;
            shown = true;
            Visibility = Visibility.Visible;
            Slide(0);
            ShowText();
        }

        public void HideControl()
        {
            // A repeated hide is ignored, so hiding every sibling only animates the keyboards that
            // are shown.
            if (!shown)
                return;
            shown = false;
            Slide(SlideDistance);
        }

        protected static T Get<T>(Dictionary<string, object> parameters, string name)
        {
            // Yields default(T) when parameters is null, the key is missing, or the value is not a
            // T; for example, a missing bool reads as false and a missing list as null.
            return parameters != null && parameters.TryGetValue(name, out var value) && value is T typed ? typed : default;
        }

        /// <summary>
        /// Hook through which subclasses filter typed keys; returning an empty string drops the
        /// key.
        /// </summary>
        protected virtual string Type(string key) => key;

        /// <summary>
        /// Shows what the text now is, where a keyboard shows it.
        /// </summary>
        protected virtual void ShowText()
        {
        }

        private void Press(string key)
        {
            // The text is read once, so each edit below starts from the value at the moment of the
            // press.
            var text = Text;
            switch (key)
            {
                case "OK":
                    HideControl();
                    break;
                case "CE":
                    Text = string.Empty;
                    break;
                case "←":
                    // Backspace on empty text writes back the same empty text, which still
                    // refreshes the display.
                    Text = text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
                    break;
                default:
                    // The space key becomes " " before the filter; for example, "AB" followed by
                    // "C" gives "ABC".
                    Text = text + Type(key == "␣" ? " " : key);
                    break;
            }
        }

        private void Slide(double to)
        {
            // The animation has no From value, so a slide that starts mid-animation continues from
            // the current offset and reaches the target in 0.2 s.
            var animation = new DoubleAnimation(to, TimeSpan.FromSeconds(0.2));
            // Only a hide collapses the control at the end, and it checks shown again because a
            // show may have come in during the slide.
            if (!shown)
                animation.Completed += (sender, args) => { if (!shown) Visibility = Visibility.Collapsed; };
            // BeginAnimation replaces any animation already running on Y.
            slide.BeginAnimation(TranslateTransform.YProperty, animation);
        }
    }
}
