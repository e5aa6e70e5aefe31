using System.Collections.Generic;
using Garvifen.BusinessObjects.KioskApi.Data.Receipt;
using Interfaces.ClientService;

namespace Interfaces.PaymentReceiver
{
    public interface IPaymentsReceiver
    {
        void DeliverCurrentPayment(IClientService service);
        /// <summary>
        /// Null when any of the payments was never delivered.
        /// </summary>
        ICollection<PaymentReceipt> GetPaymentCheck(long[] payIds);
        void PayAndCloseCurrentItem(bool printReceipt, bool closeItem);
    }
}
