/*
 * Holds the Projekt, Planer, Installateur and Kunde records, the Notizen text and a view state for
 * binding, as a multi-state parameter that does no device I/O. ReadFromDevice and WriteToDevice
 * return at once, so this data lives only in this object. The Notizen, IstInbetriebnahme and
 * view-state setters raise change notifications.
 */
using System;
using System.Windows;
using HERMES.Interface;
using ValdeMex.Generic;
using System.Windows.Forms;


namespace ValdeMex.Model
{
    // Projekt Datensatz 
    // Entweder die KWL ist eine Inbetriebnahme Kwl
    // Oder nicht IST ein Rückstellungsdatensatz
    [Serializable]
    public class ParameterInbetriebnahmeAbschluss : ParameterVirtualMultiState
    {
        private String _Notizen;
        private Boolean _IstInbetriebnahme;
        private int _ViewStateAsInt;
        private InbetriebnahmeViewState _ViewState;

        /// <summary>
        /// Created in the constructor. Replacing one of these raises no change notification.
        /// </summary>
        public InbetriebnameProjekt Projekt { get; set; }
        public InbetriebnameInfo Planer { get; set; }
        public InbetriebnameInfo Installateur { get; set; }
        public InbetriebnameInfo Kunde { get; set; }

        public String Notizen
        {
            get { return _Notizen; }
            set
            {
                _Notizen = value;
                OnPropertyChanged("Notizen");
            }
        }

        public Boolean IstInbetriebnahme
        {
            get { return _IstInbetriebnahme; }
            set
            {
                _IstInbetriebnahme = value;
                OnPropertyChanged("IstInbetriebnahme");
            }
        }

        public int ViewStateAsInt
        {
            get { return _ViewStateAsInt; }
            set
            {
                _ViewStateAsInt = value;
                OnPropertyChanged("ViewStateAsInt");
            }
        }

        /// <summary>
        /// Also sets ViewStateAsInt, so bindings to the integer form are notified before bindings
        /// to ViewState itself.
        /// </summary>
        public InbetriebnahmeViewState ViewState
        {
            get { return _ViewState; }
            set
            {
                _ViewState = value;
                ViewStateAsInt = (int)value;
                OnPropertyChanged("ViewState");
            }
        }

        /// <summary>
        /// No device I/O in either direction.
        /// </summary>
        public override void ReadFromDevice(Device dev, ParameterCrawler crawler)
        {
            return;
        }

        public override void WriteToDevice(Device dev)
        {
            return;
        }

        public ParameterInbetriebnahmeAbschluss()
        {
            // All four records exist from construction, so bindings never start on null. The
            // object starts in InbetriebnahmeViewState_Auswahl with IstInbetriebnahme true.
            Projekt = new InbetriebnameProjekt();
            Planer = new InbetriebnameInfo();
            Installateur = new InbetriebnameInfo();
            Kunde = new InbetriebnameInfo();

            ViewState = InbetriebnahmeViewState.InbetriebnahmeViewState_Auswahl;

            IstInbetriebnahme = true;
        }

    }
}
