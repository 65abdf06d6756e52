using System;

namespace ValdeMex.Steuerelemente.Zeitprogramm
{
    /// <summary>
    /// Ein Tag des Zeitprogramms mit 4 Segmenten.
    /// </summary>
    [Serializable]
    public class ZeitprogrammTag
    {
        public ZeitProgrammSegment[] Segment { get; set; }

        public ZeitprogrammTag()
        {
            Segment = new ZeitProgrammSegment[4];
            for (int i = 0; i < Segment.Length; i++) Segment[i] = new ZeitProgrammSegment();
        }
    }

    /// <summary>
    /// Start und Ende in Einheiten von 15 Minuten, dazu die Luftstufe.
    /// </summary>
    [Serializable]
    public class ZeitProgrammSegment
    {
        public byte StartZeit { get; set; }
        public byte EndZeit { get; set; }
        public byte Luftstufe { get; set; }
    }

    /// <summary>
    /// Zwischenspeicher einer Änderung: der bearbeitete Tag, die Tage der eigenen Jahreszeit
    /// (AuswahlTage) und die Zieltage beider Jahreszeiten (AuswahlTargetTage, 7 + 7).
    /// </summary>
    [Serializable]
    public class ZeitprogrammEdit
    {
        public bool[] AuswahlTage { get; set; }
        public bool[] AuswahlTargetTage { get; set; }
        public ZeitprogrammTag Tag { get; set; }

        public ZeitprogrammEdit()
        {
            AuswahlTage = new bool[7];
            AuswahlTargetTage = new bool[14];
            Tag = new ZeitprogrammTag();
        }
    }

    /// <summary>
    /// Ein Punkt des Zeitprogramm-Diagramms: Minute des Tages und Luftstufe.
    /// </summary>
    [Serializable]
    public class MultiDataValue
    {
        public int IndependentValue { get; set; }
        public int DependentValue { get; set; }
    }
}
