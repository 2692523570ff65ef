using System;
using System.Collections.Generic;
using System.IO;
using VELNOLOR.Core.Models;
using VELNOLOR.DataLink.Renritia;
using Renritia.Common;
using Renritia.Common.Data;

namespace VELNOLOR.DataLink
{
    /// <summary>
    /// A settings file (.cfg): the file header, then the file-name segment, the maintenance segment
    /// and the intelliset segment, each a segment header followed by its chunk pairs. Writes a file
    /// from a parameter list and reads one back into parameter definitions.
    /// </summary>
    public class Settings
    {
        private readonly string modelNumber;
        private RenritiaSettingsFile settingsFile;

        internal Settings(string modelNumber)
        {
            this.modelNumber = modelNumber;
        }

        /// <summary>
        /// Mapping id of the model the read file was written for; null until a file is read.
        /// </summary>
        internal string MappingId { get; private set; }

        /// <summary>
        /// Reads and checks every segment of the file; InvalidSettingsFile when it is not a
        /// settings file.
        /// </summary>
        internal void Read(string fileName)
        {
            byte[] buffer = File.ReadAllBytes(fileName);
            RenritiaSettingsFile file = new RenritiaSettingsFile(buffer, new ModelInfo { UnitModelNumber = modelNumber });
            RenritiaConfigurationFileHeader header = file.ReadConfigFileHeader();
            // Each segment the header describes must lie inside the file.
            foreach ((int segmentOffset, int segmentSize) in new[] { (header.nDotSetOffset1, (int)header.nDotSetSize), (header.nMaintOffset1, header.nMaintSize), (header.nIntellOffset1, header.nIntellSize) })
                if (segmentOffset < 0 || (long)segmentOffset + segmentSize > buffer.Length)
                    throw new InvalidSettingsFile("Invalid Settings File");

            int offset = header.nDotSetOffset1;
            offset += file.dotSetSegment.ReadDotSetHeader(buffer, offset);
            file.dotSetSegment.ReadDotSetInformation(buffer, offset);

            offset = header.nMaintOffset1;
            offset += file.maintenanceSegment.ReadMaintenanceHeader(buffer, offset);
            file.maintenanceSegment.ReadMaintenenceParameters(buffer, offset);

            offset = header.nIntellOffset1;
            offset += file.intellisetSegment.ReadIntellisetHeader(buffer, offset);
            file.intellisetSegment.ReadIntellisets(buffer, offset);

            file.fileHeader = header;
            settingsFile = file;
            MappingId = header.UnitModelType.ToString();
        }

        /// <summary>
        /// Writes the parameters that have a value into a new settings file for the model.
        /// Returns false, after logging why, when the file could not be written.
        /// </summary>
        public bool WriteSetup(string file, string unitModelNumber, int mappingId, List<Parameter> parameters)
        {
            try
            {
                ModelInfo modelInfo = new ModelInfo { MappingID = mappingId, UnitModelNumber = unitModelNumber };
                RenritiaSettingsFile settings = new RenritiaSettingsFile(modelInfo);

                int dotSetLength = settings.dotSetSegment.LoadDotSetInformation(file);
                int dotSetHeaderLength = settings.dotSetSegment.LoadDotSetHeader(dotSetLength);
                int maintenanceLength = settings.maintenanceSegment.LoadMaintenenceParameters(parameters, true);
                int maintenanceHeaderLength = settings.maintenanceSegment.LoadMaintenanceHeader(maintenanceLength);
                int intellisetLength = settings.intellisetSegment.LoadIntellisets(parameters, false, false, modelInfo);
                int intellisetHeaderLength = settings.intellisetSegment.LoadIntellisetHeader(intellisetLength, false);

                int dotSetOffset = Members.GetSize(settings.fileHeader);
                int maintenanceOffset = dotSetOffset + dotSetHeaderLength + dotSetLength;
                int intellisetOffset = maintenanceOffset + maintenanceHeaderLength + maintenanceLength;
                settings.LoadConfigFileHeader(ref settings.fileHeader, 0, intellisetOffset, maintenanceOffset, dotSetOffset,
                    intellisetHeaderLength + intellisetLength, maintenanceHeaderLength + maintenanceLength, dotSetHeaderLength + dotSetLength, file);

                using (FileStream stream = new FileStream(file, FileMode.Create, FileAccess.Write))
                {
                    foreach (byte[] part in new[] {
                        Members.Unpack(settings.fileHeader),
                        settings.dotSetSegment.WriteDotSetHeader(), settings.dotSetSegment.WriteDotSetChunkPair(),
                        settings.maintenanceSegment.WriteMaintenanceHeader(), settings.maintenanceSegment.WriteMaintenanceChunkPair(),
                        settings.intellisetSegment.WriteIntellisetHeader(), settings.intellisetSegment.WriteIntellisetChunkPair() })
                    {
                        stream.Write(part, 0, part.Length);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                CANLogger.WriteLog(string.Format("Settings WriteSetup Message: {0} \n StackTrace {1}", ex.Message, ex.StackTrace));
                return false;
            }
        }

        /// <summary>
        /// Gives the definitions the values the read file holds for their intelliset ids; the
        /// others keep theirs.
        /// </summary>
        public List<Parameter> LoadEntireSettingFile(List<Parameter> definitions)
        {
            List<Parameter> result = new List<Parameter>(definitions);
            if (settingsFile == null)
                return result;

            IntellisetModelInfo modelInfo;
            SystemConfigData.INSTANCE.ModelIntellisetData.TryGetValue((SystemConfigData.ModelMappingId)settingsFile.fileHeader.UnitModelType, out modelInfo);
            Dictionary<int, string> values = new Dictionary<int, string>();
            foreach (RenritiaChunkPair pair in settingsFile.maintenanceSegment.maintenanceInformation)
                ReadValues(pair, modelInfo, values, definitions);
            ReadValues(settingsFile.intellisetSegment.intellisetChunkPair, modelInfo, values, definitions);

            foreach (Parameter parameter in definitions)
            {
                string value;
                if (values.TryGetValue(parameter.IntellisetId, out value))
                    parameter.Value = value;
            }

            return result;
        }

        /// <summary>
        /// Walks a chunk pair's ids and data side by side, each value taking the width the writer
        /// gave it (from the definition's data type, else the setting table's). Packed and lockout values go straight to their member definitions. Stops at an
        /// id the setting table does not know (its width is unknown) or where the data runs out.
        /// </summary>
        private static void ReadValues(RenritiaChunkPair pair, IntellisetModelInfo modelInfo, Dictionary<int, string> values, List<Parameter> definitions)
        {
            byte[] data = pair.ParameterDataStream;
            int offset = 0;
            foreach (int id in pair.IntellisetIdCollection)
            {
                IntellisetElementInfo info;
                if (!SystemConfigData.INSTANCE.SetFileParameters.TryGetValue(id, out info))
                    return;
                IntellisetModelExtras packet = null, lockout = null;
                if (info.HasPacketParams)
                    modelInfo?.PacketStructureSSIDCollection?.TryGetValue(id, out packet);
                else if (info.HasLockoutParams)
                    modelInfo?.LockoutParameterCollection?.TryGetValue(id, out lockout);

                bool isFloat = (definitions.Find(x => x.IntellisetId == id)?.DataType ?? info.ValueType) == typeof(float);
                int bitLength = packet != null ? packet.BitLength : lockout != null ? (lockout.BitLength > 0 ? lockout.BitLength : 8)
                    : info.BitLength > 0 ? info.BitLength : isFloat ? 32 : 8;
                int length = (bitLength + 7) / 8;
                if (offset + length > data.Length)
                    return;
                ulong bits = 0;
                for (int index = 0; index < length; index++)
                    bits |= (ulong)data[offset + index] << (8 * index);
                offset += length;

                if (packet != null)
                {
                    RenritiaPacketStructure structure = new RenritiaPacketStructure(packet);
                    for (int index = 0; index < structure.Parameters.Count; index++)
                    {
                        int width = RenritiaSettingsUtility.GetPartitionWidth(structure, index);
                        values[structure.Parameters[index].IntellisetId] = ((bits >> structure.PartitionOffsets[index]) & ((1UL << width) - 1)).ToString();
                    }
                }
                else if (lockout != null)
                {
                    RenritiaLockoutBitFormat format = new RenritiaLockoutBitFormat(lockout);
                    for (int index = 0; index < format.Parameters.Count; index++)
                    {
                        bool isLocked = ((bits >> format.BitOffsets[index]) & 1) == 1;
                        definitions.FindAll(x => x.IntellisetId == format.Parameters[index].IntellisetId).ForEach(x => x.IsLocked = isLocked);
                    }
                }
                else if (info.BitLength == 0 && isFloat)
                    values[id] = BitConverter.ToSingle(data, offset - length).ToString();
                else
                    values[id] = bits.ToString();
            }
        }
    }
}
