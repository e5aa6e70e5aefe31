/*
 * Catalogue page for choosing a single service. It fills the panel from the shared services page
 * context on load and again on each change of that context, listening only while loaded.
 */
using System;
using System.Windows;
using Dispatcher.Helpers;
using Dispatcher.PageContext;

namespace Dispatcher.Xaml
{
    public partial class Services
    {
        public Services()
        {
            InitializeComponent();
            Loaded += (sender, args) =>
            {
                // The context is static and outlives the page. Unsubscribing on Unloaded keeps it
                // from refilling, or holding on to, a page that is gone.
                Context.Changed += OnChanged;
                // Passing false makes single-service buttons; group buttons open their group
                // through UIDispatcher.LoadGroup.
                PageTools.FillCatalogue(Catalogue, Context, false, UIDispatcher.LoadGroup);
            };
            Unloaded += (sender, args) => Context.Changed -= OnChanged;
        }

        private static ServicesPageContext Context => ServiceContext.ServicesContext;

        /// <summary>
        /// A button set on the context turns its button view on, which lists again.
        /// </summary>
        private void OnChanged(object sender, EventArgs e)
        {
            // Setting IsButtonView raises Changed again, and that second call does the listing. A
            // new button therefore lists once, already in button view.
            if (Context.ButtonId != 0 && !Context.IsButtonView)
                Context.IsButtonView = true;
            else
                PageTools.FillCatalogue(Catalogue, Context, false, UIDispatcher.LoadGroup);
        }

        private void OnServiceMenu(object sender, RoutedEventArgs e) => UIDispatcher.ShowServiceMenu();
    }
}
