/*
 * Tests the data layer on the sample kiosk file, or on small files written to a temp path. It
 * covers catalogue lookups of buttons, groups and services, typed dictionary values with defaults,
 * the choice of validation page, requisite masks, the change events of the services page context,
 * and translation by uid.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dispatcher.Context;
using Dispatcher.PageContext;
using Dispatcher.Validation;
using Garvifen.BusinessObjects.Service;
using Xunit;

namespace Dispatcher.Tests
{
    public class DataTests
    {
        private static readonly string DataPath = Path.Combine(AppContext.BaseDirectory, "Data", "Kiosk.xml");

        /// <summary>
        /// Wraps the given Value elements in a Kiosk root and writes them to a fresh temp file, so
        /// a test controls every value the dictionary reads.
        /// </summary>
        private static string WriteData(string values)
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, "<Kiosk>" + values + "</Kiosk>");
            return path;
        }

        [Fact]
        public void CatalogueFindsTheButtonOfAService()
        {
            var catalogue = new ServiceManager(DataPath);
            // Service 103 is shown on button 10, and 101 on no button at all, which gives null.
            Assert.Equal(10, catalogue.ButtonInfoToShow(103).ID);
            Assert.Null(catalogue.ButtonInfoToShow(101));
            Assert.Equal(ButtonType.Emitet, catalogue.GetButtonInfo(21).TypeID);
            // Button 21 lists services 105 and 106 in that order. An unknown button gives an empty
            // list, not null.
            Assert.Equal(new[] { 105, 106 }, catalogue.GetServicesForButton(21).Select(s => s.Service.ServiceID));
            Assert.Empty(catalogue.GetServicesForButton(999));
            var entries = catalogue.GetGroupEntries(1).ToList();
            // In group 1 the entry without a service stands for button 10, so group listings mix
            // services and buttons.
            Assert.Equal(10, entries.Single(e => e.Service == null).ButtonInfo.ID);
            Assert.Equal(1, catalogue.GetServiceInfo(103).Service.ServicesGroup.GroupID);
        }

        [Fact]
        public void DictionaryConvertsValuesAndFallsBackToDefaults()
        {
            var dictionary = new ServiceDictionary(WriteData(
                "<Value Owner='101' Key='LogoImage'>Images/101.png</Value><Value Key='Flag'>true</Value>" +
                "<Value Owner='Account' Key='KeyboardType'>TextKeyboard</Value><Value Key='Seconds'>45</Value>"));
            // A value owned by 101 reads back converted to a relative Uri. For 102 nothing
            // matches, and the type's default, null, comes back.
            Assert.Equal(new Uri("Images/101.png", UriKind.Relative), dictionary.GetValue<Uri>(101, "LogoImage"));
            Assert.Null(dictionary.GetValue<Uri>(102, "LogoImage"));
            Assert.True(dictionary.GetValue<bool>("Flag"));
            // The missing key gives false, the default of bool, with no exception.
            Assert.False(dictionary.GetValue<bool>("Missing"));
            // An explicit default is used only on a miss. Seconds is stored as 45, so 45 wins over
            // 60, and the empty owner reaches the owner-less value. Phone has no KeyboardType, so
            // NumberKeyboard is returned.
            Assert.Equal(45, dictionary.GetValue(string.Empty, "Seconds", 60));
            Assert.Equal("TextKeyboard", dictionary.GetValue("Account", "KeyboardType", "NumberKeyboard"));
            Assert.Equal("NumberKeyboard", dictionary.GetValue("Phone", "KeyboardType", "NumberKeyboard"));
        }

        [Fact]
        public void ValidationPageComesFromTheFirstServiceThatHasOne()
        {
            var manager = new ClientServiceManager();
            var context = new ClientServiceContext(manager, new ServiceDictionary(WriteData("<Value Owner='102' Key='ValidationPage'>Generic/Check</Value>")));
            var catalogue = new ServiceManager(DataPath);
            manager.AddService(catalogue.GetServiceInfo(101));
            // Only 101 is in the basket and it has no ValidationPage, so the result is an empty
            // string rather than null.
            Assert.Equal(string.Empty, context.GetValidationPage());
            manager.AddService(catalogue.GetServiceInfo(102));
            // Asked about one item, only that item is checked. Asked about the whole basket, 102's
            // page is found even though 102 comes second.
            Assert.Equal(string.Empty, context.GetValidationPage(manager.ClientServices.First()));
            Assert.Equal("Generic/Check", context.GetValidationPage());
        }

        [Fact]
        public async Task RequisiteIsCheckedAgainstTheServiceMask()
        {
            // The validator is given no dictionary of its own, so the test sets the shared one
            // first.
            ModuleContext.ServiceDictionary = new ServiceDictionary(DataPath);
            var item = new ClientService(new ServiceManager(DataPath).GetServiceInfo(101));
            var validator = new RequisitesValidator();
            // A full international phone number passes 101's mask and a five-digit one fails.
            // Afterwards no validation is left in progress.
            Assert.True(await validator.Validate(item, "+380501234567"));
            Assert.False(await validator.Validate(item, "12345"));
            Assert.False(validator.ValidationInProgress);
        }

        [Fact]
        public void PageContextReportsEachChangeAndResets()
        {
            var context = new ServicesPageContext();
            var changes = 0;
            context.Changed += (sender, args) => changes++;
            context.GroupId = 2;
            context.ButtonId = 21;
            context.IsButtonView = true;
            context.ResetGroup();
            // Each of the four calls raises Changed once, ResetGroup included. The reset means
            // GroupId -1, ButtonId 0 and button view off.
            Assert.Equal(4, changes);
            Assert.Equal(-1, context.GroupId);
            Assert.Equal(0, context.ButtonId);
            Assert.False(context.IsButtonView);
        }

        [Fact]
        public void LanguageTranslatesByUid()
        {
            var language = new LanguageContext(DataPath);
            Assert.True(language.HasUid(2076));
            // Uids are accepted in int or string form with the same result. An unknown uid gives
            // an empty string rather than an error.
            Assert.Equal(language.Translate(2077), language.Translate("2077"));
            Assert.NotEmpty(language.Translate(2077));
            Assert.False(language.HasUid(1));
            Assert.Equal(string.Empty, language.Translate(1));
        }
    }
}
