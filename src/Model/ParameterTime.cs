/*
 * Edits the device time in sub IDs 3 and 4 of parameter 92, the same parameter whose sub IDs 0 to
 * 2 ParameterDate uses. RawValue holds "hours|minutes" and Value shows it as HH:MM.
 */
using System;
using System.Linq;
using System.Windows;
using HERMES.Interface;
using ValdeMex.Generic;

namespace ValdeMex.Model
{
    [Serializable]
    public class ParameterTime : EditableParameterBase
    {
        private TimeSpan _selectedTime;
        public TimeSpan SelectedTime
        {
            get { return _selectedTime; }
            set
            {
                _selectedTime = value;
                OnPropertyChanged("SelectedTime");
            }
        }

        public override void WriteToDevice(Device dev)
        {
            // Hours go to sub ID 3 and minutes to 4, and sub ID 5 is always set to 0. The seconds
            // of SelectedTime are never sent.
            dev.Parameters[92].WriteToDevice((ushort)SelectedTime.Hours, 3);
            dev.Parameters[92].WriteToDevice((ushort)SelectedTime.Minutes, 4);
            dev.Parameters[92].WriteToDevice((ushort)0, 5);
        }

        public override void ReadFromDevice(Device dev, ParameterCrawler crawler)
        {
            string UhrzeitStd = crawler.RawValue(92, 3);
            string UhrzeitMin = crawler.RawValue(92, 4);
            string val = UhrzeitStd + "|" + UhrzeitMin;
            if (Application.Current != null)
            {
                try
                {
                    // Assigned through the dispatcher. Failures are swallowed, and without an
                    // application nothing is stored.
                    Application.Current.Dispatcher.Invoke(() => RawValue = val);
                }
                catch
                {
                }
            }
        }

        public override string Value
        {
            get {
                String conv = "";
                // Each part is padded to two digits and joined by ':', so "9|5" shows "09:05". An
                // unparsable part shows "00".
                string[] values = RawValue.Split('|');
                for (int i = 0; i < values.Count(); i++)
                {
                    ushort iUShort = 0;
                    ushort.TryParse(values[i], out iUShort);
                    if(i != 0) conv += ":";
                    conv += string.Format("{0:00.}", iUShort);
                }
                return conv;
            }
        }

        public ParameterTime()
        {
            // Defaults to the current time of day.
            SelectedTime = DateTime.Now.TimeOfDay;
        }
    }

}
