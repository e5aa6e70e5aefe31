/*
 * Pairs a payment's number with the receipt text written for it.
 */
namespace Garvifen.BusinessObjects.KioskApi.Data.Receipt
{
    public class PaymentReceipt
    {
        public long PayId { get; set; }
        public string Receipt { get; set; }
    }
}
