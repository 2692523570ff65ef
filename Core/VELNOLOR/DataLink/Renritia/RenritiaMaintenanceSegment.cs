/*
 * Reads and builds the maintenance section of a settings file: a fixed-size header followed by one
 * or more chunk pairs. When reading, ReadMaintenanceHeader parses and checks the header and must
 * run first, because its nMTNum gives ReadMaintenenceParameters the number of chunk pairs to
 * parse. When building, LoadMaintenanceHeader and LoadMaintenenceParameters create a one-chunk
 * header and body, and WriteMaintenanceHeader and WriteMaintenanceChunkPair turn them into bytes.
 * The header and the chunk-pair array are the state these methods share.
 */
using VELNOLOR.Core.Models;
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using Renritia.Common;

namespace VELNOLOR.DataLink.Renritia
{
    /// <summary>
    /// Class for Renritia maintenance segment
    /// </summary>
    internal class RenritiaMaintenanceSegment
    {
        #region Declaration

        /// <summary>
        /// Replaced as a whole by ReadMaintenanceHeader and LoadMaintenanceHeader; nMTNum sets how
        /// many chunk pairs are read and nMTSize sets the length of the written body.
        /// </summary>
        public MaintenanceHeader maintenanceHeader;
        /// <summary>
        /// Filled by ReadMaintenenceParameters or LoadMaintenenceParameters;
        /// WriteMaintenanceChunkPair writes only element 0.
        /// </summary>
        public RenritiaChunkPair[] maintenanceInformation;

        private ModelInfo modelInfo;
        #endregion

        public RenritiaMaintenanceSegment(ModelInfo modelInfo)
        {
            this.modelInfo = modelInfo;
        }

        /// <summary>
        /// ReadMaintenanceHeader
        /// </summary>
        /// <param name="fileBuffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public int ReadMaintenanceHeader(byte[] fileBuffer, int offset)
        {
            AuditHandler.Trace("Enter: RenritiaMaintenanceSegment.ReadMaintenanceHeader");
            int headerLen = Members.GetSize(this.maintenanceHeader);
            byte[] prefix = new byte[headerLen];

            // Rejects a buffer too short to hold the header at this offset, before any copy is
            // made.
            if (fileBuffer.Length < offset + headerLen)
                throw new InvalidSettingsFile("Invalid Settings File");

            System.Buffer.BlockCopy(fileBuffer, offset, prefix, 0, headerLen);

            // Pack turns the copied bytes into the header structure; the structure's own type
            // comes from its current value.
            maintenanceHeader = (MaintenanceHeader)Members.Pack(prefix, maintenanceHeader.GetType());

            // The tag must be the two characters MT, packed into 16 bits with BitConverter, and
            // the version must be exactly 1; anything else throws.
            if (!this.IsValidMaintenanceHeader(maintenanceHeader))
                throw new InvalidSettingsFile("Invalid Settings File");

            int byteIndex = Members.GetSize(maintenanceHeader);
            AuditHandler.Trace("Exit: RenritiaMaintenanceSegment.ReadMaintenanceHeader");
            // nMTSize is stored in shared static state, where it remains after this call returns;
            // the header size in bytes is what the method returns.
            Utilities.MaintSize = maintenanceHeader.nMTSize;
            return byteIndex;
        }

        /// <summary>
        /// IsValidMaintenanceHeader
        /// </summary>
        /// <param name="header"></param>
        /// <returns></returns>
        private bool IsValidMaintenanceHeader(MaintenanceHeader header)
        {
            AuditHandler.Trace("Enter: RenritiaMaintenanceSegment.IsValidMaintenanceHeader");
            bool returnVal = false;
            if ((header.nMTHdr.Equals(BitConverter.ToUInt16(Utilities.StrToByteArray("MT"), 0))) && (header.nMTVers.Equals((ushort)1)))
                returnVal = true;
            else
                returnVal = false;
            AuditHandler.Trace("Exit: RenritiaMaintenanceSegment.IsValidMaintenanceHeader");

            return returnVal;
        }

        /// <summary>
        /// ReadMaintenenceParameters
        /// </summary>
        /// <param name="fileBuffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public int ReadMaintenenceParameters(byte[] fileBuffer, int offset)
        {
            AuditHandler.Trace("Enter: RenritiaMaintenanceSegment.ReadMaintenenceParameters");
            int index = 0;
            // An nMTNum of 0 gives an empty array, and the method then returns 0.
            maintenanceInformation = new RenritiaChunkPair[this.maintenanceHeader.nMTNum];
            for (int maintIndex = 0; maintIndex < this.maintenanceHeader.nMTNum; maintIndex++)
            {
                RenritiaChunkPair chunkPair = new RenritiaChunkPair(modelInfo);
                // This only checks that each chunk pair starts inside the buffer; each chunk
                // pair's Read checks the rest.
                if (fileBuffer.Length < offset + index)
                    throw new InvalidSettingsFile("Invalid Settings File");

                // Chunk pairs are read back to back, so the result is the total number of bytes
                // consumed after offset.
                index = index + chunkPair.Read(fileBuffer, offset + index);
                this.maintenanceInformation[maintIndex] = chunkPair;
            }
            AuditHandler.Trace("Exit: RenritiaMaintenanceSegment.ReadMaintenenceParameters");
            return index;
        }

        /// <summary>
        /// LoadMaintenenceParameters
        /// </summary>
        /// <param name="sysConfigParams"></param>
        /// <param name="isMaintenace"></param>
        /// <returns></returns>
        public int LoadMaintenenceParameters(List<Parameter> sysConfigParams, bool isMaintenace)
        {
            AuditHandler.Trace("Enter: RenritiaMaintenanceSegment.LoadMaintenenceParameters");
            int index = 0;
            // Any chunk pairs from an earlier read are discarded, leaving exactly one, which fits
            // the nMTNum of 1 written by LoadMaintenanceHeader.
            this.maintenanceInformation = new RenritiaChunkPair[1];
            RenritiaChunkPair renritiaChunkPair = new RenritiaChunkPair(modelInfo);
            index = index + renritiaChunkPair.LoadChunk(sysConfigParams, isMaintenace);
            maintenanceInformation[0] = renritiaChunkPair;
            AuditHandler.Trace("Exit: RenritiaMaintenanceSegment.LoadMaintenenceParameters");
            return index;
        }

        /// <summary>
        /// LoadMaintenanceHeader
        /// </summary>
        /// <param name="maintenanceDataLength"></param>
        /// <returns></returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public int LoadMaintenanceHeader(int maintenanceDataLength)
        {
            AuditHandler.Trace("Enter: RenritiaMaintenanceSegment.LoadMaintenanceHeader");
            int index = 0;

            byte[] header = new byte[Members.GetSize(maintenanceHeader)];
            // Packing an all-zero buffer gives a header in which every field is zero before the
            // fields below are set.
            maintenanceHeader = (MaintenanceHeader)Members.Pack(header, maintenanceHeader.GetType());
            
            maintenanceHeader.nMTHdr = BitConverter.ToUInt16(Utilities.StrToByteArray("MT"), 0);
            maintenanceHeader.nMTNum = 1;
            // Only the low 16 bits of the maintenance data size are kept.
            // WriteMaintenanceChunkPair sizes its buffer from this value.
            maintenanceHeader.nMTSize = (ushort)(maintenanceDataLength);
            maintenanceHeader.nMTVers = 1;
            // The checksum is written as zero.
            maintenanceHeader.nMTCksum = 0;

            // Returns the header size alone, since the body is counted separately by
            // LoadMaintenenceParameters.
            index = index + Members.GetSize(maintenanceHeader);
            AuditHandler.Trace("Exit: RenritiaMaintenanceSegment.LoadMaintenanceHeader");
            return index;
        }

        /// <summary>
        /// WriteMaintenanceHeader
        /// </summary>
        /// <returns></returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public byte[] WriteMaintenanceHeader()
        {
            AuditHandler.Trace("Enter: RenritiaMaintenanceSegment.WriteMaintenanceHeader");
            int headerPrefixLen = Members.GetSize(this.maintenanceHeader);
            byte[] headerColl = new byte[headerPrefixLen];

            // Returns the structure's bytes as produced by Unpack, which are the same length as
            // the header.
            byte[] headerPrefix = Members.Unpack(this.maintenanceHeader);

            AuditHandler.Trace("Exit: RenritiaMaintenanceSegment.WriteMaintenanceHeader");
            return headerPrefix;
        }

        /// <summary>
        /// WriteMaintenanceRenritiaChunkPair
        /// </summary>
        /// <returns></returns>
        public byte[] WriteMaintenanceChunkPair()
        {
            AuditHandler.Trace("Enter: RenritiaMaintenanceSegment.WriteMaintenanceChunkPair");
            // Uses nMTSize from the header, so a header must be read or loaded first. Any bytes
            // after the chunk data stay zero.
            byte[] collection = new byte[this.maintenanceHeader.nMTSize];
            int index = 0;

            byte[] maintenanceChunkPair;
            RenritiaChunkPair renritiaChunkPair = new RenritiaChunkPair(modelInfo);
            // Needs maintenanceInformation to hold at least one element, so
            // LoadMaintenenceParameters or ReadMaintenenceParameters must run before this.
            maintenanceChunkPair = maintenanceInformation[0].WriteChunk();
            Buffer.BlockCopy(maintenanceChunkPair, 0, collection, index, maintenanceChunkPair.Length);
            AuditHandler.Trace("Exit: RenritiaMaintenanceSegment.WriteMaintenanceChunkPair");
            return collection;
        }
    }
}
