namespace Renritia.Common
{
    /// <summary>
    /// A controller software version: major, minor and test numbers, shown as "MM.mm.tt".
    /// </summary>
    public class VersionNumber
    {
        public byte Major { get; set; }

        public byte Minor { get; set; }

        public byte Test { get; set; }

        /// <summary>
        /// Major * 1000 + Minor * 100 + Test, as set by the caller.
        /// </summary>
        public int BigVersionNumber { get; set; }

        public override string ToString()
        {
            return string.Format("{0:00}.{1:00}.{2:00}", Major, Minor, Test);
        }
    }
}
