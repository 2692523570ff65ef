/*
 * Reads and builds the top-level header of a settings file and creates the intelliset, maintenance
 * and dot-set segment objects that handle the sections it points to. The constructor that takes a
 * buffer is for reading, and ReadConfigFileHeader parses the header from the start of that buffer.
 * The constructor without a buffer is for building a file, and LoadConfigFileHeader then fills a
 * header from section offsets and sizes, the target file name and the application version. Both
 * constructors pass the model number to RenritiaSettingsUtility.SetControllerName before any
 * segment is created.
 */
using VELNOLOR.Core.Models;
using System;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using Renritia.Common;
using Renritia.Common.Resources;

namespace VELNOLOR.DataLink.Renritia
{
    /// <summary>
    /// Class for Renritia File format
    /// </summary>
    internal class RenritiaSettingsFile
    {
        private const int chunkHeaderSize = 4;

        private const int messageSize = 30;

        private const int drConfigSize = 32;

        private string fileName = string.Empty;

        /// <summary>
        /// Set only by the constructor that takes a buffer; ReadConfigFileHeader depends on it.
        /// </summary>
        private byte[] fileBuffer;

        private ModelInfo mModelInfo;

        public RenritiaConfigurationFileHeader fileHeader;

        public RenritiaIntellisetSegment intellisetSegment;
        public RenritiaIntellisetSegment intellisetOldSegment;
        public RenritiaMaintenanceSegment maintenanceSegment;
        public RenritiaDotSetSegment dotSetSegment;

        /// <summary>
        /// Constructor to intialize the RenritiaSettingsFile object
        /// </summary>
        /// <param name="fileBuffer"></param>
        public RenritiaSettingsFile(byte[] fileBuffer, ModelInfo modelInfo)
        {
            AuditHandler.Trace("Enter: RenritiaSettingsFile.RenritiaSettingsFile");
            this.mModelInfo = modelInfo;
            RenritiaSettingsUtility.SetControllerName(modelInfo.UnitModelNumber);
            this.intellisetSegment = new RenritiaIntellisetSegment(modelInfo);
            this.maintenanceSegment = new RenritiaMaintenanceSegment(this.mModelInfo);
            this.dotSetSegment = new RenritiaDotSetSegment(this.mModelInfo);
            this.fileBuffer = fileBuffer;
            AuditHandler.Trace("Exit: RenritiaSettingsFile.RenritiaSettingsFile");
        }

        public RenritiaSettingsFile(ModelInfo modelInfo)
        {
            AuditHandler.Trace("Enter: RenritiaSettingsFile.RenritiaSettingsFile");
            this.mModelInfo = modelInfo;
            RenritiaSettingsUtility.SetControllerName(this.mModelInfo.UnitModelNumber);
            this.intellisetSegment = new RenritiaIntellisetSegment(mModelInfo);
            this.maintenanceSegment = new RenritiaMaintenanceSegment(this.mModelInfo);
            this.dotSetSegment = new RenritiaDotSetSegment(this.mModelInfo);
            this.intellisetOldSegment = new RenritiaIntellisetSegment(mModelInfo);
            AuditHandler.Trace("Exit: RenritiaSettingsFile.RenritiaSettingsFile");
        }

        /// <summary>
        /// ReadConfigFileHeader
        /// </summary>
        /// <returns></returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public RenritiaConfigurationFileHeader ReadConfigFileHeader()
        {
            AuditHandler.Trace("Enter: RenritiaSettingsFile.ReadConfigFileHeader");
            // The parsed header is returned but not stored in the fileHeader field; the caller
            // decides where to keep it.
            RenritiaConfigurationFileHeader fileHeader = new RenritiaConfigurationFileHeader();
            int fileHeaderSize = Members.GetSize(fileHeader);
            byte[] headerReceived = new byte[fileHeaderSize];
            // A buffer shorter than the header throws before any copy is made; a longer buffer is
            // fine, since only the leading header bytes are used.
            if (fileBuffer.Length < fileHeaderSize)
                throw new InvalidSettingsFile("Invalid IntelliSet File");

            System.Buffer.BlockCopy(fileBuffer, 0, headerReceived, 0, fileHeaderSize);
            fileHeader = (RenritiaConfigurationFileHeader)Members.Pack(headerReceived, fileHeader.GetType());
            AuditHandler.Trace("Exit: RenritiaSettingsFile.ReadConfigFileHeader");
            return fileHeader;
        }

        /// <summary>
        /// LoadConfigFileHeader
        /// </summary>
        /// <param name="fileHeader"></param>
        /// <param name="intellisetOldHeader"></param>
        /// <param name="intellisetOffset"></param>
        /// <param name="maintenanceOffset"></param>
        /// <param name="dotSetOffset"></param>
        /// <param name="intellisetSize"></param>
        /// <param name="maintenanceSize"></param>
        /// <param name="dotSetSize"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public int LoadConfigFileHeader(ref RenritiaConfigurationFileHeader fileHeader, int intellisetOldHeader, int intellisetOffset, int maintenanceOffset, int dotSetOffset, int intellisetSize, int maintenanceSize, int dotSetSize, string filename)
        {
            AuditHandler.Trace("Enter: RenritiaSettingsFile.LoadConfigFileHeader");
            int byteIndex = 0;
            int fileHeaderSize = Members.GetSize(fileHeader);
            byte[] header = new byte[fileHeaderSize];
            // The header passed in by ref is replaced with a zero-filled one, so none of the
            // caller's earlier field values remain.
            fileHeader = (RenritiaConfigurationFileHeader)Members.Pack(header, fileHeader.GetType());

            fileHeader.dotset = Utilities.StrToByteArray(ConstantResource.DotSetFileType);
            fileHeader.nIntellOffset1 = intellisetOffset;
            // Offsets are stored as full ints, but each size is cast to ushort, so only its low 16
            // bits are kept.
            fileHeader.nIntellSize = (ushort)intellisetSize;
            fileHeader.nMaintOffset1 = maintenanceOffset;
            fileHeader.nMaintSize = (ushort)maintenanceSize;
            fileHeader.nDotSetOffset1 = dotSetOffset;
            fileHeader.nDotSetSize = (ushort)dotSetSize;
            // Goes through a string and Byte.Parse, so a MappingID whose text is not a number from
            // 0 to 255 throws.
            fileHeader.UnitModelType = Byte.Parse(mModelInfo.MappingID.ToString());

            FileInfo actualFileInfo = new FileInfo(filename);
            string padding = "";
            // Removes the last four characters of the file name; for example, Example.set becomes
            // Example. A name shorter than four characters makes Substring throw.
            string actFileName = actualFileInfo.Name.Substring(0, actualFileInfo.Name.Length - 4);
            var len = actFileName.Length;
            // Shorter names are padded with spaces to 25 characters. Example is 7 characters, so
            // it gets 18 spaces; longer names are cut to 25 by the Substring below.
            if (len < 25)
            {
                for (byteIndex = 0; byteIndex < 25 - len; byteIndex++)
                {
                    padding += " ";
                }
                actFileName = actFileName + padding;
            }
            fileHeader.FileName = Utilities.StrToByteArray(actFileName.Substring(0, 25));
            fileHeader.FileType = 0;
            fileHeader.DotSetFormatVersionBytes = 1;
            fileHeader.nMiscSize = 29;

            // WelveViaVersion needs at least four dot-separated parts, or array[3] throws. The
            // first three must be numbers from 0 to 255 for Convert.ToByte.
            string[] array = Utilities.WelveViaVersion.Split('.');
            string buildVersion = string.Format("{0:00}.{1:00}.{2:00}.{3}", array[0], array[1], array[2], array[3]);

            buildVersion = "WELVEVIA" + buildVersion;
            fileHeader.appName = Utilities.StrToByteArray(buildVersion);

            fileHeader.nullTerminatedString = 0;
            fileHeader.numberOfBytesInBuildVersion = 5;
            fileHeader.majorVersion = Convert.ToByte(array[0]);
            fileHeader.minorVersion = Convert.ToByte(array[1]);
            fileHeader.buildVersion = Convert.ToByte(array[2]);
            fileHeader.setFileCreatedMode = 0;
            fileHeader.nMiscCheckSum = 0;
            // Returns the header size; the caller uses the header that was updated through the ref
            // parameter.
            return fileHeaderSize;
        }
    }
}
