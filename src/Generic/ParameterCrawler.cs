/*
 * Reads device parameters on first request, keeps them, and returns their values as raw text, as
 * strings or as unboxed typed values. Each accessor takes the parameter object from the device and
 * adds it to the crawler's list. It reads the parameter from the device only on that first request
 * and answers later requests from the values already held. ParameterCrawlerDoWork re-reads every
 * parameter collected so far. The typed overloads unbox entries of the parameter's Data array, so
 * the requested type must match the stored type exactly.
 */
using HERMES.Interface;
using System;
using System.Collections.Generic;
using System.Windows;

namespace ValdeMex.Generic
{
    public class ParameterCrawler
    {
        /// <summary>
        /// Device whose Parameters collection supplies the parameter objects; it is set once in the
        /// constructor.
        /// </summary>
        private Device _device;

        /// <summary>
        /// Parameters requested so far. The list grows on each first request, nothing here removes
        /// entries, and ParameterCrawlerDoWork re-reads each entry.
        /// </summary>
        private List<Parameter> CrawlerParaList;

        /// <summary>
        /// Gibt das Parameter Rohwert anhand ParameterID und auch SubID zurück
        /// </summary>
        /// <param name="ParaID"></param>
        /// <param name="SubID"></param>
        /// <returns></returns>
        public string RawValue(UInt16 ParaID,UInt16 SubID = 0, bool UseSubstitutionalText = false)
        {
            // Only this accessor checks that the ID exists first, so an unknown ID returns null
            // here instead of reaching the Parameters indexer.
            if (!_device.ParameterExists(ParaID)) return null;
            Parameter p;
            // The device's own parameter object is what gets stored, so a repeat request finds it
            // here and skips the device read.
            if (CrawlerParaList.Contains(_device.Parameters[ParaID]))
            {
                p = CrawlerParaList.Find(x => x.ParameterID == ParaID);
            }
            else
            {
                CrawlerParaList.Add(_device.Parameters[ParaID]);
                p = CrawlerParaList.Find(x => x.ParameterID == ParaID);
                // The device read happens only when the parameter is added; later calls return
                // whatever was read last.
                if (p != null) p.ReadFromDevice();
            }
            if (p != null)
                return p.RawValue(SubID, UseSubstitutionalText);
            else
                return null;
        }
        /// <summary>
        /// Liest die Parameterwerte des Parameters mit ID ParaID ein
        /// </summary>
        /// <param name="ParaID"></param>
        /// <returns></returns>
        public string[] ReadFromDevice(UInt16 ParaID)
        {
            Parameter p;
            if (CrawlerParaList.Contains(_device.Parameters[ParaID]))
            {
                p = CrawlerParaList.Find(x => x.ParameterID == ParaID);
            }
            else
            {
                CrawlerParaList.Add(_device.Parameters[ParaID]);
                p = CrawlerParaList.Find(x => x.ParameterID == ParaID);
                if (p != null) p.ReadFromDevice();
            }
            if (p != null)
                return p.Values;
            else
                return null;
        }

        /// <summary>
        /// Liest den Parameterwert des Parameters mit ID ParaID und SubID SubID ein
        /// </summary>
        /// <param name="ParaID"></param>
        /// <returns></returns>
        public string ReadFromDevice(UInt16 ParaID, UInt16 SubID)
        {
            Parameter p;
            if (CrawlerParaList.Contains(_device.Parameters[ParaID]))
            {
                p = CrawlerParaList.Find(x => x.ParameterID == ParaID);
            }
            else
            {
                CrawlerParaList.Add(_device.Parameters[ParaID]);
                p = CrawlerParaList.Find(x => x.ParameterID == ParaID);
                if (p != null) p.ReadFromDevice();
            }
            if (p != null)
                return p.Value(SubID);
            else
                return null;
        }

        /// <summary>
        /// Liest den Parameterwert des Parameters mit ID ParaID und SubID SubID ein
        /// </summary>
        /// <param name="ParaID"></param>
        /// <returns></returns>
        public T ReadFromDevice<T>(UInt16 ParaID, UInt16 SubID)
        {
            Parameter p;
            if (CrawlerParaList.Contains(_device.Parameters[ParaID]))
            {
                p = CrawlerParaList.Find(x => x.ParameterID == ParaID);
            }
            else
            {
                CrawlerParaList.Add(_device.Parameters[ParaID]);
                p = CrawlerParaList.Find(x => x.ParameterID == ParaID);
                if (p != null) p.ReadFromDevice();
            }
            // Data is treated as one boxed object per sub-ID. Unboxing to T needs the exact stored
            // type, so asking for UInt16 when a byte is stored throws InvalidCastException. A
            // SubID at or past the array length throws IndexOutOfRangeException.
            if (p != null)
                return (T)((Object[])p.Data)[SubID];
            else
                return default(T);
        }
        /// <summary>
        /// Liest die Parameterwerte des Parameters mit ID ParaID ein
        /// </summary>
        /// <param name="ParaID"></param>
        /// <returns></returns>
        public T[] ReadFromDevice<T>(UInt16 ParaID)
        {
            Parameter p;
            if (CrawlerParaList.Contains(_device.Parameters[ParaID]))
            {
                p = CrawlerParaList.Find(x => x.ParameterID == ParaID);
            }
            else
            {
                CrawlerParaList.Add(_device.Parameters[ParaID]);
                p = CrawlerParaList.Find(x => x.ParameterID == ParaID);
                if (p != null) p.ReadFromDevice();
            }
            if (p != null)
            {
                // The result has one slot per sub-ID; for example, SubIDCount 4 copies Data[0]
                // through Data[3].
                T[] ret = new T[p.SubIDCount];
                for (ushort i = 0; i < p.SubIDCount;i++)
                {
                    ret[i] = (T)((Object[])p.Data)[i];
                }
                return ret;
            }
            else
                return null;
        }

        /// <summary>
        /// Refreshes every parameter requested so far, in the order it was first requested;
        /// parameters never requested are not read.
        /// </summary>
        public void ParameterCrawlerDoWork()
        {
            if(CrawlerParaList != null)
            {
                foreach(Parameter p in CrawlerParaList)
                {
                    p.ReadFromDevice();
                }
            }
        }

        public ParameterCrawler(Device dev)
        {
            _device = dev;
            // The list starts empty, so nothing is read from the device until a value is first
            // requested.
            CrawlerParaList = new List<Parameter>();
        }
    }
}
