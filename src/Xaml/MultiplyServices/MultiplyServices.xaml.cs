/*
 * Basket page. Each item gets a button that opens the amount keyboard for a non-fixed price, and a
 * refresh relabels every button with name and amount. A catalogue follows the shared
 * multiple-services context while the page is loaded.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using Dispatcher.Context;
using Dispatcher.Helpers;
using Dispatcher.PageContext;
using Button = Dispatcher.Controls.Button;

namespace Dispatcher.Xaml.MultiplyServices
{
    public partial class MultiplyServicesPage
    {
        public MultiplyServicesPage()
        {
            InitializeComponent();
            // The refresh writes label i onto button i, so both follow this list's order.
            var items = ModuleContext.ClientServiceManager.ClientServices.ToList();
            foreach (var item in items)
                Items.Children.Add(new Button(null, () =>
                {
                    if (!item.IsFixedPrice)
                        UIDispatcher.ShowMoneyInputKeyboard(false, item);
                }));
            PageTools.Refresh(this, () =>
            {
                for (var i = 0; i < items.Count; i++)
                    ((ContentControl)Items.Children[i]).Content = string.Format("{0}: {1:0.00}", items[i].Service?.Service?.Name, items[i].Amount);
            });
            Loaded += (sender, args) =>
            {
                Multi.Changed += OnChanged;
                // Subscribing before the reset makes its Changed fill the catalogue at once, with
                // no group open.
                Multi.ResetGroup();
            };
            // Unsubscribing stops the static context from refilling a page that has left the
            // screen.
            Unloaded += (sender, args) => Multi.Changed -= OnChanged;
        }

        private static ServicesPageContext Multi => ServiceContext.MultipleServicesContext;

        private void OnChanged(object sender, EventArgs e)
        {
            // Picking a group sets GroupId, which raises Changed and comes back here to refill the
            // catalogue.
            PageTools.FillCatalogue(Catalogue, Multi, true, id => Multi.GroupId = id);
        }

        private void OnPay(object sender, RoutedEventArgs e) => UIDispatcher.LoadSummaryOrReceivePaymentPage();

        private void OnBack(object sender, RoutedEventArgs e) => UIDispatcher.GoToPreviousPage();
    }
}
