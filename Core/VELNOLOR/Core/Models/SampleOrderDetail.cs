/*
 * Plain data holder for one order line, where only ShortDescription is computed.
 */
namespace VELNOLOR.Core.Models
{
  #region Using Directives


  #endregion // Using Directives

  public class SampleOrderDetail
  {
    public long ProductID { get; set; }
    public string ProductName { get; set; }
    public int Quantity { get; set; }
    public double Discount { get; set; }
    public string QuantityPerUnit { get; set; }
    public double UnitPrice { get; set; }
    public string CategoryName { get; set; }
    public string CategoryDescription { get; set; }
    public double Total { get; set; }
    /// <summary>
    /// Built on each read, so 42 and "Tea" give "Product ID: 42 - Tea"; Total is stored, not
    /// derived here.
    /// </summary>
    public string ShortDescription
    {
      get { return string.Format("Product ID: {0} - {1}", ProductID, ProductName); }
    }
  }
}
