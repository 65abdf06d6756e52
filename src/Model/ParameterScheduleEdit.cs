/*
 * Edits a two-season, seven-day schedule that the device stores as one packed array in parameter
 * 549. ReadFromDevice unpacks the whole array into ZeitprogrammDaten. The selected state in
 * ParameterStatesSelection picks a day, Name picks the season, and the AktuellesSegment properties
 * expose that day's four segments. WriteToDevice re-reads the array from the device, overwrites
 * the days marked in StoreZp.AuswahlTage with StoreZp's segments, and writes the array back.
 * CreateGraphDataFromSchedule turns one day into four rectangular chart series.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HERMES.Interface;
using ValdeMex.Generic;
using ValdeMex.Steuerelemente.Zeitprogramm;

namespace ValdeMex.Model
{
    [Serializable]
    public class ParameterScheduleEdit : EditableParameterBase
    {
        public MultiDataValue[] ZpGraphDataSeg1 { get; set; }
        public MultiDataValue[] ZpGraphDataSeg2 { get; set; }
        public MultiDataValue[] ZpGraphDataSeg3 { get; set; }
        public MultiDataValue[] ZpGraphDataSeg4 { get; set; }
        public ZpSelectedElementType ZpElemtenType;
        /// <summary>
        /// Holds the edited day and the days it applies to; WriteToDevice copies from here.
        /// </summary>
        public ZeitprogrammEdit StoreZp { get; set; }
        public ZpViewState_e ViewState;
        /// <summary>
        /// Unpacked copy of the device schedule, filled by ReadFromDevice.
        /// </summary>
        public Zeitprogramm ZeitprogrammDaten;

        public List<ParameterValueStateSelection> ParameterStatesSelection { get; set; }

        /// <summary>
        /// Returns the first state whose Key equals RawValue, or null when none matches.
        /// </summary>
        public ParameterValueStateSelection ActualState()
        {
            return ParameterStatesSelection.FirstOrDefault(x => x.Key == RawValue);
        }

        public ZeitprogrammTag ZeitprogrammAktuellerTag
        {
            get
            {
                // The first selected state's key is the day index from 0 to 6; with none selected
                // there is no current day. Names containing "Winter" use season 0, all others
                // season 1.
                var AktuellerTag = ParameterStatesSelection.FirstOrDefault(x => x.Selected);
                if (AktuellerTag == null)
                    return null;
                uint iTag;
                uint.TryParse(AktuellerTag.Key, out iTag);
                if (Name.Contains("Winter"))
                    return ZeitprogrammDaten.Jahreszeit[0].Tag[iTag];
                else
                    return ZeitprogrammDaten.Jahreszeit[1].Tag[iTag];
            }
        }

        private bool[] _auswahlTageBoolean;
        public bool[] AuswahlTageBoolean 
        {
            get
            {
                // The index is each selected state's Key parsed as an integer. Keys outside 0 to 6
                // are ignored, and a key that fails to parse counts as 0. The array is rebuilt
                // from the selection on every read.
                bool[] ErgebnisArray = new bool[7];
                List<ParameterValueStateSelection> temp = new List<ParameterValueStateSelection>();
                temp.AddRange(ParameterStatesSelection.Where(x => x.Selected));
                int temp2;
                foreach (ParameterValueStateSelection state in temp)
                {
                    int.TryParse(state.Key, out temp2);
                    if (temp2 < ErgebnisArray.Length && temp2 >= 0)
                        ErgebnisArray[temp2] = true;
                }
                return ErgebnisArray;
            }
            set
            {
                _auswahlTageBoolean = value;
            }
        }

        public string AuswahlTage
        {
            get
            {
                string ErgebnisString = "";
                List<ParameterValueStateSelection> temp = new List<ParameterValueStateSelection>();
                temp.AddRange(ParameterStatesSelection.Where(x => x.Selected));
                // More than three selected days use two-letter names by Key, from 0 = So to 6 =
                // Sa, so keys 1 to 4 give "Mo,Di,Mi,Do". Up to three days use each state's full
                // Value text. A key outside 0 to 6 adds only its comma.
                if (temp.Count > 3)
                {
                    for (int i = 0; i < temp.Count; i++)
                    {
                        if (i != 0) ErgebnisString += ",";
                        switch (temp[i].Key)
                        {
                            case "0":
                                ErgebnisString += "So";
                                break;
                            case "1":
                                ErgebnisString += "Mo";
                                break;
                            case "2":
                                ErgebnisString += "Di";
                                break;
                            case "3":
                                ErgebnisString += "Mi";
                                break;
                            case "4":
                                ErgebnisString += "Do";
                                break;
                            case "5":
                                ErgebnisString += "Fr";
                                break;
                            case "6":
                                ErgebnisString += "Sa";
                                break;
                        }
                    }

                }
                else
                {
                    for (int i = 0; i < temp.Count; i++)
                    {
                        if (i != 0) ErgebnisString += ",";
                        ErgebnisString += temp[i].Value;
                    }

                }
                return ErgebnisString;
            }
        }

        /// <summary>
        /// Null while no day is selected.
        /// </summary>
        public ZeitProgrammSegment AktuellesSegment1 { get { return ZeitprogrammAktuellerTag?.Segment[0]; } }

        public ZeitProgrammSegment AktuellesSegment2 { get { return ZeitprogrammAktuellerTag?.Segment[1]; } }

        public ZeitProgrammSegment AktuellesSegment3 { get { return ZeitprogrammAktuellerTag?.Segment[2]; } }

        public ZeitProgrammSegment AktuellesSegment4 { get { return ZeitprogrammAktuellerTag?.Segment[3]; } }

        public override void ReadFromDevice(Device dev, ParameterCrawler crawler)
        {
            // Reads all Zeitprogramm Days of both Seasons
            uint[] TempRead = crawler.ReadFromDevice<uint>(549);
            // The uint array is copied byte by byte in raw memory order.
            byte[] Daten = new byte[TempRead.Length * 4];
            Buffer.BlockCopy(TempRead, 0, Daten, 0, Daten.Length);
            // Every three bytes hold StartZeit, EndZeit and Luftstufe of one segment. Twelve bytes
            // make a day of four segments and 84 bytes a week. The first half of the buffer is
            // season 0 and the second half season 1. With 168 bytes, i = 87 is season 1, day 0,
            // segment 1.
            for (uint i = 0; i < Daten.Length; i++)
            {
                uint iSegment = ((i / 3) % 4);
                uint iTag = ((i / 12) % 7);
                uint iJahreszeit = (i / ((uint)Daten.Length / 2));
                ZeitprogrammDaten.Jahreszeit[iJahreszeit].Tag[iTag].Segment[iSegment].StartZeit = Daten[i + 0];
                ZeitprogrammDaten.Jahreszeit[iJahreszeit].Tag[iTag].Segment[iSegment].EndZeit = Daten[i + 1];
                ZeitprogrammDaten.Jahreszeit[iJahreszeit].Tag[iTag].Segment[iSegment].Luftstufe = Daten[i + 2];
                // Together with the loop's i++, this advances three bytes per segment.
                i += 2;
            }
        }

        /// <summary>
        /// Read-modify-write of parameter 549: the current device schedule is decoded into TempZp
        /// first, so unselected days and the other season go back unchanged.
        /// </summary>
        public override void WriteToDevice(Device dev)
        {
            Zeitprogramm TempZp = new Zeitprogramm();
            int AktuelleJahreszeit = 0;
            if (Name.Contains("Winter"))
                AktuelleJahreszeit = 0;
            else
                AktuelleJahreszeit = 1;
            // Reads fresh from the device rather than reusing ZeitprogrammDaten.
            uint[] TempRead = dev.Parameters[549].ReadFromDevice<uint>();
            byte[] Daten = new byte[TempRead.Length * 4];
            Buffer.BlockCopy(TempRead, 0, Daten, 0, Daten.Length);
            for (uint i = 0; i < Daten.Length; i++)
            {
                uint iSegment = ((i / 3) % 4);
                uint iTag = ((i / 12) % 7);
                uint iJahreszeit = (i / ((uint)Daten.Length / 2));
                TempZp.Jahreszeit[iJahreszeit].Tag[iTag].Segment[iSegment].StartZeit = Daten[i + 0];
                TempZp.Jahreszeit[iJahreszeit].Tag[iTag].Segment[iSegment].EndZeit = Daten[i + 1];
                TempZp.Jahreszeit[iJahreszeit].Tag[iTag].Segment[iSegment].Luftstufe = Daten[i + 2];
                i += 2;
            }
            // Each true entry, with index i as the day, receives all four segments of StoreZp.Tag
            // in the season chosen above.
            for (int i = 0; i < StoreZp.AuswahlTage.Length; i++)
            {
                if (StoreZp.AuswahlTage[i])
                {
                    for (int j = 0; j < 4; j++)
                    {
                        TempZp.Jahreszeit[AktuelleJahreszeit].Tag[i].Segment[j].StartZeit = StoreZp.Tag.Segment[j].StartZeit;
                        TempZp.Jahreszeit[AktuelleJahreszeit].Tag[i].Segment[j].EndZeit = StoreZp.Tag.Segment[j].EndZeit;
                        TempZp.Jahreszeit[AktuelleJahreszeit].Tag[i].Segment[j].Luftstufe = StoreZp.Tag.Segment[j].Luftstufe;
                    }
                }
            }

            // Re-packs with the same layout as the decoding loop, then copies the bytes back into
            // the uint array that is written.
            for (uint i = 0; i < Daten.Length; i++)
            {
                uint iSegment = ((i / 3) % 4);
                uint iTag = ((i / 12) % 7);
                uint iJahreszeit = (i / ((uint)Daten.Length / 2));
                Daten[i + 0] = TempZp.Jahreszeit[iJahreszeit].Tag[iTag].Segment[iSegment].StartZeit;
                Daten[i + 1] = TempZp.Jahreszeit[iJahreszeit].Tag[iTag].Segment[iSegment].EndZeit;
                Daten[i + 2] = TempZp.Jahreszeit[iJahreszeit].Tag[iTag].Segment[iSegment].Luftstufe;
                i += 2;
            }
            Buffer.BlockCopy(Daten, 0, TempRead, 0, Daten.Length);

            dev.Parameters[549].WriteToDevice(TempRead);
        }

        /// <summary>
        /// Each segment becomes four points tracing a block, with times scaled by 15: (start, 0),
        /// (start, level), (end, level), (end, 0). StartZeit 24, EndZeit 40 and Luftstufe 2 give
        /// (360, 0), (360, 2), (600, 2), (600, 0). Each call replaces the earlier arrays rather
        /// than updating them.
        /// </summary>
        public void CreateGraphDataFromSchedule(ZeitprogrammTag Tag)
        {
            ZpGraphDataSeg1 = new MultiDataValue[4];
            for (int i = 0; i < ZpGraphDataSeg1.Length; i++) ZpGraphDataSeg1[i] = new MultiDataValue();

            ZpGraphDataSeg1[0].IndependentValue = Tag.Segment[0].StartZeit * 15;
            ZpGraphDataSeg1[0].DependentValue = 0;
            ZpGraphDataSeg1[1].IndependentValue = Tag.Segment[0].StartZeit * 15;
            ZpGraphDataSeg1[1].DependentValue = Tag.Segment[0].Luftstufe;
            ZpGraphDataSeg1[2].IndependentValue = Tag.Segment[0].EndZeit * 15;
            ZpGraphDataSeg1[2].DependentValue = Tag.Segment[0].Luftstufe;
            ZpGraphDataSeg1[3].IndependentValue = Tag.Segment[0].EndZeit * 15;
            ZpGraphDataSeg1[3].DependentValue = 0;
            ZpGraphDataSeg2 = new MultiDataValue[4];
            for (int i = 0; i < ZpGraphDataSeg2.Length; i++) ZpGraphDataSeg2[i] = new MultiDataValue();

            ZpGraphDataSeg2[0].IndependentValue = Tag.Segment[1].StartZeit * 15;
            ZpGraphDataSeg2[0].DependentValue = 0;
            ZpGraphDataSeg2[1].IndependentValue = Tag.Segment[1].StartZeit * 15;
            ZpGraphDataSeg2[1].DependentValue = Tag.Segment[1].Luftstufe;
            ZpGraphDataSeg2[2].IndependentValue = Tag.Segment[1].EndZeit * 15;
            ZpGraphDataSeg2[2].DependentValue = Tag.Segment[1].Luftstufe;
            ZpGraphDataSeg2[3].IndependentValue = Tag.Segment[1].EndZeit * 15;
            ZpGraphDataSeg2[3].DependentValue = 0;
            ZpGraphDataSeg3 = new MultiDataValue[4];
            for (int i = 0; i < ZpGraphDataSeg3.Length; i++) ZpGraphDataSeg3[i] = new MultiDataValue();

            ZpGraphDataSeg3[0].IndependentValue = Tag.Segment[2].StartZeit * 15;
            ZpGraphDataSeg3[0].DependentValue = 0;
            ZpGraphDataSeg3[1].IndependentValue = Tag.Segment[2].StartZeit * 15;
            ZpGraphDataSeg3[1].DependentValue = Tag.Segment[2].Luftstufe;
            ZpGraphDataSeg3[2].IndependentValue = Tag.Segment[2].EndZeit * 15;
            ZpGraphDataSeg3[2].DependentValue = Tag.Segment[2].Luftstufe;
            ZpGraphDataSeg3[3].IndependentValue = Tag.Segment[2].EndZeit * 15;
            ZpGraphDataSeg3[3].DependentValue = 0;
            ZpGraphDataSeg4 = new MultiDataValue[4];
            for (int i = 0; i < ZpGraphDataSeg4.Length; i++) ZpGraphDataSeg4[i] = new MultiDataValue();

            ZpGraphDataSeg4[0].IndependentValue = Tag.Segment[3].StartZeit * 15;
            ZpGraphDataSeg4[0].DependentValue = 0;
            ZpGraphDataSeg4[1].IndependentValue = Tag.Segment[3].StartZeit * 15;
            ZpGraphDataSeg4[1].DependentValue = Tag.Segment[3].Luftstufe;
            ZpGraphDataSeg4[2].IndependentValue = Tag.Segment[3].EndZeit * 15;
            ZpGraphDataSeg4[2].DependentValue = Tag.Segment[3].Luftstufe;
            ZpGraphDataSeg4[3].IndependentValue = Tag.Segment[3].EndZeit * 15;
            ZpGraphDataSeg4[3].DependentValue = 0;
        }

        /// <summary>
        /// Always empty; the schedule is shown through the segment and graph properties instead.
        /// </summary>
        public override string Value
        {
            get { return ""; }
        }

        /// <summary>
        /// Unselects every day, after which AuswahlTage, AuswahlTageBoolean and
        /// ZeitprogrammAktuellerTag see no selection.
        /// </summary>
        public void ClearSelection()
        {
            foreach (var elem in ParameterStatesSelection)
            {
                elem.Selected = false;
            }
        }

        public ParameterScheduleEdit()
        {
            // ReadFromDevice writes into this instance, so it must exist before the first read.
            ZeitprogrammDaten = new Zeitprogramm();
        }
    }

}
