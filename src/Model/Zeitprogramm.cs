/*
 * Builds the weekly schedule as a fixed tree: 2 seasons, each with 7 days, each day with the 4
 * segments that ZeitprogrammTag creates. The constructors fill every slot, so a new schedule holds
 * 56 default segments and no null entries.
 */
using System;
using ValdeMex.Steuerelemente.Zeitprogramm;

namespace ValdeMex.Model
{
    /// <summary>
    /// Wochenzeitprogramm des Geräts: 2 Jahreszeiten mit je 7 Tagen (0 = Sonntag).
    /// </summary>
    [Serializable]
    public class Zeitprogramm
    {
        public ZeitprogrammJahreszeit[] Jahreszeit { get; set; }

        public Zeitprogramm()
        {
            Jahreszeit = new ZeitprogrammJahreszeit[2];
            for (int i = 0; i < Jahreszeit.Length; i++) Jahreszeit[i] = new ZeitprogrammJahreszeit();
        }
    }

    [Serializable]
    public class ZeitprogrammJahreszeit
    {
        public ZeitprogrammTag[] Tag { get; set; }

        public ZeitprogrammJahreszeit()
        {
            Tag = new ZeitprogrammTag[7];
            for (int i = 0; i < Tag.Length; i++) Tag[i] = new ZeitprogrammTag();
        }
    }
}
