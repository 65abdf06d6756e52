/*
 * Tests of the week-schedule parameters, which read and write register 549 as 168 bytes packed
 * into 42 uint words. Byte index = season·84 + day·12 + segment·3 + field, with the fields start,
 * end and level. `Zaehlmuster` fills the register with a counting pattern and `Bytes` reads it
 * back, so every expected byte can be derived from its index. For example, season 0, day 1,
 * segment 1 starts at 12+3 = 15. The edit and copy tests load configured parameters by name and
 * drive them through the view model's `Open` and `Ok`.
 */
using System.Collections.Generic;
using System.Linq;
using ValdeMex.Model;
using ValdeMex.Steuerelemente.Zeitprogramm;
using ValdeMex.ViewModel;
using Xunit;

namespace ValdeMex.Tests
{
    /// <summary>
    /// J9: the week schedule in register 549, 2 seasons x 7 days x 4 segments x 3 bytes.
    /// </summary>
    public class ZeitprogrammTests : Simulation
    {
        /// <summary>
        /// Sunday is index 0; `Auswahl` wraps indexes 7-13 with `i % 7`, so a 14-entry list repeats
        /// the week for the second season.
        /// </summary>
        private static readonly string[] Tage = { "Sonntag", "Montag", "Dienstag", "Mittwoch", "Donnerstag", "Freitag", "Samstag" };

        private static List<ParameterValueStateSelection> Auswahl(int anzahl, params int[] gewaehlt)
        {
            // Keys run from 0 to anzahl-1; an entry is ticked only if its index is in `gewaehlt`,
            // so `Auswahl(7)` ticks none.
            return Enumerable.Range(0, anzahl).Select(i => new ParameterValueStateSelection { Key = i.ToString(), Value = Tage[i % 7], Selected = gewaehlt.Contains(i) }).ToList();
        }

        /// <summary>Register 549 holds byte n at position n.</summary>
        private void Zaehlmuster()
        {
            byte[] bytes = Enumerable.Range(0, 168).Select(i => (byte)i).ToArray();
            uint[] words = new uint[42];
            // 168 bytes fill the 42 words exactly; `Bytes` uses the same `BlockCopy`, so the byte
            // order round-trips.
            System.Buffer.BlockCopy(bytes, 0, words, 0, 168);
            Dev.Parameters[549].WriteToDevice(words);
        }

        private byte[] Bytes()
        {
            uint[] words = Dev.Parameters[549].ReadFromDevice<uint>();
            byte[] bytes = new byte[168];
            System.Buffer.BlockCopy(words, 0, bytes, 0, 168);
            return bytes;
        }

        private static ParameterBase Konfiguriert(string name)
        {
            // `Single` throws unless exactly one configured parameter has this name.
            return MainViewModel.LoadParameterConfiguration("Parameterkonfiguration.xml").Single(x => x.Name == name);
        }

        [Fact]
        public void Read_PutsBytesIntoSeasonDaySegment()
        {
            Zaehlmuster();
            var zp = new ParameterScheduleShow { Name = "Zeitprogramm Sommer", ParameterStatesSelection = Auswahl(7, 1) };
            zp.ReadFromDevice(Dev, Crawler);
            ZeitProgrammSegment seg = zp.ZeitprogrammDaten.Jahreszeit[0].Tag[1].Segment[1];
            Assert.Equal(new byte[] { 15, 16, 17 }, new[] { seg.StartZeit, seg.EndZeit, seg.Luftstufe });
            Assert.Equal(84, zp.ZeitprogrammDaten.Jahreszeit[1].Tag[0].Segment[0].StartZeit);
            // The summer screen with Monday ticked shows season index 1, day 1; it is the same
            // object, not a copy.
            Assert.Same(zp.ZeitprogrammDaten.Jahreszeit[1].Tag[1], zp.ZeitprogrammAktuellerTag);
        }

        [Fact]
        public void Graph_RisesFromZeroToTheLevelPerSegment()
        {
            var tag = new ZeitprogrammTag();
            tag.Segment[2].StartZeit = 8;
            tag.Segment[2].EndZeit = 12;
            tag.Segment[2].Luftstufe = 3;
            var zp = new ParameterScheduleShow();
            // Hours appear to scale by 15: start 8 gives 120 and end 12 gives 180. The level rises
            // from 0 to 3 and falls back to 0 at the same x values, drawing vertical edges.
            zp.CreateGraphDataFromSchedule(tag);
            Assert.Equal(new[] { 120, 120, 180, 180 }, zp.ZpGraphDataSeg3.Select(x => x.IndependentValue));
            Assert.Equal(new[] { 0, 3, 3, 0 }, zp.ZpGraphDataSeg3.Select(x => x.DependentValue));
        }

        [Fact]
        public void AuswahlTage_ShortNamesPastThreeDays()
        {
            Assert.Equal("Montag,Dienstag", new ParameterScheduleEdit { ParameterStatesSelection = Auswahl(7, 1, 2) }.AuswahlTage);
            // Two days keep full names; four days switch to two-letter names in index order.
            Assert.Equal("So,Mo,Di,Sa", new ParameterScheduleEdit { ParameterStatesSelection = Auswahl(7, 0, 1, 2, 6) }.AuswahlTage);
        }

        [Fact]
        public void Edit_FromTheScreen_WritesOnlyTheSelectedDaysOfItsSeason()
        {
            Zaehlmuster();
            var zp = (ParameterScheduleEdit)Konfiguriert("Zeitprogramm Sommer bearbeiten");
            zp.ParameterStatesSelection = Auswahl(7, 2, 4);
            var vm = Start(zp);
            vm.Open(zp);
            zp.AktuellesSegment1.StartZeit = 200;
            vm.Ok(null);

            // Days 2 and 4 of the summer take the edited day 2; its first start time is 200.
            byte[] bytes = Bytes();
            for (int i = 0; i < 168; i++)
            {
                // `i / 12` gives the day across both seasons (0-13); summer days 2 and 4 are 9 and
                // 11. Day 11 at offset 1 (i = 133) expects 84+24+1 = 109.
                int tag = i / 12;
                bool ziel = tag == 7 + 2 || tag == 7 + 4;
                Assert.Equal(!ziel ? i : i % 12 == 0 ? 200 : 84 + 24 + i % 12, bytes[i]);
            }
        }

        [Fact]
        public void NoDayTicked_KeepsTheScreensOpen_AndOkUnavailable()
        {
            var show = (ParameterScheduleShow)Konfiguriert("Zeitprogramm Winter anzeigen");
            var edit = (ParameterScheduleEdit)Konfiguriert("Zeitprogramm Winter bearbeiten");
            show.ParameterStatesSelection = Auswahl(7);
            edit.ParameterStatesSelection = Auswahl(7);
            var vm = Start(show, edit);
            vm.Open(show);
            vm.Open(edit);
            // With no day ticked, OK cannot run, and the current day and segment stay null.
            Assert.False(vm.OkCommand.CanExecute(null));
            Assert.Null(edit.ZeitprogrammAktuellerTag);
            Assert.Null(edit.AktuellesSegment1);

            // A day click opens the screen again.
            edit.ParameterStatesSelection[3].Selected = true;
            vm.Open(edit);
            Assert.True(vm.OkCommand.CanExecute(null));
        }

        [Fact]
        public void Copy_FromTheScreen_WritesTargetDaysOfBothSeasons()
        {
            Zaehlmuster();
            var zp = (ParameterScheduleCopy)Konfiguriert("Tag kopieren Winter");
            // Keys 3 and 10 tick day 3 in both seasons, because 10 = 7+3.
            zp.ParameterTargetSelection = Auswahl(14, 3, 10);
            var vm = Start(zp);
            vm.Open(zp);
            vm.Ok(null);

            byte[] bytes = Bytes();
            for (int i = 0; i < 168; i++)
            {
                int tag = i / 12;
                bool ziel = tag == 3 || tag == 7 + 3;
                // Targets receive bytes 12-23, those of season 0, day 1. For example, i = 36
                // expects 12 and i = 131 expects 23.
                Assert.Equal(ziel ? 12 + i % 12 : i, bytes[i]);
            }
        }
    }
}
