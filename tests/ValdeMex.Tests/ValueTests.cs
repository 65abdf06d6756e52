/*
 * Checks how each parameter type turns its RawValue text into the shown Value under the de-DE
 * culture that Simulation sets, and how the crawler caches register text. Most tests set RawValue
 * directly, without the unit. The HomeTemperatur test writes register 552 on the unit and calls
 * the private CreateNameString by reflection. The last test reads through the crawler.
 */
using System.Collections.Generic;
using System.Reflection;
using ValdeMex.Model;
using Xunit;

namespace ValdeMex.Tests
{
    /// <summary>
    /// J3: every Value getter from a given RawValue, and the crawler's cache.
    /// </summary>
    public class ValueTests : Simulation
    {
        [Fact]
        public void ParameterFloat_FormatsAndSeedsInput_DisabledShowsNothing()
        {
            // 21,5 parses with the German comma, and InputValue is seeded as a whole number, 22.
            var p = new ParameterFloat { Format = "{0:0.0} °C", RawValue = "21,5" };
            Assert.Equal("21,5 °C", p.Value);
            Assert.Equal("22", p.InputValue);
            // A disabled style blanks both Value and InputValue.
            p.IsElementEnabledStyle = false;
            Assert.Equal("", p.Value);
            Assert.Equal("", p.InputValue);
        }

        [Fact]
        public void HomeTemperatur_RoundsTheOutdoorTemperatureToTheNearestHalfDegree()
        {
            var p = new ParameterVirtualFloat { Identifier = "HomeTemperatur", Format = "{0:0.0} °C" };
            MethodInfo name = typeof(ParameterVirtualFloat).GetMethod("CreateNameString", BindingFlags.NonPublic | BindingFlags.Instance);
            // One value per quarter of the fraction, above and below zero.
            var erwartet = new Dictionary<float, string> { { 21.3f, "21,5 °C" }, { 21.8f, "22,0 °C" }, { 0f, "0,0 °C" }, { -3.9f, "-4,0 °C" }, { -3.7f, "-3,5 °C" }, { -3.3f, "-3,5 °C" }, { -3.2f, "-3,0 °C" } };
            // Each temperature is written to 552 and read back on the unit before the call. For
            // example, 21,3 becomes 21,5, -3,7 becomes -3,5 and -3,9 becomes -4,0.
            foreach (var t in erwartet)
            {
                Dev.Parameters[552].WriteToDevice(t.Key);
                Dev.Parameters[552].ReadFromDevice();
                Assert.Equal(t.Value, name.Invoke(p, new object[] { p.Identifier, Crawler }));
            }
        }

        [Fact]
        public void ReadOnlyValues_FormatTheirRawText()
        {
            var f = new ReadOnlyParameterFloat { Format = "{0:0.0}", RawValue = "19,5" };
            Assert.Equal("19,5", f.Value);
            // A disabled read-only value shows '-', where the editable float showed empty text.
            f.IsElementEnabledStyle = false;
            Assert.Equal("-", f.Value);
            // For the version, the second part, 13, shows as 1.3 after the first part; the subnet
            // joins its four parts with dots.
            Assert.Equal("2.1.3", new ReadOnlyParameterVersion { Format = "{0}", RawValue = "2|13" }.Value);
            Assert.Equal("255.255.255.0", new ReadOnlyParameterIpSubnet { Format = "{0}", RawValue = "255|255|255|0" }.Value);
            Assert.Equal("KWL", new ReadOnlyParameterString { RawValue = "KWL" }.Value);
        }

        [Fact]
        public void ReadOnlyMultiState_RangesOpenBelowClosedAbove_ElseStates()
        {
            var p = new ReadOnlyParameterMultiState
            {
                ParameterRegions = new List<ParameterValueRegion>
                {
                    new ParameterValueRegion { Begin = 0, End = 800, Value = "gut" },
                    new ParameterValueRegion { Begin = 800, End = 1400, Value = "mittel" },
                },
            };
            // Regions are open below and closed above: 800 falls in the first region and 800,5 in
            // the second, while 0 lies outside both and gives '-'.
            p.RawValue = "800";
            Assert.Equal("gut", p.Value);
            p.RawValue = "800,5";
            Assert.Equal("mittel", p.Value);
            p.RawValue = "0";
            Assert.Equal("-", p.Value);

            // Without regions, the raw text is looked up as a state key, and an unknown key gives
            // '-'.
            var s = new ReadOnlyParameterMultiState { ParameterStates = new List<ParameterValueState> { new ParameterValueState { Key = "1", Value = "Zentralbetrieb" } } };
            s.RawValue = "1";
            Assert.Equal("Zentralbetrieb", s.Value);
            s.RawValue = "2";
            Assert.Equal("-", s.Value);
        }

        [Fact]
        public void DateTimeAndIp_ShowTwoOrThreeDigitParts()
        {
            // Date and time parts are padded to two digits, and IP octets to three.
            Assert.Equal("03.07.2024", new ParameterDate { RawValue = "3|7|2024" }.Value);
            Assert.Equal("09:05", new ParameterTime { RawValue = "9|5" }.Value);
            Assert.Equal("192.168.001.005", new ParameterIpAdr { RawValue = "192|168|1|5" }.Value);
        }

        [Fact]
        public void Crawler_CachesOnce_RefreshesInDoWork_NullForUnknownId()
        {
            // The first read caches 120. A later write to the unit stays unseen until
            // ParameterCrawlerDoWork refreshes the cache. An unknown ID gives null.
            Assert.Equal("120", Crawler.RawValue(400));
            Dev.Parameters[400].WriteToDevice((ushort)130);
            Assert.Equal("120", Crawler.RawValue(400));
            Crawler.ParameterCrawlerDoWork();
            Assert.Equal("130", Crawler.RawValue(400));
            Assert.Null(Crawler.RawValue(4711));
            // The typed read returns every subvalue of register 92 as a number.
            Assert.Equal(new ushort[] { 2026, 12, 14, 9, 30, 0 }, Crawler.ReadFromDevice<ushort>(92));
        }
    }
}
