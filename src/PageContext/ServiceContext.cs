/*
 * Two static list states, one for the services page and one for the multiple-services page. Each
 * raises Changed whenever its group, button or view changes, so the page listening to it rebuilds
 * its list.
 */
using System;

namespace Dispatcher.PageContext
{
    public static class ServiceContext
    {
        public static ServicesPageContext ServicesContext { get; } = new ServicesPageContext();
        public static ServicesPageContext MultipleServicesContext { get; } = new ServicesPageContext();
    }

    /// <summary>
    /// What a services list shows; the page on screen re-lists on each Changed.
    /// </summary>
    public class ServicesPageContext
    {
        private int groupId = -1;
        private bool isButtonView;
        private int buttonId;

        public event EventHandler Changed;

        /// <summary>
        /// -1 means no group is open.
        /// </summary>
        public int GroupId
        {
            get { return groupId; }
            // Changed is raised even when the value is unchanged, so each assignment re-lists.
            set { groupId = value; OnChanged(); }
        }

        public bool IsButtonView
        {
            get { return isButtonView; }
            set { isButtonView = value; OnChanged(); }
        }

        public int ButtonId
        {
            get { return buttonId; }
            set { buttonId = value; OnChanged(); }
        }

        /// <summary>
        /// Writes the fields directly and raises Changed once, where the three setters would raise
        /// it three times.
        /// </summary>
        public void ResetGroup()
        {
            groupId = -1;
            buttonId = 0;
            isButtonView = false;
            OnChanged();
        }

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
