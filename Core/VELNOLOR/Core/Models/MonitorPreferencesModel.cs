#region Using Directives


#endregion // Using Directives

namespace VELNOLOR.Core.Models
{
  /// <summary>
  /// Class stores all the values of the selection saved by the user related to
  /// 1)  Whether the parameter selected
  /// 2)  Recording Selection
  /// 3)  Selection to display on the graph
  /// </summary>
  public class MonitorPreferencesModel
  {
    #region Public Property

    /// <summary>
    /// Plain holder with no checks; strings start null and flags false until set.
    /// </summary>
    public string Name { get; set; }
    public bool Record { get; set; }
    public bool Custom { get; set; }
    public bool GraphSelected { get; set; }
    public string GraphName { get; set; }

    #endregion Public Property
  }
}
