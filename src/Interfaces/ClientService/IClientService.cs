/*
 * Contracts for a basket item (a chosen service with its amount, payment number and variables) and
 * for the manager holding the basket and the item being worked on.
 */
using System.Collections.Generic;
using Garvifen.BusinessObjects.Payments;
using Garvifen.BusinessObjects.Service;

namespace Interfaces.ClientService
{
    public interface IClientService
    {
        int ServiceId { get; }
        ServiceInfo Service { get; set; }
        PaymentSource PaymentSource { get; set; }
        string EntryPage { get; set; }
        bool IsFixedPrice { get; }
        decimal MinRequiredCash { get; }
        IEnumerable<PaymentMethod> AvailablePaymentMethods { get; }
        long PayId { get; set; }
        decimal Amount { get; set; }
        /// <summary>
        /// Named values that pages attach to the item, such as a login or a validation message.
        /// </summary>
        IDictionary<string, object> Variables { get; }
        bool HasNotNullVariable(string name);
    }

    public interface IClientServiceManager
    {
        IClientService CurrentItem { get; set; }
        ICollection<IClientService> ClientServices { get; }
        void AddService(ServiceInfo service);
        void Clear();
    }
}
