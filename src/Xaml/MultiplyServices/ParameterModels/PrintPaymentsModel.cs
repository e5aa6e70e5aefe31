/*
 * Page parameter that carries the payments to print and the kind of check; Original is the only
 * kind defined.
 */
using System.Collections.Generic;
using Garvifen.BusinessObjects.Payments;

namespace Dispatcher.Xaml.MultiplyServices.ParameterModels
{
    public enum CheckType
    {
        Original
    }

    public class PrintPaymentsModel
    {
        public CheckType CheckType { get; set; }
        public ICollection<Payment> Payments { get; set; }
    }
}
