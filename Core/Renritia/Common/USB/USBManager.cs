/*
 * Finds removable USB sticks that carry a CARRIER folder, checks the two security files on them,
 * and moves configuration, program and download data between the stick, its archive folders and
 * the PC. GetConnectedCarrierUSBDevices asks WMI for USB disks, runs ReadSecurityFilesFromUSB on
 * each CARRIER folder, and builds a USBDeviceInfo for each stick that passes. The read step fills
 * _secFile1, _secFile2 and the three validity flags on this instance. WriteSecurityFileToUSB later
 * reuses the masked serial CRC kept in _secFile2, so a successful read must come first. All
 * bitwise CRC work runs through the shared mCRC register, which callers reset to zero before each
 * fresh sum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Management;
using Renritia.Common.Resources;
namespace Renritia.Common.USB
{
    public class USBManager
    {
        /// <summary>
        /// Parsed content of READ_1.DAT: random bytes followed by their CRC. RandomData is always
        /// allocated at the maximum size of 30 bytes, and RandomDataSize records how many of those
        /// bytes came from the file.
        /// </summary>
        public class SecFile1InfoType
        {
            private int _randomDataSize;
            public int RandomDataSize
            {
                set { _randomDataSize = value; }
                get { return _randomDataSize; }
            }

            private byte[] _randomData;
            public byte[] RandomData
            {
                set { _randomData = value; }
                get { return _randomData; }
            }

            private UInt16 _dataCRC;
            public UInt16 DataCRC
            {
                set { _dataCRC = value; }
                get { return _dataCRC; }
            }

            public SecFile1InfoType()
            {
                _randomData = new byte[SECURITY_FILE_1_RANDOM_DATA_MAX_SIZE];
            }
        }

        /// <summary>
        /// Parsed content of READ_2.DAT. Its 24 bytes are laid out as 8 random bytes, the masked
        /// serial CRC, 4 random bytes, the secure section CRC, 6 random bytes and a CRC over the
        /// first 22 bytes, with each CRC taking 2 bytes.
        /// </summary>
        public class SecFile2InfoType
        {
            private byte[] _randomData1;
            public byte[] RandomData1
            {
                set { _randomData1 = value; }
                get { return _randomData1; }
            }

            private UInt16 _maskedSerialNumberCRC;
            public UInt16 MaskedSerialNumberCRC
            {
                set { _maskedSerialNumberCRC = value; }
                get { return _maskedSerialNumberCRC; }
            }

            private byte[] _randomData2;
            public byte[] RandomData2
            {
                set { _randomData2 = value; }
                get { return _randomData2; }
            }

            private UInt16 _secureSectionCRC;
            public UInt16 SecureSectionCRC
            {
                set { _secureSectionCRC = value; }
                get { return _secureSectionCRC; }
            }

            private byte[] _randomData3;
            public byte[] RandomData3
            {
                set { _randomData3 = value; }
                get { return _randomData3; }
            }

            private UInt16 _dataCRC;
            public UInt16 DataCRC
            {
                set { _dataCRC = value; }
                get { return _dataCRC; }
            }

            /// <summary>
            /// These sizes match the SECURITY_FILE_2_RANDOM_DATA_* constants and the offsets 0, 10
            /// and 16 that ReadSecurityFilesFromUSB copies into.
            /// </summary>
            public SecFile2InfoType()
            {
                _randomData1 = new byte[8];
                _randomData2 = new byte[4];
                _randomData3 = new byte[6];
            }
        }

        /// <summary>
        /// Kind of stick, chosen by which CARRIER subfolder exists. The alias members share their
        /// targets' values, so Config equals Configuration and Renritia equals NoUsb. Because of
        /// this they can't be separate case labels in one switch, and ToString on such a value may
        /// print either name.
        /// </summary>
        public enum WelveViaUSBType
        {
            NoUsb,
            None,
            Download,
            Program,
            Configuration,
            // The names the USB operations page uses for the same stick types
            Config = Configuration,
            ADXFilesExtraction = Download,
            Renritia = NoUsb,
        }

        #region Data Members
        /// <summary>
        /// The random part of READ_1.DAT is 14 to 30 bytes long, so the whole file, including its
        /// 2-byte CRC, must be 16 to 32 bytes to be parsed.
        /// </summary>
        public const int SECURITY_FILE_1_RANDOM_DATA_MIN_SIZE = 14;
        public const int SECURITY_FILE_1_RANDOM_DATA_MAX_SIZE = 30;
        public const int SECURITY_FILE_2_RANDOM_DATA_1_SIZE = 8;
        public const int SECURITY_FILE_2_RANDOM_DATA_2_SIZE = 4;
        public const int SECURITY_FILE_2_RANDOM_DATA_3_SIZE = 6;

        /// <summary>
        /// These public names keep Windows backslashes, while the private folder paths below are
        /// converted to the platform separator.
        /// </summary>
        public const string USB_ROOT_FOLDER = @"CARRIER\";
        public const string USB_OPTION_FOLDER = @"OPTION\";
        public const string USB_SECURITY_FILE_1 = "READ_1.DAT";
        public const string USB_SECURITY_FILE_2 = "READ_2.DAT";

        /// <summary>
        /// Each path starts and ends with a separator and is appended directly to a drive name such
        /// as "E:", giving "E:\CARRIER\CONFIG\". On Windows the Replace leaves the string
        /// unchanged.
        /// </summary>
        private static readonly string USB_CONFIG_FOLDER = @"\CARRIER\CONFIG\".Replace('\\', Path.DirectorySeparatorChar);
        private static readonly string USB_PROGRAM_FOLDER = @"\CARRIER\PROGRAM\".Replace('\\', Path.DirectorySeparatorChar);
        private static readonly string USB_DOWNLOAD_FOLDER = @"\CARRIER\DOWNLOAD\".Replace('\\', Path.DirectorySeparatorChar);
        private static readonly string USB_ARCHIVE__CONFIG_FOLDER = @"\CARRIER\ARCHIVE\CONFIG\".Replace('\\', Path.DirectorySeparatorChar);
        private static readonly string USB_ARCHIVE_PROGRAM_FOLDER = @"\CARRIER\ARCHIVE\PROGRAM\".Replace('\\', Path.DirectorySeparatorChar);
        private static readonly string USB_ARCHIVE_DOWNLOAD_FOLDER = @"\CARRIER\ARCHIVE\DOWNLOAD\".Replace('\\', Path.DirectorySeparatorChar);


        /// <summary>
        /// Set by ReadSecurityFilesFromUSB. _secFile2 is read again by WriteSec2USBFile, which
        /// throws a null reference if no READ_2.DAT of the right length was read first on this
        /// instance.
        /// </summary>
        private SecFile1InfoType _secFile1;
        private SecFile2InfoType _secFile2;
       
        /// <summary>
        /// Set only by ReadSecurityFilesFromUSB and kept until the next call. A stick counts as
        /// valid only when all three are true.
        /// </summary>
        public bool SecFile1Valid { get; private set; }
        public bool SecFile2Valid { get; private set; }
        public bool SecureSectionValid { get; private set; }
        #endregion

        #region USB External Storage Device Operations


        /// <summary>
        /// Find all USBDevices
        /// </summary>
        public List<USBDeviceInfo> GetConnectedCarrierUSBDevices()
        {
            // Holds one entry per logical disk that passes every check. The list is returned empty
            // rather than null when WMI fails, because the outer catch swallows all exceptions.
            List<USBDeviceInfo> CarrierUSBInfoColl = new List<USBDeviceInfo>();

            try
            {
                // Win32_DiskDrive is the WMI class for physical disks. Its InterfaceType and
                // MediaType properties decide whether a disk is treated as a USB stick.
                ManagementClass oMgmtClass = new ManagementClass("Win32_Diskdrive");
                foreach (ManagementObject oManObject in oMgmtClass.GetInstances())
                {

                    if (!(oManObject["InterfaceType"] == null || oManObject["MediaType"] == null))
                    {
                        bool isFound = false;
                        // On Windows with major version 6 or later, MediaType is compared after
                        // upper-casing, so any capitalisation of "Removable media" matches. Older
                        // versions must report the tab-containing text on the next branch exactly.
                        if (Environment.OSVersion.Version.Major >= 6)
                        {
                            if (oManObject["InterfaceType"].ToString() == "USB" && oManObject["MediaType"].ToString().ToUpper() == "REMOVABLE MEDIA")
                                isFound = true;
                        }
                        else if (oManObject["InterfaceType"].ToString() == "USB" && oManObject["MediaType"].ToString() == "Removable media other than\tfloppy")
                        {
                            isFound = true;
                        }

                        if (isFound)
                        {
                            // Walks from the disk to its partitions and then to their logical
                            // volumes, because only the logical disk carries the drive letter.
                            foreach (ManagementObject oDiskPartition in oManObject.GetRelated("Win32_DiskPartition"))
                            {
                                foreach (ManagementObject oReturn in oDiskPartition.GetRelated("Win32_LogicalDisk"))
                                {
                                    // In Win32_LogicalDisk, DriveType 2 means a removable disk.
                                    // Other volumes on the same USB disk are skipped.
                                    if (oReturn["DriveType"].ToString() == "2")
                                    {
                                        try
                                        {
                                            // Name is the drive letter with its colon, such as
                                            // "E:", which is the form CreateDeviceInfo and the
                                            // folder constants expect.
                                            string driveLetter = oReturn["Name"].ToString();
                                            string rootfolderPath = string.Format(@"{0}\Carrier", driveLetter);

                                            // Directory.Exists ignores case on Windows, so
                                            // "Carrier" here also finds the upper-case CARRIER
                                            // folder used by the other paths.
                                            if (Directory.Exists(rootfolderPath))
                                            {
                                                // Besides returning the verdict, this call
                                                // overwrites _secFile1, _secFile2 and the validity
                                                // flags. After a scan they therefore describe the
                                                // last stick that was read.
                                                Tuple<bool, string, string> validationres = ReadSecurityFilesFromUSB(rootfolderPath);

                                                if (validationres.Item1)
                                                {
                                                    // GetWelveViaUSBType returns None, never NoUsb, when
                                                    // no type folder exists. Valid sticks without
                                                    // CONFIG, PROGRAM or DOWNLOAD are therefore listed
                                                    // too.
                                                    WelveViaUSBType usbType = GetWelveViaUSBType(driveLetter);
                                                    if (usbType != WelveViaUSBType.NoUsb)
                                                    {
                                                        // Any exception while building the info lands in the
                                                        // catch below and drops only this stick. One example
                                                        // is an SW folder name shorter than eight characters
                                                        // in GetSoftwareVer.
                                                        USBDeviceInfo devInfo = CreateDeviceInfo(driveLetter);
                                                        devInfo.WelveViaUSBType = usbType;
                                                        CarrierUSBInfoColl.Add(devInfo);
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            //Formatted None Compatible USBs ex: NTFS
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception) { }
            return CarrierUSBInfoColl;
        }

        /// <summary>
        /// Builds the full description of one stick from its drive name. The name must end in one
        /// extra character, such as the colon of "E:", because that last character is cut off for
        /// the device names; an empty string makes Substring throw.
        /// </summary>
        public USBDeviceInfo CreateDeviceInfo(string driveName)
        {
            USBDeviceInfo usbInfo = new USBDeviceInfo();
            // For "E:" this gives the resource text followed by "_E". The display name uses a
            // double underscore instead.
            usbInfo.DeviceName = ControlResource.OfflineStorageDevice_tnUSB + "_" + driveName.Substring(0, driveName.Length - 1);
            usbInfo.DisplayDeviceName = ControlResource.OfflineStorageDevice_tnUSB + "__" + driveName.Substring(0, driveName.Length - 1);
            // A new GUID is created on every call, so the same stick gets a different DeviceID
            // each time it is scanned.
            usbInfo.DeviceID = Guid.NewGuid();
            usbInfo.USBDriveName = driveName;
            usbInfo.USBConfigFiles = GetSetFilesFromUSB(driveName);
            usbInfo.DownloadedFiles = GetDownloadedFilesFromUSB(driveName);
            usbInfo.NumberOfExtractions = GetNumberOfDwnlds(usbInfo);
            usbInfo.SoftwareVersion = GetSoftwareVer(usbInfo);
            DiskInfo diskInfo = Utilities.GetDiskInfo(driveName);
            usbInfo.TotalSpace = diskInfo.TotalSize;
            usbInfo.FreeSpace = diskInfo.FreeSpace;
            usbInfo.USBDriveVolumeLabel = diskInfo.VolumeLable;
            usbInfo.WelveViaUSBType = GetWelveViaUSBType(driveName);
            return usbInfo;
        }

        /// <summary>
        /// Checks the folders in a fixed priority. A stick holding both PROGRAM and DOWNLOAD is
        /// reported as Program, and one with CONFIG and DOWNLOAD as Configuration. With none of the
        /// three folders the result is None.
        /// </summary>
        public WelveViaUSBType GetWelveViaUSBType(string usbDriveName)
        {
            if (System.IO.Directory.Exists(usbDriveName + USB_PROGRAM_FOLDER))
                return WelveViaUSBType.Program;
            else if (System.IO.Directory.Exists(usbDriveName + USB_CONFIG_FOLDER))
                return WelveViaUSBType.Configuration;
            else if (System.IO.Directory.Exists(usbDriveName + USB_DOWNLOAD_FOLDER))
                return WelveViaUSBType.Download;
            else
                return WelveViaUSBType.None;
        }

        /// <summary>
        /// Returns only the top-level *.cfg files of CONFIG, or an empty list when the folder is
        /// missing.
        /// </summary>
        private List<FileInfo> GetSetFilesFromUSB(string usbDriveName)
        {
            List<FileInfo> setFiles = new List<FileInfo>();
            DirectoryInfo configFolder = new DirectoryInfo(usbDriveName + USB_CONFIG_FOLDER);
            configFolder.Refresh();

            if (configFolder.Exists)
            {
                foreach (FileInfo setFile in configFolder.GetFiles("*.cfg"))
                {
                    setFiles.Add(setFile);
                }
            }
            return setFiles;
        }

        /// <summary>
        /// Returns the *.ADX files directly in DOWNLOAD. Files in subfolders are left out here,
        /// unlike in GetNumberOfDwnlds and the archive and copy methods, which search recursively.
        /// </summary>
        private List<FileInfo> GetDownloadedFilesFromUSB(string usbDriveName)
        {
            List<FileInfo> downloadFiles = new List<FileInfo>();
            DirectoryInfo downloadFolder = new DirectoryInfo(usbDriveName + USB_DOWNLOAD_FOLDER);
            downloadFolder.Refresh();

            if (downloadFolder.Exists)
            {
                foreach (FileInfo downloadFile in downloadFolder.GetFiles("*.ADX"))
                {
                    downloadFiles.Add(downloadFile);
                }
            }
            return downloadFiles;
        }

        /// <summary>
        /// Replaces the stick's configuration with one file. A null device does nothing, and a file
        /// of the same name already in CONFIG is overwritten.
        /// </summary>
        public void WriteConfigFileToDevice(USBDeviceInfo device, string filePath)
        {
            if (device != null)
            {
                string USBConfigFolder = device.USBDriveName + USB_CONFIG_FOLDER;

                //Archive Old Config Data
                if (System.IO.Directory.Exists(USBConfigFolder))
                {
                    // Any file counts here, not only *.cfg. ArchiveUSBConfigData then moves the
                    // .cfg files and, given true, deletes the whole CONFIG folder, so other files
                    // in it are removed without being archived.
                    if (System.IO.Directory.GetFiles(USBConfigFolder).Length > 0)
                    {
                        ArchiveUSBConfigData(device, true);
                    }
                }

                // CreateDirectory also creates CARRIER when it is missing, and does nothing when
                // the folder already exists.
                DirectoryInfo downloadFolder = System.IO.Directory.CreateDirectory(USBConfigFolder); //If folders not existed, the folder wil be created
                FileInfo configFile = new FileInfo(filePath);
                configFile.CopyTo(System.IO.Path.Combine(USBConfigFolder, configFile.Name), true);
            }
        }

        /// <summary>
        /// Archives the SW* folders of the old PROGRAM folder, deletes it, and fills a new one with
        /// a recursive copy of dirPath. The device is used without a null check.
        /// </summary>
        public void WriteProgramFolderToDevice(USBDeviceInfo device, string dirPath)
        {
            DirectoryInfo srcDir = new DirectoryInfo(dirPath);

            string usbProgramFolder = device.USBDriveName + USB_PROGRAM_FOLDER;

            if (System.IO.Directory.Exists(usbProgramFolder))
            {
                // Archive Old Folder
                ArchiveProgramFolder(device, true);
            }
            DirectoryInfo destDir = System.IO.Directory.CreateDirectory(usbProgramFolder);
            CopyDirectoryContent(srcDir, destDir);
        }

        /// <summary>
        /// Creates DOWNLOAD, and CARRIER above it, when missing. A null device or an existing
        /// folder leaves the stick unchanged.
        /// </summary>
        public void CreateDownloadUSBFolder(USBDeviceInfo usbDeviceInfo)
        {
            if (usbDeviceInfo != null)
            {
                string downloadUSBFolder = usbDeviceInfo.USBDriveName + USB_DOWNLOAD_FOLDER;
                DirectoryInfo usbDownLoadFolder = new DirectoryInfo(downloadUSBFolder);
                if (usbDownLoadFolder.Exists)
                {
                    return;
                }
                System.IO.Directory.CreateDirectory(downloadUSBFolder);
            }
        }

        /// <summary>
        /// Moves the named *.ADX files from DOWNLOAD and its subfolders into ARCHIVE\DOWNLOAD as
        /// one flat list; with deleteDirectory it then removes DOWNLOAD with everything left in it.
        /// Returns true also when the device is null or DOWNLOAD is missing. Returns false on any
        /// exception, including a null fileNames list.
        /// </summary>
        public bool ArchiveExtractionData(USBDeviceInfo devinfo, List<string> fileNames, bool deleteDirectory = false)
        {
            try
            {
                if (devinfo != null)
                {
                    DirectoryInfo folder = new DirectoryInfo(devinfo.USBDriveName + USB_DOWNLOAD_FOLDER);
                    if (folder.Exists)
                    {
                        //Remove ReadOnly Attributes To allow for File move
                        Utilities.RemoveReadOnlyAttribute(folder);
                        folder.Refresh();

                        // Searches all subfolders, so files from nested folders end up side by
                        // side in the archive folder.
                        FileInfo[] downloadFiles = folder.GetFiles("*.ADX", SearchOption.AllDirectories);
                        string archiveUSBFolder = devinfo.USBDriveName + USB_ARCHIVE_DOWNLOAD_FOLDER;
                        if (!Directory.Exists(archiveUSBFolder))
                        {
                            // Also creates ARCHIVE when needed, before any file is moved.
                            System.IO.Directory.CreateDirectory(archiveUSBFolder);
                        }                        
                        foreach (var item in downloadFiles)
                        {
                            string finalFname = string.Empty;

                            // Names are compared exactly, including case, against item.Name. Files
                            // not in fileNames stay where they are.
                            if(!string.IsNullOrWhiteSpace(fileNames.Find(x=>x == item.Name)))
                            {
                                finalFname = Path.Combine(archiveUSBFolder, item.Name);
                                bool isFileExists = System.IO.File.Exists(finalFname);
                                //if already exists of with same Name then give a new name everytime 
                                if (isFileExists)
                                {
                                    do
                                    {
                                        finalFname = Path.Combine(archiveUSBFolder, item.Name);
                                        // The timestamp is inserted at the first dot of the whole
                                        // path. For an archive path with no other dots, "A.B.ADX"
                                        // becomes "A_<yyyyMMddTHHmmss>.ADX". The stamp has
                                        // one-second resolution, so if that name is also taken,
                                        // the loop keeps checking until the clock moves on.
                                        finalFname = finalFname.Remove(finalFname.IndexOf(".")) + "_" + System.DateTime.Now.ToString("yyyyMMddTHHmmss") + ".ADX";
                                        isFileExists = System.IO.File.Exists(finalFname);
                                    } while (isFileExists);
                                }

                                //perform archive operations
                                item.CopyTo(finalFname, true);
                                // Copying and then deleting acts as a move. If the copy throws,
                                // the source stays in place and the method returns false.
                                item.Delete();
                            }                           
                        }
                        folder.Refresh();
                        if (deleteDirectory)
                            System.IO.Directory.Delete(folder.FullName, true);

                    }

                }
                return true;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Moves every top-level *.cfg file of CONFIG into ARCHIVE\CONFIG and optionally deletes
        /// CONFIG afterwards. A missing CONFIG folder does nothing, and a null device throws.
        /// </summary>
        public void ArchiveUSBConfigData(USBDeviceInfo usbDeviceInfo, bool deleteUSBDirectory = false)
        {
            string USBConfigFolder = usbDeviceInfo.USBDriveName + USB_CONFIG_FOLDER;

            if (System.IO.Directory.Exists(USBConfigFolder))
            {
                string archiveUSBFolder = usbDeviceInfo.USBDriveName + USB_ARCHIVE__CONFIG_FOLDER;

                if (!Directory.Exists(archiveUSBFolder))
                {
                    System.IO.Directory.CreateDirectory(archiveUSBFolder);
                }
                foreach (FileInfo oldSetFile in GetSetFilesFromUSB(usbDeviceInfo.USBDriveName))
                {
                    string finalFname = Path.Combine(archiveUSBFolder, oldSetFile.Name);
                    bool isFileExists = System.IO.File.Exists(finalFname);
                    //if already exists of with same Name then give a new name everytime 
                    if (isFileExists)
                    {
                        do
                        {
                            // On a name clash, the stored name is cut at its first dot. It is then
                            // given "_", the timestamp and the extension from
                            // ConstantResource.DotSetFileType, and this repeats until an unused
                            // name is found.
                            finalFname = Path.Combine(archiveUSBFolder, oldSetFile.Name.Remove(oldSetFile.Name.IndexOf(".")));
                            finalFname = finalFname + "_" + System.DateTime.Now.ToString("yyyyMMddTHHmmss") + ConstantResource.DotSetFileType;
                            isFileExists = System.IO.File.Exists(finalFname);
                        } while (isFileExists);
                    }

                    //perform archive operations
                    oldSetFile.CopyTo(finalFname, true);
                    oldSetFile.Delete();
                }

                if (deleteUSBDirectory)
                    System.IO.Directory.Delete(USBConfigFolder, true);
            }
        }

        /// <summary>
        /// Copies each SW* folder of PROGRAM into ARCHIVE\PROGRAM under its own name, then deletes
        /// PROGRAM when deleteUSBDirectory is set. CopyDirectoryContent makes the copies and also
        /// creates the archive folders.
        /// </summary>
        public void ArchiveProgramFolder(USBDeviceInfo usbDeviceInfo, bool deleteUSBDirectory = false)
        {
            string usbProgramFolder = usbDeviceInfo.USBDriveName + USB_PROGRAM_FOLDER;

            if (System.IO.Directory.Exists(usbProgramFolder))
            {
                DirectoryInfo usbDir = new DirectoryInfo(usbProgramFolder);
                usbDir.Refresh();
                // Archive USB programFolder
                string archiveUSBFolder = usbDeviceInfo.USBDriveName + USB_ARCHIVE_PROGRAM_FOLDER;

                // Only top-level folders whose names start with SW are archived. Other folders and
                // loose files in PROGRAM are not copied, and they are lost if PROGRAM is deleted
                // afterwards.
                foreach (string softwarePackageDirectory in System.IO.Directory.GetDirectories(usbProgramFolder, "SW*"))
                {
                    string[] softwarePackageDirs = softwarePackageDirectory.Split(Path.DirectorySeparatorChar);
                    // The last path segment is the folder name, such as "SW010203".
                    // archiveUSBFolder ends with a separator, so plain concatenation yields a
                    // valid path.
                    string finalFolderName = archiveUSBFolder + softwarePackageDirs[softwarePackageDirs.Length - 1];

                    bool isFileExists = System.IO.Directory.Exists(finalFolderName);
                    //if already exists of with same Name then give a new name everytime 
                    if (isFileExists)
                    {
                        do
                        {
                            finalFolderName = archiveUSBFolder + softwarePackageDirs[softwarePackageDirs.Length - 1];
                            // On a clash, "_" and a timestamp are appended to the folder name.
                            finalFolderName = finalFolderName + "_" + System.DateTime.Now.ToString("yyyyMMddTHHmmss");
                            isFileExists = System.IO.File.Exists(finalFolderName);
                        } while (isFileExists);
                    }

                    DirectoryInfo destDir = new DirectoryInfo(finalFolderName);
                    destDir.Refresh();
                    DirectoryInfo srcDir = new DirectoryInfo(softwarePackageDirectory);
                    CopyDirectoryContent(srcDir, destDir);
                }

                if (deleteUSBDirectory)
                    System.IO.Directory.Delete(usbProgramFolder, true);
            }
        }

        /// <summary>
        /// Copies the named *.ADX files from DOWNLOAD and its subfolders into pcFolderPath,
        /// creating that folder when needed; the stick keeps its files. The return rules are the
        /// same as for ArchiveExtractionData.
        /// </summary>
        public bool CopyUSBDownloadFilesToPC(USBDeviceInfo devinfo, List<string> fileNames, string pcFolderPath)
        {
            try
            {
                if (devinfo != null)
                {
                    DirectoryInfo usbFolder = new DirectoryInfo(devinfo.USBDriveName + USB_DOWNLOAD_FOLDER);
                    if (usbFolder.Exists)
                    {
                        //Remove ReadOnly Attributes To allow for Copy
                        Utilities.RemoveReadOnlyAttribute(usbFolder);
                        usbFolder.Refresh();

                        FileInfo[] downloadFiles = usbFolder.GetFiles("*.ADX", SearchOption.AllDirectories);
                        if (!Directory.Exists(pcFolderPath))
                        {
                            System.IO.Directory.CreateDirectory(pcFolderPath);
                        }

                        foreach (var item in downloadFiles)
                        {
                            string finalFname = string.Empty;

                            // Uses the same exact, case-sensitive name selection as
                            // ArchiveExtractionData.
                            if (!string.IsNullOrWhiteSpace(fileNames.Find(x => x == item.Name)))
                            {
                                finalFname = Path.Combine(pcFolderPath, item.Name);
                                bool isFileExists = System.IO.File.Exists(finalFname);
                                //if already exists of with same Name then give a new name everytime 
                                if (isFileExists)
                                {
                                    do
                                    {
                                        finalFname = Path.Combine(pcFolderPath, item.Name);
                                        // Unlike the archive methods, this puts the timestamp
                                        // before the last dot, so "A.B.ADX" becomes
                                        // "A.B_<yyyyMMddTHHmmss>.ADX".
                                        finalFname = finalFname.Remove(finalFname.LastIndexOf(".")) + "_" + System.DateTime.Now.ToString("yyyyMMddTHHmmss") + ".ADX";
                                        isFileExists = System.IO.File.Exists(finalFname);
                                    } while (isFileExists);
                                }

                                //perform archive operations
                                item.CopyTo(finalFname, true);
                            }
                        }

                        usbFolder.Refresh();
                    }

                }
                return true;
            }
            catch (Exception) { return false; }
        }

        ///Copy  all the file recursively       
        private void CopyDirectoryContent(DirectoryInfo source, DirectoryInfo destination)
        {
            // Recursively copies the files and subfolders of source into destination. Files of the
            // same name are overwritten, and extra files already in destination are kept.
            if (!Directory.Exists(destination.FullName))
            {
                Directory.CreateDirectory(destination.FullName);
            }
            // Copy all the files.
            foreach (FileInfo file in source.GetFiles())
            {
                file.CopyTo(Path.Combine(destination.ToString(), file.Name), true);
            }

            // Process subdirectories.
            foreach (DirectoryInfo dir in source.GetDirectories())
            {
                // Get destination directory.
                DirectoryInfo destinationDir = destination.CreateSubdirectory(dir.Name);
                // Call CopyDirectoryContent() recursively.
                CopyDirectoryContent(dir, destinationDir);
            }
        }

        /// <summary>
        /// Counts *.ADX files in DOWNLOAD and all its subfolders. Returns 0 for a null device or a
        /// missing folder.
        /// </summary>
        private int GetNumberOfDwnlds(USBDeviceInfo devinfo)
        {
            int tot = 0;

            if (devinfo != null)
            {
                string downloadFolderPath = devinfo.USBDriveName + USB_DOWNLOAD_FOLDER;
                if (System.IO.Directory.Exists(downloadFolderPath))
                {
                    tot = System.IO.Directory.GetFiles(downloadFolderPath, "*.ADX", System.IO.SearchOption.AllDirectories).Length;
                }
            }

            return tot;
        }

        /// <summary>
        /// Builds a dotted version from the first SW* folder directly under PROGRAM, in the order
        /// GetDirectories returns them. Characters 2-3, 4-5 and 6-7 become the three parts, so
        /// "SW010203" gives "01.02.03". A name shorter than eight characters makes Substring throw,
        /// and with no such folder the result is empty.
        /// </summary>
        private string GetSoftwareVer(USBDeviceInfo device)
        {
            DirectoryInfo usbFolder = new DirectoryInfo(device.USBDriveName + USB_PROGRAM_FOLDER);
            string ver = string.Empty;
            if (usbFolder.Exists)
            {
                foreach (System.IO.DirectoryInfo folder in usbFolder.GetDirectories("SW*", SearchOption.TopDirectoryOnly))
                {
                    if (folder != null)
                    {
                        string v = folder.Name;
                        for (int i = 2; i < 8; i += 2)
                        {
                            ver = ver + v.Substring(i, 2) + ".";
                        }
                        // Drops the trailing dot left by the loop.
                        ver = ver.Substring(0, ver.Length - 1);
                        break;
                    }
                }
            }

            return ver;
        }

        #endregion


        #region Security

        /// <summary>
        /// Checks READ_1.DAT and READ_2.DAT in the given CARRIER folder and, when an OPTION folder
        /// exists, the secure section CRC. Item1 is true only if SecFile1Valid, SecFile2Valid and
        /// SecureSectionValid are all true. Item2 and Item3 carry resource messages on the
        /// early-return failures and are empty otherwise. Exceptions other than the caught
        /// IOExceptions are swallowed, and the result then comes from the flags.
        /// </summary>
        public Tuple<bool, string, string> ReadSecurityFilesFromUSB(string carrierUSBFolderPath)
        {
            // Sets the calling thread's UI culture to en-US, and the setting stays after this
            // method returns.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
            SecFile1Valid = false;
            SecFile2Valid = false;

            try
            {
                // Resets the shared CRC register so the READ_1 sum starts from zero.
                mCRC = 0;
                string filePath = Path.Combine(carrierUSBFolderPath, USB_SECURITY_FILE_1);
                string filePath1 = Path.Combine(carrierUSBFolderPath, USB_SECURITY_FILE_2);

                if (System.IO.File.Exists(filePath))
                {
                    byte[] dataBytes = null;
                    try
                    {
                        using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                        {
                            dataBytes = new byte[fs.Length];
                            fs.Read(dataBytes, 0, (int)fs.Length);
                            fs.Close();
                        }

                        // A file outside 16 to 32 bytes leaves SecFile1Valid false without any
                        // message. The method then ends with a false result and empty strings.
                        if (dataBytes.Length >= (SECURITY_FILE_1_RANDOM_DATA_MIN_SIZE + 2) && dataBytes.Length <= (SECURITY_FILE_1_RANDOM_DATA_MAX_SIZE + 2))
                        {
                            _secFile1 = new SecFile1InfoType();
                            // Example: a 20-byte file gives 18 random bytes, and the stored CRC
                            // sits in bytes 18 and 19, read in BitConverter byte order.
                            _secFile1.RandomDataSize = dataBytes.Length - 2;
                            Array.Copy(dataBytes, 0, _secFile1.RandomData, 0, _secFile1.RandomDataSize);
                            byte[] byteCrc = new byte[2];
                            Array.Copy(dataBytes, _secFile1.RandomDataSize, byteCrc, 0, 2);
                            _secFile1.DataCRC = System.BitConverter.ToUInt16(byteCrc, 0);

                            // Computes a bitwise CRC over only the used part of RandomData,
                            // starting from the zero set above.
                            UInt16 dataCRC = IncrementCRCbuf(_secFile1.RandomData, Convert.ToUInt16(_secFile1.RandomDataSize));
                            // A mismatch returns at once with the corrupted-file messages, and
                            // READ_2.DAT is not read.
                            if (_secFile1.DataCRC == dataCRC)
                            {
                                SecFile1Valid = true;
                            }
                            else
                            {
                                SecFile2Valid = false;
                                return new Tuple<bool, string, string>(false, MessageResource.READ1DATFileCorrupted, MessageResource.FileCorrupted);
                            }
                        }
                    }
                    catch (System.IO.IOException)
                    {
                        // An IOException while opening or reading, for example when another
                        // process holds the file, is reported as the file being in use.
                        return new Tuple<bool, string, string>(false, MessageResource.READ1DATFileInUse, MessageResource.FileInUse);
                    }

                }
                else
                {
                    return new Tuple<bool, string, string>(false, MessageResource.READ1DATFileNotPresent, MessageResource.DatFileNotPresent);
                }

                // READ_2.DAT is examined only after READ_1.DAT has passed.
                if (SecFile1Valid)
                {
                    if (System.IO.File.Exists(filePath1))
                    {
                        byte[] dataBytes = null;
                        try
                        {
                            using (System.IO.FileStream fs1 = new System.IO.FileStream(filePath1, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                            {
                                dataBytes = new byte[fs1.Length];
                                fs1.Read(dataBytes, 0, (int)fs1.Length);
                                fs1.Close();
                            }
                            // READ_2.DAT must be exactly 24 bytes: random parts of 8, 4 and 6
                            // bytes plus three 2-byte CRCs.
                            if (dataBytes.Length == (8 + 2 + 4 + 2 + 6 + 2))
                            {
                                _secFile2 = new SecFile2InfoType();

                                Array.Copy(dataBytes, 0, _secFile2.RandomData1, 0, 8);
                                byte[] byteMsnCrc = new byte[2];
                                Array.Copy(dataBytes, 8, byteMsnCrc, 0, 2);
                                _secFile2.MaskedSerialNumberCRC = System.BitConverter.ToUInt16(byteMsnCrc, 0);
                                Array.Copy(dataBytes, 10, _secFile2.RandomData2, 0, 4);
                                byte[] secCRCSec = new byte[2];
                                Array.Copy(dataBytes, 14, secCRCSec, 0, 2);
                                _secFile2.SecureSectionCRC = System.BitConverter.ToUInt16(secCRCSec, 0);
                                Array.Copy(dataBytes, 16, _secFile2.RandomData3, 0, 6);
                                byte[] dataCrc = new byte[2];
                                Array.Copy(dataBytes, 22, dataCrc, 0, 2);
                                _secFile2.DataCRC = System.BitConverter.ToUInt16(dataCrc, 0);
                                // The five IncrementCRCbuf calls chain through mCRC, so together
                                // they form one CRC over bytes 0 to 21 in file order. Only the
                                // return value of the last call is compared.
                                mCRC = 0;
                                IncrementCRCbuf(_secFile2.RandomData1, Convert.ToUInt16(8));
                                IncrementCRCbuf(byteMsnCrc, Convert.ToUInt16(2));
                                IncrementCRCbuf(_secFile2.RandomData2, Convert.ToUInt16(4));
                                IncrementCRCbuf(secCRCSec, Convert.ToUInt16(2));
                                UInt16 dataCRC = IncrementCRCbuf(_secFile2.RandomData3, Convert.ToUInt16(6));
                                if (_secFile2.DataCRC == dataCRC)
                                {
                                    mCRC = 0;
                                    // The stored serial CRC must equal the CRC of the device ID
                                    // from GetUSBDeviceIdCRC, XOR-ed with the fixed mask 43605.
                                    // GetUSBDeviceID reads the ID from WMI, not from this folder,
                                    // so the ID used is that of the USB stick WMI lists last.
                                    int msnCRC = ((System.BitConverter.ToUInt16(GetUSBDeviceIdCRC(), 0)) ^ 43605);
                                    if (_secFile2.MaskedSerialNumberCRC == msnCRC)
                                    {
                                        SecFile2Valid = true;
                                        // Without an OPTION folder the secure section is not
                                        // checked and counts as valid.
                                        if (new DirectoryInfo(Path.Combine(carrierUSBFolderPath, USB_OPTION_FOLDER)).Exists)
                                        {
                                            // Clears the cached time zone data so the DST checks
                                            // in CovertDateTimetoInt use the system's current
                                            // settings.
                                            TimeZoneInfo.ClearCachedData();

                                            // The check is tried with the DST flag set to true,
                                            // then to false. A match on either try marks the
                                            // secure section valid.
                                            if (this.ProcessSecurityCheck(_secFile2.SecureSectionCRC, true, carrierUSBFolderPath))
                                            {
                                                SecureSectionValid = true;
                                            }
                                            else if (this.ProcessSecurityCheck(_secFile2.SecureSectionCRC, false, carrierUSBFolderPath))
                                            {
                                                SecureSectionValid = true;
                                            }
                                            else
                                            {
                                                new Tuple<bool,string,string>(false, MessageResource.SecureCRCValidationFailed,MessageResource.CRCValidation);
                                                SecureSectionValid = false;
                                            }
                                        }
                                        else
                                        {
                                            new Tuple<bool, string, string>(false, "USB Operations", MessageResource.NoOptionsFolderPresent);
                                            SecureSectionValid = true;
                                        }

                                    }
                                    else
                                    {
                                        new Tuple<bool, string, string>(false, MessageResource.DeviceSerialNumberValidationfailed, MessageResource.DeviceSerialNumberValidation);
                                        SecFile2Valid = false;
                                    }
                                }
                                else
                                {
                                    new Tuple<bool, string, string>(false, MessageResource.READ2DATDataCRCFailed, MessageResource.CRCValidation);
                                    SecFile2Valid = false;
                                }
                            }
                            else
                            {
                                new Tuple<bool, string, string>(false, MessageResource.READ2DATDataCRCFailed, MessageResource.CRCValidation);
                                SecFile2Valid = false;
                            }
                        }
                        catch (System.IO.IOException)
                        {
                            return new Tuple<bool, string, string>(false, MessageResource.READ2DATFileInUse, MessageResource.FileInUse);
                        }
                    }
                    else
                    {
                        return new Tuple<bool, string, string>(false, MessageResource.READ2DATFileNotPresent, MessageResource.DatFileNotPresent);
                    }
                }
            }
            catch (System.Exception)
            {
            }
            return new Tuple<bool, string, string>((SecFile1Valid && SecFile2Valid && SecureSectionValid), string.Empty, string.Empty);
        }

        /// <summary>
        /// Recomputes the secure section CRC in read mode and compares it with secureSectionCRC.
        /// The caller passes _secFile2.SecureSectionCRC, which is also the value logged as the
        /// file's value.
        /// </summary>
        private bool ProcessSecurityCheck(UInt16 secureSectionCRC, bool isDaylightSavingTime, string carrierUSBFolderPath)
        {
            bool isValid = false;
            mCRC = 0;
            CANLogger.WriteLog("At Read Security Files");

            // Converts the two CRC bytes back in BitConverter order, the same order
            // GetSecureSectionCRC used to produce them.
            UInt16 secCRC = System.BitConverter.ToUInt16(GetSecureSectionCRC(false, isDaylightSavingTime, carrierUSBFolderPath), 0);
            CANLogger.WriteLog("Calculated Secure section: " + secCRC.ToString());
            CANLogger.WriteLog("Secure section value in File: " + _secFile2.SecureSectionCRC.ToString());
            CANLogger.WriteLog("System DST Value " + TimeZoneInfo.Local.IsDaylightSavingTime(System.DateTime.Now).ToString() + " DST flag from code : " + isDaylightSavingTime.ToString());

            if (secureSectionCRC == secCRC)
            {
                isValid = true;
                CANLogger.WriteLog("successed dst : " + isDaylightSavingTime.ToString());
            }
            return isValid;
        }

        /// <summary>
        /// Lists removable drives that are ready, using DriveInfo instead of WMI. It does not check
        /// for CARRIER or the security files.
        /// </summary>
        public List<DriveInfo> GetUSBDevices()
        {
            List<DriveInfo> driveLst = new List<DriveInfo>();
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                if (d.DriveType == DriveType.Removable && d.IsReady)
                    driveLst.Add(d);
            }
            return driveLst;
        }

        /// <summary>
        /// Returns true only when OPTION has at least one subfolder; files directly in OPTION don't
        /// count, and a missing folder gives false. Exceptions are rethrown.
        /// </summary>
        public bool IsOptionAvailableInUSB(string carrierUSBFolderPath)
        {
            bool downgradeAvailable = false;
            try
            {
                DirectoryInfo optionFolder = new DirectoryInfo(Path.Combine(carrierUSBFolderPath, USB_OPTION_FOLDER));
                if (optionFolder.Exists)
                {
                    downgradeAvailable = optionFolder.GetDirectories().Length > 0 ? true : false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return downgradeAvailable;
        }

        /// <summary>
        /// Regenerates READ_1.DAT and then READ_2.DAT. Each file is written only if it already
        /// exists, and the second is attempted only after the first succeeds. An earlier successful
        /// read is required so that _secFile2 holds the masked serial CRC. The debug strings are
        /// always empty.
        /// </summary>
        public bool WriteSecurityFileToUSB(string carrierUSBFolderPath)
        {
            string debugMsg = "";
            if (WriteSec1USBFile(out debugMsg, carrierUSBFolderPath))
            {
                string debugMsg1 = "";
                return WriteSec2USBFile(out debugMsg1, carrierUSBFolderPath);
            }

            return false;
        }

        /// <summary>
        /// Overwrites an existing READ_1.DAT with fresh random bytes and their CRC. Returns false
        /// without writing when the file is missing, and rethrows write errors.
        /// </summary>
        private bool WriteSec1USBFile(out string debugData, string carrierUSBFolderPath)
        {
            bool writeSuccessfull = false;
            debugData = "";
            try
            {
                string fileP = Path.Combine(carrierUSBFolderPath, USB_SECURITY_FILE_1);
                if (System.IO.File.Exists(fileP))
                {
                    Random r = new Random();
                    // Random.Next excludes its upper bound, so n is 14 to 29 and the written file
                    // is 16 to 31 bytes long, inside the range the reader accepts.
                    int n = r.Next(SECURITY_FILE_1_RANDOM_DATA_MIN_SIZE, SECURITY_FILE_1_RANDOM_DATA_MAX_SIZE);
                    byte[] b = new byte[n];
                    r.NextBytes(b);
                    // This CRC uses the table-driven CalculateCRC16, while the reader checks
                    // READ_1.DAT with the bitwise IncrementCRCbuf. Both start from zero.
                    byte[] crc = System.BitConverter.GetBytes(CalculateCRC16(b, (uint)n));

                    Array.Resize(ref b, b.Length + 2);
                    // Appends the 2 CRC bytes after the n random bytes, the layout that
                    // ReadSecurityFilesFromUSB splits at Length - 2.
                    Array.Copy(crc, 0, b, n, 2);

                    System.IO.File.WriteAllBytes(fileP, b);
                    writeSuccessfull = true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return writeSuccessfull;
        }

        /// <summary>
        /// Overwrites an existing READ_2.DAT with new random parts, the kept masked serial CRC, a
        /// secure section CRC and a data CRC. Returns false when the file is missing, and rethrows
        /// errors.
        /// </summary>
        private bool WriteSec2USBFile(out string debugData, string carrierUSBFolderPath)
        {
            bool writeSuccessfull = false;
            debugData = "";
            try
            {
                string fileP = Path.Combine(carrierUSBFolderPath, USB_SECURITY_FILE_2);
                if (System.IO.File.Exists(fileP))
                {
                    Random r = new Random();
                    byte[] randomData1 = new byte[8];
                    r.NextBytes(randomData1);
                    // Copies the masked serial CRC from the last read, so the rewritten file stays
                    // tied to the same device ID.
                    byte[] msnCRC = System.BitConverter.GetBytes(_secFile2.MaskedSerialNumberCRC);
                    byte[] randomData2 = new byte[4];
                    r.NextBytes(randomData2);
                    byte[] secCRC = new byte[2];

                    // When OPTION has subfolders, the write-mode secure section CRC is stored.
                    // Otherwise two random bytes fill that slot.
                    if (!(IsOptionAvailableInUSB(carrierUSBFolderPath)))
                    {
                        r.NextBytes(secCRC);
                    }
                    else
                    {
                        CANLogger.WriteLog("At Write Security Files");
                        secCRC = this.GetSecureSectionCRC(true, false, carrierUSBFolderPath);
                        CANLogger.WriteLog("Secure CRC value at write" + secCRC);
                    }

                    byte[] randomData3 = new byte[6];
                    r.NextBytes(randomData3);

                    // Bytes 0-7 are random, 8-9 the masked serial CRC, 10-13 random, 14-15 the
                    // secure section CRC, 16-21 random and 22-23 the CRC of bytes 0 to 21. These
                    // are the same offsets the reader uses.
                    byte[] secFile = new byte[8 + 2 + 4 + 2 + 6 + 2];
                    Array.Copy(randomData1, 0, secFile, 0, randomData1.Length);
                    Array.Copy(msnCRC, 0, secFile, 8, msnCRC.Length);
                    Array.Copy(randomData2, 0, secFile, 10, randomData2.Length);
                    Array.Copy(secCRC, 0, secFile, 14, secCRC.Length);
                    Array.Copy(randomData3, 0, secFile, 16, randomData3.Length);

                    // The data CRC is computed with CalculateCRC16 over the first 22 bytes and
                    // stored in BitConverter byte order at offset 22.
                    byte[] dataCrc = System.BitConverter.GetBytes(CalculateCRC16(secFile, 8 + 2 + 4 + 2 + 6));
                    Array.Copy(dataCrc, 0, secFile, 22, dataCrc.Length);

                    System.IO.File.WriteAllBytes(fileP, secFile);
                    writeSuccessfull = true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return writeSuccessfull;
        }

        /// <summary>
        /// Writes the bytes, creating or replacing the file, and reports any exception as false.
        /// </summary>
        public bool WriteFile(string filename, byte[] dataBytes)
        {
            try
            {
                System.IO.File.WriteAllBytes(filename, dataBytes);
                return true;
            }
            catch (Exception)
            {

            }
            return false;
        }

        // Calculates CRC-16 for given Buffer
        public UInt16 CalculateCRC16(byte[] input, uint dataLen)
        {
            // Table-driven CRC-16 starting from zero. Each byte is XOR-ed into the low byte of the
            // register, and that value's low and high nibbles each pick an entry from one of the
            // two 16-entry tables. Both entries are XOR-ed with the register shifted right by 8.
            // dataLen must not exceed input.Length.
            UInt16 data;
            UInt16 crc;
            UInt16[] Crctbl0 = new UInt16[]{0x0000, 0xC0C1, 0xC181, 0x0140,
0xC301, 0x03C0, 0x0280, 0xC241,
0xC601, 0x06C0, 0x0780, 0xC741,
0x0500, 0xC5C1, 0xC481, 0x0440 };
            UInt16[] Crctbl1 = new UInt16[]{0x0000, 0xCC01, 0xD801, 0x1400,
0xF001, 0x3C00, 0x2800, 0xE401,
0xA001, 0x6C00, 0x7800, 0xB401,
0x5000, 0x9C01, 0x8801, 0x4400 };

            crc = 0x0;

            for (int i = 0; i < dataLen; i++)
            {
                data = (UInt16)((byte)input[i] ^ crc);
                crc = (UInt16)(((crc >> 8) & (0x00FF)) ^ (UInt16)(Crctbl0[data & 15]) ^ (UInt16)(Crctbl1[(data & 0x00F0) >> 4]));		// Using Nibble Index
            }
            return crc;
        }

        /// <summary>
        /// Shared running register for the bitwise CRC, which IncrementCRCu8 updates in place.
        /// Consecutive IncrementCRCbuf calls therefore extend one CRC over several buffers. Callers
        /// set it to 0 before starting a new sum, and an instance should compute only one such CRC
        /// at a time.
        /// </summary>
        ushort mCRC;
        /// <summary>
        /// Feeds the first length bytes of input into mCRC and returns the new register value. With
        /// length 0 it returns 0 rather than the current register. length must not exceed
        /// input.Length.
        /// </summary>
        private ushort IncrementCRCbuf(byte[] input, ushort length)
        {
            ushort crc = 0x0;
            for (int i = 0; i < length; i++)
            {
                crc = IncrementCRCu8(input[i]);
            }
            return crc;

        }

        /// <summary>
        /// One bit-serial CRC-16 step, least significant bit first, using the reflected polynomial
        /// 0xA001. Example: starting from mCRC = 0, input 0x01 triggers the XOR in all eight rounds
        /// and leaves mCRC at 0xC0C1.
        /// </summary>
        private ushort IncrementCRCu8(byte input)
        {
            ushort bitC, b;
            ushort inp = input;

            for (b = 0x0; b < 8; b++)
            {
                bitC = (ushort)((mCRC) & 0x0001);
                mCRC >>= 1;

                bitC ^= (ushort)(((inp) & 0x0001));      // LBYTE Bit    : Perform 8 bit
                (inp) >>= 1;
                if (bitC > 0)
                    mCRC ^= 0xA001;
            }
            return mCRC;
        }


        /// <summary>
        /// Starting from zero, sums each OPTION subfolder's upper-case name without extension,
        /// creation time and last write time. The same three items follow for each file directly in
        /// that subfolder, and finally the 2-byte device ID CRC. Deeper folders and files directly
        /// in OPTION are left out. Returns two zero bytes when OPTION is missing.
        /// </summary>
        private byte[] GetSecureSectionCRC(bool isWrite, bool isDaylightSavingTime, string carrierUSBFolderPath)
        {
            byte[] crcBytes = new byte[2];
            DirectoryInfo usbOpt = new DirectoryInfo(Path.Combine(carrierUSBFolderPath, USB_OPTION_FOLDER));
            if (usbOpt.Exists)
            {
                CANLogger.WriteLog("Options folder available");
                mCRC = 0;
                GetSubDirTimeCRC(usbOpt, isWrite, isDaylightSavingTime);

                byte[] deviceIDData = GetUSBDeviceIdCRC();
                IncrementCRCbuf(deviceIDData, 2);
                // The register after the last chained call is the result, stored in BitConverter
                // byte order.
                crcBytes = System.BitConverter.GetBytes(mCRC);
            }
            return crcBytes;
        }


        /// <summary>
        /// Variant that sums only the subfolder names, without times or files, followed by the
        /// device ID CRC. Returns two zero bytes when OPTION is missing.
        /// </summary>
        private byte[] GetSecureSectionCRCAdd(string carrierUSBFolderPath)
        {
            byte[] crcBytes = new byte[2];
            DirectoryInfo usbOpt = new DirectoryInfo(Path.Combine(carrierUSBFolderPath, USB_OPTION_FOLDER));
            if (usbOpt.Exists)
            {
                mCRC = 0;
                GetSubDirTimeCRCAdd(usbOpt);
                byte[] deviceIDData = GetUSBDeviceIdCRC();
                IncrementCRCbuf(deviceIDData, 2);
                crcBytes = System.BitConverter.GetBytes(mCRC);
            }
            return crcBytes;
        }

        /// <summary>
        /// Gives the same value as GetSecureSectionCRCAdd, because GetSubDirTimeCRCMinus sums the
        /// same names.
        /// </summary>
        private byte[] GetSecureSectionCRCMinus(string carrierUSBFolderPath)
        {
            byte[] crcBytes = new byte[2];
            DirectoryInfo usbOpt = new DirectoryInfo(Path.Combine(carrierUSBFolderPath, USB_OPTION_FOLDER));
            if (usbOpt.Exists)
            {
                mCRC = 0;

                GetSubDirTimeCRCMinus(usbOpt);

                byte[] deviceIDData = GetUSBDeviceIdCRC();
                IncrementCRCbuf(deviceIDData, 2);
                crcBytes = System.BitConverter.GetBytes(mCRC);
            }
            return crcBytes;
        }

        /// <summary>
        /// Returns the upper-cased name without its last extension and passes its length out
        /// through length, so "Opt.v2" gives "OPT" and 3. ASCII encoding maps each character to one
        /// byte, so the byte count matches.
        /// </summary>
        private string GetFileName(string name, ref ushort length)
        {
            string fname = System.IO.Path.GetFileNameWithoutExtension(name).ToUpper();
            length = (ushort)(fname.Length);
            return fname;
        }

        /// <summary>
        /// Adds to mCRC without resetting it, which is why GetSecureSectionCRC resets first. The
        /// enumeration order of GetDirectories and GetFiles fixes the order of the sum. Renaming,
        /// adding or touching any covered folder or file changes the result. Each time is summed as
        /// 4 bytes from CovertDateTimetoInt.
        /// </summary>
        private void GetSubDirTimeCRC(DirectoryInfo dirInfo, bool iswrite, bool isDaylightSavingTime)
        {
            CANLogger.WriteLog("Calculating CRC Started for OPTION folder");
            foreach (DirectoryInfo subDir in dirInfo.GetDirectories())
            {
                CANLogger.WriteLog("Directory Name:" + subDir.FullName + "Creation Time: " + subDir.CreationTime.ToString() + " LastWrite Time: " + subDir.LastWriteTime.ToString());
                ushort length = 0;
                // GetFileName sets length before IncrementCRCbuf reads it, because C# evaluates
                // arguments from left to right.
                IncrementCRCbuf(GetBytes(GetFileName(subDir.Name, ref length)), length);
                IncrementCRCbuf(GetBytes(subDir.CreationTime, iswrite, isDaylightSavingTime), 4);
                IncrementCRCbuf(GetBytes(subDir.LastWriteTime, iswrite, isDaylightSavingTime), 4);
                foreach (FileInfo f in subDir.GetFiles())
                {
                    CANLogger.WriteLog("File Name:" + f.FullName + "Creation Time: " + f.CreationTime.ToString() + " LastWrite Time: " + f.LastWriteTime.ToString());
                    IncrementCRCbuf(GetBytes(GetFileName(f.Name, ref length)), length);
                    IncrementCRCbuf(GetBytes(f.CreationTime, iswrite, isDaylightSavingTime), 4);
                    IncrementCRCbuf(GetBytes(f.LastWriteTime, iswrite, isDaylightSavingTime), 4);
                }
            }
        }

        /// <summary>
        /// Sums only the upper-cased subfolder names into mCRC, continuing the current sum.
        /// </summary>
        private void GetSubDirTimeCRCAdd(DirectoryInfo dirInfo)
        {
            foreach (DirectoryInfo subDir in dirInfo.GetDirectories())
            {
                ushort length = 0;
                IncrementCRCbuf(GetBytes(GetFileName(subDir.Name, ref length)), length);
            }
        }

        /// <summary>
        /// Does the same as GetSubDirTimeCRCAdd: each subfolder's upper-cased name is added to the
        /// running mCRC.
        /// </summary>
        private void GetSubDirTimeCRCMinus(DirectoryInfo dirInfo)
        {
            foreach (DirectoryInfo subDir in dirInfo.GetDirectories())
            {
                ushort length = 0;
                IncrementCRCbuf(GetBytes(GetFileName(subDir.Name, ref length)), length);
            }
        }


        /// <summary>
        /// Returns the serial part of a USB removable disk's PNPDeviceID: the text after the last
        /// backslash up to the last "&amp;0". For example, "USBSTOR\DISK&amp;VEN_X\ABC123&amp;0"
        /// gives "ABC123". With several sticks, the one WMI lists last wins. With none, the result
        /// is empty. An ID without "&amp;0" after its last backslash makes Substring throw, and
        /// exceptions are rethrown.
        /// </summary>
        public string GetUSBDeviceID()
        {
            string deviceId = "";
            try
            {
                using (ManagementClass oMgmtClass = new ManagementClass("Win32_Diskdrive"))
                {
                    ManagementObjectCollection oManObjCollection = oMgmtClass.GetInstances();
                    if (oManObjCollection != null)
                    {
                        foreach (ManagementObject oManObject in oManObjCollection)
                        {
                            if (!(oManObject["InterfaceType"] == null || oManObject["MediaType"] == null))
                            {
                                if (oManObject["InterfaceType"].ToString() == "USB")
                                {
                                    // Accepts both MediaType spellings regardless of OS version,
                                    // unlike GetConnectedCarrierUSBDevices.
                                    if (oManObject["MediaType"].ToString().ToUpper() == "REMOVABLE MEDIA" || oManObject["MediaType"].ToString() == "Removable media other than\tfloppy")
                                    {
                                        if (oManObject["PNPDeviceID"] != null)
                                        {
                                            string DeviceIDfull = oManObject["PNPDeviceID"].ToString();
                                            if (DeviceIDfull.IndexOf("\\") > 0)
                                            {
                                                int SplitFrom = DeviceIDfull.LastIndexOf("\\");
                                                int SplitTill = DeviceIDfull.LastIndexOf("&0") - SplitFrom - 1;
                                                deviceId = DeviceIDfull.Substring(SplitFrom + 1, SplitTill);
                                                CANLogger.WriteLog("deviceID:" + deviceId);
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return deviceId;
        }

        /// <summary>
        /// Computes CRC-16 over a 64-byte zero buffer in which ID byte i sits at index 2i. "AB"
        /// becomes 0x41, 0, 0x42, 0 followed by 60 zeros, and all 64 bytes are always summed. An ID
        /// longer than 32 characters overflows the buffer and the exception is rethrown. An empty
        /// ID gives two zero bytes.
        /// </summary>
        private byte[] GetUSBDeviceIdCRC()
        {
            byte[] devIdCRC = new byte[2];
            try
            {
                string deviceId = GetUSBDeviceID();
                if (!string.IsNullOrEmpty(deviceId))
                {
                    byte[] devIdBytes = GetBytes(deviceId);
                    byte[] devIdBytesWAplhaNum0 = new byte[64];
                    for (int i = 0; i < devIdBytes.Length; i++)
                    {
                        if (i == 0)
                        {
                            devIdBytesWAplhaNum0[i] = devIdBytes[i];
                        }
                        else
                        {
                            devIdBytesWAplhaNum0[(i * 2)] = devIdBytes[i];
                        }
                    }
                    devIdCRC = System.BitConverter.GetBytes(CalculateCRC16(devIdBytesWAplhaNum0, (ushort)(devIdBytesWAplhaNum0.Length)));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return devIdCRC;
        }


        /// <summary>
        /// Returns ASCII bytes, one per character.
        /// </summary>
        private byte[] GetBytes(string strName)
        {
            return System.Text.Encoding.ASCII.GetBytes(strName);
        }
        private byte[] GetBytes(int nValue)
        {
            return System.BitConverter.GetBytes(nValue);
        }
        /// <summary>
        /// Returns the four bytes of the packed timestamp, matching the length 4 used in
        /// GetSubDirTimeCRC.
        /// </summary>
        private byte[] GetBytes(System.DateTime dte, bool iswrite, bool isDaylightSavingTime)
        {
            return System.BitConverter.GetBytes(this.CovertDateTimetoInt(dte, iswrite, isDaylightSavingTime));
        }


        /// <summary>
        /// Packs a local time into an int. First the time is moved by one hour when its DST state
        /// differs from the current moment: if now is in DST and dte is not, one hour is added, and
        /// in the reverse case one is subtracted. Both modes apply this same rule and differ only
        /// in the log text.
        /// </summary>
        public int CovertDateTimetoInt(DateTime dte, bool isWriteMode, bool isDaylightSavingTime)
        {
            int cDate = 0;

            if (!isWriteMode)
            {
                bool isSummerTime = TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now);
                // if it's in and USB is not In DST we need to adjust the USB file time to summer time 
                if (isSummerTime && !TimeZoneInfo.Local.IsDaylightSavingTime(dte))
                {
                    dte = dte.AddHours(1);
                }
                else if (!isSummerTime && TimeZoneInfo.Local.IsDaylightSavingTime(dte))
                {
                    dte = dte.AddHours(-1);
                }

                CANLogger.WriteLog("Calculated date for CRC Check: Read Mode: " + dte.ToString());
            }
            else
            {
                bool isSummerTime = TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now);
                // if it's in and USB is not In DST we need to adjust the USB file time to summer time 
                if (isSummerTime && !TimeZoneInfo.Local.IsDaylightSavingTime(dte))
                {
                    dte = dte.AddHours(1);
                }
                else if (!isSummerTime && TimeZoneInfo.Local.IsDaylightSavingTime(dte))
                {
                    dte = dte.AddHours(-1);
                }

                CANLogger.WriteLog("Calculated date for CRC Check: Write Mode: " + dte.ToString());
            }
            // After all shifts the layout matches the packed DOS date and time: seconds divided by
            // two in bits 0-4, minute in 5-10, hour in 11-15, day in 16-20, month in 21-24 and
            // year minus 1980 from bit 25. Example: year 2020, month 3, day 15, hour 10, minute
            // 30, second 20 gives 40<<25 | 3<<21 | 15<<16 | 10<<11 | 30<<5 | 10 = 1349473226. From
            // year 2044 on, the year field reaches the sign bit.
            cDate = ((dte.Year - 1980) | cDate) << 4;    //Subtract 1980 from year
            // Each mask is wider than its field's valid range, so real month, day, hour and minute
            // values pass through unchanged.
            cDate = (((dte.Month) & 0xFF) | cDate) << 5;	// increment month, remove leading 8 bits and add month
            cDate = ((dte.Day & 0x1FF) | cDate) << 5;		// increment day, remove leading 7 bits add day
            cDate = ((dte.Hour & 0xFF) | cDate) << 6;
            cDate = ((dte.Minute & 0x3FF) | cDate) << 5;
            // Seconds are kept in 2-second steps, so 20 and 21 seconds produce the same value.
            cDate = (dte.Second / 2) | cDate;

            return cDate;
        }

        #endregion
    }
}
