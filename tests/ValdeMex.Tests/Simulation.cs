using System.Globalization;
using System.Threading;
using HERMES.Interface;
using ValdeMex.Generic;

namespace ValdeMex.Tests
{
    /// <summary>
    /// Each test gets a fresh simulated unit from the stand-in's dataset file, in the de-DE culture.
    /// </summary>
    public abstract class Simulation
    {
        protected readonly Device Dev;
        protected readonly ParameterCrawler Crawler;

        protected Simulation()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            Dev = Device.ReadFromFile("KWL_Simulation.xml");
            Crawler = new ParameterCrawler(Dev);
        }

        /// <summary>The unit's current text of a register, read afresh.</summary>
        protected string Unit(ushort id, ushort sub = 0)
        {
            Dev.Parameters[id].ReadFromDevice();
            return Dev.Parameters[id].RawValue(sub);
        }
    }
}
