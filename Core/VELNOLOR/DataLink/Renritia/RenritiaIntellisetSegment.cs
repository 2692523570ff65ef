/*
 * Reads and builds the intelliset section of a settings file: a fixed-size header prefix, then one
 * 20-byte name slot per set, then a chunk-pair body. When reading, ReadIntellisetHeader parses the
 * prefix and names from a byte buffer, and ReadIntellisets parses the body that follows. When
 * building, LoadIntellisetHeader and LoadIntellisets fill the same fields from parameters, and
 * WriteIntellisetHeader and WriteIntellisetChunkPair turn them back into bytes. All of these
 * methods share the header prefix, the name list and the chunk pair. The header must be read or
 * loaded before WriteIntellisetChunkPair, because that method sizes its output from the header's
 * nSSSize.
 */
using VELNOLOR.Core.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Permissions;
using Renritia.Common;

namespace VELNOLOR.DataLink.Renritia
{
    /// <summary>
    /// Class for Renritia Intelliset segment
    /// </summary>
    internal class RenritiaIntellisetSegment
    {
        #region Declarations

        /// <summary>
        /// Width in bytes of each name slot, both when names are read and when they are written.
        /// </summary>
        public const int intellisetNameSize = 20;
        /// <summary>
        /// Replaced as a whole by ReadIntellisetHeader and LoadIntellisetHeader; its nSSNum gives
        /// the read loop's name count and its nSSSize gives the chunk-pair output size.
        /// </summary>
        public SmartSetHeaderPrefix intellisetHeaderPrefix;
        /// <summary>
        /// Holds the names in file order; WriteIntellisetNames writes them back in that same order.
        /// </summary>
        private ArrayList intellisetNameCollection;
        /// <summary>
        /// Stays null until ReadIntellisets or LoadIntellisets runs; GetChunkPairCount and
        /// WriteIntellisetChunkPair both handle the null case.
        /// </summary>
        public RenritiaChunkPair intellisetChunkPair;
        private ModelInfo mModelInfo;
        /// <summary>
        /// Static, so one subscriber receives progress from every instance of this class.
        /// </summary>
        public static event SettingEventHandler OnProcessProgress;
        #endregion

        /// <summary>
        /// Constuctor to intialize the value for the Renritia Intelliset segemnt
        /// </summary>
        /// <param name="modelInfo"></param>
        public RenritiaIntellisetSegment(ModelInfo modelInfo)
        {
            AuditHandler.Trace("Enter: RenritiaIntellisetSegment.IntellisetSegment");
            intellisetHeaderPrefix = new SmartSetHeaderPrefix();
            this.intellisetNameCollection = new ArrayList();
            this.mModelInfo = modelInfo;
            AuditHandler.Trace("Exit: RenritiaIntellisetSegment.RenritiaIntellisetSegment");
        }

        /// <summary>
        /// GetIntellisetNames
        /// </summary>
        public string[] IntellisetNames
        {
            get
            {
                int index = 0;
                // Sized from the current count, so the result is an empty array when no header has
                // been read or loaded yet.
                string[] returnValue = new string[this.intellisetNameCollection.Count];
                foreach (object obj in this.intellisetNameCollection)
                {
                    returnValue[index] = obj.ToString();
                    index++;
                }

                return returnValue;
            }
        }

        /// <summary>
        /// HandleProcessProgress
        /// </summary>
        private void HandleProcessProgress()
        {
            // The event carries new, empty arguments; only the sender tells instances apart.
            SetupEventArgs e = new SetupEventArgs();

            if (OnProcessProgress != null)
                OnProcessProgress(this, e);
        }

        /// <summary>
        /// GetChunkPairCount
        /// </summary>
        /// <returns></returns>
        public int GetChunkPairCount()
        {
            int chunkPairCount = 0;
            if (intellisetChunkPair != null)
            {
                // The null-conditional makes a missing collection compare as false, so both a null
                // collection and an empty one leave the count at 0.
                if ((intellisetChunkPair.IntellisetIdCollection?.Count > 0))
                {
                    chunkPairCount = intellisetChunkPair.IntellisetIdCollection.Count;
                }
            }
            return chunkPairCount;
        }

        /// <summary>
        /// ReadIntellisetHeader
        /// </summary>
        /// <param name="fileBuffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        [SecurityPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        public int ReadIntellisetHeader(byte[] fileBuffer, int offset)
        {
            AuditHandler.Trace("Enter: RenritiaIntellisetSegment.ReadIntellisetHeader");
            int byteIndex = 0;

            // Pack turns these raw bytes into the prefix structure, so the buffer must be exactly
            // the structure's size.
            byte[] prefix = new byte[Members.GetSize(intellisetHeaderPrefix)];
            int headerLen = Members.GetSize(this.intellisetHeaderPrefix);
            // Rejects a buffer too short to hold the prefix at this offset, before any copy is
            // made.
            if (fileBuffer.Length < offset + headerLen)
                throw new InvalidSettingsFile("Invalid Settings File");

            System.Buffer.BlockCopy(fileBuffer, offset, prefix, 0, headerLen);

            intellisetHeaderPrefix = (SmartSetHeaderPrefix)Members.Pack(prefix, intellisetHeaderPrefix.GetType());
            // Runs before the name loop, so a bad tag or version stops parsing before nSSNum is
            // trusted.
            if (!IsValidIntellisetHeaderPrefix(intellisetHeaderPrefix))
                throw new InvalidSettingsFile("Invalid Settings File");

            // byteIndex is relative to offset. After the loop it equals the prefix size plus 20
            // bytes per name; for example, three names give the prefix size plus 60.
            byteIndex = byteIndex + Members.GetSize(intellisetHeaderPrefix);
            for (int intellisetIndex = 0; intellisetIndex < this.intellisetHeaderPrefix.nSSNum; intellisetIndex++)
            {
                byte[] name = new byte[RenritiaIntellisetSegment.intellisetNameSize];

                Buffer.BlockCopy(fileBuffer, offset + byteIndex, name, 0, RenritiaIntellisetSegment.intellisetNameSize);
                // Every NUL is removed, not only trailing ones, so a name padded with zeros to
                // fill its slot comes back at its unpadded length.
                string paramName = Utilities.ByteToString(name).Replace("\0", string.Empty);
                this.intellisetNameCollection.Add(paramName);

                byteIndex = byteIndex + RenritiaIntellisetSegment.intellisetNameSize;
            }
            AuditHandler.Trace("Exit: RenritiaIntellisetSegment.ReadIntellisetHeader");
            // The caller adds this count to its own offset to find where the chunk-pair body
            // starts.
            return byteIndex;
        }

        /// <summary>
        /// IsValidIntellisetHeaderPrefix
        /// </summary>
        /// <param name="headerPrefix"></param>
        /// <returns></returns>
        private bool IsValidIntellisetHeaderPrefix(SmartSetHeaderPrefix headerPrefix)
        {
            AuditHandler.Trace("Enter: RenritiaIntellisetSegment.IsValidIntellisetHeaderPrefix");
            bool returnVal = false;
            // Each two-character tag is turned into a 16-bit value with BitConverter and compared
            // with nSSHdr. Either tag is accepted, matching the two tags LoadIntellisetHeader can
            // write.
            if ((headerPrefix.nSSHdr.Equals(BitConverter.ToUInt16(Utilities.StrToByteArray("SS"), 0)))
                || (headerPrefix.nSSHdr.Equals(BitConverter.ToUInt16(Utilities.StrToByteArray("S2"), 0))))
            {
                // A matching tag is not enough; the version must also be exactly 1.
                if (headerPrefix.nSSVers.Equals((ushort)1))
                    returnVal = true;
                else
                    returnVal = false;
            }
            else
                returnVal = false;
            AuditHandler.Trace("Exit: RenritiaIntellisetSegment.IsValidIntellisetHeaderPrefix");

            return returnVal;
        }

        /// <summary>
        /// ReadIntellisets
        /// </summary>
        /// <param name="fileBuffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public int ReadIntellisets(byte[] fileBuffer, int offset)
        {
            AuditHandler.Trace("Enter: RenritiaIntellisetSegment.ReadIntellisets");
            int index = 0;

            // Any chunk pair from an earlier read or load is replaced.
            intellisetChunkPair = new RenritiaChunkPair(mModelInfo);
            // With index still 0, this only rejects an offset that lies past the end of the
            // buffer; the chunk pair's own Read handles the remaining length checks.
            if (fileBuffer.Length < offset + index)
                throw new InvalidSettingsFile("Invalid Settings File");

            // Returns only the bytes consumed by the chunk pair, measured from offset.
            index = index + intellisetChunkPair.Read(fileBuffer, offset + index);

            AuditHandler.Trace("Exit: RenritiaIntellisetSegment.ReadIntellisets");
            return index;
        }

        /// <summary>
        /// LoadIntellisets
        /// </summary>
        /// <param name="sysConfigParameters"></param>
        /// <param name="isMaintenace"></param>
        /// <param name="isOldVersion"></param>
        /// <returns></returns>
        public int LoadIntellisets(List<Parameter> sysConfigParameters, bool isMaintenace, bool isOldVersion, ModelInfo modelInfo)
        {
            AuditHandler.Trace("Enter: RenritiaIntellisetSegment.LoadIntellisets");
            int index = 0;
            // Uses the modelInfo argument rather than the one given to the constructor.
            intellisetChunkPair = new RenritiaChunkPair(modelInfo);
            // The result is whatever LoadChunk reports, passed through unchanged.
            index = index + intellisetChunkPair.LoadChunk(sysConfigParameters, isMaintenace);

            AuditHandler.Trace("Exit: RenritiaIntellisetSegment.LoadIntellisets");
            return index;
        }

        /// <summary>
        /// LoadIntellisetHeader
        /// </summary>
        /// <param name="intellisetDataLength"></param>
        /// <param name="isOldVersion"></param>
        /// <returns></returns>
        [SecurityPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        public int LoadIntellisetHeader(int intellisetDataLength, bool isOldVersion)
        {
            AuditHandler.Trace("Enter: RenritiaIntellisetSegment.LoadIntellisetHeader");
            int index = 0;
            // Packing an all-zero buffer gives a prefix in which every field is zero; the lines
            // below then set the fields that matter.
            byte[] header = new byte[Members.GetSize(intellisetHeaderPrefix)];
            intellisetHeaderPrefix = (SmartSetHeaderPrefix)Members.Pack(header, intellisetHeaderPrefix.GetType());

            // This choice of tag is the only difference between the old-version header and the
            // current one; IsValidIntellisetHeaderPrefix accepts both.
            if (isOldVersion)
            {
                intellisetHeaderPrefix.nSSHdr = BitConverter.ToUInt16(Utilities.StrToByteArray("SS"), 0);
            }
            else
            {
                intellisetHeaderPrefix.nSSHdr = BitConverter.ToUInt16(Utilities.StrToByteArray("S2"), 0);
            }
            // Exactly one set is declared, which matches the single name added below.
            intellisetHeaderPrefix.nSSNum = 1;
            // Only the low 16 bits of the set data size are kept, so 70000 becomes 4464.
            // WriteIntellisetChunkPair sizes its buffer from this value, so it must be set before
            // writing.
            intellisetHeaderPrefix.nSSSize = (ushort)intellisetDataLength;
            intellisetHeaderPrefix.nSSVers = 1;

            // The result is the prefix size plus one 20-byte name slot, the same length
            // WriteIntellisetHeader produces.
            index = index + Members.GetSize(intellisetHeaderPrefix);
            if (this.intellisetNameCollection == null)
            {
                this.intellisetNameCollection = new ArrayList();
            }
            // This name is 19 characters long, so WriteIntellisetNames pads it with one NUL to
            // fill its 20-byte slot.
            this.intellisetNameCollection.Add("STANDARD INTELLISET");
            index = index + RenritiaIntellisetSegment.intellisetNameSize;
            AuditHandler.Trace("Exit: RenritiaIntellisetSegment.LoadIntellisetHeader");
            return index;
        }

        /// <summary>
        /// WriteIntellisetHeader
        /// </summary>
        /// <returns></returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public byte[] WriteIntellisetHeader()
        {
            AuditHandler.Trace("Enter: RenritiaIntellisetSegment.WriteIntellisetHeader");
            int headerPrefixLen = Members.GetSize(this.intellisetHeaderPrefix);
            // The buffer has room for the prefix and one name slot, which fits the single name
            // that LoadIntellisetHeader adds.
            byte[] headerColl = new byte[headerPrefixLen + intellisetNameSize];
            byte[] headerPrefix = new byte[headerPrefixLen];
            // The prefix bytes go first; the names are then written starting right after them.
            System.Buffer.BlockCopy(Members.Unpack(this.intellisetHeaderPrefix), 0, headerColl, 0, headerPrefixLen);
            this.WriteIntellisetNames(ref headerColl, headerPrefixLen);
            AuditHandler.Trace("Exit: RenritiaIntellisetSegment.WriteIntellisetHeader");
            return headerColl;
        }

        /// <summary>
        /// WriteIntellisetNames
        /// </summary>
        private void WriteIntellisetNames(ref byte[] temp, int offset)
        {
            AuditHandler.Trace("Enter: RenritiaIntellisetSegment.WriteIntellisetNames");
            string intellisetName = string.Empty;
            byte[] name = new byte[intellisetNameSize];
            // The offset moves forward by the length of each encoded name, so the names sit back
            // to back in the buffer.
            for (int nameIndex = 0; nameIndex < this.intellisetNameCollection.Count; nameIndex++)
            {
                intellisetName = this.intellisetNameCollection[nameIndex].ToString();
                if (intellisetName.Length < intellisetNameSize)
                {
                    // The loop runs 20 minus length times. A 19-character name gets one NUL and a
                    // 5-character name gets 15, so each padded name is exactly 20 characters.
                    for (int index = 0; index <= intellisetNameSize - intellisetName.Length - 1; index++)
                    {
                        intellisetName = intellisetName + "\0";
                    }
                }
                name = Utilities.StrToByteArray(intellisetName);
                Buffer.BlockCopy(name, 0, temp, offset, name.Length);
                offset = offset + name.Length;
            }
            AuditHandler.Trace("Exit: RenritiaIntellisetSegment.WriteIntellisetNames");
        }

        /// <summary>
        /// WriteIntellisetRenritiaChunkPair
        /// </summary>
        /// <returns></returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public byte[] WriteIntellisetChunkPair()
        {
            AuditHandler.Trace("Enter: RenritiaIntellisetSegment.WriteIntellisetRenritiaChunkPair");
            // Uses nSSSize, which LoadIntellisetHeader or ReadIntellisetHeader set. Any bytes
            // after the chunk data stay zero, and BlockCopy throws if the chunk data is longer
            // than this size.
            byte[] collection = new byte[this.intellisetHeaderPrefix.nSSSize];
            int index = 0;

            byte[] chunkPairBytes;
            // When no chunk pair has been read or loaded, a new empty one is written in its place.
            RenritiaChunkPair renritiaChunkPair = this.intellisetChunkPair ?? new RenritiaChunkPair(mModelInfo);
            chunkPairBytes = renritiaChunkPair.WriteChunk();
            Buffer.BlockCopy(chunkPairBytes, 0, collection, index, chunkPairBytes.Length);
            index = index + chunkPairBytes.Length;

            AuditHandler.Trace("Exit: RenritiaIntellisetSegment.WriteIntellisetRenritiaChunkPair");
            return collection;
        }
    }
}
