/*
 * Holds a file's name, type and date, keeping the date also as separate text.
 */
#region Using Directives

using System;

#endregion // Using Directives

namespace VELNOLOR.Core.Models
{
  public class FileDetail
  {
    public string FileName { get; set; }
    public FileType FileType { get; set; }
    public DateTime Date { get; set; }
    public string DateAsString { get; set; }
  }
}
