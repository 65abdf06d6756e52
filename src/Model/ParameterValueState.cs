/*
 * Serializable data holders for the parameter model: value states and selections, value regions,
 * visibility dependency entries, error definitions, commissioning project and contact data, and
 * the static program-variant flags. They have no behaviour of their own beyond property storage.
 */
using System;

namespace ValdeMex.Model
{
    /// <summary>
    /// Ein Zustand eines Parameters: Key ist der Gerätewert als Text, Value der angezeigte Text.
    /// </summary>
    [Serializable]
    public class ParameterValueState
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    [Serializable]
    public class ParameterValueStateSelection : ParameterValueState
    {
        public bool Selected { get; set; }
    }

    /// <summary>
    /// Wertebereich (Begin, End] mit seinem Text.
    /// </summary>
    [Serializable]
    public class ParameterValueRegion
    {
        /// <summary>
        /// Begin and End are plain floats, so region boundaries are compared as exact float values.
        /// </summary>
        public float Begin { get; set; }
        public float End { get; set; }
        public string Value { get; set; }
    }

    [Serializable]
    public class ParameterDependencyElement
    {
        public string Identifier { get; set; }
        public bool IsEnabled { get; set; }
    }

    [Serializable]
    public class ErrorDefinition
    {
        public ushort ErrorId { get; set; }
        public ushort ErrorSubId { get; set; }
        public string ErrorText { get; set; }
        public bool IsConfirmable { get; set; }
    }

    [Serializable]
    public class InbetriebnameProjekt
    {
        public string Bezeichnung { get; set; }
        public string Nummer { get; set; }
    }

    [Serializable]
    public class InbetriebnameInfo
    {
        public string Firma { get; set; }
        public string Name { get; set; }
        public string Vorname { get; set; }
        public string Straße { get; set; }
        public string PlzOrt { get; set; }
        public string Telefon { get; set; }
        public string Land { get; set; }
        public string eMail { get; set; }
    }

    /// <summary>
    /// Ausführung des Programms; die neutrale Version ist die Voreinstellung.
    /// </summary>
    public static class Model
    {
        /// <summary>
        /// All three flags start false, which gives the neutral version. They are set
        /// independently, so nothing here stops more than one from being true at the same time.
        /// </summary>
        public static bool IsCustomVersion { get; set; }
        public static bool IsBrisaroVersion { get; set; }
        public static bool IsGarsanoVersion { get; set; }
    }
}
