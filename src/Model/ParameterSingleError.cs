/*
 * Shows one device error as text. ReadFromDevice reads an error id, a sub id and timestamp fields
 * through the crawler. It stores them in RawValue as "id|sub|" followed by two timestamp parts,
 * using the UI thread. Value splits RawValue again and looks the pair up in ErrorList, which also
 * sets IsConfirmable, and ActualErrorDT joins the two timestamp parts. WriteToDevice writes "1" to
 * parameter 313.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ValdeMex.Generic;
using HERMES.Interface;
using System.Windows;

namespace ValdeMex.Model
{
    [Serializable]
    public class ParameterSingleError : EditableParameterBase
    {
        #region Properties

        public List<ErrorDefinition> ErrorList { get; set; }

        // Hilfsvariablen
        // ErrorModul
        public ushort ErrorParaId { get; set; }
        public ushort ErrorSubId { get; set; }

        // Errorvariablen
        public ushort ErrorDT { get; set; }
        public string UnknownErrorString { get; set; }

        // Ausgabe (lokal)
        public override string Value
        {

            get
            {
                // The first ErrorList entry with a matching id and sub id supplies the text and
                // IsConfirmable; no match gives UnknownErrorString and false. IsConfirmable is
                // only current after Value has been read.
                string[] results = RawValue.Split('|');
                if (results != null)
                {
                    ushort errId = 0;
                    ushort.TryParse(results[0], out errId);
                    ushort errSubId = 0;
                    ushort.TryParse(results[1], out errSubId);

                    foreach (ErrorDefinition element in ErrorList)
                    {
                        if (element.ErrorId == errId && element.ErrorSubId == errSubId)
                        {
                            IsConfirmable = element.IsConfirmable;
                            return element.ErrorText;
                        }
                    }
                }

                IsConfirmable = false;
                return UnknownErrorString;
                
            }
        }

        public Boolean IsConfirmable { get; set; }

        public string ActualErrorDT
        {
            get
            {
                string outstr;
                // Parts 2 and 3 are the timestamp fields written by ReadFromDevice; when no
                // timestamp was built, both are single spaces.
                string[] results = RawValue.Split('|');

                outstr = results[2];
                outstr += "       ";
                outstr += results[3];

                return outstr;
            }
        }
        #endregion
        #region Funktionen
        public override void ReadFromDevice(Device dev, ParameterCrawler crawler)
        {
            ushort errId = 0;
            ushort errSubId = 0;
            
            // Each id is read only when its parameter exists on the device, otherwise it stays 0.
            // Both reads use this parameter's SubId.
            if (dev.ParameterExists(ErrorParaId))
                errId = crawler.ReadFromDevice<ushort>(ErrorParaId, SubId);
            if (dev.ParameterExists(ErrorSubId))
                errSubId = crawler.ReadFromDevice<ushort>(ErrorSubId, SubId);

            // The default fails the check below, so an absent timestamp parameter gives an empty
            // timestamp.
            ushort[] errorDT = new ushort[5] { 2000, 0, 0, 0, 0 };
            string timestamp = " | ";

            if (dev.ParameterExists(ErrorDT))
            {
                errorDT = crawler.ReadFromDevice<ushort>(ErrorDT);
              
            }


            if (errorDT != null)
            {
                // Printed only when element 0 is not 2000 and elements 1 and 2 are non-zero. The
                // output is element 2, element 1, element 0 with four digits, then a '|', then
                // elements 3 and 4 with two digits each.
                if (errorDT[0] != 2000 && errorDT[1] != 0 && errorDT[2] != 0)
                {
                    timestamp = string.Format("{0:00.}", errorDT[2]);
                    timestamp += ".";
                    timestamp += string.Format("{0:00.}", errorDT[1]);
                    timestamp += ".";
                    timestamp += string.Format("{0:0000.}", errorDT[0]);
                    timestamp += "|";
                    timestamp += string.Format("{0:00.}", errorDT[3]);
                    timestamp += ":";
                    timestamp += string.Format("{0:00.}", errorDT[4]);
                }
                else
                {
                    timestamp = " | ";
                }
                
            }
            else
            {
                timestamp = " | ";
            }
            
            // Example: id 5, sub id 2 and no timestamp give "5|2| | ", which still splits into
            // four parts.
            string result = errId.ToString() + "|" + errSubId.ToString() + "|" + timestamp;
            WriteToRawValue(result);

        }

        public override void WriteToDevice(Device dev)
        {
            if (dev != null)
            {
                dev.WriteToDevice(313, 0, "1");
            } 
        }
        private void WriteToRawValue(string val)
        {
            // RawValue is set through the UI dispatcher. With no Application nothing is stored,
            // and exceptions from the dispatch are caught and dropped.
            if (Application.Current != null)
            {
                try
                {
                    Application.Current.Dispatcher.Invoke(() => RawValue = val);
                }
                catch
                {

                }
            }
        }
        #endregion
    }
}
