/*
 * Decides whether one visibility condition holds and stores the answer in State. If a nested
 * Operation is set, it makes a generic comparison on one parameter read through the crawler.
 * Otherwise the Identifier string selects a fixed check, a mode flag or a constant. The fixed
 * checks read parameters through the crawler's typed accessors, and each one returns false if a
 * read or cast throws, so a missing or differently typed parameter counts as not present.
 * GetDependencyInfo only returns the stored result, so CheckDependency must run first.
 */
using System;
using System.Xml.Serialization;
using HERMES.Interface;

namespace ValdeMex.Generic
{
  [Serializable()]
  public class ParameterVisibilityDependency
  {
    public int DeviceParameterAccessType
    {
      get;
      set;
    }

    /// <summary>
    /// When set, this takes precedence and Identifier is ignored.
    /// </summary>
    public Operation ParameterOperation
    {
      get;
      set;
    }

    public String Identifier
    {
      get;
      set;
    }
    /// <summary>
    /// Holds the last result; if both ParameterOperation and Identifier are null, CheckDependency
    /// leaves it unchanged.
    /// </summary>
    public Boolean State
    {
      get;
      set;
    }

    public void CheckDependency(ParameterCrawler crawler, Device dev, Boolean IsServiceMode, Boolean IsOemMode)
    {
      if (ParameterOperation != null)
        State = ParameterOperation.ExecuteOperation(dev, crawler);
      else if (Identifier != null)
      {
        // Matching is exact and case-sensitive.
        switch (Identifier)
        {
          // TestIdent and TestFalse both yield false.
          case "TestIdent":
            State = false;
            break;
          case "TestFalse":
            State = false;
            break;
          case "TestTrue":
            State = true;
            break;
          case "IstHinweiseAktiv":
            State = IstHinweiseAktiv(crawler);
            break;
          case "IstFehlerAktiv":
            State = IstFehlerAktiv(crawler);
            break;
          case "AussenFilterVorhanden":
            State = IstAussenFilterVorhanden(crawler);
            break;
          case "RaumFilterVorhanden":
            State = IstRaumFilterVorhanden(crawler);
            break;
          case "FilterVerschmutzt":
            State = IstFilterVerschmutzt(crawler);
            break;
          case "SoleEwt":
            State = IstSoleEwtVorhanden(crawler);
            break;
          case "LuftEwt":
            State = IstLuftEwtVorhanden(crawler);
            break;
          case "Nachheizung":
            State = IstNachheizungVorhanden(crawler);
            break;
          case "SolltemperaturVorgabe":
            // True if Nachheizung is present or the potential-free setting applies; the ||
            // short-circuits, so the second check reads only when the first is false.
            State = IstNachheizungVorhanden(crawler) || IstPotFreiNachheizung(crawler);
            break;
          case "Duckkonstanz":
            State = IstDruckkonstanzVorhanden(crawler);
            break;
          case "FilterUeberwachung":
            State = IstFilterUeberwachungVorhanden(crawler);
            break;
          case "Zonenlueftung":
            State = IstZonenLueftungVorhanden(crawler);
            break;
          case "Knx":
            State = IstKnxVorhanden(crawler);
            break;
          case "EnOcean":
            State = IstEnOceanVorhanden(crawler);
            break;
          case "KomfortBde":
            State = IstKomfortBdeVorhanden(crawler);
            break;
          case "EnOceanDev1":
            // The sub-ID is one less than the number in the identifier, so EnOceanDev1 through
            // EnOceanDev8 read sub-IDs 0 through 7.
            State = IstEnOceanDeviceVorhanden(crawler, 0);
            break;
          case "EnOceanDev2":
            State = IstEnOceanDeviceVorhanden(crawler, 1);
            break;
          case "EnOceanDev3":
            State = IstEnOceanDeviceVorhanden(crawler, 2);
            break;
          case "EnOceanDev4":
            State = IstEnOceanDeviceVorhanden(crawler, 3);
            break;
          case "EnOceanDev5":
            State = IstEnOceanDeviceVorhanden(crawler, 4);
            break;
          case "EnOceanDev6":
            State = IstEnOceanDeviceVorhanden(crawler, 5);
            break;
          case "EnOceanDev7":
            State = IstEnOceanDeviceVorhanden(crawler, 6);
            break;
          case "EnOceanDev8":
            State = IstEnOceanDeviceVorhanden(crawler, 7);
            break;
          case "Sensor1":
            // Sensor1 through Sensor4 read sub-IDs 0 through 3 of the same parameter.
            State = IstSensorVorhanden(crawler, 0);
            break;
          case "Sensor2":
            State = IstSensorVorhanden(crawler, 1);
            break;
          case "Sensor3":
            State = IstSensorVorhanden(crawler, 2);
            break;
          case "Sensor4":
            State = IstSensorVorhanden(crawler, 3);
            break;
          case "SensorOnNbe":
            State = IstSensorOnNbe(crawler);
            break;
          case "NotTypeWS170":
            // IstTypeWS170 returns false when its read fails, so a failed read makes this case
            // true.
            State = !IstTypeWS170(crawler);
            break;
          case "ServiceMode":
            State = IsServiceMode;
            break;
          case "NotServiceMode":
            State = !IsServiceMode;
            break;
          case "OemMode":
            State = IsOemMode;
            break;
          case "NotOemMode":
            State = !IsOemMode;
            break;
          case "ServiceModeOrEnOceanEnabled":
            // When IsServiceMode is true, the || short-circuits and no parameter is read.
            State = IsServiceMode || IstEnOceanVorhanden(crawler);
            break;
          case "ServiceModeOrZonenEnabled":
            State = IsServiceMode || IstZonenLueftungVorhanden(crawler);
            break;
          default:
            // Any identifier not listed here counts as satisfied.
            State = true;
            break;
        }
      }
    }

    /// <summary>
    /// Only Identifier is compared, so two instances with different operations but equal (or both
    /// null) identifiers are equal.
    /// </summary>
    public override bool Equals(object obj)
    {
      ParameterVisibilityDependency other = obj as ParameterVisibilityDependency;
      if (other != null)
      {
        Boolean bRet = true;

        bRet &= ObjectCompare(Identifier, other.Identifier);
        return bRet;
      }
      return false;
    }

    /// <summary>
    /// Null-safe equality: two nulls are equal, one null is not, and otherwise the first object's
    /// Equals decides.
    /// </summary>
    protected bool ObjectCompare(object first, object second)
    {
      if (first == null)
      {
        if (second == null)
          return true;
        else
          return false;
      }
      else
      {
        if (second == null)
          return false;
        else
        {
          if (first.Equals(second))
            return true;
          else
          {
            return false;
          }
        }
      }
    }

    /// <summary>
    /// Returns the stored result without re-evaluating; call CheckDependency first to refresh it.
    /// </summary>
    public Boolean GetDependencyInfo()
    {
      return State;
    }

    private Boolean IstHinweiseAktiv(ParameterCrawler crawler)
    {
      try
      {
        // The unbox needs a stored UInt32; anything else throws and the catch returns false.
        UInt32 DevModInfo = crawler.ReadFromDevice<UInt32>(521, 0);
        DevModInfo &= 4294967294;//Aufforderung Selbsttest
        DevModInfo &= 4294967293;//Aufforderung Test LAN Verbindung
        DevModInfo &= 4294967291;//Anlagenzeit noch nicht eingestellt
        DevModInfo &= 4294967287;//Geräteverriegelung
        DevModInfo &= 4294967279;//Pulsbetrieb Wärmepumpe aktiviert | Aktivität
        // After the masks clear the flags named beside them, any other set bit makes this true.
        if (DevModInfo != 0)
        {
          return true;
        }
        return false;
      }
      catch
      {
        return false;
      }
    }

    private Boolean IstFehlerAktiv(ParameterCrawler crawler)
    {
      try
      {
        byte aktiverFehler = crawler.ReadFromDevice<byte>(300, 0);
        if (aktiverFehler != 0)
        {
          return true;
        }
        return false;
      }
      catch
      {
        return false;
      }
    }
    private Boolean IstFilterVerschmutzt(ParameterCrawler crawler)
    {
      try
      {
        UInt16 AFilterStunden = crawler.ReadFromDevice<UInt16>(239, 0);
        UInt16 RFilterStunden = crawler.ReadFromDevice<UInt16>(232, 0);
        // All five values are read before any test, so if any read throws the result is false,
        // even when SaisonEnable is set.
        byte SaisonEnable = crawler.ReadFromDevice<byte>(243, 0);
        byte FilterAlarmAussen = crawler.ReadFromDevice<byte>(244, 0);
        byte FilterAlarmRaum = crawler.ReadFromDevice<byte>(242, 0);
        // A nonzero season flag alone is enough, regardless of the filter hours.
        if (SaisonEnable > 0)
          return true;
        // A filter alarm counts only if its filter hours are nonzero; for example, hours 0 with
        // alarm 1 does not return here.
        if (AFilterStunden != 0 && FilterAlarmAussen != 0)
          return true;
        if (RFilterStunden != 0 && FilterAlarmRaum != 0)
          return true;
        return false;
      }
      catch
      {
        return false;
      }
    }
    private Boolean IstSoleEwtVorhanden(ParameterCrawler crawler)
    {
      try
      {
        // The presence checks below share this pattern: a nonzero value means present, and a zero
        // value or a failed read means absent.
        byte SoleEwt = crawler.ReadFromDevice<byte>(458, 0);
        if (SoleEwt != 0)
        {
          return true;
        }
        return false;
      }
      catch
      {
        return false;
      }
    }
    private Boolean IstLuftEwtVorhanden(ParameterCrawler crawler)
    {
      try
      {
        UInt16 EwtLuft = crawler.ReadFromDevice<UInt16>(470, 0);
        if (EwtLuft != 0)
        {
          return true;
        }
        return false;
      }
      catch
      {
        return false;
      }
    }
    private Boolean IstNachheizungVorhanden(ParameterCrawler crawler)
    {
      try
      {
        UInt16 Nachheizung = crawler.ReadFromDevice<UInt16>(950, 0);
        if (Nachheizung != 0)
        {
          return true;
        }
        return false;
      }
      catch
      {
        return false;
      }
    }
    private Boolean IstDruckkonstanzVorhanden(ParameterCrawler crawler)
    {
      try
      {
        UInt16 Druckkon = crawler.ReadFromDevice<UInt16>(485, 0);
        if (Druckkon != 0)
        {
          return true;
        }
        return false;
      }
      catch
      {
        return false;
      }
    }
    private Boolean IstFilterUeberwachungVorhanden(ParameterCrawler crawler)
    {
      try
      {
        UInt16 FilterUeberw = crawler.ReadFromDevice<UInt16>(465, 0);
        if (FilterUeberw != 0)
        {
          return true;
        }
        return false;
      }
      catch
      {
        return false;
      }
    }
    private Boolean IstAussenFilterVorhanden(ParameterCrawler crawler)
    {
      try
      {
        UInt16 AFilterStunden = crawler.ReadFromDevice<UInt16>(239, 0);
        if (AFilterStunden != 0)
        {
          return true;
        }
        return false;
      }
      catch
      {
        return false;
      }
    }
    private Boolean IstRaumFilterVorhanden(ParameterCrawler crawler)
    {
      try
      {
        UInt16 RFilterStunden = crawler.ReadFromDevice<UInt16>(232, 0);
        if (RFilterStunden != 0)
        {
          return true;
        }
        return false;
      }
      catch
      {
        return false;
      }
    }
    private Boolean IstZonenLueftungVorhanden(ParameterCrawler crawler)
    {
      try
      {
        byte ZonenFreigabe = crawler.ReadFromDevice<byte>(961, 0);
        if (ZonenFreigabe != 0)
        {
          return true;
        }
        return false;
      }
      catch
      {
        return false;
      }
    }
    private Boolean IstKnxVorhanden(ParameterCrawler crawler)
    {
      try
      {
        UInt16 Knx = crawler.ReadFromDevice<UInt16>(750, 0);
        if (Knx != 0)
        {
          return true;
        }
        return false;
      }
      catch
      {
        return false;
      }
    }
    private Boolean IstEnOceanVorhanden(ParameterCrawler crawler)
    {
      try
      {
        UInt16 EnOcean = crawler.ReadFromDevice<UInt16>(980, 0);
        if (EnOcean != 0)
        {
          return true;
        }
        return false;
      }
      catch
      {
        return false;
      }
    }
    private Boolean IstKomfortBdeVorhanden(ParameterCrawler crawler)
    {
      try
      {
        UInt16 KomfortBde = crawler.ReadFromDevice<UInt16>(830, 0);
        if (KomfortBde != 0)
        {
          return true;
        }
        return false;
      }
      catch
      {
        return false;
      }
    }
    private Boolean IstEnOceanDeviceVorhanden(ParameterCrawler crawler, UInt16 SubId)
    {
      try
      {
        // Each device occupies one sub-ID of the same parameter; a nonzero entry means that slot
        // is in use.
        UInt32 EnOceanDeviceId = crawler.ReadFromDevice<UInt32>(987, SubId);
        if (EnOceanDeviceId != 0)
        {
          return true;
        }
        return false;
      }
      catch
      {
        return false;
      }
    }
    private Boolean IstSensorVorhanden(ParameterCrawler crawler, UInt16 SubId)
    {
      try
      {
        UInt16 SensorSystem = crawler.ReadFromDevice<UInt16>(250, SubId);
        if(SensorSystem != 0)
        return true;
        return false;
      }
      catch
      {
        return false;
      }
    }
    private Boolean IstSensorOnNbe(ParameterCrawler crawler)
    {
      try
      {
        UInt16 CtlTypeId = crawler.ReadFromDevice<UInt16>(1015, 0);
        // Only the exact value 2 counts; any other value, or a failed read, gives false.
        if (CtlTypeId == 2)
          return true;
        return false;
      }
      catch
      {
        return false;
      }
    }
    private Boolean IstTypeWS170(ParameterCrawler crawler)
    {
      try
      {
        UInt16 TypeWS170 = crawler.ReadFromDevice<UInt16>(93, 0);
        // Zero means not this type and any other value means this type, but a failed read also
        // gives false.
        if (TypeWS170 == 0)
          return false;
        return true;
      }
      catch
      {
        return false;
      }
    }
    private Boolean IstPotFreiNachheizung(ParameterCrawler crawler)
    {
      // This type never counts as potential-free here, and the parameter is not read for it.
      if (IstTypeWS170(crawler))
        return false;
      try
      {
        // PotFreiEinstellung
        UInt16 Ctlset = crawler.ReadFromDevice<UInt16>(524, 0);

        // Only setting 4 counts, as the inline name marks.
        if (Ctlset != 4) //PfrPotNHEI
          return false;

      return true;
    }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Abbild einer möglichen Operation die sich auf einem oder mehrern xml Parametern berufen kann
    /// </summary>
    public class Operation
    {
      /// <summary>
      /// Parameter ID and sub-ID passed to the crawler's RawValue, or checked directly by
      /// ParameterExists.
      /// </summary>
      public UInt16 ParaId
      {
        get;
        set;
      }
      public UInt16 ParaSubId
      {
        get;
        set;
      }
      /// <summary>
      /// Selects the test in ExecuteOperation; matching is case-sensitive, and any unknown
      /// instruction evaluates to false.
      /// </summary>
      public String OperationInstruction
      {
        get;
        set;
      }
      /// <summary>
      /// Reference value, parsed as a float only by HasValue and GreaterThan.
      /// </summary>
      public String Value
      {
        get;
        set;
      }

      /// <summary>
      /// A null device makes every instruction false, including the model-flag checks that never
      /// touch it. Any exception, for example a cast or a null crawler, is swallowed and also gives
      /// false.
      /// </summary>
      public Boolean ExecuteOperation(Device dev, ParameterCrawler crawler)
      {
        if (dev != null)
        {
          try
          {
            switch (OperationInstruction)
            {
              case "IsNotZero":
                // The comparison is on text, so a raw value of "0.0" counts as not zero; a null
                // result (unknown parameter) gives false.
                String Result1 = crawler.RawValue(ParaId, ParaSubId, false);                
                if (Result1 != null && Result1 != "0")
                  return true;
                break;
              case "IsZero":
                String Result2 = crawler.RawValue(ParaId, ParaSubId, false);
                // Only the exact text "0" counts as zero.
                if (Result2 != null && Result2 == "0")
                  return true;
                break;
              case "HasValue":
                String Result3 = crawler.RawValue(ParaId, ParaSubId, false);
                float f1, f2;
                // float.TryParse uses the current culture, and on failure it leaves 0. An
                // unparsable raw value therefore matches a Value of "0"; for example, raw null
                // with Value "0" gives 0 == 0, which is true.
                float.TryParse(Result3, out f1);
                float.TryParse(Value, out f2);
                if (f2 == f1)
                  return true;
                break;
              case "GreaterThan":
                String Result4 = crawler.RawValue(ParaId, ParaSubId, false);
                float f3, f4;
                float.TryParse(Result4, out f3);
                float.TryParse(Value, out f4);
                // The comparison is strict, so equal values give false; if both sides fail to
                // parse, the test is 0 > 0, which is false.
                if (f3 > f4)
                  return true;
                break;
              case "IsNeutralVersion":
                // These cases read global model flags instead of parameters.
                return !ValdeMex.Model.Model.IsCustomVersion;
              case "IsCustomVersion1":
                return ValdeMex.Model.Model.IsCustomVersion;
              // Despite its name, this case returns the Brisaro flag, the same as
              // "IsBrisaroVersion".
              case "IsCustomVersion2":
                return ValdeMex.Model.Model.IsBrisaroVersion;
              case "IsGarsanoVersion":
                return ValdeMex.Model.Model.IsGarsanoVersion;
              case "IsBrisaroVersion":
                return ValdeMex.Model.Model.IsBrisaroVersion;
              case "ParameterExists":
                // The sub-ID must lie below SubIDCount; for example, SubIDCount 3 accepts
                // ParaSubId 0 to 2.
                if (dev.ParameterExists(ParaId) && dev.Parameters[ParaId].SubIDCount > ParaSubId)
                  return true;
                break;
            }
          }
          catch (Exception)
          { }
        }
        // Reached when a test fails, when the instruction is unknown, when the device is null or
        // after a caught exception.
        return false;
      }


    }
  }
}
