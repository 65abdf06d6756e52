/*
 * Builds commissioning and service reports through MainViewModel on the simulated unit, checks the
 * files they leave behind, and checks the lookup of factory datasets by serial number. Erstelle
 * sets up a small group tree with actual values, a setting and a closing item. It opens the
 * closing item and lets CreateProtocoll write into a fresh temp folder. The tests then read the
 * PDF with PdfSharp and, for commissioning, the saved dataset XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HERMES.Interface;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using ValdeMex.Generic;
using ValdeMex.Model;
using ValdeMex.ViewModel;
using Xunit;

namespace ValdeMex.Tests
{
    /// <summary>
    /// J14: the commissioning and service report from the report screen's view model.
    /// </summary>
    public class ProtocollTests : Simulation
    {
        /// <summary>
        /// PdfSharp needs a font resolver before it can render text. The static constructor
        /// installs the Liberation resolver once, and only when none is set, so an existing
        /// resolver is kept.
        /// </summary>
        static ProtocollTests()
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new LiberationFontResolver();
        }

        private string Erstelle(bool inbetriebnahme)
        {
            // IstInbetriebnahme selects between the commissioning report and the service report,
            // as the two tests' file names and titles show.
            var abschluss = new ParameterInbetriebnahmeAbschluss { Name = "Protokoll", GroupId = 5, ExcludedFromProtocoll = true, IstInbetriebnahme = inbetriebnahme, Notizen = "Filter\r\ngewechselt" };
            abschluss.Projekt.Bezeichnung = "Haus Berg";
            abschluss.Kunde.Name = "Berg";
            var vm = Start(
                new ParameterGroup { Name = "Istwerte", GroupId = 3, BaseGroupId = 1 },
                new ParameterGroup { Name = "Temperaturen", GroupId = 30, BaseGroupId = 3 },
                new ReadOnlyParameterFloat { Name = "Zulufttemperatur", GroupId = 30, ParaId = 553, Format = "{0:0.0} °C" },
                // The unit has no register 999, so this actual value reads null and shows "-".
                new ReadOnlyParameterString { Name = "Zusatzmodul", GroupId = 30, ParaId = 999 },
                new ParameterGroup { Name = "Einstellungen", GroupId = 4, BaseGroupId = 1 },
                new ParameterGroup { Name = "Lüftung", GroupId = 40, BaseGroupId = 4 },
                new ParameterFloat { Name = "Luftmenge Stufe 1", GroupId = 40, ParaId = 400, Format = "{0} m³/h" },
                new ParameterGroup { Name = "Gerät", GroupId = 41, BaseGroupId = 40 },
                new ReadOnlyParameterString { Name = "Gerätename", GroupId = 41, ParaId = 97 },
                abschluss);
            vm.Open(abschluss);
            // A GUID-named folder keeps each run's files apart, so the folder holds only what
            // CreateProtocoll wrote.
            string ordner = Path.Combine(Path.GetTempPath(), "ValdeMex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(ordner);
            vm.CreateProtocoll(ordner);
            return ordner;
        }

        [Fact]
        public void Commissioning_WritesPdfWithItsPages_AndTheDataset()
        {
            string ordner = Erstelle(true);
            // The file name joins the unit's serial from register 94, the report kind and today's
            // date in dd.MM.yyyy form.
            string name = "KWL - 2301000123 - Inbetriebnahme " + DateTime.Now.ToString("dd.MM.yyyy");
            // Exactly two files are expected: the PDF and an XML dataset with the same base name.
            Assert.Equal(new[] { name + ".pdf", name + ".xml" }, Directory.GetFiles(ordner).Select(Path.GetFileName).OrderBy(x => x));

            PdfDocument pdf = PdfReader.Open(Path.Combine(ordner, name + ".pdf"), PdfDocumentOpenMode.Import);
            // This small tree yields three pages.
            Assert.Equal(3, pdf.PageCount);
            Assert.Equal("Inbetriebnahmeprotokoll KWL", pdf.Info.Title);

            Device gelesen = Device.ReadFromFile(Path.Combine(ordner, name + ".xml"));
            // The saved dataset holds every register of the unit with its current values, for
            // example 21,3 in register 552.
            Assert.Equal(Dev.Parameters.Keys, gelesen.Parameters.Keys);
            Assert.Equal("21,3", gelesen.Parameters[552].RawValue(0));
            Assert.Equal("0185A3F2", gelesen.Parameters[987].RawValue(0));
        }

        [Fact]
        public void Service_IsTitledAsMaintenance_AndNamedWithTheGermanDateWhereTheShortDateHasSlashes()
        {
            // Under en-US the short date contains slashes, which act as path separators. The file
            // name still carries the dd.MM.yyyy form.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            string ordner = Erstelle(false);
            string pdf = Directory.GetFiles(ordner, "*.pdf").Single();
            Assert.Equal("KWL - 2301000123 - Wartung " + DateTime.Now.ToString("dd.MM.yyyy") + ".pdf", Path.GetFileName(pdf));
            Assert.Equal("Wartungsprotokoll KWL", PdfReader.Open(pdf, PdfDocumentOpenMode.Import).Info.Title);
        }

        [Fact]
        public void KwlDataset_MapsSerialToDeviceName()
        {
            var ds = new KwlDataset();
            // The factory dataset file loads. A known serial gives ERROR_NONE and the device name
            // KWL 230. A well-formed but unknown serial gives ERROR_DATASET_NOT_FOUND, and a
            // malformed one gives ERROR_SERIAL. A missing file makes ReadDatasetFromFile return
            // false.
            Assert.True(ds.ReadDatasetFromFile("KWL_Werkseinstellungen.Dataset"));
            Assert.Equal(KwlDatasetError_e.ERROR_NONE, ds.CheckSerialForKnownDataset("2301000123"));
            Assert.Equal("KWL 230", ds.GetDatasetFromSerial("2301000123").GeraeteName);
            Assert.Equal(KwlDatasetError_e.ERROR_DATASET_NOT_FOUND, ds.CheckSerialForKnownDataset("9999000123"));
            Assert.Equal(KwlDatasetError_e.ERROR_SERIAL, ds.CheckSerialForKnownDataset("23-01"));
            Assert.False(new KwlDataset().ReadDatasetFromFile("fehlt.Dataset"));
        }
    }
}
