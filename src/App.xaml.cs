/*
 * Wires the kiosk at startup. It configures log4net, then builds the shared services from the
 * single data file Data\Kiosk.xml under the base directory and publishes them through
 * ModuleContext, DBContext and DependencyManager. It also maps IClientService to Payment in
 * AutoMapper. Only then does it create and show the window, hand its timer to UiManager and load
 * the start page.
 */
using System;
using System.IO;
using System.Windows;
using AutoMapper;
using Dispatcher.Context;
using Dispatcher.Controls;
using Dispatcher.Devices;
using Dispatcher.Handlers;
using Dispatcher.Helpers;
using Dispatcher.Validation;
using Dispatcher.Xaml.PersonalArea;
using Garvifen.BusinessObjects.Payments;
using Interfaces.ClientService;
using Interfaces.Device.Dispenser;
using Interfaces.RequisitesValidation;
using Utilities;

namespace Dispatcher
{
    public partial class App
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            log4net.Config.XmlConfigurator.Configure();
            // ServiceDictionary, LanguageContext and ServiceManager each load this same file
            // separately.
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Kiosk.xml");
            // One manager instance is shared by ClientServiceContext and PaymentsReceiver, so both
            // see the same basket.
            var manager = new ClientServiceManager();
            var dictionary = new ServiceDictionary(path);
            ModuleContext.ClientServiceManager = manager;
            ModuleContext.ServiceDictionary = dictionary;
            ModuleContext.LanguageContext = new LanguageContext(path);
            ModuleContext.ClientServiceContext = new ClientServiceContext(manager, dictionary);
            ModuleContext.StatisticAccounter = new StatisticAccounter();
            ModuleContext.PaymentsReceiver = new PaymentsReceiver(manager);
            DBContext.ServiceManager = new ServiceManager(path);
            DependencyManager.Register(new ApplicationContext());
            DependencyManager.Register(new PersonalAreaSession());
            DependencyManager.Register<IRequisitesValidator>(new RequisitesValidator());
            DependencyManager.Register<IDispenserManager>(new CardDispenser());
            Mapper.Initialize(cfg => cfg.CreateMap<IClientService, Payment>());

            // UIDispatcher adds its touch handler only when the main window already exists.
            var window = new UIWindow();
            MainWindow = window;
            window.Show();
            // Assigned after the window exists because the timer belongs to that window.
            ModuleContext.UiManager = window.TimerTimeout;
            UIDispatcher.LoadStartPage();
        }
    }
}
