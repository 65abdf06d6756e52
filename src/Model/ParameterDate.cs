/*
 * Edits the device date held in sub IDs 0 to 2 of parameter 92: year, month, day. WriteToDevice
 * sends the three parts of SelectedDate. ReadFromDevice stores them in RawValue in reverse order,
 * day first, and Value formats that text for display.
 */
using System;
using System.Linq;
using System.Windows;
using HERMES.Interface;
using ValdeMex.Generic;

namespace ValdeMex.Model
{
    [Serializable]
    public class ParameterDate : EditableParameterBase
    {
        public DateTime SelectedDate { get; set; }

        public override void WriteToDevice(Device dev)
        {
            // Three separate writes: year to sub ID 0, month to 1, day to 2.
            dev.Parameters[92].WriteToDevice((ushort)SelectedDate.Year, 0);
            dev.Parameters[92].WriteToDevice((ushort)SelectedDate.Month, 1);
            dev.Parameters[92].WriteToDevice((ushort)SelectedDate.Day, 2);
        }

        public override void ReadFromDevice(Device dev, ParameterCrawler crawler)
        {
            string DatumJahr = crawler.RawValue(92, 0);
            string DatumMonat = crawler.RawValue(92, 1);
            string DatumTag = crawler.RawValue(92, 2);
            // Day first, then month, then year, so Value shows them in that order.
            string val = DatumTag + "|" + DatumMonat + "|" + DatumJahr;
            if (Application.Current != null)
            {
                try
                {
                    // RawValue is set through the UI dispatcher. Without an application nothing is
                    // stored, and any exception from the invoke is swallowed.
                    Application.Current.Dispatcher.Invoke(() => RawValue = val);
                }
                catch { }
            }
        }

        public override string Value
        {
            get
            {
                String conv = "";
                // Each '|' part is parsed as a ushort, padded to at least two digits and joined
                // with dots. A part that fails to parse becomes "00", so an empty RawValue shows
                // "00".
                string[] values = RawValue.Split('|');
                for (int i = 0; i < values.Count(); i++)
                {
                    ushort iUShort = 0;
                    ushort.TryParse(values[i], out iUShort);
                    if (i != 0) conv += ".";
                    conv += string.Format("{0:00.}", iUShort);
                }
                return conv;
            }
        }

        public ParameterDate()
        {
            // Defaults to today, with the time part stripped.
            SelectedDate = DateTime.Now.Date;
        }

    }

}
