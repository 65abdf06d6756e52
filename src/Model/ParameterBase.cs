/*
 * Defines configuration entries that hold a device value as text (RawValue) and expose a display
 * form (Value) computed by each subclass. ReadFromDevice fills RawValue through the crawler, and
 * setting RawValue notifies bindings of both properties. Editable entries send RawValue back to
 * the device on WriteToDevice, while read-only entries ignore it. ParameterMultiState turns the
 * numeric raw text into the text of a matching state.
 */
using System;
using System.Collections.Generic;
using HERMES.Interface;
using ValdeMex.Generic;
using ValdeMex.ViewModel;

namespace ValdeMex.Model
{
    /// <summary>
    /// Basis eines Eintrags der Parameterkonfiguration. Eine Gruppe hat als GroupId ihre eigene ID
    /// und als BaseGroupId die ihrer Elterngruppe; ein einfacher Eintrag hat als GroupId seine Gruppe
    /// und BaseGroupId 0.
    /// </summary>
    [Serializable]
    public abstract class ParameterBase : ViewModelBase
    {
        /// <summary>
        /// Starts empty rather than null, so RawValue is a string even before the first read.
        /// </summary>
        private string _rawValue = "";
        protected bool isElementEnabled = true;
        protected bool isElementEnabledStyle = true;

        public string Name { get; set; }

        public string RawValue
        {
            get { return _rawValue; }
            set
            {
                _rawValue = value;
                // Value is also announced because subclasses derive it from RawValue; without
                // this, anything bound to Value would keep showing the old text.
                OnPropertyChanged("RawValue");
                OnPropertyChanged("Value");
            }
        }

        public abstract string Value { get; }

        public ushort ParaId { get; set; }
        public ushort SubId { get; set; }
        public ushort SubIdCount { get; set; }
        public int GroupId { get; set; }
        public int BaseGroupId { get; set; }
        public bool ExcludedFromProtocoll { get; set; }

        public List<ParameterVisibilityDependency> VisibilityDependencies { get; set; }

        public bool IsElementEnabled
        {
            get { return isElementEnabled; }
            set
            {
                isElementEnabled = value;
                OnPropertyChanged("IsElementEnabled");
            }
        }

        public bool IsElementEnabledStyle
        {
            get { return isElementEnabledStyle; }
            set
            {
                isElementEnabledStyle = value;
                OnPropertyChanged("IsElementEnabledStyle");
                // Value is announced as well, so bindings to Value are read again whenever this
                // flag changes.
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// Liest ParaId/SubId; bei SubIdCount > 0 werden alle SubIDs als "v0|v1|..." verbunden.
        /// </summary>
        public virtual void ReadFromDevice(Device dev, ParameterCrawler crawler)
        {
            string val = "";
            // With SubIdCount 3 and sub values "1", "0" and "5", RawValue becomes "1|0|5" and
            // SubId is ignored; with SubIdCount 0 only SubId is read.
            if (SubIdCount > 0)
            {
                for (ushort i = 0; i < SubIdCount; i++)
                {
                    // The separator goes before every value except the first, so there is no
                    // trailing "|".
                    if (i != 0) val += "|";
                    val += crawler.RawValue(ParaId, i);
                }
            }
            else val = crawler.RawValue(ParaId, SubId);
            RawValue = val;
        }

        public virtual void WriteToDevice(Device dev)
        {
        }

        public virtual object GetProperty(string Property)
        {
            // The base version gives null for every property name.
            return null;
        }
    }

    /// <summary>
    /// Änderbarer Parameter: schreibt RawValue nach ParaId/SubId.
    /// </summary>
    [Serializable]
    public abstract class EditableParameterBase : ParameterBase
    {
        public virtual float MinValue { get; set; }
        public virtual float MaxValue { get; set; }

        public override void WriteToDevice(Device dev)
        {
            // Without a device, nothing is written and no error is raised.
            if (dev != null)
            {
                dev.Parameters[ParaId].WriteToDevice(RawValue, SubId);
            }
        }
    }

    /// <summary>
    /// Nur lesbarer Parameter: schreibt nichts.
    /// </summary>
    [Serializable]
    public abstract class ReadOnlyParameterBase : ParameterBase
    {
        public override void WriteToDevice(Device dev)
        {
        }
    }

    /// <summary>
    /// Parameter mit festen Zuständen; Value ist der Text des Zustands, dessen Schlüssel als Zahl
    /// RawValue entspricht.
    /// </summary>
    [Serializable]
    public class ParameterMultiState : EditableParameterBase
    {
        public List<ParameterValueState> ParameterStates { get; set; }

        public override string Value
        {
            get
            {
                int rawvalue = 0;
                // A failed parse leaves 0, so non-numeric text matches a state whose key is "0" or
                // is also non-numeric.
                int.TryParse(RawValue, out rawvalue);
                foreach (var state in ParameterStates)
                {
                    int key = 0;
                    int.TryParse(state.Key, out key);
                    // The first matching state wins. For example, RawValue "2" with states "0" and
                    // "2" gives the text of state "2"; if nothing matches, the result is "-".
                    if (rawvalue == key)
                        return state.Value;
                }
                return "-";
            }
        }
    }
}
