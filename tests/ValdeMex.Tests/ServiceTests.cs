/*
 * Tests service items directly against the simulated unit, without MainViewModel: the single
 * active error, the address search with its input checks and commands, and the editor of an
 * EnOcean sensor slot. Each item is set up through its properties, and its writes go to Dev and
 * are read back through Unit. The last test replaces two registers with empty strings. It then
 * calls the slot's private text builders by reflection through Slot.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using HERMES.Interface;
using ValdeMex.Model;
using Xunit;

namespace ValdeMex.Tests
{
    /// <summary>
    /// J10-J12: the active error, the address search for boxes and an EnOcean sensor slot.
    /// </summary>
    public class ServiceTests : Simulation
    {
        [Fact]
        public void Error_KnownAndUnknown_DateTime_Acknowledge()
        {
            // RawValue packs the error ID, sub ID, date and time, separated by '|'; the pair 12
            // and 1 finds its definition in ErrorList.
            var p = new ParameterSingleError
            {
                UnknownErrorString = "Unbekannter Fehler",
                ErrorList = new List<ErrorDefinition> { new ErrorDefinition { ErrorId = 12, ErrorSubId = 1, ErrorText = "Filterwechsel fällig", IsConfirmable = true } },
                RawValue = "12|1|01.12.2026|07:05",
            };
            Assert.Equal("Filterwechsel fällig", p.Value);
            Assert.True(p.IsConfirmable);
            // Date and time are joined by a run of spaces for display.
            Assert.Equal("01.12.2026       07:05", p.ActualErrorDT);
            // Sub ID 2 has no definition, so the unknown-error text is shown and acknowledging is
            // not offered.
            p.RawValue = "12|2| | ";
            Assert.Equal("Unbekannter Fehler", p.Value);
            Assert.False(p.IsConfirmable);
            p.WriteToDevice(Dev);
            // Writing the error sets register 313 to 1.
            Assert.Equal("1", Unit(313));
        }

        [Fact]
        public void AddressSearch_ValidatesStartAddress()
        {
            var p = new ParameterTorbeTorAutoSuche();
            IDataErrorInfo info = p;
            // Validation runs through IDataErrorInfo. A non-number, an address below 1 and an
            // address above 255 each get their own message and keep OK disabled. A valid 12 clears
            // the error and becomes RawValue.
            p.InputValue = "x";
            Assert.Equal("Es wurde eine ungültige Zahl eingegeben", info["InputValue"]);
            p.InputValue = "0";
            Assert.Equal("Minimale Adresse 1 wurde unterschritten", info["InputValue"]);
            p.InputValue = "256";
            Assert.Equal("Maximale Adresse 255 wurde überschritten", info["InputValue"]);
            Assert.False(p.IsOkButtonEnabled);
            p.InputValue = "12";
            Assert.Null(info["InputValue"]);
            Assert.True(p.IsOkButtonEnabled);
            Assert.Equal("12", p.RawValue);
        }

        [Fact]
        public void AddressSearch_Commands_WriteTheirRegisters()
        {
            var p = new ParameterTorbeTorAutoSuche { ParameterCommand = "SwitchSearchMode" };
            // SwitchSearchMode writes 2 to 950 while the search is off and 0 while
            // IsSearchmodeActive is set. SaveDeviceData writes 4. SubmitStartAddr writes the input
            // to 952 and shows it in StartAddrString.
            p.WriteToDevice(Dev);
            Assert.Equal("2", Unit(950));
            p.IsSearchmodeActive = true;
            Assert.Equal("deaktivieren", p.ButtonState);
            p.WriteToDevice(Dev);
            Assert.Equal("0", Unit(950));
            p.ParameterCommand = "SaveDeviceData";
            p.WriteToDevice(Dev);
            Assert.Equal("4", Unit(950));
            p.ParameterCommand = "SubmitStartAddr";
            p.InputValue = "12";
            p.WriteToDevice(Dev);
            Assert.Equal("12", Unit(952));
            Assert.Equal("12", p.StartAddrString);
        }

        [Fact]
        public void EnOcean_RenameDeleteAndEep()
        {
            // SubmitSensorName writes the chosen state's key, 6, into sub 2 of register 991; sub 0
            // then holds 4.
            var p = new ParameterEnOceanDeviceEdit { SubId = 2, ParameterCommand = "SubmitSensorName", SelectedSensorValue = new ParameterValueState { Key = "6", Value = "Küche" } };
            p.WriteToDevice(Dev);
            Assert.Equal("6", Unit(991, 2));
            Assert.Equal("4", Unit(991, 0));
            p.SubId = 0;
            // DeleteDevice on slot 0 sets register 1007 to 1.
            p.ParameterCommand = "DeleteDevice";
            p.WriteToDevice(Dev);
            Assert.Equal("1", Unit(1007));

            // The three EEP bytes show as two-digit hex separated by four spaces, and measurement
            // type 2 maps to the temperature label.
            p.eepRORG = 0xA5;
            p.eepFUNC = 0x02;
            p.eepTYP = 0x05;
            Assert.Equal("A5    02    05", p.EEPstring);
            p.Measurement1Type = 2;
            Assert.Equal("Temperatur [°C]", p.Measurement1String);
            Assert.Equal("00000000", p.DeviceIdString);
        }

        [Fact]
        public void EnOcean_SlotWithEmptyIdAndType_ShowsTheFallbackAndNoType()
        {
            // Registers 987 and 995 are replaced by empty string parameters; this affects only
            // this test, since each test gets a fresh unit.
            Dev.Parameters[987] = new Parameter(987, typeof(string), AccessMode.ReadUser, false, new object[] { "" });
            Dev.Parameters[995] = new Parameter(995, typeof(string), AccessMode.ReadUser, false, new object[] { "" });
            var edit = new ParameterEnOceanDeviceEdit { FallbackValue = "EnOcean-Gerät 1" };
            var ist = new ReadOnlyParameterVirtual { FallbackValue = "EnOcean-Gerät 1" };
            foreach (object p in new object[] { edit, ist })
            {
                // With an empty ID and type, both the editor and the read-only item show
                // FallbackValue as the name, and the value text is just the label without a type.
                Assert.Equal("EnOcean-Gerät 1", Slot(p, "CreateActNameStringEnOcean"));
                Assert.Equal("Typ:", Slot(p, "CreateActValueStringEnOcean"));
            }
        }

        private object Slot(object p, string method)
        {
            // Both builders are private and take the crawler and a slot number; slot 0 is used
            // here.
            return p.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(p, new object[] { Crawler, (ushort)0 });
        }
    }
}
