using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Dispatcher.Context;
using Interfaces.ClientService;
using Interfaces.RequisitesValidation;

namespace Dispatcher.Validation
{
    /// <summary>
    /// Checks an entered requisite against the service's "RequisiteMask" off the UI thread.
    /// </summary>
    public class RequisitesValidator : IRequisitesValidator
    {
        private CancellationTokenSource cancellation;

        public bool ValidationInProgress => cancellation != null;

        /// <summary>
        /// True or false by the mask; null when aborted.
        /// </summary>
        public async Task<bool?> Validate(IClientService item, string requisite)
        {
            var current = cancellation = new CancellationTokenSource();
            var mask = ModuleContext.ServiceDictionary.GetValue(item.ServiceId.ToString(), "RequisiteMask", ".+");
            var valid = await Task.Run(() => Regex.IsMatch(requisite ?? string.Empty, "^(" + mask + ")$"));
            if (current.IsCancellationRequested)
                return null;
            if (cancellation == current)
                cancellation = null;
            return valid;
        }

        public void Abort()
        {
            cancellation?.Cancel();
            cancellation = null;
        }
    }
}
