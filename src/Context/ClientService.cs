using System.Collections.Generic;
using Garvifen.BusinessObjects.Payments;
using Garvifen.BusinessObjects.Service;
using Interfaces.ClientService;

namespace Dispatcher.Context
{
    /// <summary>
    /// One payment in the customer's basket; with no service it is the blank item.
    /// </summary>
    public class ClientService : IClientService
    {
        private decimal amount;

        public ClientService(ServiceInfo service = null)
        {
            Service = service;
        }

        public int ServiceId => Service?.Service?.ServiceID ?? 0;
        public ServiceInfo Service { get; set; }
        public PaymentSource PaymentSource { get; set; }
        public string EntryPage { get; set; }
        public bool IsFixedPrice => Service?.Service?.IsFixedPrice ?? false;
        public decimal MinRequiredCash => Service?.Service?.MinRequiredCash ?? decimal.Zero;
        public IEnumerable<PaymentMethod> AvailablePaymentMethods => Service?.Service?.PaymentMethods ?? new PaymentMethod[0];
        public long PayId { get; set; }
        public IDictionary<string, object> Variables { get; } = new Dictionary<string, object>();

        /// <summary>
        /// A fixed price is the service's price; otherwise what the customer entered.
        /// </summary>
        public decimal Amount
        {
            get { return IsFixedPrice ? MinRequiredCash : amount; }
            set { amount = value; }
        }

        public bool HasNotNullVariable(string name)
        {
            return Variables.TryGetValue(name, out var value) && value != null;
        }
    }

    public class ClientServiceManager : IClientServiceManager
    {
        public IClientService CurrentItem { get; set; } = new ClientService();
        public ICollection<IClientService> ClientServices { get; } = new List<IClientService>();

        public void AddService(ServiceInfo service)
        {
            ClientServices.Add(new ClientService(service));
        }

        /// <summary>
        /// Empties the basket; the current item becomes a blank one outside it.
        /// </summary>
        public void Clear()
        {
            ClientServices.Clear();
            CurrentItem = new ClientService();
        }
    }
}
