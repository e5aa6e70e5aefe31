using Dispatcher.Context;

namespace Dispatcher.Xaml.MultiplyServices
{
    /// <summary>
    /// Cash for the current service; a price the customer chooses is asked for first.
    /// </summary>
    public partial class OneServiceReceive
    {
        public OneServiceReceive()
        {
            InitializeComponent();
            PageTools.AttachCash(this, Body, !ModuleContext.ClientServiceManager.CurrentItem.IsFixedPrice);
        }
    }
}
