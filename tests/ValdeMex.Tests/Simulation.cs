using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using HERMES.Interface;
using ValdeMex.Generic;
using ValdeMex.Model;
using ValdeMex.ViewModel;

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

        /// <summary>The start's view model on this unit, with a home group and the given items.</summary>
        protected MainViewModel Start(params ParameterBase[] items)
        {
            List<ParameterBase> list = new List<ParameterBase> { new ParameterGroup { Name = "Home", GroupId = 1 } };
            list.AddRange(items);
            return new MainViewModel(Dev, list);
        }

        /// <summary>The unit's current text of a register, read afresh.</summary>
        protected string Unit(ushort id, ushort sub = 0)
        {
            Dev.Parameters[id].ReadFromDevice();
            return Dev.Parameters[id].RawValue(sub);
        }
    }
}
