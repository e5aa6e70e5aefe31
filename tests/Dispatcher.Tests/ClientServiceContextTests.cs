/*
 * Tests the client service context against the sample kiosk data: loading services into the
 * basket, dropping items that have no service, falling back to an allowed payment method, and
 * clearing state. Each test gets a fresh basket manager and context over the same data file. The
 * helper repeats the page loader's order of steps.
 */
using System.IO;
using System.Linq;
using Dispatcher.Context;
using Garvifen.BusinessObjects.Payments;
using Xunit;

namespace Dispatcher.Tests
{
    public class ClientServiceContextTests
    {
        /// <summary>
        /// Sample data found beside the test assembly; the catalogue and the dictionary both read
        /// it.
        /// </summary>
        private static readonly string DataPath = Path.Combine(System.AppContext.BaseDirectory, "Data", "Kiosk.xml");
        private readonly ServiceManager catalogue = new ServiceManager(DataPath);
        private readonly ClientServiceManager manager = new ClientServiceManager();
        private readonly ClientServiceContext context;

        public ClientServiceContextTests()
        {
            context = new ClientServiceContext(manager, new ServiceDictionary(DataPath));
        }

        // As UIDispatcher.LoadServicePage does it: a second service is added before it is loaded.
        private bool LoadServicePage(int serviceId)
        {
            var info = catalogue.GetServiceInfo(serviceId);
            // The first load fills the blank item that is already current. Later loads add an item
            // first, so the basket holds one item per loaded service.
            if (context.CurrentServiceID != 0)
                manager.AddService(info);
            return context.LoadService(info, false);
        }

        [Fact]
        public void LoadServiceFillsTheBlankItemThenAddsTheNext()
        {
            Assert.True(LoadServicePage(101));
            Assert.Equal(101, context.CurrentServiceID);
            Assert.Equal("Generic/PhoneEnter", manager.CurrentItem.EntryPage);
            Assert.Single(manager.ClientServices);

            Assert.True(LoadServicePage(102));
            Assert.Equal(new[] { 101, 102 }, manager.ClientServices.Select(s => s.ServiceId));
            Assert.Equal(102, context.CurrentServiceID);
            Assert.Equal(50m, manager.CurrentItem.Amount);

            // Id 999 has no service in the data, so loading it fails and the basket keeps its two
            // items.
            Assert.False(context.LoadService(catalogue.GetServiceInfo(999), false));
            Assert.Equal(2, manager.ClientServices.Count);
        }

        [Fact]
        public void RemoveInvalidServicesDropsItemsWithoutService()
        {
            manager.AddService(null);
            // The test expects false here, before any service has been loaded.
            Assert.False(context.RemoveInvalidServices());
            LoadServicePage(101);
            manager.AddService(catalogue.GetServiceInfo(999));
            // The item added for 999 has no service and is dropped, leaving only 101; true reports
            // that something was removed.
            Assert.True(context.RemoveInvalidServices());
            Assert.Equal(101, manager.ClientServices.Single().ServiceId);
        }

        [Fact]
        public void PaymentMethodFallsBackToTheFirstAvailable()
        {
            // Cash is not allowed for 103 and CreditCard comes first among its methods, so Cash is
            // replaced.
            LoadServicePage(103);
            context.PayMethod = PaymentMethod.Cash;
            context.EnsureCorrectPaymentMethod();
            Assert.Equal(PaymentMethod.CreditCard, context.PayMethod);

            // After the switch to 101 the method is still CreditCard, whether it was kept or
            // chosen again as 101's first method.
            LoadServicePage(101);
            context.EnsureCorrectPaymentMethod();
            Assert.Equal(PaymentMethod.CreditCard, context.PayMethod);
        }

        [Fact]
        public void ClearContextEmptiesTheBasketAndFlags()
        {
            LoadServicePage(101);
            context.IsMultiService = true;
            context.IsAddTemplate = true;
            // This flag lives in the module-wide variables, outside the context, yet ClearContext
            // is expected to reset it to null as well.
            ModuleContext.AllVariables["information_message_already_shown"] = true;
            context.ClearContext();
            Assert.Empty(manager.ClientServices);
            Assert.Equal(0, context.CurrentServiceID);
            Assert.False(context.IsMultiService || context.IsAddTemplate);
            Assert.Null(ModuleContext.AllVariables["information_message_already_shown"]);
        }
    }
}
