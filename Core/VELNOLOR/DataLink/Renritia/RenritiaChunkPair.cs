/*
 * Holds one pair of chunks from a .Set file: a map chunk that lists 2-byte IDs and a data chunk of
 * raw bytes. Each chunk starts with a ChunkHeader whose nSize gives its payload length in bytes.
 * Read parses one pair from a file buffer and returns the number of bytes it consumed, so callers
 * can step through pairs that follow one another. For writing, LoadChunk or LoadDotSetChunk first
 * fills the headers, mapCollection and dataStream, and WriteChunk then emits the map header, the
 * IDs, the data header and the data, in that order. RepeatedID is shared by the two load passes to
 * skip duplicate IDs and is emptied after each pass.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Text;

using VELNOLOR.Core.Models;
using Renritia.Common;
using Renritia.Common.Data;

namespace VELNOLOR.DataLink.Renritia
{
    /// <summary>
    /// Read and LoadMapChunk append to mapCollection without clearing it, so a second call on the
    /// same instance keeps the IDs from the first call.
    /// </summary>
    class RenritiaChunkPair
    {
        /* To track the Intelliset ID which has been included in the RenritiaChunkPair */
        private List<int> RepeatedID;

        /* map chunk id size, should not be changed */
        private const int mapIDSize = 2;
        /// <summary>
        /// Header of the map chunk. Its nSize is the byte length of the ID list, not the ID count:
        /// five IDs give nSize 10.
        /// </summary>
        private ChunkHeader mapChunkHeader;
        /// <summary>
        /// Header of the data chunk; nSize is the byte length of dataStream. LoadChunkHeader builds
        /// both headers, with type 0x0001 for the map and 0x0004 for the data.
        /// </summary>
        private ChunkHeader dataChunkHeader;

        /// <summary>
        /// Static, so every instance shares it. While it is true, each Read stores its data chunk
        /// as text in DotSetFileName, and the flag is cleared only when a NUL byte ends that text.
        /// </summary>
        public static bool getFileName = false;
        /// <summary>
        /// Also static. Holds the text decoded by the last Read made while getFileName was set, cut
        /// at the first NUL.
        /// </summary>
        public static string DotSetFileName = string.Empty;
        /// <summary>
        /// Map IDs in file or selection order. IntellisetIdCollection returns this same list
        /// object, so callers see any later appends.
        /// </summary>
        private List<int> mapCollection;
        /// <summary>
        /// Payload of the data chunk. Read, ReDim and LoadDotSetChunk replace it, and LoadDataChunk
        /// resets it to null before appending.
        /// </summary>
        private Byte[] dataStream;
        /// <summary>
        /// Model configuration looked up by the constructor. It stays null when the model's
        /// MappingID has no entry, yet LoadMapChunk and LoadDataChunk read its collections.
        /// </summary>
        private IntellisetModelInfo mIntellisetModelInfo;

        public List<int> IntellisetIdCollection
        {
            get
            {
                return mapCollection;
            }
        }

        public Byte[] ParameterDataStream
        {
            get
            {
                return dataStream;
            }
        }

        public RenritiaChunkPair(ModelInfo modelInfo)
        {
            AuditHandler.Trace("Enter: RenritiaChunkPair.");
            mapCollection = new List<int>();
            RepeatedID = new List<int>();
            if (SystemConfigData.INSTANCE.ModelIntellisetData.ContainsKey((SystemConfigData.ModelMappingId)modelInfo.MappingID))
            {
                
                mIntellisetModelInfo = SystemConfigData.INSTANCE.ModelIntellisetData[(SystemConfigData.ModelMappingId)modelInfo.MappingID];
            }

            AuditHandler.Trace("Exit: RenritiaChunkPair.");
            
        }
        /* Function: Read
        --------------------------------------------------------
          This function is used to read the map chunk and data
          chunk from the .Set file.
        --------------------------------------------------------
        Section:  ChunkPair
        */
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public int Read(Byte[] fileBuffer, int offset)
        {
            AuditHandler.Trace("Enter: RenritiaChunkPair.Read");
            int chunkPairLength = 0;

            /* Read the map chunk */
            mapChunkHeader = ReadChunkHeader(fileBuffer, offset);
            // chunkPairLength is the position relative to offset. After the header it points at
            // the first map ID.
            chunkPairLength = Members.GetSize(mapChunkHeader);

            Byte[] mapNoByte = new Byte[mapIDSize];
            // Each ID takes mapIDSize bytes, so nSize 6 yields three IDs, read at relative
            // positions 0, 2 and 4 past the header.
            for (int idOffset = 0; idOffset < mapChunkHeader.nSize; idOffset += mapIDSize)
            {
                // The check runs before each copy, so a truncated file raises InvalidSettingsFile
                // instead of the ArgumentException that BlockCopy throws for out-of-range input.
                if (fileBuffer.Length < (offset + chunkPairLength + idOffset + mapIDSize))
                {
                    throw new InvalidSettingsFile("Invalid Settings File");
                }
                Buffer.BlockCopy(fileBuffer, ((offset + chunkPairLength) + idOffset), mapNoByte, 0, mapIDSize);
                // The two-byte scratch array is reused for every ID; GetSSId reads it before the
                // next copy overwrites it.
                int mapNo = GetSSId(mapNoByte);
                mapCollection.Add(mapNo);
            }
            // Moves past the ID bytes so that the data chunk header is read immediately after
            // them.
            chunkPairLength += mapChunkHeader.nSize;

            /* Read the data chunk */
            dataChunkHeader = ReadChunkHeader(fileBuffer, offset + chunkPairLength);
            chunkPairLength += Members.GetSize(dataChunkHeader);

            dataStream = new Byte[dataChunkHeader.nSize];
            // The whole data payload must lie inside the buffer; otherwise InvalidSettingsFile is
            // thrown before any bytes are copied.
            if (fileBuffer.Length < (offset + chunkPairLength + dataChunkHeader.nSize))
            {
                throw new InvalidSettingsFile("Invalid Settings File");
            }
            Buffer.BlockCopy(fileBuffer, (offset + chunkPairLength), dataStream, 0, dataChunkHeader.nSize);

            if (getFileName)
            {
                // ASCII decoding gives one char per byte, so the string has exactly nSize
                // characters and the IndexOf test below holds whenever a NUL is present.
                DotSetFileName = Encoding.ASCII.GetString(dataStream, 0, dataChunkHeader.nSize);
                if (DotSetFileName.Contains("\0") && (DotSetFileName.IndexOf("\0") < dataChunkHeader.nSize))
                {
                    // Keeps only the text before the first NUL: the bytes 'A', 'B', 0, 0 become
                    // "AB". Without a NUL the full text stays, getFileName remains true, and the
                    // next Read overwrites the name.
                    DotSetFileName = DotSetFileName.Substring(0, DotSetFileName.IndexOf("\0"));
                    getFileName = false;
                }
            }

            // The returned total is map header + IDs + data header + data. If a header were 4
            // bytes, 3 IDs and 10 data bytes would give 4 + 6 + 4 + 10 = 24.
            chunkPairLength += dataChunkHeader.nSize;
            AuditHandler.Trace("Exit: RenritiaChunkPair.Read");
            return chunkPairLength;
        }

        /* Function: GetSSId
       --------------------------------------------------------
         This function takes a 2-byte value as the input, and
         returns the SSID ID, an integer.
       --------------------------------------------------------
       Section:  ChunkPair
       */
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        private int GetSSId(Byte[] idData)
        {
            // Little-endian: idData[0] is the low byte, so the bytes 0x34, 0x12 give 0x1234
            // (4660). Only the first two elements are used, so the result lies in 0 to 65535.
            AuditHandler.Trace("Enter: RenritiaChunkPair.GetSSId");
            /* Swap the bytes and concatenate them to get the ID */
            int id = ((idData[1] << 8) + idData[0]);
            AuditHandler.Trace("Exit: RenritiaChunkPair.GetSSId");
            return id;
        }


        /* Function: ReadChunkHeader
        --------------------------------------------------------
          This function is used to Read the chunk header from 
          the .Set file.
        --------------------------------------------------------
        Section:  ChunkPair
        */
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        private ChunkHeader ReadChunkHeader(Byte[] fileBuffer, int offset)
        {
            AuditHandler.Trace("Enter: RenritiaChunkPair.ReadChunkHeader");
            // This blank instance only supplies the size and type that tell Members how many bytes
            // to take and what to build from them.
            ChunkHeader chunkHeader = new ChunkHeader();

            byte[] tempBuffer = new byte[Members.GetSize(chunkHeader)];

            // Fewer than a header's bytes left at offset means a truncated file.
            if (fileBuffer.Length < (offset + Members.GetSize(chunkHeader)))
            {
                throw new InvalidSettingsFile("Invalid Settings File");
            }
            Buffer.BlockCopy(fileBuffer, offset, tempBuffer, 0, Members.GetSize(chunkHeader));

            // Members.Pack builds the header from the copied bytes, and the result replaces the
            // blank instance.
            chunkHeader = (ChunkHeader)Members.Pack(tempBuffer, chunkHeader.GetType());
            AuditHandler.Trace("Exit: RenritiaChunkPair.ReadChunkHeader");
            return chunkHeader;
        }


        /* Function: LoadChunkHeader
        --------------------------------------------------------
          This function loads improved chunk header with
          actual size of chunk
        --------------------------------------------------------
        Section:  ChunkPair
        */
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        private ChunkHeader LoadChunkHeader(int noOfBytesLoad, UInt16 chunkType)
        {
            AuditHandler.Trace("Enter: RenritiaChunkPair.LoadChunkHeader");
            ChunkHeader chunkheader = new ChunkHeader();
            // Packing a zero-filled buffer gives a header whose fields all come from zero bytes;
            // only nHdr and nSize are then set.
            chunkheader = (ChunkHeader)Members.Pack(new byte[Members.GetSize(chunkheader)], chunkheader.GetType());
            chunkheader.nHdr = chunkType;
            // The cast keeps the low 16 bits, so nSize holds lengths only up to 65535; 70000 would
            // be stored as 4464.
            chunkheader.nSize = (ushort)noOfBytesLoad;
            AuditHandler.Trace("Exit: RenritiaChunkPair.LoadChunkHeader");
            return chunkheader;
        }

        /* Function: LoadMapChunk
        --------------------------------------------------------
            This function loads Map.
        --------------------------------------------------------
        Section:  ChunkPair
        */
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        private int LoadMapChunk(List<Parameter> sysConfigParams, bool isMaintenace)
        {
            AuditHandler.Trace("Enter: RenritiaChunkPair.LoadMapChunk");
            int mapDataLength = 0;

            IntellisetElementInfo intellisetElementInfo;

            // Parameters missing from SetFileParameters are ignored. The others are taken in
            // sysConfigParams order, and the stored ID comes from the SetFileParameters entry.
            foreach (Parameter cpParam in sysConfigParams)
            {
                if (SystemConfigData.INSTANCE.SetFileParameters.ContainsKey(cpParam.IntellisetId))
                {
                    intellisetElementInfo = SystemConfigData.INSTANCE.SetFileParameters[cpParam.IntellisetId];
                    // Net effect of the two clauses: a parameter is taken only when its
                    // maintenance flag equals isMaintenace and it either has a Value or is listed
                    // in the model's LockoutParameterCollection.
                    if (((intellisetElementInfo.IsMaintenance == isMaintenace && cpParam.Value != null)
                       || (mIntellisetModelInfo.LockoutParameterCollection != null && mIntellisetModelInfo.LockoutParameterCollection.ContainsKey(cpParam.IntellisetId)))
                       && (intellisetElementInfo.IsMaintenance == isMaintenace
                       || (!mIntellisetModelInfo.LockoutParameterCollection.ContainsKey(cpParam.IntellisetId))))
                    {
                        // Within this pass an ID is added once, so a parameter that appears twice
                        // adds a single two-byte map entry.
                        if (RepeatedID == null || !RepeatedID.Contains(intellisetElementInfo.IntellisetId))
                        {
                            mapCollection.Add(intellisetElementInfo.IntellisetId);
                            mapDataLength += mapIDSize;
                            RepeatedID.Add(intellisetElementInfo.IntellisetId);
                        }
                    }
                }
            }

            /* Load the map chunk header */
            mapChunkHeader = LoadChunkHeader(mapDataLength, 0x0001);

            // The returned length covers the header plus the IDs; three IDs give 6 plus the header
            // size.
            mapDataLength += Members.GetSize(mapChunkHeader);

            // Emptied so that LoadDataChunk, which LoadChunk runs next, starts its own duplicate
            // check from nothing.
            RepeatedID?.Clear();

            AuditHandler.Trace("Exit: RenritiaChunkPair.LoadMapChunk");

            return mapDataLength;
        }


        /* Function: LoadDataChunk
        --------------------------------------------------------
                  This function loads data.
        --------------------------------------------------------
        Section:  ChunkPair
        */
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        private int LoadDataChunk(List<Parameter> sysConfigParams, bool isMaintenace)
        {
            int dataLength = 0;
            try
            {
                AuditHandler.Trace("Enter: RenritiaChunkPair.LoadDataChunk");
                byte[] mappedValue = new byte[2];

                // Reset so that ReDim starts appending at position 0; a stream left by an earlier
                // Read is discarded.
                dataStream = null;
                int dataStreamLength = 0;
                IntellisetElementInfo intellisetElementInfo;

                foreach (Parameter cpParam in sysConfigParams)
                {
                    if (SystemConfigData.INSTANCE.SetFileParameters.ContainsKey(cpParam.IntellisetId))
                    {
                        intellisetElementInfo = SystemConfigData.INSTANCE.SetFileParameters[cpParam.IntellisetId];
                        // Same selection as in LoadMapChunk, with a null check on
                        // LockoutParameterCollection in the second clause.
                        if (((intellisetElementInfo.IsMaintenance == isMaintenace && cpParam.Value != null)
                           || (mIntellisetModelInfo.LockoutParameterCollection != null && mIntellisetModelInfo.LockoutParameterCollection.ContainsKey(cpParam.IntellisetId)))
                           && (intellisetElementInfo.IsMaintenance == isMaintenace
                           || mIntellisetModelInfo.LockoutParameterCollection == null || (!mIntellisetModelInfo.LockoutParameterCollection.ContainsKey(cpParam.IntellisetId))))
                        {
                            // An ID is recorded in RepeatedID only once it has produced bytes, so
                            // a duplicate of an ID whose value came back null gets another
                            // attempt.
                            if (RepeatedID == null || !RepeatedID.Contains(cpParam.IntellisetId))
                            {
                                mappedValue = null;
                                // There are three encodings. Packet elements are built from the
                                // model's PacketStructureSSIDCollection entry and the whole
                                // parameter list. Lockout elements come from
                                // LockoutParameterCollection. Plain elements come from the
                                // parameter's own value, bit length and default. A missing
                                // collection entry leaves mappedValue null, and nothing is written
                                // for that parameter.
                                if (intellisetElementInfo.HasPacketParams)
                                {
                                    if (mIntellisetModelInfo.PacketStructureSSIDCollection != null && mIntellisetModelInfo.PacketStructureSSIDCollection.ContainsKey(intellisetElementInfo.IntellisetId))
                                    {
                                        mappedValue = RenritiaSettingsUtility.FillElementCollectionValue(mIntellisetModelInfo.PacketStructureSSIDCollection[intellisetElementInfo.IntellisetId], sysConfigParams);
                                    }
                                }
                                else if (intellisetElementInfo.HasLockoutParams)
                                {
                                    if (mIntellisetModelInfo.LockoutParameterCollection.ContainsKey(intellisetElementInfo.IntellisetId))
                                    {
                                        mappedValue = RenritiaSettingsUtility.FillLockoutParameterValue(mIntellisetModelInfo.LockoutParameterCollection[intellisetElementInfo.IntellisetId], sysConfigParams);
                                    }
                                }
                                else
                                {
                                    mappedValue = RenritiaSettingsUtility.FillElementValue(cpParam, intellisetElementInfo.BitLength, intellisetElementInfo.DefaultValue);
                                }

                                if (mappedValue != null)
                                {
                                    RepeatedID.Add(intellisetElementInfo.IntellisetId);

                                    // dataStreamLength is a running total, so ReDim grows
                                    // dataStream to its old length plus this value; values are
                                    // laid out in selection order.
                                    dataStreamLength += mappedValue.Length;
                                    ReDim(mappedValue, dataStreamLength);
                                }
                            }
                        }
                    }
                }

                dataLength += dataStreamLength;

                /* Load the data chunk header */
                dataChunkHeader = LoadChunkHeader(dataLength, 0x0004);

                // The returned size is header plus payload. When nothing is selected, nSize is 0
                // and dataStream stays null, which WriteDataHeader allows.
                dataLength += Members.GetSize(dataChunkHeader);

                if (RepeatedID.Count > 0)
                {
                    RepeatedID.Clear();
                }

                AuditHandler.Trace("Exit: RenritiaChunkPair.LoadDataChunk");

            }

            catch (Exception ex)
            {
                // Logs the message and stack trace, then rethrows with a bare throw, which keeps
                // the original stack for callers.
                CANLogger.WriteLog(string.Format("RenritiaChunkPair LoadDataChunk Message: {0} \n StackTrace {1}", ex.Message, ex.StackTrace));
                throw;
            }

            return dataLength;
        }


        /* Function: LoadChunk
        --------------------------------------------------------
         This function loads chunk.
        --------------------------------------------------------
        Section:  ChunkPair
        */
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public int LoadChunk(List<Parameter> sysConfigParams, bool isMaintenace)
        {
            AuditHandler.Trace("Enter: RenritiaChunkPair.LoadChunk");
            // C# evaluates operands left to right, so the map pass runs and empties RepeatedID
            // before the data pass. The sum equals the length of WriteChunk's output while both
            // payloads stay under 65536 bytes.
            int chunkPairLength = LoadMapChunk(sysConfigParams, isMaintenace) + LoadDataChunk(sysConfigParams, isMaintenace);

            AuditHandler.Trace("Exit: RenritiaChunkPair.LoadChunk");
            return chunkPairLength;
        }

        /* Function: WriteChunk
        --------------------------------------------------------
          This function writes the chunk.
        --------------------------------------------------------
        Section:  ChunkPair
        */
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public Byte[] WriteChunk()
        {
            AuditHandler.Trace("Enter: RenritiaChunkPair.WriteChunk");

            Byte[] writeMapByte = WriteMapHeader();

            Byte[] writeDataByte = WriteDataHeader();

            // The map block is followed directly by the data block, the same layout that Read
            // parses.
            Byte[] writeChunkPairByte = new Byte[writeDataByte.Length + writeMapByte.Length];

            Buffer.BlockCopy(writeMapByte, 0, writeChunkPairByte, 0, writeMapByte.Length);

            Buffer.BlockCopy(writeDataByte, 0, writeChunkPairByte, writeMapByte.Length, writeDataByte.Length);
            AuditHandler.Trace("Exit: RenritiaChunkPair.WriteChunk");
            return writeChunkPairByte;
        }

        /* Function: WriteMapHeader
        --------------------------------------------------------
          This function writes the map Header.
        --------------------------------------------------------
        Section:  ChunkPair
        */
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        private Byte[] WriteMapHeader()
        {
            AuditHandler.Trace("Enter: RenritiaChunkPair.WriteMapHeader");

            int mapHeaderSize = Members.GetSize(mapChunkHeader);

            // Sized from nSize, not from mapCollection; after LoadMapChunk or LoadDotSetChunk the
            // two agree.
            byte[] mapHeaderByteArray = new byte[mapHeaderSize + mapChunkHeader.nSize];

            Byte[] structbyte = Members.Unpack(mapChunkHeader);

            Buffer.BlockCopy(structbyte, 0, mapHeaderByteArray, 0, structbyte.Length);

            // The IDs go right after the header bytes.
            Byte[] mapIdByte = WriteMapID();

            Buffer.BlockCopy(mapIdByte, 0, mapHeaderByteArray, mapHeaderSize, mapIdByte.Length);
            AuditHandler.Trace("Exit: RenritiaChunkPair.WriteMapHeader");
            return mapHeaderByteArray;
        }

        /* Function: WriteMapID
        --------------------------------------------------------
          This function writes the Map ID.
        --------------------------------------------------------
        Section:  ChunkPair
        */
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        private Byte[] WriteMapID()
        {
            AuditHandler.Trace("Enter: RenritiaChunkPair.WriteMapID");
            int countLoop = 0;
            Byte[] IDBlocksByte = new byte[mapIDSize * mapCollection.Count];
            Byte[] mapID;

            for (int i = 0; i <= (mapCollection.Count - 1); i++)
            {
                // Each ID becomes mapIDSize bytes through Utilities.IntoByte, and the IDs are
                // placed back to back in list order.
                mapID = Utilities.IntoByte(mapCollection[i], mapIDSize);

                Buffer.BlockCopy(mapID, 0, IDBlocksByte, countLoop, mapID.Length);

                countLoop += mapID.Length;
            }
            AuditHandler.Trace("Exit: RenritiaChunkPair.WriteMapID");
            return IDBlocksByte;
        }

        /* Function: WriteDataHeader
        --------------------------------------------------------
         This function writes the Data Header.
        --------------------------------------------------------
        Section:  ChunkPair
        */
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        private Byte[] WriteDataHeader()
        {
            AuditHandler.Trace("Enter: RenritiaChunkPair.WriteDataHeader");
            int dataHeaderSize = Members.GetSize(dataChunkHeader);

            // Header bytes plus nSize payload bytes; any part not filled from dataStream stays
            // zero.
            byte[] dataHeaderByteArray = new byte[dataHeaderSize + dataChunkHeader.nSize];

            byte[] structByte = Members.Unpack(dataChunkHeader);

            Buffer.BlockCopy(structByte, 0, dataHeaderByteArray, 0, structByte.Length);

            // With no selected data, dataStream is null and nSize is 0, so only the header is
            // emitted.
            if (dataStream != null)
            {
                Buffer.BlockCopy(dataStream, 0, dataHeaderByteArray, dataHeaderSize, dataStream.Length);
            }
            AuditHandler.Trace("Exit: RenritiaChunkPair.WriteDataHeader");
            return dataHeaderByteArray;
        }

        /* Function: ReDim
        --------------------------------------------------------
          This function is used to append the given bytes to the data array.
        --------------------------------------------------------
        Section:  ChunkPair
        */
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void ReDim(byte[] byteArray, int newSize)
        {
            // Despite the name, this appends: newSize must equal the current stream length plus
            // byteArray.Length, as LoadDataChunk passes. A 3-byte stream, a 2-byte value and
            // newSize 5 put the old bytes at 0–2 and the new ones at 3–4.
            AuditHandler.Trace("Enter: RenritiaChunkPair.ReDim");
            Byte[] newByteArray = new Byte[newSize];

            int initial = 0;

            // A null or empty stream means the value starts at position 0.
            if ((dataStream != null) && (dataStream.Length != 0))
            {
                Buffer.BlockCopy(dataStream, 0, newByteArray, 0, dataStream.Length);
                initial = dataStream.Length;
            }
            Buffer.BlockCopy(byteArray, 0, newByteArray, initial, byteArray.Length);

            // The field now points to the new array.
            dataStream = newByteArray;
            AuditHandler.Trace("Exit: RenritiaChunkPair.ReDim");
        }

        /* Function: LoadDotSetChunk
        --------------------------------------------------------
          This function loads DOT file Name to Data chunk.
        --------------------------------------------------------
        Section:  ChunkPair
        */
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public int LoadDotSetChunk(List<int> doteSetID, Byte[] dotSetValue)
        {
            AuditHandler.Trace("Enter: RenritiaChunkPair.LoadDotSetChunk");
            int dataLength = 0;
            // The list and the array below are stored as given, not copied, so later changes by
            // the caller appear in this pair.
            mapCollection = doteSetID;

            // The total adds two bytes per ID, the map header, the payload and the data header.
            // One ID with a 30-byte payload gives 2 + 30 plus two header sizes.
            dataLength += (mapCollection.Count) * mapIDSize;

            /* Load the map chunk header */
            mapChunkHeader = LoadChunkHeader(mapCollection.Count * mapIDSize, 0x0001);

            dataLength += Members.GetSize(mapChunkHeader);

            /*Load Data Array*/
            dataStream = dotSetValue;

            dataLength += dataStream.Length;

            /* Load the data chunk header */
            dataChunkHeader = LoadChunkHeader(dataStream.Length, 0x0004);

            dataLength += Members.GetSize(dataChunkHeader);

            AuditHandler.Trace("Exit: RenritiaChunkPair.LoadDotSetChunk");
            return dataLength;
        }
    }
}
