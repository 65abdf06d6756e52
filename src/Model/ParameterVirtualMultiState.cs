/*
 * Backs a virtual parameter whose behaviour is chosen by the Identifier string. Reading builds a
 * raw value and a display name from device parameters picked per Identifier. Writing maps RawValue
 * back onto one or more device parameters, or, for "Anleitung", starts RawValue through the shell.
 * ParameterStates supplies the key and label pairs that Value and ActualState search. Identifiers
 * that act as one-shot actions show an empty VirtualValue.
 */
using HERMES.Interface;
using ValdeMex.Generic;
using ValdeMex.Services.BusinessLogic;
using MessageBox = System.Windows.Forms.MessageBox;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Threading;


namespace ValdeMex.Model
{
    [Serializable]
    public class ParameterVirtualMultiState : EditableParameterBase
    {
        /// <summary>
        /// Der Iconpath wird als Anzeige für NaviMenuElement benötigt und soll in der Virtuellen
        /// Parameterklasse für jeden neuen anzuzeigenden Parameter gesetzt werden müssen.
        /// </summary>
        public string IconPath { get; set; }

        /// <summary>
        /// Name des Virtuellen Parameters
        /// </summary>
        public string VirtualName { get; set; }

        /// <summary>
        /// Virtueller Parameterwert, der zum entsprechenden Anzeigen und evtl. Speichern am Gerät verwendet wird.
        /// </summary>
        public string VirtualValue
        {
            // Schaltkontakt shows "Bypass" while the element is disabled. The listed action
            // identifiers show nothing, and every other identifier shows the looked-up label.
            get
            {
                switch (Identifier)
                {
                    case "Schaltkontakt":
                        if (!IsElementEnabled)
                        {
                            return "Bypass";
                        }
                        else
                        {
                            return Value;
                        }                        
                    case "WebserverReset":
                    case "Werkseinstellung":
                    case "FilterRaum":
                    case "FilterGeraet":
                    case "FilterAussen":
                    case "EnOceanDeleteAll":
                    case "Anleitung":
                    case "AnzahlBoxenLoeschen":
                    case "NoValue":
                    case "ZuluftVolStromReset":
                    case "AbluftVolStromReset":
                        return "";                        
                    default:
                        return Value;
                }
            }
            // Assignments are ignored, because the text is always derived from Identifier and
            // RawValue.
            set
            {
                //nothing to do
            }
        }

        /// <summary>
        /// Name returned by CreateNameString for identifiers it does not handle.
        /// </summary>
        public string FallbackValue;
        public string Identifier;

        /// <summary>
        /// In dieser Liste können bei der Konstruktion des virtuellen Parameters entsprechende Parameterwerte hinzugefügt werden.
        /// Annahme dabei ist, dass TorbeTor-interne Parameterwerte integer sind
        /// </summary>
        public List<ParameterValueState> ParameterStates { get; set; }

        /// <summary>
        /// Ermittelt den zum virtuellen Parameter aktuell passenden physikalischen Parameterwert.
        /// </summary>
        /// <returns>Aktueller passender physikalischer Parameterwert</returns>
        public ParameterValueState ActualState()
        {            
            // Compares the key text exactly, unlike Value, so RawValue "05" does not match key
            // "5". It returns null when nothing matches.
            return ParameterStates.FirstOrDefault(x => x.Key == RawValue);
        }

        public override string Value
        {
            get
            {
                // Compares as integers, and unparsable text counts as 0. An empty RawValue
                // therefore matches a key "0", and no match gives "-".
                int scankey = 0;
                int.TryParse(RawValue, out scankey);

                foreach (var state in ParameterStates)
                {
                    int currentkey = 0;
                    int.TryParse(state.Key, out currentkey);
                    
                    if (scankey == currentkey)
                        return state.Value;
                }
                return "-";
            }
        }

        public override void WriteToDevice(Device dev)
        {
            switch (Identifier)
            {
                case "HomeBetriebsart":
                    // The mode is set to LuftstufeAktiv first, then the operating mode value is
                    // written to 522.
                    dev.Parameters[229].WriteToDevice
                        ((byte)BoxenStatusConstants.LuftstufeAktiv);
                    dev.Parameters[522].WriteToDevice(
                        RawValue);
                    break;
                case "HomeLuftstufe":
                    // Stage "5" only switches parameter 229 to central operation. Any other stage
                    // sets LuftstufeAktiv and writes the stage to 225.
                    if (RawValue == "5")
                    {
                        dev.Parameters[229].WriteToDevice
                            ((byte)BoxenStatusConstants.Zentralbetrieb);
                    }
                    else
                    {
                        dev.Parameters[229].WriteToDevice
                            ((byte)BoxenStatusConstants.LuftstufeAktiv);
                        dev.Parameters[225].WriteToDevice(
                            RawValue);
                    }
                    break;
                case "HomeJahreszeit":
                    dev.Parameters[523].WriteToDevice(
                        RawValue);
                    break;
                case "Werkseinstellung":
                    // Written without an index, unlike the filter and reset cases, which pass
                    // SubId.
                    dev.Parameters[ParaId].WriteToDevice(RawValue);
                    break;
                case "FilterGeraet":
                case "FilterAussen":
                case "FilterRaum":
                case "ZuluftVolStromReset":
                case "AbluftVolStromReset":
                    dev.Parameters[ParaId].WriteToDevice(RawValue, SubId);
                    break;
                case "Schaltkontakt":
                    dev.Parameters[ParaId].WriteToDevice(RawValue, SubId);
                    break;
                case "EnOceanDeleteAll":
                    // Only "1" triggers the delete. Each of parameters 987 to 995 is overwritten
                    // with eight zeroed entries. CreateValueString resets the value to "0" on the
                    // next read.
                    if(RawValue == "1")
                    {
                        dev.Parameters[987].WriteToDevice(new uint[8]);
                        dev.Parameters[988].WriteToDevice(new byte[8]);
                        dev.Parameters[989].WriteToDevice(new byte[8]);
                        dev.Parameters[990].WriteToDevice(new byte[8]);
                        dev.Parameters[991].WriteToDevice(new byte[8]);
                        dev.Parameters[992].WriteToDevice(new byte[8]);
                        dev.Parameters[993].WriteToDevice(new float[8]);
                        dev.Parameters[994].WriteToDevice(new float[8]);
                        dev.Parameters[995].WriteToDevice(new byte[8]);
                    }
                    break;
                case "AnzahlBoxenLoeschen":
                    dev.Parameters[950].WriteToDevice(RawValue);
                    break;
                case "Anleitung":
                    // Opens RawValue as a path or command through the shell. Any failure shows a
                    // message box instead of throwing.
                    if(RawValue != "")
                    {
                        try
                        {
                            Process proc = new Process();
                            ProcessStartInfo procinfo = new ProcessStartInfo(RawValue);
                            proc.StartInfo = procinfo;
                            proc.Start();
                        }
                        catch
                        {
                            MessageBox.Show("Datei konnte nicht geöffnet werden");
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        public override void ReadFromDevice(HERMES.Interface.Device dev, ParameterCrawler crawler)
        {
            // Both strings are built before anything is touched on the UI thread. CreateNameString
            // also assigns RawValue for HomeBetriebsart and HomeLuftstufe, so the comparison below
            // uses the value from before the read.
            string OldRawV = this.RawValue;
            string RawV = CreateValueString(Identifier, crawler);
            string name = CreateNameString(Identifier, crawler);

            if (Application.Current != null)
            {
                try
                {
                    // RawValue is reassigned only when the read value differs, which avoids
                    // needless updates. VirtualValue is notified on the calling thread after the
                    // dispatcher call returns.
                    if (OldRawV != RawV)
                    {
                        Application.Current.Dispatcher.Invoke(() => this.RawValue = RawV);
                        OnPropertyChanged("VirtualValue");
                    }                        
                    // The name is assigned on every read, even when the value is unchanged.
                    Application.Current.Dispatcher.Invoke(() => this.VirtualName = name);
                }
                catch
                {
                    //nothing to do
                }
            }
        }

        private string CreateNameString(string Ident, ParameterCrawler crawler)
        {
            switch (Ident)
            {
                // Sets RawValue so that Value returns the label for the value just read. The text
                // shown is a state label, not a fixed name.
                case "HomeBetriebsart":
                    RawValue = crawler.RawValue(522, 0);
                    return Value;
                case "HomeLuftstufe":
                    // When 229 reads "1", RawValue becomes "5", so the name is the label of key 5.
                    // Otherwise the stage is taken from 226.
                    if(crawler.RawValue(229, 0) == "1") //Zentralbetrieb
                    {
                        RawValue = "5";
                    }
                    else
                    {
                        RawValue = crawler.RawValue(226, 0);
                    }                    
                    return Value;
                case "Schaltkontakt":
                    return Name;
                case "WebserverReset":
                    return Name;
                case "EnOceanDeleteAll":
                    return Name;
                default:
                    break;
            }
            return FallbackValue;
        }

        /// <summary>
        /// Reads the same sources as CreateNameString for the Home cases. Identifiers without a
        /// case return an empty string.
        /// </summary>
        private string CreateValueString(string Ident, ParameterCrawler crawler)
        {
            switch (Ident)
            {
                case "HomeBetriebsart":
                    return crawler.RawValue(522, 0);
                case "HomeLuftstufe":
                    if (crawler.RawValue(229, 0) == "1") //Zentralbetrieb
                    {
                        return "5";
                    }
                    else
                    {
                        return crawler.RawValue(226, 0);
                    }
                case "HomeJahreszeit":
                    return crawler.RawValue(523, 0);
                case "Schaltkontakt":
                    return crawler.RawValue(524, 0);
                case "WebserverReset":
                    return crawler.RawValue(ParaId, SubId);
                case "FilterGeraet":
                case "FilterAussen":
                case "FilterRaum":
                    return crawler.RawValue(ParaId, SubId);
                case "EnOceanDeleteAll":
                    // A read always resets this action to "0", so the delete is not repeated
                    // unless the user sets "1" again.
                    return "0";
                default:
                    break;
            }
            return "";
        }
    }
}
