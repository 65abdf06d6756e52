/*
 * Exercises the switch test items against the simulated unit. Each item switches its own output
 * and lists all four outputs as dependencies. Reads go through the crawler's cache, so a register
 * written to the unit shows only after ParameterCrawlerDoWork. Writes go straight to the Device.
 * The configured test is driven through MainViewModel's OK command, which writes and re-reads on
 * each press.
 */
using System.Collections.Generic;
using System.Linq;
using ValdeMex.Model;
using ValdeMex.ViewModel;
using Xunit;

namespace ValdeMex.Tests
{
    /// <summary>
    /// J8: the switch tests read the unit's outputs and allow only one test on at a time.
    /// </summary>
    public class SchalttestTests : Simulation
    {
        /// <summary>
        /// Builds a test item with the states 0 Aus and 1 Ein and the four outputs as its
        /// dependencies; the identifier picks the output the item switches.
        /// </summary>
        private static ParameterSchalttest Test(string identifier)
        {
            return new ParameterSchalttest
            {
                Identifier = identifier,
                ParameterStates = new List<ParameterValueState> { new ParameterValueState { Key = "0", Value = "Aus" }, new ParameterValueState { Key = "1", Value = "Ein" } },
                ParameterDependency = new[] { "VentZuluft", "VentAbluft", "Bypass", "Zone2" }.Select(x => new ParameterDependencyElement { Identifier = x }).ToList(),
            };
        }

        [Fact]
        public void Read_ShowsWhichOutputIsOn_AndBlocksTheOthers()
        {
            ParameterSchalttest zuluft = Test("VentZuluft");
            ParameterSchalttest bypass = Test("Bypass");
            // After 1 is written to 512 and the crawler refreshes, the bypass test reads Ein.
            Dev.Parameters[512].WriteToDevice((byte)1);
            Crawler.ParameterCrawlerDoWork();
            zuluft.ReadFromDevice(Dev, Crawler);
            bypass.ReadFromDevice(Dev, Crawler);

            Assert.Equal("Aus", zuluft.Value);
            // While another test is on, this one is disabled and cannot switch; the running one
            // stays enabled so that it can be switched off.
            Assert.False(zuluft.IsEnabled);
            Assert.False(zuluft.CanSwitchState());
            Assert.Equal("Ein", bypass.Value);
            Assert.True(bypass.IsEnabled);
            Assert.True(bypass.CanSwitchState());
        }

        [Fact]
        public void ConfiguredTests_SwitchZuluftOnAndOff_AndLeaveTheStartAddress()
        {
            ParameterSchalttest[] tests = MainViewModel.LoadParameterConfiguration("Parameterkonfiguration.xml").OfType<ParameterSchalttest>().ToArray();
            MainViewModel vm = Start(tests);
            ParameterSchalttest zuluft = tests.Single(x => x.Identifier == "VentZuluft");
            vm.Open(zuluft);

            // Each OK press toggles the opened item, first to Ein and then back to Aus.
            Assert.True(vm.OkCommand.CanExecute(null));
            vm.OkCommand.Execute(null);
            Assert.Equal("Ein", zuluft.Value);
            Assert.True(vm.OkCommand.CanExecute(null));
            vm.OkCommand.Execute(null);
            Assert.Equal("Aus", zuluft.Value);
            // Switching off returns 517, 518 and 508 to 0, while 952, the start address written by
            // the address search, keeps its 1.
            Assert.Equal(new[] { "0", "0", "0", "1" }, new[] { Unit(517), Unit(518), Unit(508), Unit(952) });
        }

        [Fact]
        public void Write_SwitchesTheRegistersOfItsTest()
        {
            ParameterSchalttest zuluft = Test("VentZuluft");
            zuluft.ReadFromDevice(Dev, Crawler);
            // Switching Zuluft on writes 1 to 517, 0 to 518 and 2 to 508. The next write comes
            // after the crawler sees raw 1, and it returns all three registers to 0.
            zuluft.WriteToDevice(Dev);
            Assert.Equal(new[] { "1", "0", "2" }, new[] { Unit(517), Unit(518), Unit(508) });

            Crawler.ParameterCrawlerDoWork();
            zuluft.ReadFromDevice(Dev, Crawler);
            Assert.Equal("1", zuluft.RawValue);
            zuluft.WriteToDevice(Dev);
            Assert.Equal(new[] { "0", "0", "0" }, new[] { Unit(517), Unit(518), Unit(508) });

            ParameterSchalttest zone = Test("Zone2");
            zone.ReadFromDevice(Dev, Crawler);
            zone.WriteToDevice(Dev);
            // Zone2 switches its own register 977, setting it to 2.
            Assert.Equal("2", Unit(977));
        }
    }
}
