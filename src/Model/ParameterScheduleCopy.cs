/*
 * Copies one stored day of a weekly time program onto selected days of the device's program.
 * WriteToDevice reads the whole program from parameter 549 and decodes it into a Zeitprogramm. It
 * then overwrites each day flagged in StoreZp.AuswahlTargetTage with the four segments of
 * StoreZp.Tag, then re-encodes and writes the full array back. Days that are not flagged keep
 * their device values.
 */
using HERMES.Interface;
using ValdeMex.Generic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValdeMex.Model
{
    #region Zeitprogramm Wochenansicht

   
    [Serializable]
    public class ParameterScheduleCopy: ParameterScheduleEdit
    {
       
        private Boolean[] _auswahlZielTageBoolean;

        #region Properties
        /// <summary>
        /// The getter rebuilds a 14-entry array on every read from the keys of the selected
        /// ParameterTargetSelection entries, and the array passed to the setter is not returned. A
        /// key that fails to parse becomes 0 and one outside 0 to 13 is dropped, so selected keys
        /// "2" and "9" set entries 2 and 9.
        /// </summary>
        public bool[] AuswahlZielTageBoolean
        {
            set
            {
                _auswahlZielTageBoolean = value;
            }
            get
            {
                Boolean[] auswahlZielTageBoolean = new Boolean[14];


                List<ParameterValueStateSelection> temp = new List<ParameterValueStateSelection>();
                temp.AddRange(from x in ParameterTargetSelection where x.Selected == true select x);
                foreach (ParameterValueStateSelection elem in temp)
                {
                    Int32 idx;
                    Int32.TryParse(elem.Key, out idx);
                    if (idx < auswahlZielTageBoolean.Length && idx >= 0)
                        auswahlZielTageBoolean[idx] = true;
                }
                return auswahlZielTageBoolean;
            }
        }
        public List<ParameterValueStateSelection> ParameterTargetSelection { get; set; }
        #endregion

        #region Funktionen
        public override void WriteToDevice(Device dev)
        {
           

            Zeitprogramm ZPTemp = new Zeitprogramm();

            Int32 winter = 0;
            if (Name.Contains("Winter"))
            {
                winter = 0;
            }
            else
            {
                winter = 1;
            }

            UInt32[] ZPtempUI = dev.Parameters[549].ReadFromDevice<UInt32>();
            // Buffer.BlockCopy reinterprets the UInt32 words as bytes in the machine's byte order;
            // the same copy is reversed before writing.
            Byte[] ZPtempOut = new Byte[ZPtempUI.Length * 4];
            Buffer.BlockCopy(ZPtempUI, 0, ZPtempOut, 0, ZPtempOut.Length);

            for (UInt32 i = 0; i < ZPtempOut.Length; i++)
            {
                // Index layout: 3 bytes per segment, 4 segments per day (12 bytes), 7 days per
                // season (84 bytes), and the second half of the buffer is the second season.
                // Example: byte 99 is season 1 when the buffer is 168 bytes long, day 1, segment
                // 1.
                UInt32 segment = (i / 3) % 4;
                UInt32 tag = (i / 12) % 7;
                UInt32 jahreszeit = i / (UInt32)(ZPtempOut.Length / 2);

                ZPTemp.Jahreszeit[jahreszeit].Tag[tag].Segment[segment].StartZeit = ZPtempOut[i];
                ZPTemp.Jahreszeit[jahreszeit].Tag[tag].Segment[segment].EndZeit = ZPtempOut[(i + 1)];
                ZPTemp.Jahreszeit[jahreszeit].Tag[tag].Segment[segment].Luftstufe = ZPtempOut[(i + 2)];
                i += 2;
            }

            // Target flag j maps to season j / 7 and day j % 7, so j = 9 is season 1, day 2. All
            // four segments of that day are replaced.
            for (int j = 0; j < StoreZp.AuswahlTargetTage.Length; j++)
            {
                if (StoreZp.AuswahlTargetTage[j])
                {
                    for(int k =0; k < 4; k++)
                    {
                        ZPTemp.Jahreszeit[j / 7].Tag[j % 7].Segment[k].StartZeit = StoreZp.Tag.Segment[k].StartZeit;
                        ZPTemp.Jahreszeit[j / 7].Tag[j % 7].Segment[k].EndZeit = StoreZp.Tag.Segment[k].EndZeit;
                        ZPTemp.Jahreszeit[j / 7].Tag[j % 7].Segment[k].Luftstufe = StoreZp.Tag.Segment[k].Luftstufe;
                    }
                }
            }

            // Re-encodes with the same three-byte layout as the decode loop, so the bytes of days
            // that were not flagged come back unchanged.
            for (UInt32 i = 0; i < ZPtempOut.Length; i++)
            {
                UInt32 segment = (i / 3) % 4;
                UInt32 day = (i / 12) % 7;
                UInt32 season = i / (UInt32)(ZPtempOut.Length / 2);

                ZPtempOut[i] = ZPTemp.Jahreszeit[season].Tag[day].Segment[segment].StartZeit;
                ZPtempOut[(i + 1)] = ZPTemp.Jahreszeit[season].Tag[day].Segment[segment].EndZeit;
                ZPtempOut[(i + 2)] = ZPTemp.Jahreszeit[season].Tag[day].Segment[segment].Luftstufe;

                i += 2;
            }
            
            
            Buffer.BlockCopy(ZPtempOut, 0, ZPtempUI, 0, ZPtempOut.Length);
            // The whole program, with both seasons, is written in one call.
            dev.Parameters[549].WriteToDevice<UInt32>(ZPtempUI);
            
        }
        #endregion


    }
    #endregion
}
