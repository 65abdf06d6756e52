using HERMES.Interface;
using ValdeMex.Generic;
using Xunit;

namespace ValdeMex.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Reads()
        {
            Device dev = Device.ReadFromFile("KWL_Simulation.xml");
            ParameterCrawler crawler = new ParameterCrawler(dev);
            Assert.Equal("0185A3F2", crawler.RawValue(987, 0));
            Assert.Equal((uint)0x0185A3F2, crawler.ReadFromDevice<uint>(987, 0));
        }
    }
}
