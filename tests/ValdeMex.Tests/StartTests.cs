/*
 * Runs MainViewModel over the simulated unit. The tests cover the XML configuration, navigation
 * through the group tree, enabling by visibility dependencies, writing an opened item on OK, and
 * the language dictionaries. Konfiguration is loaded once for the class and shared by its tests.
 * The other tests hand a few items to Start, which puts the Home group with ID 1 in front. Items
 * sit in the tree by GroupId, and a group's BaseGroupId names its parent group, so Open and Back
 * walk down and up that tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ValdeMex.Generic;
using ValdeMex.Model;
using ValdeMex.ViewModel;
using Xunit;

namespace ValdeMex.Tests
{
    /// <summary>
    /// J1-J4 through MainViewModel, with items whose reads run under Mono.
    /// </summary>
    public class StartTests : Simulation
    {
        /// <summary>
        /// Static, so the configuration file is parsed once for all tests in the class; the tests
        /// only read it.
        /// </summary>
        private static readonly List<ParameterBase> Konfiguration = MainViewModel.LoadParameterConfiguration("Parameterkonfiguration.xml");

        [Fact]
        public void Configuration_HoldsEveryParameterType_AndEachOpensItsViewType()
        {
            // Maps each parameter type that must appear in the configuration to the view model
            // MainViewModel opens for it. Several types share one view model, for example
            // ParameterSchalttest and ParameterMultiState.
            var erwartet = new Dictionary<Type, Type>
            {
                { typeof(ParameterGroup), typeof(ParameterGroupViewTypeViewModel) },
                { typeof(ReadOnlyParameterVersion), typeof(ParameterShowViewTypeViewModel) },
                { typeof(ParameterFloatWithMinMaxDependency), typeof(ParameterEditViewTypeViewModel) },
                { typeof(ParameterVirtualFloat), typeof(ParameterEditViewTypeViewModel) },
                { typeof(ParameterString), typeof(ParameterStringEditViewTypeViewModel) },
                { typeof(ParameterDate), typeof(ParameterDateEditViewTypeViewModel) },
                { typeof(ParameterTime), typeof(ParameterTimeEditViewTypeViewModel) },
                { typeof(ParameterIpAdr), typeof(ParameterIpAdrEditViewTypeViewModel) },
                { typeof(ParameterMultiState), typeof(ParameterMultiStateEditViewTypeViewModel) },
                { typeof(ParameterSchalttest), typeof(ParameterMultiStateEditViewTypeViewModel) },
                { typeof(ParameterVirtualMultiStateBetriebsart), typeof(ParameterVirtualMultiStateEditViewTypeViewModel) },
                { typeof(ParameterVirtualMultiStateWithConfirmation), typeof(ParameterVirtualMultiStateEditViewTypeViewModel) },
                { typeof(ParameterScheduleShow), typeof(ParameterZpShowViewTypeViewModel) },
                { typeof(ParameterScheduleEdit), typeof(ParameterZpEditViewTypeViewModel) },
                { typeof(ParameterScheduleCopy), typeof(ParameterZpCopyDaySelectionViewTypeViewModel) },
                { typeof(ParameterSingleError), typeof(ParameterSingleErrorViewTypeViewModel) },
                { typeof(ParameterTorbeTorAutoSuche), typeof(ParameterTorbeTorAutoSucheViewTypeViewModel) },
                { typeof(ParameterEnOceanDeviceEdit), typeof(ParameterEnOceanDeviceEditViewTypeViewModel) },
                { typeof(ParameterDataset), typeof(ParameterDatasetViewTypeViewModel) },
                { typeof(ParameterInbetriebnahmeAbschluss), typeof(ParameterInbetriebnahmeAbschlussViewTypeViewModel) },
                { typeof(ParameterCodeInput), typeof(ParameterCodeInputViewTypeViewModel) },
            };
            foreach (var paar in erwartet)
            {
                Assert.Contains(Konfiguration, x => x.GetType() == paar.Key);
                Assert.Equal(paar.Value, MainViewModel.ViewTypeOf(paar.Key));
            }
            // Every configured ID is one the simulated unit holds.
            foreach (ParameterBase p in Konfiguration.Where(x => x.ParaId != 0))
                Assert.True(Dev.ParameterExists(p.ParaId), p.Name);
            // The groups under Home with IDs below 5 are exactly 3 and 4, in that order.
            Assert.Equal(new[] { 3, 4 }, Konfiguration.Where(x => x is ParameterGroup && x.BaseGroupId == 1 && x.GroupId < 5).Select(x => x.GroupId));
        }

        [Fact]
        public void Start_ShowsHome_AndNavigationWalksTheGroupTree()
        {
            var gruppe = new ParameterGroup { Name = "Istwerte", GroupId = 3, BaseGroupId = 1 };
            var unter = new ParameterGroup { Name = "Temperaturen", GroupId = 30, BaseGroupId = 3 };
            var wert = new ReadOnlyParameterFloat { Name = "Zuluft", GroupId = 30, ParaId = 553, Format = "{0:0.0} °C" };
            MainViewModel vm = Start(gruppe, unter, wert);

            // Start shows Home, whose groups are those with BaseGroupId 1.
            Assert.IsType<HomeViewTypeViewModel>(vm.CurrentView);
            Assert.Equal(new[] { gruppe }, vm.CurrentGroups);
            vm.Open(gruppe);
            Assert.IsType<ParameterGroupViewTypeViewModel>(vm.CurrentView);
            Assert.Equal(new[] { unter }, vm.CurrentGroups);
            // A group that holds only subgroups lists no values.
            Assert.Empty(vm.CurrentValues);
            vm.Open(unter);
            Assert.Equal(new ParameterBase[] { wert }, vm.CurrentValues);
            // Register 553 is shown with one decimal and a comma under de-DE.
            Assert.Equal("19,5 °C", wert.Value);
            // Each Back goes up one level, so two steps from Temperaturen reach Home.
            vm.Back();
            vm.Back();
            Assert.IsType<HomeViewTypeViewModel>(vm.CurrentView);
        }

        [Fact]
        public void Refresh_DisablesItemsByDependency_AndFollowsServiceMode()
        {
            var code = new ParameterCodeInput { Name = "Code", GroupId = 5 };
            // The service group depends on ServiceMode, the error item on IstFehlerAktiv and the
            // Knx item on Knx; on this unit only the error rule holds at the start.
            var service = new ParameterGroup { Name = "Schalttest", GroupId = 50, BaseGroupId = 5, VisibilityDependencies = Abhaengig("ServiceMode") };
            var fehler = new ReadOnlyParameterString { Name = "Fehler", GroupId = 5, ParaId = 94, VisibilityDependencies = Abhaengig("IstFehlerAktiv") };
            var knx = new ReadOnlyParameterString { Name = "Knx", GroupId = 5, ParaId = 94, VisibilityDependencies = Abhaengig("Knx") };
            MainViewModel vm = Start(code, service, fehler, knx);

            Assert.False(service.IsElementEnabled);
            Assert.True(fehler.IsElementEnabled);
            Assert.False(knx.IsElementEnabledStyle);

            // Service mode set on the code item takes effect only after Refresh evaluates the
            // dependencies again.
            code.IsServiceModeEnabled = true;
            vm.Refresh();
            Assert.True(service.IsElementEnabled);
        }

        [Fact]
        public void Ok_WritesTheOpenItemToTheUnit_AndRefreshes()
        {
            // MinValue and MaxValue bound the input; 200 lies between 50 and 350, so no error is
            // reported.
            var menge = new ParameterFloat { Name = "Luftmenge", GroupId = 1, ParaId = 400, Format = "{0}", MinValue = 50, MaxValue = 350 };
            MainViewModel vm = Start(menge);
            vm.Open(menge);
            menge.InputValue = "200";
            Assert.Null(((System.ComponentModel.IDataErrorInfo)menge)["InputValue"]);
            // OK writes the input to register 400, and the refresh brings the unit's 200 back into
            // RawValue.
            vm.OkCommand.Execute(null);
            Assert.Equal("200", Unit(400));
            Assert.Equal("200", menge.RawValue);
        }

        [Fact]
        public void LanguageDictionaries_HoldTheirLanguageKey_AndTheSameTexts()
        {
            string[] sprachen = { "de", "en", "cz" };
            string[] namen = { "deutsch", "englisch", "tschechisch" };
            // x:Key lives in the XAML namespace, so the attribute is looked up with that
            // namespace.
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            List<string> schluessel = null;
            for (int i = 0; i < sprachen.Length; i++)
            {
                // The relative path climbs from the test output folder to the resource
                // dictionaries in the source tree.
                XElement dict = XElement.Load("../../../../../src/Resources/Dictionary." + sprachen[i] + ".xaml");
                var texte = dict.Elements().ToDictionary(e => (string)e.Attribute(x + "Key"), e => e.Value);
                // Each dictionary names its own language under the Language key.
                Assert.Equal(namen[i], texte["Language"]);
                // The first dictionary's keys become the reference; every other dictionary must
                // have the same keys in the same order.
                schluessel = schluessel ?? texte.Keys.ToList();
                Assert.Equal(schluessel, texte.Keys.ToList());
            }
        }

        /// <summary>
        /// Builds a one-element dependency list for the given identifier.
        /// </summary>
        private static List<ParameterVisibilityDependency> Abhaengig(string identifier)
        {
            return new List<ParameterVisibilityDependency> { new ParameterVisibilityDependency { Identifier = identifier } };
        }
    }
}
