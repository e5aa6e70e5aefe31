/*
 * Card payment page. Pay enables Insert and waits on the card reader, and Insert feeds it the
 * typed number. The read result goes to UIDispatcher, which loads the final page for the whole
 * basket. Unloading the page cancels a pending read.
 */
using System.Windows;
using Dispatcher.Context;
using Dispatcher.Devices;
using Dispatcher.Helpers;

namespace Dispatcher.Xaml.MultiplyServices
{
    /// <summary>
    /// Pay waits for the card reader stand-in; Insert card puts the typed number into it.
    /// </summary>
    public partial class CardReceive
    {
        private readonly CardReader reader = new CardReader();

        public CardReceive()
        {
            InitializeComponent();
            PageTools.Refresh(this, () =>
            {
                Amount.Content = string.Format("Amount: {0:0.00}", PageTools.Due);
                // Pay stays off while a read is waiting (Insert enabled) or nothing is due.
                Pay.IsEnabled = PageTools.Due > 0 && !Insert.IsEnabled;
            });
            Unloaded += (sender, args) => reader.Cancel();
        }

        private void OnAmount(object sender, RoutedEventArgs e)
        {
            var item = ModuleContext.ClientServiceManager.CurrentItem;
            // A fixed price cannot be edited, so the amount keyboard opens only for free amounts.
            if (!item.IsFixedPrice)
                UIDispatcher.ShowMoneyInputKeyboard(false, item);
        }

        private void OnPay(object sender, RoutedEventArgs e)
        {
            Insert.IsEnabled = true;
            reader.ReadCard(result =>
            {
                Insert.IsEnabled = false;
                UIDispatcher.CardReaderOnCardInserted(result, card => UIDispatcher.LoadFinalPage(ModuleContext.ClientServiceManager.ClientServices));
            });
        }

        private void OnInsert(object sender, RoutedEventArgs e) => reader.Insert(CardNumber.Text);

        private void OnBack(object sender, RoutedEventArgs e) => UIDispatcher.ReturnFromPaymentPage();
    }
}
