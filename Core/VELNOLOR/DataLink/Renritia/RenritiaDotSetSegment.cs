/*
 * Reads and builds the leading segment of a .Set file: a DotSetHeader followed by chunk pairs
 * handled by RenritiaChunkPair. For reading, ReadDotSetHeader must run first, because
 * ReadDotSetInformation takes the pair count from the parsed header and reads that many pairs from
 * consecutive offsets. For writing, LoadDotSetInformation builds one pair holding the file name;
 * its returned length is passed to LoadDotSetHeader, and then WriteDotSetHeader and
 * WriteDotSetChunkPair serialize the header and the pair.
 */
using System;

using VELNOLOR.Core.Models;
using Renritia.Common;
using Renritia.Common.Data;
using Renritia.Common.Resources;
using Members = Renritia.Common.Members;

namespace VELNOLOR.DataLink.Renritia
{
    class RenritiaDotSetSegment
    {
        #region Members

        /// <summary>
        /// The only map ID placed in the pair that LoadDotSetInformation builds.
        /// </summary>
        private const ushort INTELLISET_FILENAME_NVID = 0x003F;

        private System.Collections.Generic.List<int> dotSetMapID;

        private byte[] dotDataStream;
        /// <summary>
        /// Filled by ReadDotSetHeader or LoadDotSetHeader; the other methods read its count and
        /// size.
        /// </summary>
        public DotSetHeader dotSetHeader;
        /// <summary>
        /// Pairs in file order after ReadDotSetInformation, or the single file-name pair after
        /// LoadDotSetInformation.
        /// </summary>
        public RenritiaChunkPair[] dotSetInformation;
        /// <summary>
        /// Handed to each RenritiaChunkPair so that it can look up the model's configuration.
        /// </summary>
        private ModelInfo mModelInfo;

        #endregion
        public RenritiaDotSetSegment(ModelInfo modelInfo)
        {
            mModelInfo = modelInfo;
        }

        #region Methods

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public int ReadDotSetHeader(byte[] fileBuffer, int offset)
        {
            AuditHandler.Trace("Enter: ReadDotSetHeader.ReadDotSetHeader");
            Byte[] tempBuffer = new Byte[Members.GetSize(dotSetHeader)];

            int dotSetHeaderLength = Members.GetSize(dotSetHeader);
            if (fileBuffer.Length < (offset + dotSetHeaderLength))
            {
                throw new InvalidSettingsFile("Invalid Settings File");
            }
            Buffer.BlockCopy(fileBuffer, offset, tempBuffer, 0, Members.GetSize(dotSetHeader));

            dotSetHeader = (DotSetHeader)Members.Pack(tempBuffer, dotSetHeader.GetType());

            // Accepted only when nDotSetHdr matches the bytes of ConstantResource.DotSetFileType
            // and the version is 1.
            if (!IsValidDotSetHeader(dotSetHeader))
            {
                throw new InvalidSettingsFile("Invalid Settings File");
            }

            // Returns the header size so that the caller can advance its offset to the first chunk
            // pair.
            int hdrLength = Members.GetSize(dotSetHeader);

            AuditHandler.Trace("Exit: ReadDotSetHeader.ReadDotSetHeader");
            return hdrLength;
        }


        private bool IsValidDotSetHeader(DotSetHeader header)
        {
            AuditHandler.Trace("Enter: ReadDotSetHeader.IsValidDotSetHeader");
            bool valid = false;
            if (Utilities.ByteArrayComparer(Utilities.StrToByteArray(ConstantResource.DotSetFileType), header.nDotSetHdr) &&
                (header.nDotSetVers.Equals((UInt16)1)))
            {
                valid = true;
            }
            else
            {
                valid = false;
            }
            AuditHandler.Trace("Exit: ReadDotSetHeader.IsValidDotSetHeader");
            return valid;
        }

        public int ReadDotSetInformation(byte[] fileBuffer, int offset)
        {
            AuditHandler.Trace("Enter: ReadDotSetHeader.ReadDotSetInformation");
            int lenInformation = 0;
            // The count comes from the parsed header; a count of 0 gives an empty array and a
            // return value of 0.
            dotSetInformation = new RenritiaChunkPair[dotSetHeader.nDotSetNum];

            for (int count = 0; count < dotSetHeader.nDotSetNum; count++)
            {
                RenritiaChunkPair dataPair = new RenritiaChunkPair(mModelInfo);
                if (fileBuffer.Length < offset + lenInformation)
                {
                    throw new InvalidSettingsFile("Invalid Settings File");
                }
                // Each Read returns the bytes it consumed, so the next pair starts right after the
                // previous one.
                lenInformation += dataPair.Read(fileBuffer, offset + lenInformation);

                dotSetInformation[count] = dataPair;
            }
            AuditHandler.Trace("Exit: ReadDotSetHeader.ReadDotSetInformation");
            return lenInformation;
        }


        public int LoadDotSetInformation(string fileName)
        {
            AuditHandler.Trace("Enter: ReadDotSetHeader.LoadDotSetInformation");
            int length = 0;
            dotSetInformation = new RenritiaChunkPair[1];
            // A fixed 30-byte field, zero-filled, that holds the file name.
            dotDataStream = new byte[30];

            dotSetMapID = new System.Collections.Generic.List<int>();
            dotSetMapID.Add(INTELLISET_FILENAME_NVID);

            // Drops the directory and cuts at the first dot, so "abc.def.set" becomes "abc".
            fileName = new System.IO.FileInfo(fileName).Name;
            fileName = fileName.Substring(0, fileName.IndexOf('.'));

            Byte[] fileNameBytes = Utilities.StrToByteArray(fileName);

            // Names longer than 30 bytes are cut to 30. Shorter names leave trailing zero bytes,
            // and Read treats the first of those as the end of the name.
            if (fileNameBytes.Length <= 30)
            {
                Array.Copy(fileNameBytes, dotDataStream, fileNameBytes.Length);
            }
            else
            {
                Array.Copy(fileNameBytes, dotDataStream, 30);
            }
            
            RenritiaChunkPair dataPair = new RenritiaChunkPair(mModelInfo);
            length += dataPair.LoadDotSetChunk(dotSetMapID, dotDataStream);

            dotSetInformation[0] = dataPair;
            AuditHandler.Trace("Exit: ReadDotSetHeader.LoadDotSetInformation");
            return length;
        }


        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public int LoadDotSetHeader(int dotSetDataLength)
        {
            AuditHandler.Trace("Enter: ReadDotSetHeader.LoadDotSetHeader");
            int length = 0;
            Byte[] tempBuffer = new Byte[Members.GetSize(dotSetHeader)];
            // Starts from a header built from zero bytes before the fields are set.
            dotSetHeader = (DotSetHeader)Members.Pack(tempBuffer, dotSetHeader.GetType());

            dotSetHeader.nDotSetHdr = Utilities.StrToByteArray(ConstantResource.DotSetFileType);
            dotSetHeader.nDotSetNum = 1;
            // Stored as the size of the chunk pair data, so pass the length returned by
            // LoadDotSetInformation. It is 16 bits and wraps above 65535.
            dotSetHeader.nDotSetSize = (UInt16)dotSetDataLength;
            dotSetHeader.nDotSetVers = 1;
            dotSetHeader.nDotSetCksum = 0;

            // Returns only the header size, not the header plus the data.
            length += Members.GetSize(dotSetHeader);
            AuditHandler.Trace("Exit: ReadDotSetHeader.LoadDotSetHeader");
            return length;
        }


        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public Byte[] WriteDotSetHeader()
        {
            AuditHandler.Trace("Enter: ReadDotSetHeader.WriteDotSetHeader");

            Byte[] writeDotSetHeaderByte = Members.Unpack(dotSetHeader);

            AuditHandler.Trace("Exit: ReadDotSetHeader.WriteDotSetHeader");
            return writeDotSetHeaderByte;
        }

        public Byte[] WriteDotSetChunkPair()
        {
            AuditHandler.Trace("Enter: ReadDotSetHeader.WriteDotSetChunkPair");
            // The buffer is sized from nDotSetSize, so it matches the pair only if
            // LoadDotSetHeader received LoadDotSetInformation's length. Only the first pair is
            // written.
            Byte[] writeDotSetChunkPairByte = new Byte[dotSetHeader.nDotSetSize];
            RenritiaChunkPair dataPair = new RenritiaChunkPair(mModelInfo);

            Byte[] structbyte = dotSetInformation[0].WriteChunk();

            Buffer.BlockCopy(structbyte, 0, writeDotSetChunkPairByte, 0, structbyte.Length);
            AuditHandler.Trace("Exit: ReadDotSetHeader.WriteDotSetChunkPair");
            return writeDotSetChunkPairByte;
        }

        #endregion
    }
}
