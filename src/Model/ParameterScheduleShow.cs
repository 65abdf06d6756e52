/*
 * Reuses ParameterScheduleEdit unchanged under its own type name.
 */
using System;

namespace ValdeMex.Model
{
    [Serializable]
    public class ParameterScheduleShow : ParameterScheduleEdit
    {
        
    }
}
