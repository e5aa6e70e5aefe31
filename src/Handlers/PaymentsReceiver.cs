/*
 * Payments are numbered from an in-memory counter starting at 1, and their receipts are kept in a
 * dictionary owned by the instance. A new instance therefore starts numbering again with no
 * receipts. GetPaymentCheck reads back what DeliverCurrentPayment stored, and
 * PayAndCloseCurrentItem runs delivery on the manager's current item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dispatcher.Context;
using Garvifen.BusinessObjects.KioskApi.Data.Receipt;
using Interfaces.ClientService;
using Interfaces.PaymentReceiver;
using log4net;

namespace Dispatcher.Handlers
{
    /// <summary>
    /// Numbers and records the kiosk's payments and writes their receipts, in place of the
    /// processing server, which is not part of the kiosk.
    /// </summary>
    public class PaymentsReceiver : IPaymentsReceiver
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(PaymentsReceiver));
        private readonly IClientServiceManager manager;
        private readonly Dictionary<long, PaymentReceipt> receipts = new Dictionary<long, PaymentReceipt>();
        private long lastPayId;

        public PaymentsReceiver(IClientServiceManager manager)
        {
            this.manager = manager;
        }

        public void DeliverCurrentPayment(IClientService service)
        {
            // The pre-increment makes the first number 1. The number is written onto the item so
            // its receipt can be looked up by PayId.
            service.PayId = ++lastPayId;
            // The receipt lines are the service name (empty when absent), the amount with two
            // decimals, #number, and the local date and time.
            receipts[service.PayId] = new PaymentReceipt
            {
                PayId = service.PayId,
                Receipt = string.Format("{0}\n{1:0.00}\n#{2}\n{3:dd.MM.yyyy HH:mm}", service.Service?.Service?.Name, service.Amount, service.PayId, DateTime.Now)
            };
            Logger.InfoFormat("Payment #{0}: service {1}, {2}", service.PayId, service.ServiceId, service.Amount);
        }

        public ICollection<PaymentReceipt> GetPaymentCheck(long[] payIds)
        {
            // The lookup is all-or-nothing: one unknown id gives null, not a partial list. An
            // empty array gives an empty list.
            return payIds.All(receipts.ContainsKey) ? payIds.Select(id => receipts[id]).ToList() : null;
        }

        /// <summary>
        /// Delivers the current item; closing takes it out of the basket.
        /// </summary>
        public void PayAndCloseCurrentItem(bool printReceipt, bool closeItem)
        {
            var item = manager.CurrentItem;
            DeliverCurrentPayment(item);
            // Printing here means writing the stored receipt text to the log.
            if (printReceipt)
                Logger.Info(receipts[item.PayId].Receipt);
            if (closeItem)
            {
                manager.ClientServices.Remove(item);
                // A fresh ClientService replaces the closed item, so CurrentItem no longer refers
                // to what was removed from the basket.
                manager.CurrentItem = new ClientService();
            }
        }
    }
}
