/*
 * Lists one button for each payment method the current service allows. Choosing one stores it in
 * the service context and opens the receive page.
 */
using System.Windows;
using Dispatcher.Context;
using Dispatcher.Helpers;
using Button = Dispatcher.Controls.Button;

namespace Dispatcher.Xaml
{
    public partial class PaymentMethodPage
    {
        public PaymentMethodPage()
        {
            InitializeComponent();
            foreach (var method in ModuleContext.ClientServiceManager.CurrentItem.AvailablePaymentMethods)
                Methods.Children.Add(new Button(method, () =>
                {
                    // Stored before the page change, so the chosen method is already in place when
                    // the receive page loads.
                    ModuleContext.ClientServiceContext.PayMethod = method;
                    UIDispatcher.LoadPaymentReceivePage();
                }));
        }

        /// <summary>
        /// Back leaves the payment flow without storing a method.
        /// </summary>
        private void OnBack(object sender, RoutedEventArgs e) => UIDispatcher.ReturnFromPaymentPage();
    }
}
