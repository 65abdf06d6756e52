using ValdeMex.Generic;
using ValdeMex.Services.BusinessLogic;
using HERMES.Interface;
using System;
using System.Windows;
using System.Windows.Threading;

namespace ValdeMex.Model
{
    /// <summary>
    /// Operating mode entry that refuses to write Zentralbetrieb or Eco while the season register
    /// reads 0.
    /// </summary>
    [Serializable]
    public class ParameterVirtualMultiStateBetriebsart : ParameterVirtualMultiState
    {
        /// <summary>
        /// prüft ob tatsächlich in den ECO-Modus umgestellt werden darf.
        /// d.h. wenn das Gerät im Sommer läuft und in den Zentralbetrieb umgeschaltet
        /// werden soll, muss eine Meldung angezeigt werden.
        /// </summary>
        /// <returns></returns>
        public bool CheckEcoBeforeChange()
        {
            if(RawValue == "5") //Zentralbetrieb soll aktiviert werden
            {
                return true;
            }
            if(RawValue == "4") //Eco-Betrieb soll aktiviert werden
            {
                return true;
            }
            return false;
        }

        public string ActualMessage { get; set; }

        public bool IstSommer { get; set; }

        public override void WriteToDevice(Device dev)
        {
            // The season is read live from the device, not from the cached IstSommer, so the check
            // uses the device's current state at write time.
            UInt16 season = dev.Parameters[523].ReadFromDevice<UInt16>()[0];
            if (season == 0)
            {
                // With season 0 the write is silently dropped for modes "5" and "4"; every other
                // mode goes through to the base write.
                if (RawValue == "5") //Zentralbetrieb soll aktiviert werden
                {
                    return;
                }
                if (RawValue == "4") //Eco-Betrieb soll aktiviert werden
                {
                    return;
                }
            }
            base.WriteToDevice(dev);
        }

        public override void ReadFromDevice(Device dev, ParameterCrawler crawler)
        {
            UInt16 season = crawler.ReadFromDevice<UInt16>(523, 0);
            // Only season value 1 counts as summer; every other value, including an unreadable
            // one, gives false.
            IstSommer = season == 1;
            base.ReadFromDevice(dev, crawler);
        }
    }
}
