/*
 * Drives the single WPF main window of the kiosk: it swaps screen content and the popup layer,
 * records screen names on a back stack, and routes the customer between service selection,
 * validation, payment and summary screens. Every named page switch goes through LoadPageInner,
 * which stops the inactivity timer, blocks touches briefly, hides any keyboard and popup, and on
 * certain screens wipes the client session before building the XAML page from its name. Popups
 * share one MessageBoxTimer that closes them after a number of seconds and then restarts the
 * inactivity timer. On-screen keyboards are created once, added to the window's keyboard container
 * on first use, and tracked through ActiveKeyBoard so the next page load can hide them. Most entry
 * points marshal onto the UI thread because the System.Timers timers raise Elapsed on pool threads
 * and WPF elements may only be touched on their own thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using AutoMapper;
using Dispatcher.AnimationKeyboards;
using Dispatcher.AnimationKeyboards.AutoComplete;
using Dispatcher.Commands;
using Dispatcher.Context;
using Dispatcher.Controls;
using Dispatcher.Controls.Base;
using Dispatcher.Controls.Buttons;
using Dispatcher.Controls.Containers;
using Dispatcher.Controls.Helpers;
using Dispatcher.Handlers;
using Dispatcher.Handlers.Barcode;
using Dispatcher.Helpers.Router;
using Dispatcher.MessageBoxes;
using Dispatcher.PageContext;
using Dispatcher.ServiceMenu;
using Dispatcher.Validation;
using Dispatcher.Xaml;
using Dispatcher.Xaml.Generic;
using Dispatcher.Xaml.MiddlewarePages;
using Dispatcher.Xaml.MultiplyServices;
using Dispatcher.Xaml.MultiplyServices.ParameterModels;
using Dispatcher.Xaml.PersonalArea;
using Dispatcher.Xaml.PersonalArea.Helpers;
using Interfaces;
using Interfaces.ClientService;
using Interfaces.Device.Dispenser;
using Interfaces.Event.Dialog;
using Interfaces.Language;
using Interfaces.PaymentReceiver;
using Interfaces.RequisitesValidation;
using Interfaces.UI;
using Interfaces.UI.Interfaces;
using log4net;
using Microsoft.Windows.Controls;
using Network.ServiceClients.Model;
using Garvifen.BusinessObjects.Client;
using Garvifen.BusinessObjects.KioskApi.Data.Receipt;
using Garvifen.BusinessObjects.Payments;
using Garvifen.BusinessObjects.Service;
using Garvifen.BusinessObjects.Statistic;
using Garvifen.Common.BusinessObjects;
using Utilities;
using Button = Dispatcher.Controls.Button;
using Page = Dispatcher.Controls.Page;
using CalendarMode = Microsoft.Windows.Controls.CalendarMode;
using CalendarDateRange = Microsoft.Windows.Controls.CalendarDateRange;

namespace Dispatcher.Helpers
{
    /// <summary>
    /// All state here is static and shared by every screen, so a change to any field affects the
    /// whole kiosk session, not one page.
    /// </summary>
    public static class UIDispatcher
    {
        /// <summary>
        /// Page names are paths under the Xaml folder without the extension; LoadPageInner turns
        /// "Ticket/TicketSummary" into "Dispatcher;Component/Xaml/Ticket/TicketSummary.xaml".
        /// </summary>
        public const string ServicesPage = "Services";
        public const string DefaultPage = "UIStart";
        public const string FinalPaymentPage = "MultiplyServices/PaymentSummary";
        public const string FinalTicketPage = "Ticket/TicketSummary";
        public const string FinalErrorPaymentPage = "MultiplyServices/PaymentSummaryError";
        /// <summary>
        /// MultipleServicesPage and MultiplyServices hold the same path, so a CurrentPage
        /// comparison against either one matches the same screen.
        /// </summary>
        public const string MultipleServicesPage = "MultiplyServices/MultiplyServices";
        public const string IdentityStartPage = "SkinIdentityStartPage";
        public const string SearchServicePage = "Search/SearchPage";
        public const string OneServiceCashReceivePage = "MultiplyServices/OneServiceReceive";
        public const string MultiplyServices = "MultiplyServices/MultiplyServices";
        public const string MultipleServicesCashReceivePage = "MultiplyServices/MultiplyServicesReceive";
        /// <summary>
        /// Loading any of these pages makes LoadPageInner end the customer's session work and clear
        /// the back history; the skin's start page is treated the same way by IsClearPage even
        /// though it is not listed here.
        /// </summary>
        public static readonly String[] ClearPages = { DefaultPage, ServicesPage, SearchServicePage, PersonalAreaPages.MainPage,
			FinalPaymentPage };
        private static readonly string[] FinalPages = { FinalPaymentPage };
        /// <summary>
        /// Filled on the first read of MainWindow and reused afterwards.
        /// </summary>
        private static UIWindow mainWindow;
        /// <summary>
        /// One-shot 600 ms timer started on each page load; when it fires the main window accepts
        /// touches again, so taps during a screen change are ignored.
        /// </summary>
        private static readonly Timer PressWaitTimer = new Timer { Interval = TimeSpan.FromSeconds(0.6).TotalMilliseconds, AutoReset = false, Enabled = false };
        /// <summary>
        /// One-shot popup auto-close timer; its interval is set per popup by StartMessageBoxTimer
        /// before each start.
        /// </summary>
        private static readonly Timer MessageBoxTimer = new Timer { Enabled = false, AutoReset = false };
        /// <summary>
        /// The keyboard shown most recently; HideKeyboard hides it and sets it back to null on
        /// every page load.
        /// </summary>
        public static IAnimatableKeyboard ActiveKeyBoard;
        private static readonly ILog Logger = LogManager.GetLogger("UIDispatcher");

        /// <summary>
        /// Backing fields for ScreenContent and PopupContent; assign through the properties so the
        /// window's presenters are updated as well.
        /// </summary>
        private static FrameworkElement screenContent;
        private static UIElement popupContent;

        private static readonly BarcodeScannerHandler barcodeScannerHandler = new BarcodeScannerHandler();

        /// <summary>
        /// Has the EventHandler shape so it can be attached to events directly; sender and
        /// arguments are ignored.
        /// </summary>
        public static void ShowAdditionalService(object sender, EventArgs e)
        {
            ServiceCommands.LoadChangeSelectorWindowCommand.Execute(null);
        }

        private static IClientServiceManager ClientServiceManager
        {
            get { return ModuleContext.ClientServiceManager; }
        }

        /// <summary>
        /// The main window's inactivity countdown; every access goes through MainWindow, so it
        /// needs Application.Current.MainWindow to be a UIWindow.
        /// </summary>
        private static TimerTimeout TimerControl
        {
            get { return MainWindow.TimerTimeout; }
        }

        /// <summary>
        /// Runs once, on first use of the class. A mouse-down on the main window reports a screen
        /// touch to ApplicationContext, but only if the main window already exists at that moment;
        /// otherwise no touch handler is added.
        /// </summary>
        static UIDispatcher()
        {
            IsInDesignMode = DesignerHelper.IsDesignMode;
            PressWaitTimer.Elapsed += PressWaitTimerTick;
            MessageBoxTimer.Elapsed += MessageBoxTimerOnTick;
            var appContext = DependencyManager.Resolve<ApplicationContext>();
            if (Application.Current.MainWindow != null)
                Mouse.AddMouseDownHandler(Application.Current.MainWindow, (sender, args) => { appContext.OnScreenTouched(); });
        }

        /// <summary>
        /// Elapsed arrives on a pool thread, so the stop and the hit-test change are posted to the
        /// UI thread.
        /// </summary>
        private static void PressWaitTimerTick(object sender, EventArgs e)
        {
            Run.OnUiThread(() =>
            {
                PressWaitTimer.Stop();
                MainWindow.IsHitTestVisible = true;
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Runs when a popup's timeout expires: the popup is told first if it implements
        /// ITimeoutNotifiable, so it can react while still shown, then the inactivity timer is
        /// restarted and the popup is closed.
        /// </summary>
        private static void MessageBoxTimerOnTick(object sender, EventArgs eventArgs)
        {
            Run.OnUiThread(() =>
            {
                var dispatcherTimer = sender as DispatcherTimer;
                if (dispatcherTimer != null)
                    dispatcherTimer.Stop();

                var timeoutNotifiable = PopupContent as ITimeoutNotifiable;
                if (timeoutNotifiable != null )
                    timeoutNotifiable.TimerTimeout();

                TimerControl.StartTimer();
                CloseDialogWindow();
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Handles expiry of the inactivity timer: the timer is stopped and the current page, if it
        /// implements ITimeoutNotifiable, decides what happens next; nothing restarts the timer
        /// here.
        /// </summary>
        public static void OnTimerTimeout()
        {
            Run.OnUiThread(() =>
            {
                TimerControl.StopTimer();
                var timeoutNotifiable = ScreenPage as ITimeoutNotifiable;
                if (timeoutNotifiable != null)
                    timeoutNotifiable.TimerTimeout();
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// The initializer runs first, then the static constructor overwrites the value with
        /// DesignerHelper.IsDesignMode, so the value seen at run time is the constructor's.
        /// </summary>
        public static Boolean IsInDesignMode { get; } = true;

        /// <summary>
        /// Names of earlier screens, most recent on top. The 10 is only the initial capacity; the
        /// stack grows past it.
        /// </summary>
        public static Stack<string> PageLoadingHistory = new Stack<string>(10);

        /// <summary>
        /// Reads the top of the history without removing it; null when the history is empty.
        /// </summary>
        public static String PreviousPage
        {
            get { return PageLoadingHistory.Any() ? PageLoadingHistory.Peek() : null; }
        }

        public static String CurrentPage { get; set; }

        /// <summary>
        /// Compared against StartPage, which depends on the active skin, so the same CurrentPage
        /// can be a start page under one skin and not another.
        /// </summary>
        public static Boolean IsStartPage
        {
            get { return String.Equals(CurrentPage, StartPage); }
        }

        public static Boolean IsNotStartPage
        {
            get { return !IsStartPage; }
        }

        /// <summary>
        /// Setting the content also pushes it into the window's presenter and tells the UI manager,
        /// when one exists, that the screen changed.
        /// </summary>
        public static FrameworkElement ScreenContent
        {
            get { return screenContent; }
            set
            {
                screenContent = value;
                MainWindow.ScreenContent.Content = value;
                var uiManager = ModuleContext.UiManager;
                if (uiManager != null)
                    uiManager.NotifyScreenContentChanged();
            }
        }

        /// <summary>
        /// Returns null when the application's main window is not a UIWindow, and the cache is
        /// filled only once a non-null value is found.
        /// </summary>
        public static UIWindow MainWindow
        {
            get { return mainWindow ?? (mainWindow = Application.Current.MainWindow as UIWindow); }
        }

        /// <summary>
        /// Falls back to "Services" when the skin gives a null or empty start page.
        /// </summary>
        public static String StartPage
        {
            get
            {
                var startPage = SkinManager.ActiveStartPage;
                return String.IsNullOrEmpty(startPage) ? ServicesPage : startPage;
            }
        }

        /// <summary>
        /// Null when the current screen content does not implement IPage.
        /// </summary>
        public static IPage ScreenPage
        {
            get { return ScreenContent as IPage; }
        }

        /// <summary>
        /// Assigning also places the element in the window's popup layer; showing or hiding that
        /// layer is done separately through ShowDialogMessage and HideDialogMessage.
        /// </summary>
        public static UIElement PopupContent
        {
            get { return popupContent; }
            set
            {
                popupContent = value;
                MainWindow.PopupGrayer.Content = value;
            }
        }

        public static SkinManager SkinManager { get; } = new SkinManager();

        /// <summary>
        /// Safe to call with no keyboard shown; ActiveKeyBoard is cleared so a second call does
        /// nothing.
        /// </summary>
        private static void HideKeyboard()
        {
            if (ActiveKeyBoard != null)
            {
                ActiveKeyBoard.HideControl();
                ActiveKeyBoard = null;
            }
        }

        /// <summary>
        /// With a null id, the service id of the client service manager's current item is used; the
        /// logo is read from the service dictionary under the key "LogoImage".
        /// </summary>
        public static Uri GetServiceLogoImage(int? serviceId)
        {
            int sId = serviceId ?? ModuleContext.ClientServiceManager.CurrentItem.ServiceId;
            return ModuleContext.ServiceDictionary.GetValue<Uri>(sId, "LogoImage");
        }

        /// <summary>
        /// Stops the popup timer first so a pending auto-close cannot fire on the next popup, lets
        /// an ICloseNotifiable popup react, then hides the popup layer. PopupContent itself is left
        /// in place. Any exception is logged as a warning and not rethrown.
        /// </summary>
        public static void CloseDialogWindow()
        {
            Run.OnUiThread(() =>
            {
                try
                {
                    MessageBoxTimer.Stop();
                    var closeNotifierPopup = PopupContent as ICloseNotifiable;
                    if (closeNotifierPopup != null)
                        closeNotifierPopup.WindowClosing();

                    MainWindow.HideDialogMessage();
                }
                catch (Exception ex)
                {
                    Logger.Warn("Неопознанная ошибка при вызове CloseDialogWindow", ex);
                }
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Loads the Services page as a forward navigation, so it enters the history and, being a
        /// clear page, also resets the client context.
        /// </summary>
        public static void LoadServicesPage()
        {
            LoadPage(ServicesPage, false, false, true);
        }

        /// <summary>
        /// Resolves StartPage inside the UI-thread call, so the skin's start page is read when the
        /// load actually runs.
        /// </summary>
        public static void LoadStartPage()
        {
            Run.OnUiThread(() =>
            {
                LoadPage(StartPage, false, false, true);
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Example: "Search/SearchPage" is a clear page, so the session is reset on entry, while
        /// "ClientBank/Login" is not.
        /// </summary>
        public static Boolean IsClearPage(String pageName)
        {
            return String.Equals(pageName, StartPage) || ClearPages.Contains(pageName);
        }

        /// <summary>
        /// Narrower than IsClearPage: "Search/SearchPage" clears the client context through
        /// IsClearPage but does not fully clear the personal area session, while "UIStart" and
        /// "Services" do both.
        /// </summary>
        public static Boolean IsClearClientContext(String pageName)
        {
            return String.Equals(pageName, StartPage) || String.Equals(pageName, DefaultPage) || String.Equals(pageName, ServicesPage);
        }

        /// <summary>
        /// isBackProcess keeps the current page off the history stack, reloadPage forces a reload
        /// even when pageName equals CurrentPage, and showTimer is passed on to the new page.
        /// </summary>
        public static void LoadPage(String pageName, Boolean isBackProcess = false, Boolean reloadPage = false, Boolean showTimer = true)
        {
            Run.OnUiThread(() =>
            {
                LoadPageInner(pageName, uri => (Page)Application.LoadComponent(uri), isBackProcess, reloadPage, showTimer);
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Same as LoadPage, but the XAML root must be a ParameterizedPage&lt;T&gt;; the parameter
        /// is assigned before the page becomes screen content, so the page can read it when it is
        /// shown. A root of another type fails the cast and goes to the general exception branch.
        /// </summary>
        public static void LoadPage<T>(String pageName, T pageParameter, Boolean isBackProcess = false, Boolean reloadPage = false, Boolean showTimer = true)
        {
            Run.OnUiThread(() =>
            {
                LoadPageInner(pageName, uri =>
                {
                    var page = (ParameterizedPage<T>)Application.LoadComponent(uri);
                    page.PageParameter = pageParameter;
                    return page;
                }, isBackProcess, reloadPage, showTimer);
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Order matters: the old page name is pushed before any session cleanup, CurrentPage is
        /// set before the page is built so a missing page can be rolled back, and the screen is
        /// replaced last. The createPage delegate lets both LoadPage overloads share this path.
        /// </summary>
        private static void LoadPageInner(String pageName, Func<Uri, Page> createPage, Boolean isBackProcess, Boolean reloadPage, Boolean showTimer)
        {
            Logger.Info("#DEBUG# var previousPage = CurrentPage;");
            var previousPage = CurrentPage;
            try
            {
                Logger.Info("#DEBUG# if (string.IsNullOrEmpty(pageName)) return;");
                // A null or empty name does nothing: no timer stop, no history change.
                if (String.IsNullOrEmpty(pageName))
                {
                    return;
                }
                Logger.Info("#DEBUG# if (!reloadPage && pageName == CurrentPage) return;");
                // Without reloadPage, choosing the page already shown does nothing, so a repeated
                // tap cannot stack duplicate history entries.
                if (!reloadPage && pageName == CurrentPage)
                {
                    return;
                }

                Logger.Info("#DEBUG# TimerControl.StopTimer();");
                // The inactivity timer is stopped here; the new page is expected to start its own
                // through StartTimer. Touches are then blocked until PressWaitTimer fires 600 ms
                // later.
                TimerControl.StopTimer();
                Logger.Info("#DEBUG# PressWaitTimer.Start();");
                PressWaitTimer.Start();
                Logger.Info("#DEBUG# MainWindow.IsHitTestVisible = false;");
                MainWindow.IsHitTestVisible = false;
                Logger.Info("#DEBUG# HideKeyboard();");
                HideKeyboard();
                Logger.Info("#DEBUG# CloseDialogWindow();");
                CloseDialogWindow();

                Logger.Info("#DEBUG# if (CurrentPage != null && !isBackProcess) ");
                if (CurrentPage != null) // We want to skip an empty start page in back history
                    if (!isBackProcess)
                    {
                        Logger.Info("#DEBUG# PageLoadingHistory.Push(CurrentPage);");
                        // Back navigation does not push, otherwise GoToPreviousPage would put back
                        // the page it has just left.
                        PageLoadingHistory.Push(CurrentPage);
                    }

                Logger.Info("#DEBUG# if (IsClearPage(pageName)) ");
                // Entering a clear page ends the customer's work in progress: pending personal
                // area logins, any running requisites validation, dispenser state needing release,
                // and the client service context.
                if (IsClearPage(pageName))
                {
                    // The personal area main page keeps its pending login tasks, because it is
                    // listed among the clear pages while still being part of the login flow.
                    if (pageName != PersonalAreaPages.MainPage)
                    {
                        var session = DependencyManager.Resolve<PersonalAreaSession>();
                        Logger.Info("#DEBUG# session.ClearLoginTasks();");
                        session.ClearLoginTasks();
                    }
                    var requisitesValidator = DependencyManager.Resolve<IRequisitesValidator>();
                    if (requisitesValidator.ValidationInProgress)
                    {
                        Logger.Info("#DEBUG# requisitesValidator.Abort();");
                        requisitesValidator.Abort();
                    }
                    Logger.Info("#DEBUG# var dispenserManager = DependencyManager.Resolve<IDispenserManager>();");
                    var dispenserManager = DependencyManager.Resolve<IDispenserManager>();
                    // The dispenser manager may resolve to null, so it is checked before
                    // ReleaseRequired is read.
                    if (dispenserManager != null && dispenserManager.ReleaseRequired)
                    {
                        Logger.Info("#DEBUG# dispenserManager.Retain();");
                        dispenserManager.Retain();
                    }
                    Logger.Info("#DEBUG# ClearClientContext();");
                    // This also empties PageLoadingHistory, including the entry pushed a few lines
                    // above, so after reaching a clear page GoToPreviousPage has nowhere to go.
                    ClearClientContext();
                }

                Logger.Info("#DEBUG# if (IsClearClientContext(pageName))");
                // Only the start, "UIStart" and "Services" pages wipe the whole personal area
                // session; other clear pages only dropped its login tasks above.
                if (IsClearClientContext(pageName))
                {
                    Logger.Info("#DEBUG# var session = DependencyManager.Resolve<PersonalAreaSession>();");
                    var session = DependencyManager.Resolve<PersonalAreaSession>();
                    session.Clear();
                }

                Logger.Info("#DEBUG# CurrentPage = pageName;");
                // Set before the page is built so that a missing XAML resource can restore the old
                // value in the IOException branch.
                CurrentPage = pageName;
                Logger.Info($"#DEBUG# var pageUri = new Uri({pageName}");
                // Example: "Search/SearchPage" becomes
                // "Dispatcher;Component/Xaml/Search/SearchPage.xaml" as a relative pack resource
                // URI.
                var pageUri = new Uri("Dispatcher;Component/Xaml/" + pageName + ".xaml", UriKind.Relative);
                Logger.Info($"#DEBUG# var page = createPage(pageUri);");
                var page = createPage(pageUri);
                Logger.Info($"#DEBUG# page.ShowTimer = showTimer;");
                // ShowTimer is set before the page is placed on screen, so it is already in force
                // when the page appears.
                page.ShowTimer = showTimer;
                Logger.Info($"#DEBUG# ScreenContent = {page};");
                ScreenContent = page;
                Logger.InfoFormat("Загрузка страницы {0} => {1}", previousPage, CurrentPage);
            }
            catch (IOException ex)
            {
                // A missing XAML resource surfaces as an IOException. The history entry pushed by
                // this call is removed again (back navigation, a first page and a clear page leave
                // none) and CurrentPage reverts, so the old screen stays with consistent state;
                // the session cleanup above is not undone.
                Logger.Fatal("Страница не найдена", ex);
                if (!isBackProcess && PageLoadingHistory.Any())
                {
                    PageLoadingHistory.Pop();
                }
                CurrentPage = previousPage;
            }
            catch (Exception ex)
            {
                // Any other failure while switching pages shuts the application down with exit
                // code 1.
                Logger.Error("Критическая ошибка, будет произведена перезагрузка", ex);
                RestartSoftware();
            }
        }

        /// <summary>
        /// Resets the button view on the services context, clears the client service context and
        /// empties the back history; the personal area session is handled separately by the caller.
        /// </summary>
        public static void ClearClientContext()
        {
            Logger.Info("#DEBUG# ServiceContext.ServicesContext.IsButtonView = false;");
            ServiceContext.ServicesContext.IsButtonView = false;
            Logger.Info("#DEBUG# ModuleContext.ClientServiceContext.ClearContext();");
            ModuleContext.ClientServiceContext.ClearContext();
            Logger.Info("#DEBUG# PageLoadingHistory.Clear();");
            PageLoadingHistory.Clear();
        }

        /// <summary>
        /// Shows an already built page without the history push and without any session cleanup;
        /// CurrentPage becomes the page's Name. It runs on the caller's thread, and the log line
        /// shows the top of the history rather than the page actually left.
        /// </summary>
        public static void LoadPage(Page page)
        {
            try
            {
                TimerControl.StopTimer();
                PressWaitTimer.Start();
                MainWindow.IsHitTestVisible = false;
                HideKeyboard();
                CloseDialogWindow();
                CurrentPage = page.Name;
                ScreenContent = page;
                Logger.InfoFormat("Загрузка страницы {0} => {1}", PreviousPage, CurrentPage);
            }
            catch (IOException ex)
            {
                Logger.Fatal("Страница не найдена", ex);
                CurrentPage = PreviousPage;
            }
            catch (Exception ex)
            {
                Logger.Error("Критическая ошибка, будет произведена перезагрузка", ex);
                RestartSoftware();
            }
        }

        /// <summary>
        /// Before going to the start page, the services context is pointed at the group of the
        /// current item's service so that group is shown; any exception while reading it is logged
        /// as a warning and the navigation still happens.
        /// </summary>
        public static void LoadDefaultPageWithService()
        {
            try
            {
                if (ModuleContext.ClientServiceManager.CurrentItem.Service.Service != null)
                {
                    ServiceContext.ServicesContext.GroupId = ModuleContext.ClientServiceManager.CurrentItem.Service.Service.ServicesGroup.GroupID;
                }
            }
            catch (Exception ex)
            {
                Logger.Warn(ex);
            }
            LoadPage(StartPage, false, false, true);
        }

        /// <summary>
        /// Closes the popup, loads the start page and resets the selected service group.
        /// </summary>
        public static void LoadDefaultPage()
        {
            CloseDialogWindow();
            LoadStartPage();
            ServiceContext.ServicesContext.ResetGroup();
        }

        /// <summary>
        /// Three cases: while adding a payment template the client services are dropped and the
        /// previous page is reloaded; with several client services the multiple-services page is
        /// shown, but only when RemoveInvalidServices returns true; otherwise the Services page is
        /// loaded and the button of the current service may be reopened.
        /// </summary>
        public static void ReturnFromService()
        {
            if (ModuleContext.ClientServiceContext.IsAddTemplate)
            {
                ClientServiceManager.Clear();
                GoToPreviousPage();
            }
            else if (ModuleContext.ClientServiceManager.ClientServices.Count > 1)
            {
                if (ModuleContext.ClientServiceContext.RemoveInvalidServices())
                    LoadMultipleServicesPage();
            }
            else
            {
                // The button is looked up before LoadServicesPage, because loading Services is a
                // clear page and resets the client service context that holds CurrentServiceID.
                var buttonInfo = DBContext.ServiceManager.ButtonInfoToShow(ModuleContext.ClientServiceContext.CurrentServiceID);

                LoadServicesPage();

                // The button view is reopened only when a button was found, the Services page is
                // current, and its type is neither ButtonType.Emitet nor 4.
                if (!(buttonInfo == null ||
                      CurrentPage != ServicesPage ||
                      buttonInfo.TypeID == ButtonType.Emitet ||
                      buttonInfo.TypeID == 4))
                {
                    OpenButtonView(buttonInfo);
                }
            }
        }

        /// <summary>
        /// With at least one client service, the current item's EntryPage is loaded; with none, the
        /// start page is loaded.
        /// </summary>
        public static void LoadEntryPage()
        {
            if (ModuleContext.ClientServiceManager.ClientServices.Count > 0)
            {
                LoadEntryPage(ClientServiceManager.CurrentItem);
            }
            else
            {
                LoadPage(StartPage, false, false, true);
            }
        }

        /// <summary>
        /// The EntryPage comes from the client service itself; a null or empty value is ignored by
        /// LoadPageInner and nothing changes.
        /// </summary>
        public static void LoadEntryPage(IClientService clientService)
        {
            LoadPage(clientService.EntryPage, false, false, true);
        }

        public static void ReturnFromPaymentPage()
        {
            // On the multiple-services cash screen reached straight from the multiple-services
            // list, going back pops the history; otherwise the target is chosen from the number of
            // client services.
            if (CurrentPage == MultipleServicesCashReceivePage &&
                PreviousPage == MultiplyServices)
            {
                GoToPreviousPage();
            }
            else if (ClientServiceManager.ClientServices.Count > 1)
            {
                LoadMultipleServicesPage();
            }
            else
            {
                // For a single service the validation page comes first when one exists; an empty
                // result falls back to the service's entry page.
                var pageToLoad = ModuleContext.ClientServiceContext.GetValidationPage(ClientServiceManager.CurrentItem);
                if (string.IsNullOrEmpty(pageToLoad))
                    LoadEntryPage(ClientServiceManager.CurrentItem);
                else
                    LoadPage(pageToLoad, false, false, true);
            }
        }

        /// <summary>
        /// Picks the step after validation. Several services, or the multi-service flag, lead to
        /// the multiple-services list unless it is already shown; from that list the current item
        /// continues down the single-service path.
        /// </summary>
        public static void LoadSummaryOrReceivePaymentPage()
        {
            Logger.Info("#DEBUG# if ((ClientServiceManager.ClientServices.Count > 1 || ModuleContext.ClientServiceContext.IsMultiService) ");
            if (ClientServiceManager.ClientServices.Count > 1 ||
                ModuleContext.ClientServiceContext.IsMultiService)
            {
                if (CurrentPage != MultipleServicesPage)
                {
                    Logger.Info("#DEBUG# --LoadMultipleServicesPage();");
                    LoadMultipleServicesPage();
                    return;
                }
            }

            Logger.Info("#DEBUG# if (ClientServiceManager.CurrentItem.IsFixedPrice &&");
            // A fixed price with no minimum cash needs no money input, so the item is paid and
            // closed at once and the payment summary is shown.
            if (ClientServiceManager.CurrentItem.IsFixedPrice && ClientServiceManager.CurrentItem.MinRequiredCash == decimal.Zero)
            {
                Logger.Info("#DEBUG# ModuleContext.PaymentsReceiver.PayAndCloseCurrentItem();");
                ModuleContext.PaymentsReceiver.PayAndCloseCurrentItem(false, true);
                LoadFinalPage(FinalPaymentPage);
            }
            else
            {
                Logger.Info("#DEBUG# var current = ClientServiceManager.CurrentItem;");
                var current = ClientServiceManager.CurrentItem;

                // Exactly one method, and that method being CreditCard, goes straight to the
                // receive page; for example {CreditCard} skips the method choice while {Cash,
                // CreditCard} opens the payment method page.
                if (current.AvailablePaymentMethods.Count() == 1 && current.AvailablePaymentMethods.Single() == PaymentMethod.CreditCard)
                {
                    Logger.Info("#DEBUG# LoadPaymentReceivePage();");
                    LoadPaymentReceivePage();
                }
                else
                {
                    Logger.Info("#DEBUG# WindowCommands.LoadPaymentMethodPage.Execute(null);");
                    WindowCommands.LoadPaymentMethodPage.Execute(null);
                }
            }
        }

        /// <summary>
        /// Loads the given page as a forward navigation; with FinalPaymentPage, a clear page, this
        /// also resets the client context.
        /// </summary>
        public static void LoadFinalPage(string pageName)
        {
            LoadPage(pageName, false, false, true);
        }

        public static void LoadMultipleServicesValidationPage()
        {
            Logger.Info("#DEBUG# var multiService = ModuleContext.ClientServiceContext.IsMultiService ||");
            // Multi-service validation is used when the context is already in multi-service mode
            // or when the service dictionary value "MultiServiceValidationPage" is true. Priority
            // is multi-service, then template creation, then single-service validation.
            var multiService = ModuleContext.ClientServiceContext.IsMultiService ||
                ModuleContext.ServiceDictionary.GetValue<Boolean>("MultiServiceValidationPage");
            Logger.Info($"#DEBUG# multiService = {multiService};");
            if (multiService)
            {
                Logger.Info("#DEBUG# var validationPage = ModuleContext.ClientServiceContext.GetValidationPage();");
                var validationPage = ModuleContext.ClientServiceContext.GetValidationPage();
                // With no validation page left for the set of services, the multiple-services list
                // is shown instead.
                if (!String.IsNullOrEmpty(validationPage))
                {
                    Logger.Info("#DEBUG# LoadPage(validationPage); = " + validationPage);
                    LoadPage(validationPage);
                }
                else
                {
                    Logger.Info("#DEBUG# LoadMultipleServicesPage();");
                    LoadMultipleServicesPage();
                }
            }
            else if (ModuleContext.ClientServiceContext.IsAddTemplate)
            {
                Logger.Info("#DEBUG# LoadAddTemplatePage();");
                LoadAddTemplatePage();
            }
            else
            {
                Logger.Info("#DEBUG# LoadValidationPage();");
                LoadValidationPage();
            }
        }

        /// <summary>
        /// The flag is set before navigating so later routing, such as
        /// LoadSummaryOrReceivePaymentPage, keeps treating the payment as multi-service even when
        /// only one service remains.
        /// </summary>
        public static void LoadMultipleServicesPage()
        {
            ModuleContext.ClientServiceContext.IsMultiService = true;
            LoadPage(MultiplyServices);
        }

        public static void LoadAddTemplatePage()
        {
            LoadPage(PersonalAreaPages.CreatePaymentTemplatePage);
        }

        public static void LoadValidationPage()
        {
            LoadValidationPage(ClientServiceManager.CurrentItem);
        }

        /// <summary>
        /// Invalid services are removed first so they cannot produce a validation page. No
        /// validation page means the service needs no validation screen, and routing moves straight
        /// on to the summary or payment choice.
        /// </summary>
        public static void LoadValidationPage(IClientService clientService)
        {
            Logger.Info("#DEBUG# var context = ModuleContext.ClientServiceContext;;");
            var context = ModuleContext.ClientServiceContext;
            Logger.Info("#DEBUG# context.RemoveInvalidServices();");
            context.RemoveInvalidServices();
            Logger.Info("#DEBUG# var pageToLoad = context.GetValidationPage(clientService);");
            var pageToLoad = context.GetValidationPage(clientService);
            if (string.IsNullOrEmpty(pageToLoad))
            {
                Logger.Info("#DEBUG# LoadSummaryOrReceivePaymentPage();");
                LoadSummaryOrReceivePaymentPage();
            }
            else
            {
                Logger.Info("#DEBUG# LoadPage(pageToLoad); " + pageToLoad);
                LoadPage(pageToLoad, false, false, true);
            }
        }

        /// <summary>
        /// The payment method is corrected before the router is chosen by PayMethod; the router
        /// decides the next page from CurrentPage.
        /// </summary>
        public static void LoadPaymentReceivePage()
        {
            ModuleContext.ClientServiceContext.EnsureCorrectPaymentMethod();
            RouterFactory.GetRouter(ModuleContext.ClientServiceContext.PayMethod).LoadNextPage(CurrentPage);
        }

        /// <summary>
        /// Pops one entry and loads it as a back navigation, so it is not pushed again. An empty
        /// history does nothing, and so does a null entry after it has been popped.
        /// </summary>
        public static void GoToPreviousPage()
        {
            if (PageLoadingHistory.Any())
            {
                var pageName = PageLoadingHistory.Pop();
                if (pageName != null)
                    LoadPage(pageName, true, false, true);
            }
        }

        static void RestartSoftware()
        {
            Application.Current.Shutdown(1);
        }

        /// <summary>
        /// On the multiple-services or template page, the multiple-services context records the
        /// button: types 1, 2 and 7 switch that context to button view, and ButtonType.Emitet opens
        /// the emitent search. Elsewhere the services context records it, ButtonType.ClientBank
        /// opens the client bank login, ButtonType.Emitet opens the emitent search, and other types
        /// only store the id.
        /// </summary>
        public static void OpenButtonView(ButtonInfo buttonInfo)
        {
            if (ScreenContent is MultiplyServicesPage
                || ScreenContent is CreatePaymentTemplatePage)
            {
                ServiceContext.MultipleServicesContext.ButtonId = buttonInfo.ID;
                switch (buttonInfo.TypeID)
                {
                    case 1:
                    case 2:
                    case 7:
                        ServiceContext.MultipleServicesContext.IsButtonView = true;
                        break;
                    case ButtonType.Emitet:
                        LoadPage("Emitet/EmitetSearch");
                        break;
                }
            }
            else
            {
                ServiceContext.ServicesContext.ButtonId = buttonInfo.ID;
                switch (buttonInfo.TypeID)
                {
                    case ButtonType.ClientBank:

                        LoadPage("ClientBank/Login");
                        // The current item's entry page is set to the login screen, and its
                        // service to the first service bound to the button when one exists; with
                        // no bound service the item's service stays unchanged.
                        ClientServiceManager.CurrentItem.EntryPage = "ClientBank/Login";
                        var buttonService = DBContext.ServiceManager.GetServicesForButton(buttonInfo.ID).FirstOrDefault();
                        if (buttonService != null)
                        {
                            ClientServiceManager.CurrentItem.Service = DBContext.ServiceManager.GetServiceInfo(buttonService.Service.ServiceID);
                        }
                        break;
                    case ButtonType.Emitet:
                        LoadPage("Emitet/EmitetSearch");
                        break;
                }
            }
        }

        /// <summary>
        /// The service menu opens only from the Services, "UIStart" or start screen; elsewhere the
        /// call does nothing.
        /// </summary>
        public static void ShowServiceMenu()
        {
            if (CurrentPage == ServicesPage || CurrentPage == DefaultPage || CurrentPage == StartPage)
            {
                try
                {
                    var screen = new ServiceMenuAuthorization();
                    if (screen.Authorizer.IsLoginLocked())
                    {
                        // A locked login shows the "UnavaibleMessage" popup with the screen's
                        // blocked text for 10 seconds instead of the menu.
                        ShowMessage("UnavaibleMessage", screen.BlockedText, 10);
                        Logger.Info("Попытка входа в заблокированое меню авторизации");
                    }
                    else
                    {
                        // The menu is placed on screen directly, bypassing LoadPageInner: no
                        // history push, timer stop or touch block, and CurrentPage becomes the
                        // literal "ServiceMenu", which has no XAML page behind it.
                        ScreenContent = screen;
                        CurrentPage = "ServiceMenu";
                    }
                }
                catch (Exception exc)
                {
                    Logger.Error(exc.Message);
                }
            }
        }

        /// <summary>
        /// The uid is translated with the current language before being shown.
        /// </summary>
        public static void ShowWaitWindow(Int32 uid)
        {
            ShowWaitWindow(ModuleContext.LanguageContext.Translate(uid));
        }

        /// <summary>
        /// The wait box gets no auto-close timer, so it stays until something closes or replaces
        /// the popup.
        /// </summary>
        public static void ShowWaitWindow(String text)
        {
            Run.OnUiThread(() =>
            {
                PopupContent = new WaitBox { Message = { Text = text } };
                ShowDialogWindow();
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Like the wait box, the validation screen has no timeout and stays until closed by other
        /// code.
        /// </summary>
        public static void ShowValidationWindow()
        {
            Run.OnUiThread(() =>
            {
                PopupContent = new ValidationScreen();
                ShowDialogWindow();
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// With a page name, the popup is built from "Dispatcher;Component/Xaml/&lt;page&gt;.xaml";
        /// with an empty name, whatever PopupContent already holds is shown again. Load failures
        /// are only logged.
        /// </summary>
        public static void ShowDialogWindow(String page, Boolean blurBackground = true, bool useInvertedBackground = false)
        {
            Run.OnUiThread(() =>
            {
                try
                {
                    if (!String.IsNullOrEmpty(page))
                    {
                        PopupContent = Application.LoadComponent(new Uri(
                       "Dispatcher;Component/Xaml/" + page + ".xaml", UriKind.RelativeOrAbsolute)) as FrameworkElement;
                    }
                    ShowDialogWindow(blurBackground, useInvertedBackground);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }
            }, DispatcherPriority.Normal);
        }

        private static void ShowDialogWindow()
        {
            MainWindow.ShowDialogMessage();
        }

        private static void ShowDialogWindow(Boolean blurBackground, bool useInvertedBackground = false)
        {
            MainWindow.ShowDialogMessage(blurBackground, useInvertedBackground);
        }

        /// <summary>
        /// Throws ArgumentException for an empty path or a missing file. The image is frozen, so it
        /// becomes read-only and can be used from any thread.
        /// </summary>
        public static BitmapImage GetBitmapImage(String path, BitmapCacheOption cacheOption = BitmapCacheOption.Default)
        {
            if (String.IsNullOrEmpty(path) || !File.Exists(path))
                throw new ArgumentException("Путь к изображению пустой или файл не существует");

            var imageBitmap = new BitmapImage();
            imageBitmap.BeginInit();
            imageBitmap.UriSource = new Uri(path);
            imageBitmap.CacheOption = cacheOption;
            imageBitmap.EndInit();

            imageBitmap.Freeze();

            return imageBitmap;
        }

        /// <summary>
        /// An empty path logs an error and returns after the previous popup was already closed, so
        /// no popup is left on screen. Exceptions, including a missing image file, are caught and
        /// logged.
        /// </summary>
        public static void ShowMessageBoxWithImage(String imagePath, Int32 timeout)
        {
            try
            {
                CloseDialogWindow();

                if (!String.IsNullOrEmpty(imagePath))
                {
                    PopupContent = new MessageBoxImageClass
                    {
                        Picture = { Source = GetBitmapImage(imagePath) }
                    };
                }
                else
                {
                    Logger.Error("Путь для картинки MessageBox не задан");
                    return;
                }

                StartMessageBoxTimer(timeout);
                ShowDialogWindow();
            }
            catch (Exception exc)
            {
                Logger.Error(exc.Message);
            }
        }

        /// <summary>
        /// The popup comes from "Dispatcher;Component/MessageBoxes/&lt;page&gt;.xaml"; if it has an
        /// element named "Message" that is a TextBlock, the text is set through SetFormattedText.
        /// With an empty page name, the existing PopupContent is shown again with the new timeout.
        /// </summary>
        public static void ShowMessage(String page, String message, Int32 timeout)
        {
            try
            {
                CloseDialogWindow();

                if (!String.IsNullOrEmpty(page))
                {
                    var grid = Application.LoadComponent(new Uri(
                       "Dispatcher;Component/MessageBoxes/" + page + ".xaml", UriKind.RelativeOrAbsolute)) as FrameworkElement;

                    var message_text = grid?.FindName("Message") as TextBlock;
                    if (message_text != null)
                    {
                        message_text.SetFormattedText(message);
                    }
                    PopupContent = grid;
                }
                StartMessageBoxTimer(timeout);
                ShowDialogWindow();
            }
            catch (Exception exc)
            {
                Logger.Error(exc.Message);
            }
        }

        /// <summary>
        /// Also stops the inactivity timer, so a popup's countdown replaces it;
        /// MessageBoxTimerOnTick restarts it. Example: a timeout of 10 gives an interval of 10000
        /// ms. The timeout must be positive, since System.Timers.Timer rejects an interval of zero
        /// or less.
        /// </summary>
        private static void StartMessageBoxTimer(int timeout)
        {
            TimerControl.StopTimer();
            MessageBoxTimer.Stop();
            MessageBoxTimer.Interval = TimeSpan.FromSeconds(timeout).TotalMilliseconds;
            MessageBoxTimer.Start();
        }

        /// <summary>
        /// No popup timer is started and the inactivity timer keeps running, so this popup closes
        /// only through its own actions, another popup or a page load.
        /// </summary>
        public static void ShowPopupWithoutTimeout(BasePopupBox box)
        {
            try
            {
                CloseDialogWindow();
                PopupContent = box;
                ShowDialogWindow();
            }
            catch (Exception exc)
            {
                Logger.Error(exc.Message, exc);
            }
        }

        /// <summary>
        /// Defaults to a 60-second auto-close with a blurred background.
        /// </summary>
        public static void ShowMessageBox(UIElement messagebox, Int32 timeout = 60, Boolean blurBackground = true)
        {
            try
            {
                CloseDialogWindow();
                PopupContent = messagebox;
                StartMessageBoxTimer(timeout);
                ShowDialogWindow(blurBackground, false);
            }
            catch (Exception exc)
            {
                Logger.Error(exc.Message);
            }
        }

        /// <summary>
        /// Shows a translated note that closes after 20 seconds.
        /// </summary>
        public static void ShowNote(string uid)
        {
            ShowMessageBox(new MessageBoxNote
            {
                Message =
                {
                    FormattedText = ModuleContext.LanguageContext.Translate(uid)
                }
            }, 20);
        }

        /// <summary>
        /// A uid of 0 leaves the message empty. A non-empty translation is used as a format string,
        /// so a text with "{0}" gets arg inserted there. The loaded root must be a BasePopupBox;
        /// any other root type leaves PopupContent null. Button visibility is only set on the
        /// PopupBox subtype.
        /// </summary>
        public static void ShowMessageBox(String page, Int32 uid, String arg, Int32 timeout, bool showButtons = true)
        {
            Run.OnUiThread(() =>
            {
                try
                {
                    CloseDialogWindow();

                    var message = String.Empty;
                    if (uid != 0)
                    {
                        message = ModuleContext.LanguageContext.Translate(uid);
                        if (!String.IsNullOrEmpty(message))
                        {
                            message = String.Format(message, arg);
                        }
                    }

                    if (!String.IsNullOrEmpty(page))
                    {
                        var grid = Application.LoadComponent(new Uri(
                       string.Format("Dispatcher;Component/MessageBoxes/{0}.xaml", page), UriKind.RelativeOrAbsolute)) as BasePopupBox;
                        if (grid != null)
                        {
                            var popupBox = grid as PopupBox;
                            if (popupBox != null)
                                popupBox.ButtonsVisibility = showButtons ? Visibility.Visible : Visibility.Collapsed;

                            if (grid.FindName("Message") is TextBlock message_text)
                            {
                                message_text.SetFormattedText(message);
                            }
                        }
                        PopupContent = grid;
                    }
                    StartMessageBoxTimer(timeout);
                    ShowDialogWindow();
                }
                catch (Exception exc)
                {
                    Logger.Error(exc.Message);
                }
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Shows the translated text for uid at most once while the shared
        /// "information_message_already_shown" variable stays null; returns true only when it was
        /// shown. The uid must exist and translate to a non-empty text.
        /// </summary>
        public static bool ShowInformationalMessage(int uid)
        {
            ILanguageContext languageContext = ModuleContext.LanguageContext;

            if (languageContext.HasUid(uid) &&
                !string.IsNullOrEmpty(languageContext.Translate(uid)) &&
                ModuleContext.AllVariables["information_message_already_shown"] == null)
            {
                ModuleContext.AllVariables["information_message_already_shown"] = true;
                ShowTextMessageBox(uid, 60);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A uid of 0 gives an empty text; the box closes after the timeout, 30 seconds by default.
        /// </summary>
        public static void ShowTextMessageBox(Int32 uid, Int32 timeout = 30)
        {
            Run.OnUiThread(() =>
            {
                var message = String.Empty;
                if (uid != 0)
                {
                    message = ModuleContext.LanguageContext.Translate(uid);
                }

                ShowTextMessageBox(message, timeout);
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// showButtons toggles the box's buttons and returnToDefaultPage is passed to the box
        /// unchanged; the auto-close timer starts in every case.
        /// </summary>
        public static void ShowTextMessageBox(String text, Int32 timeout, bool showButtons = true, bool returnToDefaultPage = false)
        {
            Run.OnUiThread(() =>
            {
                try
                {
                    CloseDialogWindow();

                    PopupContent = new MessageBoxText
                    {
                        Message = { FormattedText = text },
                        ButtonsVisibility = showButtons ? Visibility.Visible : Visibility.Collapsed,
                        ReturnToDefaultPage = returnToDefaultPage
                    };

                    StartMessageBoxTimer(timeout);
                    ShowDialogWindow();
                }
                catch (Exception exc)
                {
                    Logger.Error(exc.Message);
                }
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Shares the "information_message_already_shown" flag with ShowInformationalMessage, so
        /// only one of the two is ever shown while that flag is set. Cancelling the choice runs
        /// ReturnFromService.
        /// </summary>
        public static void ShowInformationalChoiseMessage(Int32 uid)
        {
            ILanguageContext languageContext = ModuleContext.LanguageContext;

            if (languageContext.HasUid(uid) &&
                !string.IsNullOrEmpty(languageContext.Translate(uid)) &&
                ModuleContext.AllVariables["information_message_already_shown"] == null)
            {
                ModuleContext.AllVariables["information_message_already_shown"] = true;
                ShowMessageBox(new MbChoiseInfo { CancelAction = ReturnFromService, MessageUid = uid }, blurBackground: true);
            }
        }

        public static void ShowValidationErrorMessage()
        {
            Run.OnUiThread(() =>
            {
                ShowMessageBox(new ValidationErrorBox());
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// A non-null "validate_message" variable on the current item selects the error box that
        /// shows that message; otherwise the generic failed box is shown. Both use the default
        /// 60-second timeout.
        /// </summary>
        public static void ShowValidationFailedMessage()
        {
            Run.OnUiThread(() =>
            {
                if (ModuleContext.ClientServiceManager.CurrentItem.HasNotNullVariable("validate_message"))
                {
                    ShowMessageBox(new ValidationErrorBox());
                }
                else
                {
                    ShowMessageBox(new ValidationFailedBox());
                }
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Does nothing when the popup is missing or not a BasePopupBox.
        /// </summary>
        public static void RaiseDialogResult(DialogResult result)
        {
            (PopupContent as BasePopupBox)?.RaiseDialogCompletedEvent(result);
        }

        /// <summary>
        /// Each keyboard is one shared instance created on first use and reused afterwards.
        /// </summary>
        private static Lazy<TextKeyboard> TextKeyboard { get; } = new Lazy<TextKeyboard>();

        public static void ShowTextKeyboard(ITextInput clickedControl, Boolean isPassword = false, string substitution = null)
        {
            // The keyboard is added to the window's keyboard container only once; later calls
            // reuse the same child.
            var txt = TextKeyboard.Value;

            if (!MainWindow.KeyboardContainer.Children.Contains(txt))
            {
                MainWindow.KeyboardContainer.Children.Add(txt);
            }

            // ActiveKeyBoard is replaced even when clickedControl is null, in which case nothing
            // is shown but the next page load will still call HideControl on it.
            ActiveKeyBoard = txt;

            if (clickedControl != null)
            {
                var paramList = new Dictionary<string, object>(2)
				{
					{ "IsPassword", isPassword },
					{ "Substitution", substitution }
				};

                ActiveKeyBoard.ShowKeyboard(clickedControl, paramList);
            }
        }

        /// <summary>
        /// The keyboard type comes from the service dictionary keyed by the control's name.
        /// "TextKeyboard" and "DatePicker" pick those keyboards; any other value, including the
        /// default "NumberKeyboard", opens the number pad.
        /// </summary>
        public static void ShowKeyboard(ITextInput clickedControl, string defaultKeyboardType = "NumberKeyboard")
        {
            string type = ModuleContext.ServiceDictionary.GetValue<string>(clickedControl.Name, "KeyboardType", defaultKeyboardType);
            switch (type)
            {
                case "TextKeyboard":
                    ShowTextKeyboard(clickedControl);
                    break;
                case "DatePicker":
                    ShowDatePicker(clickedControl);
                    break;
                default:
                    ShowNumberKeyboard(clickedControl);
                    break;
            }
        }

        private static Lazy<NumberPad> NumberPad { get; } = new Lazy<NumberPad>();

        /// <summary>
        /// Follows the same add-once, show-if-target pattern as the text keyboard, with no extra
        /// parameters.
        /// </summary>
        public static void ShowNumberKeyboard(ITextInput clickedControl)
        {
            var num = NumberPad.Value;
            if (!MainWindow.KeyboardContainer.Children.Contains(num))
            {
                MainWindow.KeyboardContainer.Children.Add(num);
            }

            ActiveKeyBoard = num;

            if (clickedControl != null)
            {
                ActiveKeyBoard.ShowKeyboard(clickedControl);
            }
        }

        private static Lazy<MoneyInputKeyboard> MoneyInputKeyboard { get; } = new Lazy<MoneyInputKeyboard>();

        /// <summary>
        /// Always shown without a target input; the "ShowTotal" parameter and the optional client
        /// service are passed to the keyboard.
        /// </summary>
        public static void ShowMoneyInputKeyboard(bool totalFirst = false, IClientService clientService = null)
        {
            var moneyInv = MoneyInputKeyboard.Value;
            if (!MainWindow.KeyboardContainer.Children.Contains(moneyInv))
            {
                MainWindow.KeyboardContainer.Children.Add(moneyInv);
            }

            ActiveKeyBoard = moneyInv;
            ActiveKeyBoard?.ShowKeyboard(null, new Dictionary<string, object>
            {
                {"ShowTotal", totalFirst}
            }, clientService);
        }

        private static Lazy<AutoCompleteKeyboard> AutoCompleteKeyboard { get; } = new Lazy<AutoCompleteKeyboard>();

        /// <summary>
        /// The three collections are handed to the keyboard under "EntriesUA", "EntriesRU" and
        /// "EntriesEN"; nothing is shown when targetInput is null.
        /// </summary>
        public static void ShowAutoCompleteKeyboard(ITextInput targetInput, IEnumerable<AutoCompleteEntry> entriesUA, IEnumerable<AutoCompleteEntry> entriesRU, IEnumerable<AutoCompleteEntry> entriesEN)
        {
            var keyboard = AutoCompleteKeyboard.Value;

            if (!MainWindow.KeyboardContainer.Children.Contains(keyboard))
                MainWindow.KeyboardContainer.Children.Add(keyboard);

            ActiveKeyBoard = keyboard;

            if (targetInput != null)
            {
                var paramsDict = new Dictionary<string, object>(3)
				{
					{ "EntriesUA", entriesUA },
					{ "EntriesRU", entriesRU },
					{ "EntriesEN", entriesEN }
				};

                ActiveKeyBoard.ShowKeyboard(targetInput, paramsDict);
            }
        }

        public static void ShowAutoCompleteKeyboard(ITextInput targetInput, IEnumerable<AutoCompleteValues> entries)
        {
            // A null sequence becomes empty arrays. Each value yields one entry per language,
            // built from its Id and its name in that language, with the name passed twice.
            AutoCompleteValues[] items = entries == null ? new AutoCompleteValues[] { } : entries.ToArray();
            ShowAutoCompleteKeyboard(targetInput,
                                     items.Select(o => new AutoCompleteEntry(o.Id, o.NameUa, o.NameUa)).ToArray(),
                                     items.Select(o => new AutoCompleteEntry(o.Id, o.NameRu, o.NameRu)).ToArray(),
                                     items.Select(o => new AutoCompleteEntry(o.Id, o.NameEn, o.NameEn)).ToArray());
        }

        private static Lazy<DatePickerKeyboard> DatePickerKeyboard { get; } = new Lazy<DatePickerKeyboard>();

        /// <summary>
        /// By default no dates are blocked and the calendar opens in month view.
        /// </summary>
        public static void ShowDatePicker(ITextInput sender, System.Collections.ObjectModel.ReadOnlyCollection<CalendarDateRange> blackOutDates = null, CalendarMode calendarMode = CalendarMode.Month)
        {
            var dtpDate = DatePickerKeyboard.Value;
            if (!MainWindow.KeyboardContainer.Children.Contains(dtpDate))
            {
                MainWindow.KeyboardContainer.Children.Add(dtpDate);
            }

            ActiveKeyBoard = dtpDate;
            if (sender != null)
            {
                var paramList = new Dictionary<string, object>(2)
				{
					{ "BlackOutDates", blackOutDates },
					{ "CalendarMode", calendarMode }
				};

                ActiveKeyBoard.ShowKeyboard(sender, paramList);
            }
        }

        private static Lazy<PhoneNumberKeyboard> PhoneNumberKeyboard { get; } = new Lazy<PhoneNumberKeyboard>();

        /// <summary>
        /// A null sender leaves everything unchanged, including ActiveKeyBoard, unlike the other
        /// keyboards.
        /// </summary>
        public static void ShowPhoneNumberKeyboard(IPhoneInput sender)
        {
            if (sender != null)
            {
                var keyboard = PhoneNumberKeyboard.Value;
                if (!MainWindow.KeyboardContainer.Children.Contains(keyboard))
                {
                    MainWindow.KeyboardContainer.Children.Add(keyboard);
                }

                ActiveKeyBoard = keyboard;

                ActiveKeyBoard.ShowKeyboard(sender);
            }
        }

        /// <summary>
        /// NextCommand is set only if ScreenContent is a PhoneEnterPage when LoadPage returns and a
        /// command was given; otherwise the page keeps its own command.
        /// </summary>
        public static void LoadPhoneEnterPage(ICommand nextCommand = null)
        {
            LoadPage("Generic/PhoneEnter");
            var phonepage = ScreenContent as PhoneEnterPage;
            if (phonepage != null && nextCommand != null)
            {
                phonepage.NextCommand = nextCommand;
            }
        }

        /// <summary>
        /// Same pattern as LoadPhoneEnterPage for the AccountEnter page.
        /// </summary>
        public static void LoadAccountEnterPage(ICommand nextCommand = null)
        {
            LoadPage("MiddlewarePages/AccountEnter");
            var page = ScreenContent as AccountEnter;
            if (page != null && nextCommand != null)
            {
                page.NextCommand = nextCommand;
            }
        }

        /// <summary>
        /// The group id is stored before the Services page loads, so the page can show that group.
        /// </summary>
        public static void LoadGroup(int groupID)
        {
            ServiceContext.ServicesContext.GroupId = groupID;
            LoadServicesPage();
        }

        /// <summary>
        /// A null timeout is passed on to the main window's timer unchanged.
        /// </summary>
        public static void StartTimer(int? timeout = null)
        {
            TimerControl.StartTimer(timeout);
        }

        public static void StopTimer()
        {
            TimerControl.StopTimer();
        }

        public static void ShowServiceDisabledMessage()
        {
            ShowMessageBox(new ServiceDisabledPopup(), blurBackground: true);
        }

        /// <summary>
        /// A button whose ServiceInfo has no service but does have a ButtonInfo is a grouping
        /// button; a disabled one shows the disabled popup, an enabled one opens its button view
        /// using a fresh ButtonInfo read by id.
        /// </summary>
        public static void ShowService(ServiceButton button, bool multiContext = false)
        {
            var svcInfo = button.ServiceInfo;
            if (svcInfo.Service == null && svcInfo.ButtonInfo != null) // если сервис указывает на кнопку (вложенный список сервисов)
            {
                Logger.DebugFormat("Обработка нажатия на групирующую кнопку #{0}", svcInfo.ButtonInfo.ID);
                if (!button.IsEnabled)
                {
                    ShowServiceDisabledMessage();
                    return;
                }
                OpenButtonView(DBContext.ServiceManager.GetButtonInfo(svcInfo.ButtonInfo.ID));
            }
            else
            {
                ShowService(svcInfo, multiContext);
            }
        }

        /// <summary>
        /// Only a ServiceInfo with a service loads anything; the service page is loaded in the
        /// context that multiContext names.
        /// </summary>
        public static void ShowService(ServiceInfo svcInfo, bool multiContext = false)
        {
            if (svcInfo.Service != null)
            {
                Logger.DebugFormat("Обработка нажатия на кнопку сервиса #{0}", svcInfo.Service.ServiceID);
                LoadServicePage(svcInfo.Service.ServiceID, multiContext);
            }
            else
            {
                Logger.WarnFormat("Не удалось найти загрузить сервис {0} (кнопка)", svcInfo);
            }
        }

        /// <summary>
        /// When a service is already current, CurrentServiceID is non-zero and the new one is added
        /// as another client service; LoadService then makes it current. The PaymentSource flags
        /// are set only when LoadService succeeds.
        /// </summary>
        public static void LoadServicePage(int serviceId, bool multiContext = false)
        {
            var svcinfo = DBContext.ServiceManager.GetServiceInfo(serviceId);
            if (ModuleContext.ClientServiceContext.CurrentServiceID != 0)
            {
                ClientServiceManager.AddService(svcinfo);
            }

            if (ModuleContext.ClientServiceContext.LoadService(svcinfo, true))
            {
                if (svcinfo.IsNewService)
                {
                    ModuleContext.StatisticAccounter.Add(StatisticTypes.NewService, serviceId, decimal.Zero);
                }

                var current = ModuleContext.ClientServiceManager.CurrentItem;
                current.PaymentSource = PaymentSource.AllServices;
                // The flags start as AllServices and are ORed together. Example: a new service
                // picked in the multi context while a group is open and a button view is active
                // gives AllServices, LeftPanel, GroupList, NextPayments and ProviderButton. A
                // GroupId of -1 gives InfoBoard instead of GroupList.
                ServicesPageContext context = multiContext ? ServiceContext.MultipleServicesContext : ServiceContext.ServicesContext;

                if (svcinfo.IsNewService) current.PaymentSource |= PaymentSource.LeftPanel;
                if (context.GroupId == -1) current.PaymentSource |= PaymentSource.InfoBoard;
                else current.PaymentSource |= PaymentSource.GroupList;

                if (multiContext) current.PaymentSource |= PaymentSource.NextPayments;
                if (context.IsButtonView) current.PaymentSource |= PaymentSource.ProviderButton;
            }
        }

        public static void LoadFinalPage(ICollection<IClientService> clientServices)
        {
            // A null or empty collection throws ArgumentNullException before any payment is
            // delivered.
            if (clientServices == null || !clientServices.Any()) throw new ArgumentNullException(nameof(clientServices));
            IPaymentsReceiver receiver = ModuleContext.PaymentsReceiver;
            foreach (var svc in clientServices)
            {
                receiver.DeliverCurrentPayment(svc);
            }
            // Each client service is delivered and then mapped through AutoMapper into a Payment,
            // in the collection's order.
            var payments = Mapper.Map<IEnumerable<IClientService>, IEnumerable<Payment>>(clientServices).ToList();

            //Печать чека
            var receipts = ModuleContext.PaymentsReceiver.GetPaymentCheck(ClientServiceManager.ClientServices.Select(cs => cs.PayId).ToArray());
            // Receipts are requested for the PayId of every service held by ClientServiceManager.
            // A null result loads the error summary with the same payments, while a non-null
            // result gives each payment the receipt with the matching PayID, or null when none
            // matches.
            if (receipts != null)
            {
                payments.ForEach(p => p.Receipt = receipts.FirstOrDefault(r => r.PayId == p.PayID)?.Receipt);

                LoadPage(FinalPaymentPage, new PrintPaymentsModel { CheckType = CheckType.Original, Payments = payments });
            }
            else
            {
                LoadPage(FinalErrorPaymentPage, new PrintPaymentsModel { CheckType = CheckType.Original, Payments = payments });
            }
        }

        /// <summary>
        /// Ok passes the card data to successCallback; Timeout shows text uid 2076; any other
        /// result is logged with its description and shows text uid 2077.
        /// </summary>
        public static void CardReaderOnCardInserted(CommandResult<CardData> e, Action<CardData> successCallback)
        {
            switch (e.Result)
            {
                case OperationResult.Ok:
                    successCallback(e.Value);
                    break;
                case OperationResult.Timeout:
                    ShowTextMessageBox(2076);
                    break;
                default:
                    Logger.Error($"{e.Result} {e.Description}");
                    ShowTextMessageBox(2077);
                    break;
            }
        }
    }
}
