using System;
using HERMES.Interface;
using ValdeMex.Generic;

namespace ValdeMex.Model
{
    /// <summary>
    /// Gruppe der Parameterkonfiguration: GroupId ist die eigene ID, BaseGroupId die der
    /// Elterngruppe. Eine Gruppe liest und schreibt nichts.
    /// </summary>
    [Serializable]
    public class ParameterGroup : ReadOnlyParameterBase
    {
        public override string Value
        {
            get { return ""; }
        }

        public override void ReadFromDevice(Device dev, ParameterCrawler crawler)
        {
        }
    }

    [Serializable]
    public class ParameterGroupWithEnterMsgIfDisabled : ParameterGroup
    {
    }

    [Serializable]
    public class ParameterGroupWithMsgAndAction : ParameterGroup
    {
    }

    [Serializable]
    public class ParameterGroupWithAction : ParameterGroup
    {
    }

    [Serializable]
    public class ParameterVirtualGroup : ParameterGroup
    {
    }

    [Serializable]
    public class ParameterVirtualGroupWithAction : ParameterVirtualGroup
    {
    }

    /// <summary>
    /// Status eines EnOcean-Geräts in den Istwerten; wird im Protokoll nicht als Untergruppe
    /// aufgeklappt.
    /// </summary>
    [Serializable]
    public class ReadOnlyParameterEnOceanDeviceStatus : ReadOnlyParameterBase
    {
        public override string Value
        {
            get { return RawValue; }
        }
    }
}
