/*
 * Maps RawValue to display text, by value ranges when ParameterRegions has entries and by exact
 * keys in ParameterStates otherwise. It shows "-" when IsElementEnabledStyle is false or when
 * nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using HERMES.Interface;
using ValdeMex.Generic;

namespace ValdeMex.Model
{
    [Serializable]
    public class ReadOnlyParameterMultiState:ReadOnlyParameterBase
    {
        #region Properties
        public List<ParameterValueState> ParameterStates { get; set; }
       
        public List<ParameterValueRegion> ParameterRegions { get; set; }
        public override string Value
        {
            get
            {
                if (!IsElementEnabledStyle)
                    return ("-");

                if (ParameterRegions != null && ParameterRegions.Count > 0)
                {
                    float raw = 0;
                    float.TryParse(RawValue, out raw);

                    foreach(ParameterValueRegion entry in ParameterRegions)
                    {
                        // Ranges exclude Begin and include End, and the first match wins: for a
                        // region from 0 to 10, a raw 0 misses and a raw 10 hits.
                        if(raw > entry.Begin && raw <= entry.End)
                        {
                            return(entry.Value);
                        }
                    }

                    return ("-");
                }
                else
                {
                    // Unparsable RawValue text and unparsable keys both become 0, so a key "0"
                    // also matches unreadable input.
                    Int32 rawvalue = 0;
                    Int32.TryParse(RawValue, out rawvalue);

                    foreach (var element in ParameterStates)
                    {
                        Int32 key = 0;
                        Int32.TryParse(element.Key, out key);
                        if (rawvalue == key)
                            return (element.Value);
                    }

                    return ("-");
                }
            }
        }
        #endregion
    }

}
