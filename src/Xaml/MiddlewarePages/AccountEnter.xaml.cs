/*
 * Account entry page. Next hands the typed account and NextCommand to PageTools.EnterRequisite,
 * and Back leaves the service. The logo is collapsed when UIDispatcher returns none.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Dispatcher.Commands;
using Dispatcher.Helpers;

namespace Dispatcher.Xaml.MiddlewarePages
{
    public partial class AccountEnter
    {
        public AccountEnter()
        {
            InitializeComponent();
            var logo = UIDispatcher.GetServiceLogoImage(null);
            if (logo == null)
                Logo.Visibility = Visibility.Collapsed;
            else
                Logo.Source = new BitmapImage(logo);
        }

        /// <summary>
        /// This is settable, so a caller can send Next somewhere other than the validation page.
        /// </summary>
        public ICommand NextCommand { get; set; } = new ActionCommand(UIDispatcher.LoadValidationPage);

        private void OnNext(object sender, RoutedEventArgs e) => PageTools.EnterRequisite(Account.Text, NextCommand);

        private void OnBack(object sender, RoutedEventArgs e) => UIDispatcher.ReturnFromService();
    }
}
