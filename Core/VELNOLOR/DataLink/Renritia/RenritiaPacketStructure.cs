/*
 * Holds the intelliset id, total bit length, partition offsets and parameter list taken from one
 * model-extras item, for describing how a packet is laid out.
 */
using System.Collections.Generic;
using System.Linq;
using Renritia.Common.Data;

namespace VELNOLOR.DataLink.Renritia
{
    internal class RenritiaPacketStructure
    {
        private List<global::Renritia.Common.Data.IntellisetElementInfo> parameters;

        private int bitLength;

        private int[] partitionOffsets;

        private int ssId;

        public int BitLength { get { return bitLength; } }

        public List<global::Renritia.Common.Data.IntellisetElementInfo> Parameters { get { return parameters; } }

        public int[] PartitionOffsets { get { return partitionOffsets; } }

        public RenritiaPacketStructure(IntellisetModelExtras item)
        {
            this.ssId = (int)item.ParamIntellisetId;
            this.bitLength = item.BitLength;
            // The null-conditional means a null Offsets gives a null PartitionOffsets instead of
            // an exception, so callers must allow for null.
            this.partitionOffsets = item.Offsets?.ToArray();
            this.parameters = item.Parameters;
        }
    }
}
