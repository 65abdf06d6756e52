// Stand-in for the HERMES device library (not the real library): a simulated KWL unit whose
// parameters and values come from a dataset XML file, the format that WriteToFile writes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace HERMES.Interface
{
    public class Device
    {
        public Dictionary<ushort, Parameter> Parameters { get; private set; }

        public Device()
        {
            Parameters = new Dictionary<ushort, Parameter>();
        }

        public bool ParameterExists(ushort id)
        {
            return Parameters.ContainsKey(id);
        }

        /// <summary>
        /// Reads every parameter; the simulated unit answers at once, so both forms read all.
        /// </summary>
        public void ReadAllParameterValues(bool waitForAnswer)
        {
            foreach (Parameter p in Parameters.Values)
                p.ReadFromDevice();
        }

        public void WriteToDevice(ushort id, ushort subId, string value)
        {
            Parameters[id].WriteToDevice(value, subId);
        }

        /// <summary>
        /// Writes the values of the last read, culture-invariant, one element per parameter.
        /// </summary>
        public void WriteToFile(string path)
        {
            XElement root = new XElement("Dataset",
                Parameters.Values.Select(p => new XElement("Parameter",
                    new XAttribute("Id", p.ParameterID),
                    new XAttribute("Type", p.DataType.Name),
                    new XAttribute("Access", (int)p.AccessModes),
                    new XAttribute("Hex", p.Hex),
                    p.Data.Select(v => new XElement("Value", p.ToText(v, CultureInfo.InvariantCulture))))));
            root.Save(path);
        }

        /// <summary>
        /// Gives null for a file that is not XML, so it cannot be loaded as a dataset.
        /// </summary>
        public static Device ReadFromFile(string path)
        {
            Device dev = new Device();
            XElement root;
            try { root = XElement.Load(path); }
            catch (System.Xml.XmlException) { return null; }
            foreach (XElement e in root.Elements("Parameter"))
            {
                ushort id = (ushort)(int)e.Attribute("Id");
                Type type = Type.GetType("System." + (string)e.Attribute("Type"), true);
                bool hex = (bool?)e.Attribute("Hex") ?? false;
                Parameter p = new Parameter(id, type, (AccessMode)(int)e.Attribute("Access"), hex,
                    new object[e.Elements("Value").Count()]);
                int i = 0;
                foreach (XElement v in e.Elements("Value"))
                    p.Register[i++] = p.Convert(v.Value, CultureInfo.InvariantCulture);
                p.ReadFromDevice();
                dev.Parameters[id] = p;
            }
            return dev;
        }
    }
}
