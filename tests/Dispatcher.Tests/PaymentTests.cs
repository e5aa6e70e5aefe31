/*
 * Tests payment handling: delivering basket items and fetching their receipts, closing the current
 * item, picking the receive page by payment method, and locking the service menu after wrong PINs.
 * Each basket is built from the sample kiosk data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AutoMapper;
using Dispatcher.Context;
using Dispatcher.Handlers;
using Dispatcher.Helpers;
using Dispatcher.Helpers.Router;
using Dispatcher.ServiceMenu;
using Garvifen.BusinessObjects.Payments;
using Interfaces.ClientService;
using Xunit;

namespace Dispatcher.Tests
{
    public class PaymentTests
    {
        private readonly ServiceManager catalogue = new ServiceManager(Path.Combine(AppContext.BaseDirectory, "Data", "Kiosk.xml"));

        [Fact]
        public void DeliveredPaymentsAreMappedAndGetTheirReceipts()
        {
            var manager = new ClientServiceManager();
            var receiver = new PaymentsReceiver(manager);
            manager.AddService(catalogue.GetServiceInfo(101));
            manager.AddService(catalogue.GetServiceInfo(102));
            manager.ClientServices.First().Amount = 25m;
            // Before delivery there are no receipts, and the call returns null rather than a
            // partial list.
            Assert.Null(receiver.GetPaymentCheck(manager.ClientServices.Select(s => s.PayId).ToArray()));

            foreach (var service in manager.ClientServices)
                receiver.DeliverCurrentPayment(service);
            // AutoMapper copies the IClientService members onto Payment by matching names. The
            // test expects PayID 1 and 2 in basket order, and amounts 25 (set above) and 50.
            Mapper.Initialize(cfg => cfg.CreateMap<IClientService, Payment>());
            var payments = Mapper.Map<IEnumerable<IClientService>, IEnumerable<Payment>>(manager.ClientServices).ToList();
            var receipts = receiver.GetPaymentCheck(manager.ClientServices.Select(s => s.PayId).ToArray());

            Assert.Equal(new[] { 1L, 2L }, payments.Select(p => p.PayID));
            Assert.Equal(new[] { 25m, 50m }, payments.Select(p => p.Amount));
            // A receipt names its service and prints the amount with two decimals. Asking for one
            // unknown pay id, 3, makes the whole answer null.
            Assert.Contains("Mobile top-up", receipts.Single(r => r.PayId == 1).Receipt);
            Assert.Contains("50.00", receipts.Single(r => r.PayId == 2).Receipt);
            Assert.Null(receiver.GetPaymentCheck(new[] { 1L, 3L }));
        }

        [Fact]
        public void PayAndCloseTakesTheCurrentItemOutOfTheBasket()
        {
            var manager = new ClientServiceManager();
            manager.AddService(catalogue.GetServiceInfo(102));
            // CurrentItem is set by hand because no context loads the service here.
            manager.CurrentItem = manager.ClientServices.Single();
            var paid = manager.CurrentItem;
            var receiver = new PaymentsReceiver(manager);
            receiver.PayAndCloseCurrentItem(false, true);
            // Afterwards the basket is empty and CurrentItem is a blank item with ServiceId 0, yet
            // the paid item's receipt can still be fetched by its pay id.
            Assert.Empty(manager.ClientServices);
            Assert.Equal(0, manager.CurrentItem.ServiceId);
            Assert.NotNull(receiver.GetPaymentCheck(new[] { paid.PayId }));
        }

        [Fact]
        public void RoutersPickTheReceivePage()
        {
            var cash = RouterFactory.GetRouter(PaymentMethod.Cash);
            // Cash routing depends on the page it comes from: the multiple-services page leads to
            // the basket cash page, and the payment method page leads to the one-service cash
            // page. A card paid from the multiple-services page goes to the card receive page.
            Assert.Equal(UIDispatcher.MultipleServicesCashReceivePage, cash.NextPage(UIDispatcher.MultipleServicesPage));
            Assert.Equal(UIDispatcher.OneServiceCashReceivePage, cash.NextPage("PaymentMethod"));
            Assert.Equal(RouterFactory.CardReceivePage, RouterFactory.GetRouter(PaymentMethod.CreditCard).NextPage(UIDispatcher.MultipleServicesPage));
        }

        [Fact]
        public void ServiceMenuLocksAfterThreeWrongPins()
        {
            var authorizer = new ServiceMenuAuthorizer();
            // With no stored PIN, or a wrong one, the login fails.
            Assert.False(authorizer.TryLogin("1", null));
            Assert.False(authorizer.TryLogin("1", "4815"));
            Assert.True(authorizer.TryLogin("4815", "4815"));
            // A success leaves the menu unlocked. MaxAttempts wrong tries in a row then lock it,
            // and after that even the right PIN fails.
            for (var i = 0; i < ServiceMenuAuthorizer.MaxAttempts; i++)
                Assert.False(authorizer.TryLogin("1", "4815"));
            Assert.True(authorizer.IsLoginLocked());
            Assert.False(authorizer.TryLogin("4815", "4815"));
        }
    }
}
