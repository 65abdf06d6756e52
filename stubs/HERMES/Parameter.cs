// Stand-in for the HERMES device library (not the real library): one parameter of a simulated
// KWL unit. The unit's registers live in this object; ReadFromDevice copies them into Data and
// Values, WriteToDevice converts a value to the declared type and stores it in the register.
using System;
using System.Globalization;

namespace HERMES.Interface
{
    /// <summary>
    /// Read and write rights per access level; the write rights are the bits of mask 170.
    /// </summary>
    [Flags]
    public enum AccessMode
    {
        None = 0,
        ReadUser = 1,
        WriteUser = 2,
        ReadService = 4,
        WriteService = 8,
        ReadOem = 16,
        WriteOem = 32,
        ReadFactory = 64,
        WriteFactory = 128
    }

    public class Parameter
    {
        private readonly object[] register;

        public ushort ParameterID { get; private set; }
        public ushort SubIDCount { get { return (ushort)register.Length; } }
        public AccessMode AccessModes { get; private set; }
        internal Type DataType { get; private set; }
        /// <summary>Integer values are shown as hex text (device IDs, type bytes).</summary>
        internal bool Hex { get; private set; }

        /// <summary>The values of the last read, boxed as DataType.</summary>
        public object[] Data { get; private set; }
        /// <summary>The values of the last read as text in the current culture.</summary>
        public string[] Values { get; private set; }

        public Parameter(ushort id, Type dataType, AccessMode access, bool hex, object[] values)
        {
            ParameterID = id;
            DataType = dataType;
            AccessModes = access;
            Hex = hex;
            register = values;
            ReadFromDevice();
        }

        public void ReadFromDevice()
        {
            object[] data = (object[])register.Clone();
            string[] values = new string[data.Length];
            for (int i = 0; i < data.Length; i++)
                values[i] = ToText(data[i], CultureInfo.CurrentCulture);
            Data = data;
            Values = values;
        }

        public T[] ReadFromDevice<T>()
        {
            ReadFromDevice();
            return Array.ConvertAll(Data, x => (T)x);
        }

        public string RawValue(ushort sub)
        {
            return Values[sub];
        }

        /// <summary>
        /// The simulated unit has no substitution texts, so both forms give the raw text.
        /// </summary>
        public string RawValue(ushort sub, bool useSubstitutionalText)
        {
            return Values[sub];
        }

        public string Value(ushort sub)
        {
            return Values[sub];
        }

        public void WriteToDevice<T>(T value, ushort sub = 0)
        {
            register[sub] = Convert(value, CultureInfo.CurrentCulture);
        }

        public void WriteToDevice<T>(T[] values)
        {
            for (ushort i = 0; i < values.Length && i < register.Length; i++)
                WriteToDevice(values[i], i);
        }

        internal object[] Register
        {
            get { return register; }
        }

        internal object Convert(object value, IFormatProvider culture)
        {
            string text = value as string;
            if (text == null || DataType == typeof(string))
                return System.Convert.ChangeType(value, DataType, culture);
            if (Hex)
                return System.Convert.ChangeType(ulong.Parse(text, NumberStyles.HexNumber, culture), DataType, culture);
            return System.Convert.ChangeType(decimal.Parse(text, NumberStyles.Float, culture), DataType, culture);
        }

        internal string ToText(object value, IFormatProvider culture)
        {
            if (Hex)
                return string.Format(culture, "{0:X" + (System.Runtime.InteropServices.Marshal.SizeOf(DataType) * 2) + "}", value);
            return System.Convert.ToString(value, culture);
        }
    }
}
