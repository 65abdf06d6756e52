/*
 * Float parameter whose limits come from two other device parameters, named by the four Source
 * properties. Each read refreshes both limits before reading the value itself.
 */
using System;
using HERMES.Interface;
using ValdeMex.Generic;
using System.Windows;

namespace ValdeMex.Model
{
    [Serializable]
    public class ParameterFloatWithMinMaxDependency : ParameterFloat
    {
        public ushort MaxValueSourceParaId {get; set; }

        public ushort MaxValueSourceSubId { get; set; }

        public ushort MinValueSourceParaId { get; set; }

        public ushort MinValueSourceSubId { get; set; }

        /// <summary>
        /// Plain auto-properties, so these limits have their own storage, which ReadFromDevice
        /// fills.
        /// </summary>
        public override float MinValue
        {
            get;
            set;
        }

        public override float MaxValue { 
            get; 
            set; 
        }

        public override void ReadFromDevice(Device dev, ParameterCrawler crawler)
        {
            string val = "";
            float maxValue, minValue;
            // A missing or unparsable limit becomes 0.
            float.TryParse(crawler.RawValue(MaxValueSourceParaId, MaxValueSourceSubId), out maxValue);
            float.TryParse(crawler.RawValue(MinValueSourceParaId, MinValueSourceSubId), out minValue);
            MinValue = minValue;
            MaxValue = maxValue;

            // Read RawValue
            if (SubIdCount > 0)
            {
                // With SubIdCount 3, the raw value is sub IDs 0 to 2 joined as "a|b|c". With 0,
                // only SubId is read.
                for (ushort i = 0; i < SubIdCount; i++)
                {
                    if (i != 0) val += "|";
                    val += crawler.RawValue(ParaId, i);
                }
            }
            else val = crawler.RawValue(ParaId, SubId);
            if (Application.Current != null) Application.Current.Dispatcher.Invoke(() => RawValue = val);
        }
    }
}
