/*
 * Holds the intelliset id, bit offsets and parameter list taken from one model-extras item for
 * lockout handling.
 */
using System.Collections.Generic;
using System.Linq;
using Renritia.Common.Data;

namespace VELNOLOR.DataLink.Renritia
{
    internal class RenritiaLockoutBitFormat
    {
        private List<global::Renritia.Common.Data.IntellisetElementInfo> parameters;

        private int[] bitOffsets;

        private int ssId;

        public List<global::Renritia.Common.Data.IntellisetElementInfo> Parameters { get { return parameters; } }
        public int[] BitOffsets { get { return bitOffsets; } }

        /// <summary>
        /// Offsets are copied into a new array with LINQ ToArray, which throws if Offsets is null;
        /// the parameter list reference is stored as given.
        /// </summary>
        public RenritiaLockoutBitFormat(IntellisetModelExtras item)
        {
            this.ssId = (int)item.ParamIntellisetId;
            this.bitOffsets = item.Offsets.ToArray();
            this.parameters = item.Parameters;

        }
    }
}
