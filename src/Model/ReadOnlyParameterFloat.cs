/*
 * Shows RawValue as a float through the Format string, or "-" when IsElementEnabledStyle is false;
 * text that does not parse in the current culture is shown as 0.
 */
using System;
using System.Xml.Serialization;
using ValdeMex.Generic;
using HERMES.Interface;
using System.Timers;

namespace ValdeMex.Model
{
    [Serializable]
    public class ReadOnlyParameterFloat : ReadOnlyParameterBase
    {
        #region Properties
        public string Format { get; set; }
        public override string Value
        {
            get
            {
                if (!IsElementEnabledStyle)
                    return ("-");

                float val = 0;
                float.TryParse(RawValue, out val);
                return (string.Format(Format, val));
            }
        }
        #endregion
    }

}
