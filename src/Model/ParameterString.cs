/*
 * Text parameter that displays its raw value and writes from SelectedValue.
 */
using System;
using System.Windows;
using HERMES.Interface;
using ValdeMex.Generic;

namespace ValdeMex.Model
{
    [Serializable]
    public class ParameterString : EditableParameterBase
    {
        public override string Value 
        {
            get { return RawValue; }
        }

        public string SelectedValue { get; set; }

        /// <summary>
        /// Sends SelectedValue, not RawValue, to ParaId and SubId. Nothing happens when dev is
        /// null.
        /// </summary>
        public override void WriteToDevice(Device dev)
        {
            if (dev != null)
            {
                dev.Parameters[ParaId].WriteToDevice(SelectedValue, SubId);
            }
        }

    }

}
