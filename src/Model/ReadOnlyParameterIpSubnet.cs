using System;
using System.Linq;
using System.Xml.Serialization;
using HERMES.Interface;
using ValdeMex.Generic;

namespace ValdeMex.Model
{
    [Serializable]
    public class ReadOnlyParameterIpSubnet : ReadOnlyParameterBase
    {
        #region Properties
        public string Format { get; set; }
        public override string Value
        {
            get
            {
                string val = "";
                string[] bytes = RawValue.Split('|');

                for (int i = 0; i < bytes.Count(); i++)
                {
                    if (i != 0)
                        val += ".";

                    UInt16 byt = 0;
                    // A part that does not parse is shown as 0.
                    UInt16.TryParse(bytes[i], out byt);
                    val += string.Format(Format, byt);
                }
                return (val);
            }
        }
        #endregion

    }
}
