/*
 * Shows RawValue unchanged, with no enabled check and no formatting.
 */
using System;
using System.Xml.Serialization;
using HERMES.Interface;

namespace ValdeMex.Model
{
    [Serializable]
    public class ReadOnlyParameterString : ReadOnlyParameterBase
    {


        #region Properties

        public override String Value
        {
            get
            {
                return RawValue;
            }
        }

        #endregion
    }

}
