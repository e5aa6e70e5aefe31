/*
 * The kiosk button, with touch-sized minimums, margin and font; the second constructor sets the
 * content and runs an action on each Click.
 */
namespace Dispatcher.Controls
{
    /// <summary>
    /// The kiosk's button, sized for a finger.
    /// </summary>
    public class Button : System.Windows.Controls.Button
    {
        public Button()
        {
            MinHeight = 80;
            MinWidth = 160;
            Margin = new System.Windows.Thickness(8);
            FontSize = 24;
        }

        public Button(object content, System.Action click) : this()
        {
            Content = content;
            // The action receives neither the sender nor the event arguments.
            Click += (sender, args) => click();
        }
    }
}
