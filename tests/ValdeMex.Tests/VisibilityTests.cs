/*
 * Evaluates visibility rules on the simulated unit's values. Operation runs a single instruction
 * on one register and sub ID. Identifier checks a named rule with the service and OEM flags and
 * returns its State. Registers written later in a test count only after ParameterCrawlerDoWork, so
 * the test refreshes the crawler before checking again.
 */
using ValdeMex.Generic;
using Xunit;

namespace ValdeMex.Tests
{
    /// <summary>
    /// J4: the rules of ParameterVisibilityDependency on values of the simulated unit.
    /// </summary>
    public class VisibilityTests : Simulation
    {
        private bool Operation(string instruction, ushort id, ushort sub = 0, string value = null)
        {
            var op = new ParameterVisibilityDependency.Operation { OperationInstruction = instruction, ParaId = id, ParaSubId = sub, Value = value };
            return op.ExecuteOperation(Dev, Crawler);
        }

        private bool Identifier(string identifier, bool service = false, bool oem = false)
        {
            var d = new ParameterVisibilityDependency { Identifier = identifier };
            d.CheckDependency(Crawler, Dev, service, oem);
            return d.State;
        }

        [Fact]
        public void Operations_CompareTheUnitsRawText()
        {
            // On this unit, 465 is non-zero, 458 is zero and 400 reads 120. GreaterThan holds for
            // 552 against 21, but not for 120 against 120.
            Assert.True(Operation("IsNotZero", 465));
            Assert.False(Operation("IsNotZero", 458));
            Assert.True(Operation("IsZero", 458));
            Assert.True(Operation("HasValue", 400, 0, "120"));
            Assert.False(Operation("GreaterThan", 400, 0, "120"));
            Assert.True(Operation("GreaterThan", 552, 0, "21"));
            // ParameterExists checks the sub ID as well: 250 has sub 3 but not sub 4. An unknown
            // ID, an unknown instruction and a null Device all give false.
            Assert.True(Operation("ParameterExists", 250, 3));
            Assert.False(Operation("ParameterExists", 250, 4));
            Assert.False(Operation("ParameterExists", 4711));
            Assert.False(Operation("Unbekannt", 400));
            Assert.False(new ParameterVisibilityDependency.Operation { OperationInstruction = "IsZero", ParaId = 458 }.ExecuteOperation(null, Crawler));
        }

        [Fact]
        public void Identifiers_FollowTheUnitAndTheModes()
        {
            Assert.True(Identifier("IstFehlerAktiv"));
            Assert.True(Identifier("EnOceanDev1"));
            Assert.False(Identifier("EnOceanDev2"));
            Assert.True(Identifier("Sensor1"));
            Assert.False(Identifier("FilterVerschmutzt"));
            Assert.True(Identifier("NotTypeWS170"));
            Assert.False(Identifier("ServiceMode"));
            Assert.True(Identifier("ServiceModeOrZonenEnabled", service: true));
            Assert.True(Identifier("OemMode", oem: true));
            // An unknown identifier counts as true.
            Assert.True(Identifier("Unbekannt"));

            // After 243 is set to 1 and 521 to 0x13, the filter rule turns true while
            // IstHinweiseAktiv stays false; 0x20 in 521 then makes IstHinweiseAktiv true.
            Dev.Parameters[243].WriteToDevice((byte)1);
            Dev.Parameters[521].WriteToDevice((uint)0x13);
            Crawler.ParameterCrawlerDoWork();
            Assert.True(Identifier("FilterVerschmutzt"));
            Assert.False(Identifier("IstHinweiseAktiv"));
            Dev.Parameters[521].WriteToDevice((uint)0x20);
            Crawler.ParameterCrawlerDoWork();
            Assert.True(Identifier("IstHinweiseAktiv"));
        }
    }
}
