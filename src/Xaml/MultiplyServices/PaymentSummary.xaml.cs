/*
 * Final page that shows each payment's receipt from the page parameter, separated by blank lines,
 * or a thank-you when no parameter was given. Done returns to the default page.
 */
using System.Linq;
using System.Windows;
using Dispatcher.Helpers;

namespace Dispatcher.Xaml.MultiplyServices
{
    public partial class PaymentSummary
    {
        public PaymentSummary()
        {
            InitializeComponent();
            // The text is set on Loaded, so the parameter has to be in place before the page
            // loads.
            Loaded += (sender, args) => Receipts.Text = PageParameter == null
                ? "Thank you"
                : string.Join("\n\n", PageParameter.Payments.Select(p => p.Receipt));
        }

        private void OnDone(object sender, RoutedEventArgs e) => UIDispatcher.LoadDefaultPage();
    }
}
