/*
 * Serializable bundle of three driver-related on/off settings, each kept in a public field that
 * its property reads and writes directly, so code may set either and see the same value; all start
 * false.
 */
using System;
namespace BelbeRio.Settings
{
  [Serializable]
  public class cDriverSetting
  {
    public bool _AccelerateDownload;
    public bool _AutoDriverUpdate;
    public bool _CreateFullDrivers;
    public bool AccelerateDownload
    {
      get
      {
        return this._AccelerateDownload;
      }
      set
      {
        this._AccelerateDownload = value;
      }
    }
    public bool AutoDriverUpdate
    {
      get
      {
        return this._AutoDriverUpdate;
      }
      set
      {
        this._AutoDriverUpdate = value;
      }
    }
    public bool CreateFullDrivers
    {
      get
      {
        return this._CreateFullDrivers;
      }
      set
      {
        this._CreateFullDrivers = value;
      }
    }
  }
}
