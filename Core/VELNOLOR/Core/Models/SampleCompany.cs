/*
 * Plain data holder for a company and its contact details, linked to its orders through an Orders
 * collection that stays null until a caller assigns one.
 */
namespace VELNOLOR.Core.Models
{
  #region Using Directives

  using System.Collections.Generic;

  #endregion // Using Directives

  public class SampleCompany
  {
    public string CompanyID { get; set; }
    public string CompanyName { get; set; }
    public string ContactName { get; set; }
    public string ContactTitle { get; set; }
    public string Address { get; set; }
    public string City { get; set; }
    public string PostalCode { get; set; }
    public string Country { get; set; }
    public string Phone { get; set; }
    public string Fax { get; set; }
    public ICollection<SampleOrder> Orders { get; set; }
  }
}
