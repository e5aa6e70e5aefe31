using System.Linq;
using Dispatcher.Helpers;
using Garvifen.BusinessObjects.Payments;
using Garvifen.BusinessObjects.Service;
using Interfaces.ClientService;

namespace Dispatcher.Context
{
    /// <summary>
    /// The customer's choices around the basket: which item is current, how it is paid, and
    /// which pages validate it.
    /// </summary>
    public class ClientServiceContext
    {
        private readonly IClientServiceManager manager;
        private readonly ServiceDictionary dictionary;

        public ClientServiceContext(IClientServiceManager manager, ServiceDictionary dictionary)
        {
            this.manager = manager;
            this.dictionary = dictionary;
        }

        public int CurrentServiceID => manager.CurrentItem.ServiceId;
        public PaymentMethod PayMethod { get; set; }
        public bool IsMultiService { get; set; }
        public bool IsAddTemplate { get; set; }

        /// <summary>
        /// The last item of the service in the basket, or else the current item, takes the
        /// service and becomes current; false when there is no service.
        /// </summary>
        public bool LoadService(ServiceInfo svcinfo, bool loadEntryPage)
        {
            if (svcinfo?.Service == null)
                return false;

            var item = manager.ClientServices.LastOrDefault(s => s.ServiceId == svcinfo.Service.ServiceID) ?? manager.CurrentItem;
            item.Service = svcinfo;
            if (!manager.ClientServices.Contains(item))
                manager.ClientServices.Add(item);
            manager.CurrentItem = item;
            item.EntryPage = dictionary.GetValue<string>(item.ServiceId, "EntryPage");
            if (loadEntryPage)
                UIDispatcher.LoadEntryPage(item);
            return true;
        }

        public void ClearContext()
        {
            manager.Clear();
            IsMultiService = false;
            IsAddTemplate = false;
            ModuleContext.AllVariables.Clear();
        }

        /// <summary>
        /// Drops the items with no service behind them; true when any remain.
        /// </summary>
        public bool RemoveInvalidServices()
        {
            foreach (var item in manager.ClientServices.Where(s => s.ServiceId == 0).ToList())
                manager.ClientServices.Remove(item);
            return manager.ClientServices.Any();
        }

        public string GetValidationPage(IClientService item)
        {
            return dictionary.GetValue<string>(item.ServiceId, "ValidationPage") ?? string.Empty;
        }

        /// <summary>
        /// The first validation page among the basket's services.
        /// </summary>
        public string GetValidationPage()
        {
            return manager.ClientServices.Select(GetValidationPage).FirstOrDefault(p => p.Length > 0) ?? string.Empty;
        }

        public void EnsureCorrectPaymentMethod()
        {
            var methods = manager.CurrentItem.AvailablePaymentMethods;
            if (!methods.Contains(PayMethod))
                PayMethod = methods.FirstOrDefault();
        }
    }
}
