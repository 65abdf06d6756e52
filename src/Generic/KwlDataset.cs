/*
 * Loads factory-setting records (type code and device name) from an XML file whose root element is
 * KwlDataset, and finds a record by the leading digits of a serial number. ReadDatasetFromFile
 * must run first, because until then the list is empty and no lookup finds anything.
 * CheckSerialForKnownDataset checks the serial's format before it calls GetDatasetFromSerial.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace ValdeMex.Generic
{
    /// <summary>
    /// Werkseinstellungs-Datensätze der KWL-Typen. Die Seriennummer besteht aus 10 Ziffern; die
    /// ersten 4 sind der Typcode, über den der Datensatz gefunden wird.
    /// </summary>
    public class KwlDataset
    {
        public class ExportDataStructure
        {
            public string Typcode { get; set; }
            public string GeraeteName { get; set; }
        }

        /// <summary>
        /// Replaced as a whole only when a read succeeds. If opening or deserializing fails, no
        /// assignment happens and the previous list stays.
        /// </summary>
        private List<ExportDataStructure> Datensaetze = new List<ExportDataStructure>();

        public bool ReadDatasetFromFile(string FileName)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<ExportDataStructure>), new XmlRootAttribute("KwlDataset"));
                using (FileStream fs = File.OpenRead(FileName))
                {
                    Datensaetze = (List<ExportDataStructure>)serializer.Deserialize(fs);
                }
                return true;
            }
            catch
            {
                // Any failure, such as a missing file or XML that does not fit the list type, is
                // reported only as false, and the exception is discarded.
                return false;
            }
        }

        public KwlDatasetError_e CheckSerialForKnownDataset(string SerialNumber)
        {
            // Example: "1234567890" passes. "123456789" (9 characters) and "12345A7890" give
            // ERROR_SERIAL, and so does null, before any lookup runs.
            if (SerialNumber == null || SerialNumber.Length != 10 || !SerialNumber.All(char.IsDigit))
                return KwlDatasetError_e.ERROR_SERIAL;
            if (GetDatasetFromSerial(SerialNumber) == null)
                return KwlDatasetError_e.ERROR_DATASET_NOT_FOUND;
            return KwlDatasetError_e.ERROR_NONE;
        }

        public ExportDataStructure GetDatasetFromSerial(string SerialNumber)
        {
            // Any Typcode length is accepted as a prefix, not only 4 digits. The first matching
            // record in file order wins, so Typcode "1234" matches serial "1234567890". Gives null
            // when nothing matches.
            return Datensaetze.FirstOrDefault(x => SerialNumber.StartsWith(x.Typcode));
        }
    }
}
