/*
 * Models one switch test entry whose on/off state comes from a list of named dependency elements.
 * ReadFromDevice reads a fixed set of device values through the crawler, sets IsEnabled on every
 * element from them, and copies this entry's own result into IsEnabled and RawValue. The IsEnabled
 * getter then combines the elements, so the entry counts as enabled only when its own element is
 * on and no other element is. WriteToDevice writes the values for the opposite state of the
 * entry's Identifier and flips IsEnabled. The elements only reflect the device again after the
 * next read.
 */
using HERMES.Interface;
using ValdeMex.Generic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValdeMex.Model
{
    #region Schalttest

    [Serializable]
    public class ParameterSchalttest : ParameterMultiState
    {
        /// <summary>
        /// Holds the last computed or assigned state; the IsEnabled getter overwrites it on every
        /// read.
        /// </summary>
        protected bool _isEnabled;

        #region Properties
        public string Identifier { get; set; }
        /// <summary>
        /// Elements are matched by Identifier; only ReadFromDevice changes their IsEnabled flags,
        /// and every other member here just reads them.
        /// </summary>
        public List<ParameterDependencyElement> ParameterDependency { get; set; }
        
        public Boolean IsEnabled
        {
            set
            {
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
            // Recomputed on each read, so a value assigned through the setter lasts only until the
            // next get. Example: with Identifier "Bypass" and elements Bypass (on) and PtcRegister
            // (off), the result is true; once PtcRegister is on, it becomes false, whatever Bypass
            // holds.
            get
            {
                if (CheckDependencyEnabled())
                    _isEnabled = false;
                else
                    _isEnabled = CheckEnabled(Identifier);

                return _isEnabled;
            }
        }
        
        #endregion


        /// <summary>
        /// Looks up the first element with the given identifier and returns its flag. No match
        /// gives false, and with duplicate identifiers only the first one counts.
        /// </summary>
        public Boolean CheckEnabled(string Ident)
        {
            Boolean enabled = false;

            ParameterDependencyElement element = ParameterDependency.FirstOrDefault(x => x.Identifier == Ident);

            if (element != null)
            {
                enabled = element.IsEnabled;
            }

            return enabled;
        }

        /// <summary>
        /// ORs the flags of all elements whose identifier differs from this entry's own, so true
        /// means some other switch is already active; an empty list gives false.
        /// </summary>
        public Boolean CheckDependencyEnabled()
        {
            Boolean dependencyActive = false;
            foreach (ParameterDependencyElement element in ParameterDependency)
            {
                if (Identifier != element.Identifier)
                    dependencyActive |= CheckEnabled(element.Identifier);
            }
            return dependencyActive;
        }

        #region Virtual
        /// <summary>
        /// RawValue and each ParameterStates key are parsed as integers, and text that fails to
        /// parse becomes 0, so a key of "0" also matches an unreadable RawValue. The first matching
        /// key wins; no match shows "-".
        /// </summary>
        public override string Value
        {
            get
            {
                Int32 rawvalue = 0;
                Int32.TryParse(RawValue, out rawvalue);

                foreach (var element in ParameterStates)
                {
                    Int32 key = 0;
                    Int32.TryParse(element.Key, out key);
                    if (rawvalue == key)
                        return element.Value;
                }

                return "-";
            }
        }

        #endregion


        #region Funktionen
        /// <summary>
        /// True only when no other element is enabled; this entry's own element is not checked.
        /// </summary>
        public Boolean CanSwitchState()
        {
            if (CheckDependencyEnabled())
                return false;
            else
                return true;
        }

        /// <summary>
        /// Takes all its input from the crawler, and the Device argument is not read. Every element
        /// in the list is updated, not just this entry's own.
        /// </summary>
        public override void ReadFromDevice(Device dev, ParameterCrawler crawler)
        {
            UInt32 Parameter_Luefung_Zentral_Einzelraum = 0;
            Byte Zuluft_aktiv = 0;
            Byte Abluft_aktiv = 0;
            Byte BypassTyp = 0;
            Byte Bypass_Aktiv = 0;
            Byte PTC_Regiser_Aktiv = 0;
            Byte Alarmkontakt_Aktiv = 0;
            Byte Sole_EWT_Aktiv = 0;
            Byte Luft_EWT_Aktiv = 0;
            Byte Nachheizung_Aktiv = 0;
            Byte Zone_EWT_Aktiv = 0;

            // TryParse leaves 0 when a value is missing or not a number, so such values count as
            // inactive in the checks below.
            UInt32.TryParse(crawler.RawValue(515), out Parameter_Luefung_Zentral_Einzelraum);
            Byte.TryParse(crawler.RawValue(517), out Zuluft_aktiv);
            Byte.TryParse(crawler.RawValue(518), out Abluft_aktiv);
            Byte.TryParse(crawler.RawValue(508), out BypassTyp);
            Byte.TryParse(crawler.RawValue(512), out Bypass_Aktiv);
            Byte.TryParse(crawler.RawValue(528), out Sole_EWT_Aktiv);
            Byte.TryParse(crawler.RawValue(527), out Luft_EWT_Aktiv);
            Byte.TryParse(crawler.RawValue(530), out Alarmkontakt_Aktiv);
            Byte.TryParse(crawler.RawValue(531), out PTC_Regiser_Aktiv);
            Byte.TryParse(crawler.RawValue(952), out Nachheizung_Aktiv);
            Byte.TryParse(crawler.RawValue(977), out Zone_EWT_Aktiv);


            for (int i = 0; i < ParameterDependency.Count; i++)
            {
                switch (ParameterDependency[i].Identifier)
                {
                    case "VentZuluft":
                        // VentZuluft and VentAbluft need their own value non-zero, the other one
                        // zero and BypassTyp exactly 2. For example, Zuluft_aktiv 1, Abluft_aktiv
                        // 0 and BypassTyp 2 enable VentZuluft, while BypassTyp 1 disables it.
                        if (Zuluft_aktiv != 0 && Abluft_aktiv == 0 && BypassTyp == 2)
                            ParameterDependency[i].IsEnabled = true;
                        else
                            ParameterDependency[i].IsEnabled = false;
                        break;
                    case "VentAbluft":
                        if (Abluft_aktiv != 0 && Zuluft_aktiv == 0 && BypassTyp == 2)
                            ParameterDependency[i].IsEnabled = true;
                        else
                            ParameterDependency[i].IsEnabled = false;
                        break;
                    case "Bypass":
                        if (Bypass_Aktiv != 0)
                            ParameterDependency[i].IsEnabled = true;
                        else
                            ParameterDependency[i].IsEnabled = false;
                        break;
                    case "PtcRegister":
                        if (PTC_Regiser_Aktiv != 0)
                            ParameterDependency[i].IsEnabled = true;
                        else
                            ParameterDependency[i].IsEnabled = false;
                        break;
                    case "Alarmkontakt":
                        if (Alarmkontakt_Aktiv != 0)
                            ParameterDependency[i].IsEnabled = true;
                        else
                            ParameterDependency[i].IsEnabled = false;
                        break;
                    case "SoleEwt":
                        if (Sole_EWT_Aktiv != 0)
                            ParameterDependency[i].IsEnabled = true;
                        else
                            ParameterDependency[i].IsEnabled = false;
                        break;
                    // Zone1 and Zone2 both read Zone_EWT_Aktiv and test for equality, so at most
                    // one of them is on: 1 enables Zone1, 2 enables Zone2, and any other value
                    // enables neither.
                    case "Zone1":
                        if (Zone_EWT_Aktiv == 1)
                            ParameterDependency[i].IsEnabled = true;
                        else
                            ParameterDependency[i].IsEnabled = false;
                        break;
                    case "Zone2":
                        if (Zone_EWT_Aktiv == 2)
                            ParameterDependency[i].IsEnabled = true;
                        else
                            ParameterDependency[i].IsEnabled = false;
                        break;
                    case "LuftEwt":
                        if (Luft_EWT_Aktiv != 0)
                            ParameterDependency[i].IsEnabled = true;
                        else
                            ParameterDependency[i].IsEnabled = false;
                        break;
                    case "Nachheizung":
                        if (Nachheizung_Aktiv != 0)
                            ParameterDependency[i].IsEnabled = true;
                        else
                            ParameterDependency[i].IsEnabled = false;
                        break;
                    // Elements with an identifier that is not handled here are always turned off.
                    default:
                        ParameterDependency[i].IsEnabled = false;
                        break;
                }
                // For this entry's own element, the result is also stored as RawValue "1" or "0",
                // which Value then maps through ParameterStates.
                if (ParameterDependency[i].Identifier == Identifier)
                {
                    if (ParameterDependency[i].IsEnabled)
                    {
                        IsEnabled = true;
                        RawValue = "1";
                    }
                    else
                    {
                        IsEnabled = false;
                        RawValue = "0";
                    }
                }
            }
        }

        /// <summary>
        /// Writes the device values for the state opposite to IsEnabled, which is recomputed from
        /// the elements at this point. An Identifier that is not listed writes nothing but still
        /// flips IsEnabled below.
        /// </summary>
        public override void WriteToDevice(Device dev)
        {
            switch (Identifier)
            {
                case "VentZuluft":
                    // Switching off writes 0 to all three values. Switching on writes exactly the
                    // combination that ReadFromDevice accepts for VentZuluft: 517 = 1, 518 = 0,
                    // 508 = 2.
                    if (IsEnabled)
                    {
                        dev.Parameters[517].WriteToDevice<Byte>(0);
                        dev.Parameters[518].WriteToDevice<Byte>(0);
                        dev.Parameters[508].WriteToDevice<Byte>(0);
                    }
                    else
                    {
                        dev.Parameters[517].WriteToDevice<Byte>(1);
                        dev.Parameters[518].WriteToDevice<Byte>(0);
                        dev.Parameters[508].WriteToDevice<Byte>(2);
                    }
                    break;
                // Mirrors VentZuluft with 517 and 518 swapped.
                case "VentAbluft":
                    if (IsEnabled)
                    {
                        dev.Parameters[517].WriteToDevice<Byte>(0);
                        dev.Parameters[518].WriteToDevice<Byte>(0);
                        dev.Parameters[508].WriteToDevice<Byte>(0);
                    }
                    else
                    {
                        dev.Parameters[517].WriteToDevice<Byte>(0);
                        dev.Parameters[518].WriteToDevice<Byte>(1);
                        dev.Parameters[508].WriteToDevice<Byte>(2);
                    }
                    break;
                case "Bypass":
                    if (IsEnabled)
                        dev.Parameters[512].WriteToDevice<Byte>(0);
                    else
                        dev.Parameters[512].WriteToDevice<Byte>(1);
                    break;
                case "PtcRegister":
                    if (IsEnabled)
                        dev.Parameters[531].WriteToDevice<Byte>(0);
                    else
                        dev.Parameters[531].WriteToDevice<Byte>(1);
                    break;
                case "Alarmkontakt":
                    if (IsEnabled)
                        dev.Parameters[530].WriteToDevice<Byte>(0);
                    else
                        dev.Parameters[530].WriteToDevice<Byte>(1);
                    break;
                case "SoleEwt":
                    if (IsEnabled)
                        dev.Parameters[528].WriteToDevice<Byte>(0);
                    else
                        dev.Parameters[528].WriteToDevice<Byte>(1);
                    break;
                // Zone1 and Zone2 share parameter 977, matching the equality checks in
                // ReadFromDevice: on writes 1 or 2, and off writes 0.
                case "Zone1":
                    if (IsEnabled)
                        dev.Parameters[977].WriteToDevice<Byte>(0);
                    else
                        dev.Parameters[977].WriteToDevice<Byte>(1);
                    break;
                case "Zone2":
                    if (IsEnabled)
                        dev.Parameters[977].WriteToDevice<Byte>(0);
                    else
                        dev.Parameters[977].WriteToDevice<Byte>(2);
                    break;
                case "LuftEwt":
                    if (IsEnabled)
                        dev.Parameters[527].WriteToDevice<Byte>(0);
                    else
                        dev.Parameters[527].WriteToDevice<Byte>(1);
                    break;
                case "Nachheizung":
                    if (IsEnabled)
                        dev.Parameters[952].WriteToDevice<Byte>(0);
                    else
                        dev.Parameters[952].WriteToDevice<Byte>(1);
                    break;
            }

            // Flips IsEnabled. This mainly raises the change notification, since the getter
            // recomputes the state from the elements, and those change only on the next
            // ReadFromDevice.
            if (IsEnabled)
                IsEnabled = false;
            else
                IsEnabled = true;

        }


        #endregion
    }
    #endregion
}
