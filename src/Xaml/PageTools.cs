using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Dispatcher.Context;
using Dispatcher.Controls.Buttons;
using Dispatcher.Devices;
using Dispatcher.Helpers;
using Dispatcher.PageContext;
using Dispatcher.Validation;
using Interfaces.RequisitesValidation;
using Utilities;
using Button = Dispatcher.Controls.Button;

namespace Dispatcher.Xaml
{
    public static class PageTools
    {
        // The cash inserted stays in the acceptor until a payment takes it.
        private static readonly BillAcceptor Acceptor = new BillAcceptor();

        /// <summary>
        /// Runs refresh on show and twice a second while shown: the money keyboard tells nobody.
        /// </summary>
        public static void Refresh(FrameworkElement page, Action refresh)
        {
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(0.5) };
            timer.Tick += (sender, args) => refresh();
            page.Loaded += (sender, args) => { refresh(); timer.Start(); };
            page.Unloaded += (sender, args) => timer.Stop();
        }

        // The basket's total: LoadFinalPage delivers every item of it.
        public static decimal Due => ModuleContext.ClientServiceManager.ClientServices.Sum(s => s.Amount);

        /// <summary>
        /// The button's services in button view, else the groups or the open group's entries.
        /// </summary>
        public static void FillCatalogue(Panel panel, ServicesPageContext context, bool multi, Action<int> openGroup)
        {
            var manager = DBContext.ServiceManager;
            panel.Children.Clear();
            if (context.GroupId == -1 && !context.IsButtonView)
            {
                foreach (var group in manager.GetGroups())
                    panel.Children.Add(new Button(group.Name, () => openGroup(group.GroupID)));
                return;
            }
            panel.Children.Add(new Button("All services", context.ResetGroup));
            var entries = context.IsButtonView ? manager.GetServicesForButton(context.ButtonId) : manager.GetGroupEntries(context.GroupId);
            foreach (var entry in entries)
                panel.Children.Add(new ServiceButton { ServiceInfo = entry, MultiContext = multi });
        }

        /// <summary>
        /// The amount due (editAmount: by the money keyboard), bills into the bill acceptor
        /// stand-in, and Pay once they cover it.
        /// </summary>
        public static void AttachCash(FrameworkElement page, Panel body, bool editAmount)
        {
            var item = ModuleContext.ClientServiceManager.CurrentItem;
            Action edit = () => { if (editAmount) UIDispatcher.ShowMoneyInputKeyboard(false, item); };
            var info = new Button(null, edit);
            var bills = new WrapPanel();
            foreach (var note in new[] { 10m, 20m, 50m, 100m, 200m })
                bills.Children.Add(new Button(note, () => Acceptor.BillInserted(note)));
            var change = new Button { Content = "Add a payment for the change" };
            change.Click += UIDispatcher.ShowAdditionalService;
            var pay = new Button("Pay", () =>
            {
                Acceptor.Collect();
                UIDispatcher.LoadFinalPage(ModuleContext.ClientServiceManager.ClientServices);
            });
            foreach (var child in new UIElement[] { info, bills, new Button("Back", UIDispatcher.ReturnFromPaymentPage), change, pay })
                body.Children.Add(child);
            page.Loaded += (sender, args) => edit();
            Refresh(page, () =>
            {
                info.Content = string.Format("Due: {0:0.00}   Inserted: {1:0.00}", Due, Acceptor.Inserted);
                pay.IsEnabled = Acceptor.Inserted >= Due && Acceptor.Inserted > 0;
            });
        }

        /// <summary>
        /// Keeps the requisite as "account" and runs next if the service's mask accepts it.
        /// </summary>
        public static async void EnterRequisite(string text, ICommand next)
        {
            var item = ModuleContext.ClientServiceManager.CurrentItem;
            item.Variables["account"] = text;
            var validator = (RequisitesValidator)DependencyManager.Resolve<IRequisitesValidator>();
            UIDispatcher.ShowValidationWindow();
            var valid = await validator.Validate(item, text);
            if (valid == null)
                return;
            UIDispatcher.CloseDialogWindow();
            if (valid.Value)
                next.Execute(null);
            else
                UIDispatcher.ShowValidationFailedMessage();
        }
    }
}
