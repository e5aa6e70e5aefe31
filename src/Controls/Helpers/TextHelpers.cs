/*
 * Text helpers for controls: a design-mode check, an extension that rebuilds a TextBlock's inlines
 * so each line feed becomes a LineBreak, and a wrapping TextBlock whose FormattedText setter runs
 * that extension.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Dispatcher.Controls.Helpers
{
    public static class DesignerHelper
    {
        /// <summary>
        /// A new DependencyObject reads the design-mode attached property's current default, which
        /// a designer host sets.
        /// </summary>
        public static bool IsDesignMode => DesignerProperties.GetIsInDesignMode(new DependencyObject());
    }

    public static class TextBlockExtensions
    {
        /// <summary>
        /// Shows the text with its line breaks.
        /// </summary>
        public static void SetFormattedText(this TextBlock textBlock, string text)
        {
            // Clearing first makes each call replace the previous content instead of appending to
            // it.
            textBlock.Inlines.Clear();
            // Removing "\r" makes "\r\n" and "\n" both a single break; null becomes one empty
            // line. For example, "a\r\nb" gives Run "a", LineBreak, Run "b".
            var lines = (text ?? string.Empty).Replace("\r", string.Empty).Split('\n');
            for (var i = 0; i < lines.Length; i++)
            {
                // A break goes before every line but the first, so n lines give n - 1 breaks.
                if (i > 0)
                    textBlock.Inlines.Add(new LineBreak());
                textBlock.Inlines.Add(new Run(lines[i]));
            }
        }
    }

    public class FormattedTextBlock : TextBlock
    {
        private string formattedText;

        public FormattedTextBlock()
        {
            TextWrapping = TextWrapping.Wrap;
            FontSize = 26;
        }

        public string FormattedText
        {
            get { return formattedText; }
            // The getter returns the string as it was set, not the rebuilt inlines.
            set { formattedText = value; this.SetFormattedText(value); }
        }
    }
}
