/*
 * Two file kinds; by declaration order ADX is 0 and CFG is 1.
 */
namespace VELNOLOR.Core.Models
{
    public enum FileType
    {
        ADX,
        CFG
    }
}
