/*
 * Loads a device and the parameter list from paths in the app settings, then drives navigation
 * through that list. Open pushes the current view onto a history stack, rereads all values from
 * the device and wraps the chosen parameter in a view model picked by its runtime type. The list
 * is flat: groups point to their parent through BaseGroupId, and CurrentGroups and CurrentValues
 * filter the list for the open group. Ok writes the open parameter and rereads, and Back rereads
 * and then pops the history. The CurrentView setter raises the notices that the bound lists depend
 * on.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using GalaSoft.MvvmLight.Command;
using HERMES.Interface;
using ValdeMex.Generic;
using ValdeMex.Model;
using ValdeMex.Steuerelemente.Zeitprogramm;

namespace ValdeMex.ViewModel
{
    /// <summary>
    /// Wurzel der Parameterkonfiguration; jedes Element trägt den Namen seines Parametertyps.
    /// </summary>
    public class Parameterkonfiguration
    {
        /// <summary>
        /// Filled by the serializer, which maps each element name to a type through the overrides
        /// that LoadParameterConfiguration builds from ParameterTypes.
        /// </summary>
        public List<ParameterBase> Parameter { get; set; }
    }

    /// <summary>
    /// Start des Programms: öffnet das Gerät, liest die Parameterkonfiguration, erzeugt den
    /// ParameterCrawler und zeigt zum geöffneten Eintrag das ViewTypeViewModel seines Typs.
    /// Gelesen wird beim Start, bei jeder Navigation und nach jedem Schreiben.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Parametertyp und ViewTypeViewModel; ein abgeleiteter Typ ohne eigenen Eintrag nimmt
        /// den seiner Basisklasse.
        /// </summary>
        private static readonly Dictionary<Type, Type> ViewTypes = new Dictionary<Type, Type>
        {
            { typeof(ParameterGroup), typeof(ParameterGroupViewTypeViewModel) },
            { typeof(ReadOnlyParameterBase), typeof(ParameterShowViewTypeViewModel) },
            { typeof(ParameterFloat), typeof(ParameterEditViewTypeViewModel) },
            { typeof(ParameterString), typeof(ParameterStringEditViewTypeViewModel) },
            { typeof(ParameterDate), typeof(ParameterDateEditViewTypeViewModel) },
            { typeof(ParameterTime), typeof(ParameterTimeEditViewTypeViewModel) },
            { typeof(ParameterIpAdr), typeof(ParameterIpAdrEditViewTypeViewModel) },
            { typeof(ParameterMultiState), typeof(ParameterMultiStateEditViewTypeViewModel) },
            { typeof(ParameterVirtualMultiState), typeof(ParameterVirtualMultiStateEditViewTypeViewModel) },
            { typeof(ParameterDataset), typeof(ParameterDatasetViewTypeViewModel) },
            { typeof(ParameterInbetriebnahmeAbschluss), typeof(ParameterInbetriebnahmeAbschlussViewTypeViewModel) },
            { typeof(ParameterTorbeTorAutoSuche), typeof(ParameterTorbeTorAutoSucheViewTypeViewModel) },
            { typeof(ParameterEnOceanDeviceEdit), typeof(ParameterEnOceanDeviceEditViewTypeViewModel) },
            { typeof(ParameterSingleError), typeof(ParameterSingleErrorViewTypeViewModel) },
            { typeof(ParameterCodeInput), typeof(ParameterCodeInputViewTypeViewModel) },
            { typeof(ParameterScheduleEdit), typeof(ParameterZpEditViewTypeViewModel) },
            { typeof(ParameterScheduleShow), typeof(ParameterZpShowViewTypeViewModel) },
            { typeof(ParameterScheduleCopy), typeof(ParameterZpCopyDaySelectionViewTypeViewModel) },
        };

        /// <summary>
        /// Die Parametertypen, die die Parameterkonfiguration enthalten darf.
        /// </summary>
        private static readonly Type[] ParameterTypes =
        {
            typeof(ParameterGroup), typeof(ReadOnlyParameterFloat), typeof(ReadOnlyParameterString),
            typeof(ReadOnlyParameterVersion), typeof(ReadOnlyParameterIpSubnet), typeof(ReadOnlyParameterMultiState),
            typeof(ReadOnlyParameterVirtual), typeof(ParameterFloat), typeof(ParameterVirtualFloat),
            typeof(ParameterFloatWithMinMaxDependency), typeof(ParameterString), typeof(ParameterDate),
            typeof(ParameterTime), typeof(ParameterIpAdr), typeof(ParameterMultiState), typeof(ParameterSchalttest),
            typeof(ParameterVirtualMultiState), typeof(ParameterVirtualMultiStateBetriebsart),
            typeof(ParameterVirtualMultiStateWithConfirmation), typeof(ParameterDataset),
            typeof(ParameterInbetriebnahmeAbschluss), typeof(ParameterTorbeTorAutoSuche), typeof(ParameterEnOceanDeviceEdit),
            typeof(ParameterSingleError), typeof(ParameterCodeInput), typeof(ParameterScheduleShow),
            typeof(ParameterScheduleEdit), typeof(ParameterScheduleCopy),
        };

        /// <summary>
        /// Holds the views left by Open, newest on top, and Back returns to them in reverse order.
        /// Reopening the parameter already shown pushes nothing.
        /// </summary>
        private readonly Stack<ViewTypeViewModelBase> Verlauf = new Stack<ViewTypeViewModelBase>();
        private ViewTypeViewModelBase _currentView;
        private string _meldung;

        public Device Device { get; private set; }
        public ParameterCrawler Crawler { get; private set; }
        public List<ParameterBase> Parameters { get; private set; }
        /// <summary>
        /// The group with BaseGroupId 0. It is shown with HomeViewTypeViewModel instead of the view
        /// its type maps to.
        /// </summary>
        public ParameterBase Home { get; private set; }

        public RelayCommand<ParameterBase> OpenCommand { get; private set; }
        public RelayCommand<string> OkCommand { get; private set; }
        public RelayCommand BackCommand { get; private set; }
        public RelayCommand CreateProtocollCommand { get; private set; }

        /// <summary>
        /// Reads the device from the path in app setting Geraet and the parameter list from the
        /// path in Parameterkonfiguration, then hands both to the other constructor.
        /// </summary>
        public MainViewModel()
            : this(Device.ReadFromFile(ConfigurationManager.AppSettings["Geraet"]),
                   LoadParameterConfiguration(ConfigurationManager.AppSettings["Parameterkonfiguration"]))
        {
        }

        /// <summary>
        /// The crawler is built from dev before any refresh. All commands exist before Open(Home)
        /// runs, because setting CurrentView calls RaiseCanExecuteChanged on OkCommand.
        /// </summary>
        public MainViewModel(Device dev, List<ParameterBase> parameters)
        {
            Device = dev;
            Parameters = parameters;
            Crawler = new ParameterCrawler(dev);
            // First throws InvalidOperationException if no group has BaseGroupId 0. If several do,
            // the earliest in the list becomes Home.
            Home = Parameters.First(x => x is ParameterGroup && x.BaseGroupId == 0);
            OpenCommand = new RelayCommand<ParameterBase>(Open);
            OkCommand = new RelayCommand<string>(Ok, CanOk);
            BackCommand = new RelayCommand(Back);
            CreateProtocollCommand = new RelayCommand(CreateProtocollInFolder);
            // CurrentView is still null here, so the history stays empty.
            Open(Home);
        }

        public static List<ParameterBase> LoadParameterConfiguration(string path)
        {
            // Registers every allowed type as a possible element of the Parameter list under its
            // class name, so a ParameterFloat element becomes a ParameterFloat. Subclasses not in
            // the array, such as ParameterVirtualGroup, get no element name here.
            XmlAttributes elements = new XmlAttributes();
            foreach (Type t in ParameterTypes)
                elements.XmlElements.Add(new XmlElementAttribute(t.Name, t));
            XmlAttributeOverrides overrides = new XmlAttributeOverrides();
            overrides.Add(typeof(Parameterkonfiguration), "Parameter", elements);
            // The using block closes the stream even when deserialization throws. Exceptions are
            // not caught and reach the caller.
            using (FileStream fs = File.OpenRead(path))
            {
                return ((Parameterkonfiguration)new XmlSerializer(typeof(Parameterkonfiguration), overrides).Deserialize(fs)).Parameter;
            }
        }

        public ViewTypeViewModelBase CurrentView
        {
            get { return _currentView; }
            private set
            {
                _currentView = value;
                // Clearing the message on every view change is what limits a write message to the
                // time until the next navigation.
                Meldung = null;
                OnPropertyChanged("CurrentView");
                // Both lists are computed from CurrentView on each get, so bound controls must be
                // told to read them again.
                OnPropertyChanged("CurrentGroups");
                OnPropertyChanged("CurrentValues");
                // CanOk depends on the new view's parameter, so the command must ask again.
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Hinweis zum letzten Schreiben, bis zur nächsten Navigation.
        /// </summary>
        public string Meldung
        {
            get { return _meldung; }
            private set
            {
                _meldung = value;
                OnPropertyChanged("Meldung");
            }
        }

        /// <summary>
        /// Die Untergruppen der geöffneten Gruppe: ihre BaseGroupId ist deren GroupId.
        /// </summary>
        public List<ParameterBase> CurrentGroups
        {
            // Computed anew on each read. Example: if the open group's GroupId is 5, every group
            // with BaseGroupId 5 is listed, in configuration order.
            get { return Parameters.Where(x => x is ParameterGroup && x.BaseGroupId == CurrentView.Parameter.GroupId).ToList(); }
        }

        /// <summary>
        /// Die einfachen Einträge der geöffneten Gruppe: GroupId der Gruppe, BaseGroupId 0.
        /// </summary>
        public List<ParameterBase> CurrentValues
        {
            // A non-group entry is listed only with BaseGroupId 0 and the open group's GroupId.
            // With GroupId 5 and BaseGroupId 0 it shows under group 5, but with BaseGroupId 3 it
            // shows under no group.
            get { return Parameters.Where(x => !(x is ParameterGroup) && x.BaseGroupId == 0 && x.GroupId == CurrentView.Parameter.GroupId).ToList(); }
        }

        /// <summary>
        /// Crawler, dann ReadFromDevice jedes Eintrags, dann seine Sichtbarkeit: freigegeben, wenn
        /// alle Abhängigkeiten erfüllt sind.
        /// </summary>
        public void Refresh()
        {
            // The code-input parameter supplies the service and OEM mode flags for every
            // dependency check. If the list has none, a fresh ParameterCodeInput is used.
            ParameterCodeInput code = Parameters.OfType<ParameterCodeInput>().FirstOrDefault() ?? new ParameterCodeInput();
            // The crawler runs first and is then handed to each ReadFromDevice and CheckDependency
            // call.
            Crawler.ParameterCrawlerDoWork();
            foreach (ParameterBase p in Parameters)
                p.ReadFromDevice(Device, Crawler);
            // Visibility is computed in a second pass, after every parameter has been read.
            foreach (ParameterBase p in Parameters)
            {
                bool enabled = true;
                // A null dependency list counts as empty, so the entry stays enabled. With several
                // dependencies, one false State disables it: true, false, true gives false. Every
                // dependency is still checked, because &= does not short-circuit.
                foreach (ParameterVisibilityDependency d in p.VisibilityDependencies ?? new List<ParameterVisibilityDependency>())
                {
                    d.CheckDependency(Crawler, Device, code.IsServiceModeEnabled, code.IsOemModeEnabled);
                    enabled &= d.State;
                }
                p.IsElementEnabled = enabled;
                p.IsElementEnabledStyle = enabled;
            }
        }

        public void Open(ParameterBase p)
        {
            // Pushes only when a different parameter is opened, so opening the same entry again
            // adds nothing to the history. On the first open CurrentView is null.
            if (CurrentView != null && CurrentView.Parameter != p)
                Verlauf.Push(CurrentView);
            // Rereads before the view is built, so the new view starts with current values.
            Refresh();
            // Home always uses HomeViewTypeViewModel, even though ParameterGroup maps to
            // ParameterGroupViewTypeViewModel. Every other parameter goes through ViewTypeOf.
            Type viewType = p == Home ? typeof(HomeViewTypeViewModel) : ViewTypeOf(p.GetType());
            ParameterScheduleShow show = p as ParameterScheduleShow;
            // The day check only applies when the shown schedule is also a ParameterScheduleEdit.
            // Otherwise OhneTag returns false and the graph is built from
            // ZeitprogrammAktuellerTag.
            if (show != null && !OhneTag(show))
                show.CreateGraphDataFromSchedule(show.ZeitprogrammAktuellerTag);
            // Each mapped view type needs a public parameterless constructor. Parameter is
            // assigned only after construction, so the constructor cannot use it.
            ViewTypeViewModelBase view = (ViewTypeViewModelBase)Activator.CreateInstance(viewType);
            view.Parameter = p;
            // Assigning through the setter clears Meldung and raises the change notices.
            CurrentView = view;
        }

        /// <summary>
        /// Das ViewTypeViewModel des Typs, sonst das seiner nächsten Basisklasse.
        /// </summary>
        public static Type ViewTypeOf(Type parameterType)
        {
            // Walks up the base types until one is mapped. Example:
            // ParameterVirtualGroupWithAction goes to ParameterVirtualGroup and then
            // ParameterGroup, giving ParameterGroupViewTypeViewModel. A type with no mapped
            // ancestor reaches object, whose BaseType is null, and ContainsKey(null) throws
            // ArgumentNullException.
            while (!ViewTypes.ContainsKey(parameterType))
                parameterType = parameterType.BaseType;
            return ViewTypes[parameterType];
        }

        public void Back()
        {
            // With an empty history, Back does nothing, not even a reread.
            if (Verlauf.Count == 0)
                return;
            // Values are reread before the old view returns, so it shows the device state after
            // any writes made since it was left.
            Refresh();
            // The popped view object is reused, not rebuilt, and its schedule graph is not
            // recreated the way Open does. Nothing is kept for going forward again.
            CurrentView = Verlauf.Pop();
        }

        private bool CanOk(string command)
        {
            ParameterSchalttest schalttest = CurrentView.Parameter as ParameterSchalttest;
            // OK is disabled while a switch test reports that it cannot switch, or while a
            // schedule has no current day. Every other parameter always allows it.
            return (schalttest == null || schalttest.CanSwitchState()) && !OhneTag(CurrentView.Parameter);
        }

        /// <summary>
        /// Ein Zeitprogramm ohne gewählten Tag hat keinen aktuellen Tag: kein Diagramm, kein OK.
        /// </summary>
        private static bool OhneTag(ParameterBase p)
        {
            ParameterScheduleEdit zp = p as ParameterScheduleEdit;
            return zp != null && zp.ZeitprogrammAktuellerTag == null;
        }

        /// <summary>
        /// Schreibt den geöffneten Eintrag; command wählt bei Adresssuche und EnOcean-Gerät den
        /// ParameterCommand. Das Zeitprogramm übernimmt vorher die Auswahl und den Tag in StoreZp.
        /// </summary>
        public void Ok(string command)
        {
            // Command and schedule selections are set on the parameter before WriteToDevice is
            // called.
            ParameterBase p = CurrentView.Parameter;
            ParameterTorbeTorAutoSuche suche = p as ParameterTorbeTorAutoSuche;
            if (suche != null)
                suche.ParameterCommand = command;
            ParameterEnOceanDeviceEdit enOcean = p as ParameterEnOceanDeviceEdit;
            if (enOcean != null)
                enOcean.ParameterCommand = command;
            ParameterScheduleEdit zp = p as ParameterScheduleEdit;
            // The new ZeitprogrammEdit takes the current day and the day selection. Its
            // AuswahlTargetTage keeps the 14 false entries from its constructor.
            if (zp != null)
                zp.StoreZp = new ZeitprogrammEdit { Tag = zp.ZeitprogrammAktuellerTag, AuswahlTage = zp.AuswahlTageBoolean };
            ParameterScheduleCopy zpCopy = p as ParameterScheduleCopy;
            // Reuses the StoreZp already on the copy parameter and replaces only the target days,
            // so the stored day and source days are kept. StoreZp must be set before this point.
            if (zpCopy != null)
                zpCopy.StoreZp.AuswahlTargetTage = zpCopy.AuswahlZielTageBoolean;
            // Eco und Zentralbetrieb schreibt die Betriebsart nur im Sommer.
            ParameterVirtualMultiStateBetriebsart betriebsart = p as ParameterVirtualMultiStateBetriebsart;
            // The message is set only when CheckEcoBeforeChange returns true and it is not summer,
            // and IstSommer is read only in that case. Every other write clears Meldung. The write
            // below runs either way.
            Meldung = betriebsart != null && betriebsart.CheckEcoBeforeChange() && !betriebsart.IstSommer
                ? "Eco- und Zentralbetrieb sind nur im Sommer möglich." : null;
            // The view's values change only through the Refresh that follows.
            p.WriteToDevice(Device);
            Refresh();
            // After the reread, a switch test or schedule may allow or forbid OK differently, so
            // CanOk is asked again.
            OkCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Erstellt Protokoll (PDF) und Datensatz (XML) in folder, mit den konfigurierten
        /// Einträgen in ihrer Reihenfolge.
        /// </summary>
        public void CreateProtocoll(string folder)
        {
            // The cast requires the open parameter to be a ParameterInbetriebnahmeAbschluss and
            // throws InvalidCastException otherwise.
            ProtocollGenerator generator = new ProtocollGenerator(Device, folder, (ParameterInbetriebnahmeAbschluss)CurrentView.Parameter);
            // Every parameter, groups included, is passed in list order.
            foreach (ParameterBase p in Parameters)
                generator.AddParameterListElement(p);
            generator.CreateProtocollPdfAndDataset();
        }

        private void CreateProtocollInFolder()
        {
            // The Windows Forms dialog is disposed after use. If the user cancels, nothing is
            // created.
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    CreateProtocoll(dialog.SelectedPath);
            }
        }
    }
}
