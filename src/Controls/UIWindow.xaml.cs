using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace Dispatcher.Controls
{
    public partial class UIWindow : Window
    {
        public UIWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the popup layer over the screen, on a dark background or, inverted, a light one.
        /// </summary>
        public void ShowDialogMessage(bool blurBackground = true, bool useInvertedBackground = false)
        {
            ScreenContent.Effect = blurBackground ? new BlurEffect { Radius = 8 } : null;
            PopupGrayer.Background = new SolidColorBrush(useInvertedBackground ? Color.FromArgb(160, 255, 255, 255) : Color.FromArgb(160, 0, 0, 0));
            PopupGrayer.Visibility = Visibility.Visible;
        }

        public void HideDialogMessage()
        {
            ScreenContent.Effect = null;
            PopupGrayer.Visibility = Visibility.Collapsed;
        }
    }
}
