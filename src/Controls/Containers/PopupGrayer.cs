using System.Windows;
using System.Windows.Controls;

namespace Dispatcher.Controls.Containers
{
    /// <summary>
    /// The popup layer: covers the screen and centres its popup.
    /// </summary>
    public class PopupGrayer : ContentControl
    {
        public PopupGrayer()
        {
            HorizontalContentAlignment = HorizontalAlignment.Center;
            VerticalContentAlignment = VerticalAlignment.Center;
        }
    }
}
