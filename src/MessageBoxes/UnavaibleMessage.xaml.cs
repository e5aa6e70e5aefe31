/*
 * Code-behind for a popup whose close handler only closes the dialog window through UIDispatcher.
 */
using System.Windows;
using Dispatcher.Helpers;

namespace Dispatcher.MessageBoxes
{
    public partial class UnavaibleMessage
    {
        public UnavaibleMessage()
        {
            InitializeComponent();
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            UIDispatcher.CloseDialogWindow();
        }
    }
}
