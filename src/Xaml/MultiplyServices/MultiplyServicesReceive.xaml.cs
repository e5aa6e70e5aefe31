/*
 * Cash receive page for the whole basket; PageTools builds it, with the amount never editable.
 */
namespace Dispatcher.Xaml.MultiplyServices
{
    public partial class MultiplyServicesReceive
    {
        public MultiplyServicesReceive()
        {
            InitializeComponent();
            PageTools.AttachCash(this, Body, false);
        }
    }
}
