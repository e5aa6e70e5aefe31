using Dispatcher.Helpers;
using Garvifen.BusinessObjects.Service;

namespace Dispatcher.Controls.Buttons
{
    /// <summary>
    /// Shows a catalogue entry; a click opens it in the single or the multiple-services context.
    /// </summary>
    public class ServiceButton : Button
    {
        private ServiceInfo serviceInfo;

        public bool MultiContext { get; set; }

        public ServiceInfo ServiceInfo
        {
            get { return serviceInfo; }
            set { serviceInfo = value; Content = value?.ToString(); }
        }

        protected override void OnClick()
        {
            base.OnClick();
            UIDispatcher.ShowService(this, MultiContext);
        }
    }
}
