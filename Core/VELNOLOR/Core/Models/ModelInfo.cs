/*
 * Plain data holder for one unit's region, model, serial numbers, software versions and controller
 * clock, with no behaviour or validation.
 */
#region Using Directives

using System;

#endregion // Using Directives

namespace VELNOLOR.Core.Models
{
  public class ModelInfo
  {
    public int MappingID { get; set; }
    public string Region { get; set; }
    public string ModelFamily { get; set; }
    public string ControllerType { get; set; }
    public string UnitModelNumber { get; set; }
    public string UnitSerialNumber { get; set; }
    public string TractorSerialNumber { get; set; }
    public string SoftwareVersion { get; set; }
    public string CurrentFile { get; set; }
    public string VELNOLORModuleSerialNumber { get; set; }
    public string CCUModuleSerialNumber { get; set; }
    public string CCUMainSWVersion { get; set; }
    public string CCUIOSWVersion { get; set; }
    public string APUIOSWVersion { get; set; }
    public bool ISNEWCCUBOARD { get; set; }
    /// <summary>
    /// DateTime is a value type, so an instance whose clock was never set holds DateTime.MinValue
    /// rather than null.
    /// </summary>
    public DateTime ControllerDateTime { get; set; }
  }
}
