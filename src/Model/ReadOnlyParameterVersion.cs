/*
 * Formats a '|'-separated RawValue as a dotted version, or shows "-" when IsElementEnabledStyle is
 * false.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using HERMES.Interface;
using ValdeMex.Generic;

namespace ValdeMex.Model
{
    [Serializable]
    public class ReadOnlyParameterVersion : ReadOnlyParameterBase
    {
        #region Properties
        public string Format { get; set; }
        public override string Value
        {
            get
            {
                if (!IsElementEnabledStyle)
                    return ("-");

                string val = "";
                string[] bytes = RawValue.Split('|');

                // The first part is printed whole, and every later part is split into tens and
                // units, each in its own field. Parts that fail to parse count as 0. With Format
                // "{0}", "3|12|5" gives "3.1.2.0.5".
                for (int i = 0; i < bytes.Count(); i++)
                {
                    UInt16 compare = 0;
                    UInt16.TryParse(bytes[i], out compare);
                    if (i != 0)
                    {
                        val += ".";
                        val += string.Format(Format, compare / 10);
                        val += ".";
                        val += string.Format(Format, compare % 10);
                    }
                    else
                        val += string.Format(Format, compare);
                }
                return (val);
            }
        }
        #endregion
    }
}
