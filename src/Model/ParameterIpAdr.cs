/*
 * Edits a four-part address held in sub IDs 0 to 3 of parameter ParaId. ReadFromDevice fills both
 * SelectedIp, as numbers, and RawValue, as "a|b|c|d". WriteToDevice sends the four parts of
 * SelectedIp, and Value formats RawValue with zero-padded parts.
 */
using System;
using System.Linq;
using System.Windows;
using HERMES.Interface;
using ValdeMex.Generic;
using ValdeMex.Steuerelemente.Picker;


namespace ValdeMex.Model
{
    [Serializable]
    public class ParameterIpAdr : EditableParameterBase
    {
        public KwlIpAdr SelectedIp { get; set; }

        public override void WriteToDevice(Device dev)
        {
            // Each part is cast to byte, which keeps only the low 8 bits, so 300 would be sent as
            // 44.
            byte temp1 = (byte)SelectedIp.IpAdr1;
            byte temp2 = (byte)SelectedIp.IpAdr2;
            byte temp3 = (byte)SelectedIp.IpAdr3;
            byte temp4 = (byte)SelectedIp.IpAdr4;
            // With no device, nothing is written.
            if (dev != null)
            {
                dev.Parameters[ParaId].WriteToDevice(temp1, 0);
                dev.Parameters[ParaId].WriteToDevice(temp2, 1);
                dev.Parameters[ParaId].WriteToDevice(temp3, 2);
                dev.Parameters[ParaId].WriteToDevice(temp4, 3);
            }
        }

        public override void ReadFromDevice(Device dev, ParameterCrawler crawler)
        {
            // read string and convert to number
            string byte1 = crawler.RawValue(ParaId,0);
            string byte2 = crawler.RawValue(ParaId,1);
            string byte3 = crawler.RawValue(ParaId,2);
            string byte4 = crawler.RawValue(ParaId, 3);
            string val = byte1 + "|" + byte2 + "|" + byte3 + "|" + byte4;
            int ipAdr1, ipAdr2, ipAdr3, ipAdr4;
            // An unparsable part becomes 0 in SelectedIp, while RawValue keeps the raw text.
            int.TryParse(byte1, out ipAdr1);
            int.TryParse(byte2, out ipAdr2);
            int.TryParse(byte3, out ipAdr3);
            int.TryParse(byte4, out ipAdr4);
            // SelectedIp is updated on the calling thread. RawValue is set through the dispatcher,
            // and only when an application exists.
            SelectedIp.IpAdr1 = ipAdr1;
            SelectedIp.IpAdr2 = ipAdr2;
            SelectedIp.IpAdr3 = ipAdr3;
            SelectedIp.IpAdr4 = ipAdr4;
            if (Application.Current != null)
            {
                try
                {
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
                // Pads each part to three digits, so parts 7 and 12 show as 007 and 012, joined
                // with dots.
                string[] values = RawValue.Split('|');
                for (int i = 0; i < values.Count(); i++)
                {
                    ushort iUShort = 0;
                    ushort.TryParse(values[i], out iUShort);
                    if (i != 0) conv += ".";
                    conv += string.Format("{0:000.}", iUShort);
                }
                return conv;
            }
        }

        public ParameterIpAdr()
        {
            // Starts from a fixed default, so both device methods have a SelectedIp to use before
            // the first read.
            SelectedIp = new KwlIpAdr(192,168,1,100);
        }

    }

}
