namespace VELNOLOR.Core.Models
{
    /// <summary>
    /// VELNOLOR.Helpers.Observable under the name the models use.
    /// </summary>
    public class ObservableBase : VELNOLOR.Helpers.Observable
    {
    }
}
