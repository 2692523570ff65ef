/*
 * Models one controller parameter as a bindable object whose setters go through the base class's
 * Set helper, and checks its text Value for data binding through IDataErrorInfo. Only float
 * parameters are checked: the indexer parses Value and compares it with GetMinValue and
 * GetMaxValue, which convert the stored limits to Fahrenheit when the parameter is a temperature
 * and the shared unit setting is Fahrenheit. The indexer stores its verdict in a field that Error
 * then reports. Two copy paths exist, the copy constructor and GetCopy, and they differ in which
 * members they carry and in whether Enumerations is shared. The AutomationID properties build UI
 * identifiers from Name and ParameterType.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;

#endregion // Using Directives

namespace VELNOLOR.Core.Models
{
  public class Parameter : ObservableBase, IDataErrorInfo
  {
    /// <summary>
    /// Starts at -1; GetCopy carries it into the copy.
    /// </summary>
    public int IntellisetId = -1;
    /// <summary>
    /// Last verdict of the indexer. Error returns this field, so it stays empty until the indexer
    /// is queried and afterwards reflects whichever property name was queried most recently.
    /// </summary>
    string _error = string.Empty;
    /// <summary>
    /// Defaults to true, so a new parameter is shown unless a caller turns it off.
    /// </summary>
    bool mIsEnabledInDisplay = true;

    #region Public Property

    public string Error
    {
      get { return _error; }
    }
    /// <summary>
    /// IDataErrorInfo indexer: returns the error text for the named property and also overwrites
    /// the shared error field, so reading it has a side effect on Error.
    /// </summary>
    public string this[string propName]
    {
      get
      {
        // Only the Value property of a float parameter is checked; any other property name or data
        // type clears the error.
        if (this.DataType == typeof(float) && propName == "Value")
        {
          float x;
          // Both bounds are inclusive, and a null or non-numeric Value fails TryParse and gets the
          // same message as an out-of-range one. Example: limits 0 and 100 with Value "150" parses
          // but exceeds 100, giving "Minimum: 0 and Maximum: 100".
          if (float.TryParse(this.Value, out x) && x >= this.GetMinValue && x <= this.GetMaxValue)
          {
            _error = string.Empty;
          }
          else
          {
            _error = string.Format("Minimum: {0} and Maximum: {1}", this.GetMinValue, this.GetMaxValue);
          }
        }
        else
        {
          _error = string.Empty;
        }
        return _error;
      }
    }
    /// <summary>
    /// Lower limit in the unit the user sees: a temperature parameter under the Fahrenheit setting
    /// has its stored MinValue passed through the converter, and every other case returns MinValue
    /// unchanged.
    /// </summary>
    public float GetMinValue
    {
      get
      {
        if (this.UnitType == Renritia.Common.ParameterUnitType.Temperature && Renritia.Common.Members.TemperatureUnit == Renritia.Common.Enumerations.Temperature.Fahrenheit)
        {
          return (float)Renritia.Common.UnitsValueConverter.ConvertTemperatureTo(this.MinValue, Renritia.Common.Enumerations.Temperature.Fahrenheit);
        }
        else
        {
          return this.MinValue;
        }
      }
    }
    /// <summary>
    /// Mirrors GetMinValue for MaxValue, so both bounds are shown and checked in the same unit.
    /// </summary>
    public float GetMaxValue
    {
      get
      {
        if (this.UnitType == Renritia.Common.ParameterUnitType.Temperature && Renritia.Common.Members.TemperatureUnit == Renritia.Common.Enumerations.Temperature.Fahrenheit)
        {
          return (float)Renritia.Common.UnitsValueConverter.ConvertTemperatureTo(this.MaxValue, Renritia.Common.Enumerations.Temperature.Fahrenheit);
        }
        else
        {
          return this.MaxValue;
        }
      }
    }

    #endregion Public Property

    #region Private Variables

    private int _iD;
    private string _name;
    private string _displayName;
    private float _minValue;
    private float _maxValue;
    private Type _dataType;
    private string _unitTypeAsString;
    private string _value;
    private string mHourValue;
    private string mMinuteValue;
    private string mSubUnitTypeAsString;
    private Dictionary<string, string> _enumerations;
    private bool mIsSplitValue;
    private Dictionary<string, string> mEnumerationsSub;
    private string _parameterType;
    private string _category;
    private bool _isLocked;
    private int _functionalLockOut;
    private int _lockOutBitOffset;
    private bool _isLockEnable;
    private Renritia.Common.ParameterUnitType _unitType;
    private string _color;

    public int ID
    {
      get { return this._iD; }
      set { Set(ref this._iD, value); }
    }
    public string Name
    {
      get { return this._name; }
      set { Set(ref this._name, value); }
    }
    /// <summary>
    /// Falls back to Name only when the stored display name is exactly the empty string.
    /// </summary>
    public string DisplayName
    {
      get
      {
        if (this._displayName == "")
        {
          return this.Name;
        }

        return this._displayName;
      }
      // Writes the field directly instead of going through Set like the other setters.
      set { this._displayName = value; }
    }
    public float MinValue
    {
      get { return this._minValue; }
      set { Set(ref this._minValue, value); }
    }
    public float MaxValue
    {
      get { return this._maxValue; }
      set { Set(ref this._maxValue, value); }
    }
    public Type DataType
    {
      get { return this._dataType; }
      set { Set(ref this._dataType, value); }
    }
    public string UnitTypeAsString
    {
      get { return this._unitTypeAsString; }
      set { Set(ref this._unitTypeAsString, value); }
    }
    /// <summary>
    /// Held as text for every data type; the indexer parses it on demand, and it is virtual so a
    /// derived class can replace it.
    /// </summary>
    public virtual string Value
    {
      get { return this._value; }
      set { Set(ref this._value, value); }
    }
    public string HourValue
    {
      get { return this.mHourValue; }
      set { Set(ref this.mHourValue, value); }
    }
    public string MinuteValue
    {
      get { return this.mMinuteValue; }
      set { Set(ref this.mMinuteValue, value); }
    }
    public string SubUnitTypeAsString
    {
      get { return this.mSubUnitTypeAsString; }
      set { Set(ref this.mSubUnitTypeAsString, value); }
    }
    public Dictionary<string, string> Enumerations
    {
      get { return this._enumerations; }
      set { Set(ref this._enumerations, value); }
    }
    public bool IsSplitValue
    {
      get { return this.mIsSplitValue; }
      set { Set(ref this.mIsSplitValue, value); }
    }
    public Dictionary<string, string> EnumerationsSub
    {
      get { return this.mEnumerationsSub; }
      set { Set(ref this.mEnumerationsSub, value); }
    }
    public string ParameterType
    {
      get { return this._parameterType; }
      set { Set(ref this._parameterType, value); }
    }
    public string Category
    {
      get { return this._category; }
      set { Set(ref this._category, value); }
    }
    public bool IsLocked
    {
      get { return this._isLocked; }
      set { Set(ref this._isLocked, value); }
    }
    public int FunctionalLockOut
    {
      get { return this._functionalLockOut; }
      set { Set(ref this._functionalLockOut, value); }
    }
    public int LockOutBitOffset
    {
      get { return this._lockOutBitOffset; }
      set { Set(ref this._lockOutBitOffset, value); }
    }
    public bool IsLockEnable
    {
      get { return this._isLockEnable; }
      set { Set(ref this._isLockEnable, value); }
    }
    public Renritia.Common.ParameterUnitType UnitType
    {
      get { return this._unitType; }
      set { Set(ref this._unitType, value); }
    }
    public string Color
    {
      get { return this._color; }
      set { Set(ref this._color, value); }
    }
    public bool IsEnabledInDisplay
    {
      get { return this.mIsEnabledInDisplay; }
      set { Set(ref this.mIsEnabledInDisplay, value); }
    }

    /// <summary>
    /// Plain auto-property, so unlike the other members it is not set through Set.
    /// </summary>
    public string Acronym { get; set; }
    #endregion Public Property

    #region Constructor

    public Parameter()
    {
    }
    /// <summary>
    /// Copies through the public setters, so each assignment goes through Set. Enumerations is
    /// assigned by reference, so the new instance and the source share one dictionary and changes
    /// to its entries show up in both.
    /// </summary>
    public Parameter(Parameter obj)
    {
      this.ID = obj.ID;
      this.Name = obj.Name;
      // Reads through the DisplayName getter, so a source with an empty display name gives this
      // instance its Name as the display name.
      this.DisplayName = obj.DisplayName;
      this.UnitTypeAsString = obj.UnitTypeAsString;
      this.Value = obj.Value;
      this.HourValue = obj.HourValue;
      this.MinuteValue = obj.MinuteValue;
      this.SubUnitTypeAsString = obj.SubUnitTypeAsString;
      this.MinValue = obj.MinValue;
      this.MaxValue = obj.MaxValue;
      this.DataType = obj.DataType;
      this.Enumerations = obj.Enumerations;
      this.ParameterType = obj.ParameterType;
      this.Category = obj.Category;
      this.IsLocked = obj.IsLocked;
      this.IsLockEnable = obj.IsLockEnable;
      this.Acronym = obj.Acronym;
      this.UnitType = obj.UnitType;
      this.FunctionalLockOut = obj.FunctionalLockOut;
      this.LockOutBitOffset = obj.LockOutBitOffset;
    }
    #endregion Constructor

    #region Public Methods

    /// <summary>
    /// Builds a copy by writing most backing fields directly, bypassing Set, and gives the copy its
    /// own Enumerations dictionary so adding or removing entries on one side does not touch the
    /// other; a null Enumerations stays null on the copy.
    /// </summary>
    public Parameter GetCopy()
    {
      Parameter myParameter = new Parameter();
      myParameter._iD = this.ID;
      myParameter._name = this.Name;
      // Uses the DisplayName getter, so an empty display name on the source becomes the Name
      // stored as the copy's explicit display name.
      myParameter._displayName = this.DisplayName;
      myParameter._value = this.Value;
      myParameter._minValue = this.MinValue;
      myParameter._maxValue = this.MaxValue;
      myParameter._dataType = this.DataType;
      if (this.Enumerations != null)
      {
        myParameter._enumerations = new Dictionary<string, string>(this.Enumerations);
      }

      myParameter._parameterType = this.ParameterType;
      myParameter._category = this.Category;
      // The lock members go through their property setters rather than their backing fields.
      myParameter.IsLocked = this._isLocked;
      myParameter.IsLockEnable = this._isLockEnable;
      myParameter._unitType = this.UnitType;
      myParameter.IntellisetId = this.IntellisetId;
      myParameter.Acronym = this.Acronym;
      myParameter.LockOutBitOffset = this.LockOutBitOffset;
      myParameter.FunctionalLockOut = this.FunctionalLockOut;

      return myParameter;
    }
    #endregion Public Methods

    #region Automation Id

    /// <summary>
    /// Each automation identifier is Name, a tag and ParameterType joined with no separator; for
    /// Name "Rpm" and ParameterType "Setting" this gives "RpmCUSTOMSetting". A null Name or
    /// ParameterType adds nothing to the result.
    /// </summary>
    public string AutomationIdCustom
    {
      get
      {
        return this.Name + "CUSTOM" + this.ParameterType;
      }
    }
    public string AutomationIDRecord
    {
      get
      {
        return this.Name + "RECORD" + this.ParameterType;
      }
    }
    public string AutomationIDGraphCB
    {
      get
      {
        return this.Name + "GRAPHSELECTED" + this.ParameterType;
      }
    }
    public string AutomationIDGraphCPicker
    {
      get
      {
        return this.Name + "GRAPHCPICKER" + this.ParameterType;
      }
    }
    public string AutomationIDValue
    {
      get
      {
        return this.Name + "VALUE" + this.ParameterType;
      }
    }
    public string AutomationIDSubValue
    {
      get
      {
        return this.Name + "SUBVALUE" + this.ParameterType;
      }
    }
    public string AutomationIDTextValue
    {
      get
      {
        return this.Name + "TEXTVALUE" + this.ParameterType;
      }
    }
    public string AutomationIDValueUnits
    {
      get
      {
        return this.Name + "VALUEUNITS" + this.ParameterType;
      }
    }
    public string AutomationIDSubValueUnits
    {
      get
      {
        return this.Name + "SUBVALUEUNITS" + this.ParameterType;
      }
    }
    public string AutomationIDName
    {
      get
      {
        return this.Name + "NAME" + this.ParameterType;
      }
    }
    /// <summary>
    /// Unlike the other identifiers its tag is mixed case, giving for example "RpmLockedSetting".
    /// </summary>
    public string AutomationIDLocked
    {
      get
      {
        return this.Name + "Locked" + this.ParameterType;
      }
    }
    #endregion Automation Id
  }
}
