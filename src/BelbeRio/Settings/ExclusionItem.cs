/*
 * Holds one registry exclusion entry: hive, key path, optional value name and data, a match type,
 * a category and a flag for user-added entries. It is marked serializable. GetString and
 * GetStringReg build backslash-joined paths from these parts, and Equals and GetHashCode let
 * collections treat entries with matching fields as one.
 */
using BelbeRio.Base;
using System;
namespace BelbeRio.Settings
{
  [Serializable]
  public class ExclusionItem
  {
    private cRegMainLight.ROOT_KEY _RegHive;
    private string _RegKey;
    private string _ValueName;
    private string _ValueData;
    private bool _isManual;
    private eExclusionType _ExclusionType;
    private eSubTypes _Category;
    public cRegMainLight.ROOT_KEY RegHive
    {
      get
      {
        return this._RegHive;
      }
      set
      {
        this._RegHive = value;
      }
    }
    public string RegKey
    {
      get
      {
        return this._RegKey;
      }
      set
      {
        this._RegKey = value;
      }
    }
    public string ValueName
    {
      get
      {
        return this._ValueName;
      }
      set
      {
        this._ValueName = value;
      }
    }
    public string ValueData
    {
      get
      {
        return this._ValueData;
      }
      set
      {
        this._ValueData = value;
      }
    }
    public bool isManual
    {
      get
      {
        return this._isManual;
      }
      set
      {
        this._isManual = value;
      }
    }
    public string GetString
    {
      get
      {
        // Joins the hive enum's name and the key with one backslash, so hive X with key
        // "Software\App" gives "X\Software\App"; a null key leaves a trailing backslash.
        return string.Format("{0}\\{1}", this.RegHive.ToString(), this.RegKey);
      }
    }
    public string GetStringReg
    {
      get
      {
        // Adds the value name as a third segment; a null value name also leaves a trailing
        // backslash.
        return string.Format("{0}\\{1}\\{2}", this.RegHive.ToString(), this.RegKey, this.ValueName);
      }
    }
    public eExclusionType ExclusionType
    {
      get
      {
        return this._ExclusionType;
      }
      set
      {
        this._ExclusionType = value;
      }
    }
    public eSubTypes Category
    {
      get
      {
        return this._Category;
      }
      set
      {
        this._Category = value;
      }
    }
    public ExclusionItem()
    {
      // New items match the key exactly unless a caller sets another type.
      this._ExclusionType = eExclusionType.KeyExact;
    }
    /// <summary>
    /// Two items are the same exclusion when hive, key, value name, value data, exclusion type and
    /// category agree; whether the user added it plays no part.
    /// </summary>
    public override bool Equals(object obj)
    {
      ExclusionItem oItem = obj as ExclusionItem;
      // String comparisons here are ordinal and case-sensitive, so keys differing only in letter
      // case count as different exclusions.
      return oItem != null && this.RegHive == oItem.RegHive && this.RegKey == oItem.RegKey && this.ValueName == oItem.ValueName && this.ValueData == oItem.ValueData && this.ExclusionType == oItem.ExclusionType && this.Category == oItem.Category;
    }
    public override int GetHashCode()
    {
      // Hashes only hive and key, which equal items always share, so hash-based collections stay
      // consistent with Equals.
      return this.GetString.GetHashCode();
    }
  }
}
