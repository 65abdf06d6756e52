/*
 * Tests of how parameter objects check typed numbers and write text, date, time, IP address and
 * state values into the simulated device `Dev` inherited from `Simulation`. Each test builds a
 * parameter, calls `WriteToDevice(Dev)` and then compares the device registers through `Unit` or
 * `ReadFromDevice`. Some tests preset registers first, because the virtual states pick their
 * target registers from the current contents of registers 229 and 523.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ValdeMex.Model;
using ValdeMex.Services.BusinessLogic;
using ValdeMex.Steuerelemente.Picker;
using Xunit;

namespace ValdeMex.Tests
{
    /// <summary>
    /// J5-J7: number input rules, the writes of text, date, time, IP and states.
    /// </summary>
    public class WriteTests : Simulation
    {
        [Fact]
        public void NumberInput_RefusesInvalidAndOutOfRange_CommitsValid()
        {
            // The committed value starts at "120". The failing inputs below must leave it there,
            // while a valid input replaces it.
            var p = new ParameterFloat { Format = "{0}", MinValue = 50, MaxValue = 350, RawValue = "120" };
            IDataErrorInfo info = p;
            p.InputValue = "abc";
            Assert.Equal("Es wurde eine ungültige Zahl eingegeben", info["InputValue"]);
            Assert.False(p.IsOkButtonEnabled);
            // 49 is one below the minimum and 351 one above the maximum, so both bounds are tested
            // from outside; 350 later shows the maximum itself is accepted.
            p.InputValue = "49";
            Assert.Equal("Minimum von 50 unterschritten", info["InputValue"]);
            p.InputValue = "351";
            Assert.Equal("Maximum von 350 überschritten", info["InputValue"]);
            // `GetProperty` reads the property by its name; while the input is out of range this
            // local OK flag is expected to be false.
            Assert.Equal(false, p.GetProperty("IsLocalOkButtonVisible"));
            Assert.Equal("120", p.RawValue);
            p.InputValue = "350";
            Assert.Null(info["InputValue"]);
            Assert.True(p.IsOkButtonEnabled);
            Assert.Equal("350", p.RawValue);
        }

        [Fact]
        public void TextDateTimeAndIp_LandInTheirSubIds()
        {
            new ParameterString { ParaId = 97, SelectedValue = "Bad oben" }.WriteToDevice(Dev);
            // Neither the date nor the time sets a ParaId, yet both land in register 92: the date
            // goes to positions 0-2 and the time to positions 3-5.
            new ParameterDate { SelectedDate = new System.DateTime(2027, 3, 4) }.WriteToDevice(Dev);
            new ParameterTime { SelectedTime = new System.TimeSpan(7, 45, 0) }.WriteToDevice(Dev);
            new ParameterIpAdr { ParaId = 90, SelectedIp = new KwlIpAdr(10, 0, 0, 7) }.WriteToDevice(Dev);

            Assert.Equal("Bad oben", Unit(97));
            // `ReadFromDevice` refreshes `Values` from the device, so the comparison sees the
            // written registers and not the values set in code.
            Dev.Parameters[92].ReadFromDevice();
            Assert.Equal(new[] { "2027", "3", "4", "7", "45", "0" }, Dev.Parameters[92].Values);
            Dev.Parameters[90].ReadFromDevice();
            Assert.Equal(new[] { "10", "0", "0", "7" }, Dev.Parameters[90].Values);
        }

        /// <summary>
        /// ParaId and SubId default to 0, so for the "Home…" identifiers only the identifier
        /// decides which registers are written.
        /// </summary>
        private static ParameterVirtualMultiState Virtuell(string identifier, string raw, ushort paraId = 0, ushort subId = 0)
        {
            return new ParameterVirtualMultiState { Identifier = identifier, RawValue = raw, ParaId = paraId, SubId = subId, ParameterStates = new List<ParameterValueState>() };
        }

        [Fact]
        public void VirtualStates_WriteTheRegistersOfTheirIdentifier()
        {
            // Register 229 is preset to central operation; writing operating mode 3 is expected to
            // clear it to 0 and to put 3 into register 522.
            Dev.Parameters[229].WriteToDevice((byte)BoxenStatusConstants.Zentralbetrieb);
            Virtuell("HomeBetriebsart", "3").WriteToDevice(Dev);
            Assert.Equal("0", Unit(229));
            Assert.Equal("3", Unit(522));

            // Air level 5 is expected to write 1 to register 229 and 2 to register 225, while
            // level 4 resets 229 to 0 and writes 4 unchanged.
            Virtuell("HomeLuftstufe", "5").WriteToDevice(Dev);
            Assert.Equal("1", Unit(229));
            Assert.Equal("2", Unit(225));
            Virtuell("HomeLuftstufe", "4").WriteToDevice(Dev);
            Assert.Equal("0", Unit(229));
            Assert.Equal("4", Unit(225));

            Virtuell("HomeJahreszeit", "0").WriteToDevice(Dev);
            Assert.Equal("0", Unit(523));
            // With ParaId 240 and SubId 1, only sub-register 1 becomes 1; its neighbours 0 and 2
            // stay 0.
            Virtuell("FilterAussen", "1", 240, 1).WriteToDevice(Dev);
            Virtuell("AbluftVolStromReset", "1", 245, 1).WriteToDevice(Dev);
            Virtuell("Werkseinstellung", "1", 246).WriteToDevice(Dev);
            Assert.Equal("0|1|0", Unit(240, 0) + "|" + Unit(240, 1) + "|" + Unit(240, 2));
            Assert.Equal("0|1", Unit(245, 0) + "|" + Unit(245, 1));
            Assert.Equal("1", Unit(246));
            // Register 225 still holds 4 from the air-level write above, so this write is expected
            // not to change it.
            Virtuell("WebserverReset", "1", 225).WriteToDevice(Dev);
            Assert.Equal("4", Unit(225));
        }

        [Fact]
        public void EnOceanDeleteAll_OnlyOnOne_ZeroesAllSensorRegisters()
        {
            // With raw "0", register 987 keeps its preset content; only "1" zeroes all nine
            // registers from 987 to 995.
            Virtuell("EnOceanDeleteAll", "0").WriteToDevice(Dev);
            Assert.Equal("0185A3F2", Unit(987));
            Virtuell("EnOceanDeleteAll", "1").WriteToDevice(Dev);
            for (ushort id = 987; id <= 995; id++)
                Assert.All(Dev.Parameters[id].ReadFromDevice<object>(), v => Assert.Equal(0, System.Convert.ToDouble(v)));
        }

        [Fact]
        public void Betriebsart_DropsEcoAndCentralInSeasonZero()
        {
            var p = new ParameterVirtualMultiStateBetriebsart { Identifier = "HomeBetriebsart", ParameterStates = new List<ParameterValueState>() };
            // Season register 523 is set to 0 before the writes, which is the case where eco and
            // central modes are dropped.
            Dev.Parameters[523].WriteToDevice((ushort)0);
            p.RawValue = "4";
            Assert.True(p.CheckEcoBeforeChange());
            p.WriteToDevice(Dev);
            // In season 0, value 5 is stored as 1 and value 2 stays 2; after season 1 is set,
            // value 4 reaches register 522 unchanged.
            p.RawValue = "5";
            p.WriteToDevice(Dev);
            Assert.Equal("1", Unit(522));
            p.RawValue = "2";
            p.WriteToDevice(Dev);
            Assert.Equal("2", Unit(522));

            Dev.Parameters[523].WriteToDevice((ushort)1);
            p.RawValue = "4";
            p.WriteToDevice(Dev);
            Assert.Equal("4", Unit(522));
        }

        [Fact]
        public void StateValues_MatchKeysAsNumbers_UnknownGivesDash()
        {
            var states = new List<ParameterValueState> { new ParameterValueState { Key = "0", Value = "Winter" }, new ParameterValueState { Key = "1", Value = "Sommer" } };
            // Raw "01" matches key "1" because keys are compared as numbers, yet `ActualState`
            // still returns null.
            var v = new ParameterVirtualMultiState { ParameterStates = states, RawValue = "01" };
            Assert.Equal("Sommer", v.Value);
            Assert.Null(v.ActualState());
            v.RawValue = "7";
            Assert.Equal("-", v.Value);

            // An unknown state shows "-" but is still written: register 225 receives 3.
            var m = new ParameterMultiState { ParaId = 225, ParameterStates = states, RawValue = "3" };
            Assert.Equal("-", m.Value);
            m.WriteToDevice(Dev);
            Assert.Equal("3", Unit(225));
        }
    }
}
