/*
 * Pairs a parameter name with a color, held as an unvalidated string.
 */
namespace VELNOLOR.ViewModels
{
    public class PreferredGraphColor
    {
        public string ParamName { get; set; }
        public string ParamColor { get; set; }
    }
}
