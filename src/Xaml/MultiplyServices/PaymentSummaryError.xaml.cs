/*
 * Page shown when a payment fails; its Done handler returns to the default page.
 */
using System.Windows;
using Dispatcher.Helpers;

namespace Dispatcher.Xaml.MultiplyServices
{
    public partial class PaymentSummaryError
    {
        public PaymentSummaryError()
        {
            InitializeComponent();
        }

        private void OnDone(object sender, RoutedEventArgs e) => UIDispatcher.LoadDefaultPage();
    }
}
