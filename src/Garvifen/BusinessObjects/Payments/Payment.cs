/*
 * Covers a paid amount with its number and receipt, the screen places a service can be picked from
 * as power-of-two flags that combine, and the two payment methods.
 */
using System;

namespace Garvifen.BusinessObjects.Payments
{
    public class Payment
    {
        public long PayID { get; set; }
        public decimal Amount { get; set; }
        public string Receipt { get; set; }
    }

    /// <summary>
    /// Where on screen the customer picked the service.
    /// </summary>
    [Flags]
    public enum PaymentSource
    {
        AllServices = 1,
        LeftPanel = 2,
        InfoBoard = 4,
        GroupList = 8,
        NextPayments = 16,
        ProviderButton = 32
    }

    public enum PaymentMethod
    {
        Cash,
        CreditCard
    }
}
