/*
 * Upgrades board firmware over CAN. It finds .bex images under a program folder, asks every node
 * which version it runs, and programs the boards whose version differs from the image.
 * CheckBEXStructure or SetSoftwaretoInstall must set verAvailable first; UpgradeSoftware then runs
 * PerformUpgradeSoftware on a BackgroundWorker, which detects boards, forces them into bootload
 * and hands each selected board to ProcessProgrammingCmd. That method unlocks the board, streams
 * the image through ParsePICBexFile or ParseARMBexFile, then verifies and launches before a final
 * detection. Commands pass through ProcessCommand into DoProcessing, request/reply pairs through
 * WriteAndValProgMsg and WriteProgMsg, and results travel in shared instance fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using Renritia.Common;
using static Renritia.CANManager.UNICAN;

namespace Renritia.CANManager
{

    /// <summary>
    /// Instance fields carry state from detection into programming (InstalledSWRecord,
    /// AvailableSoftwares, programmingRequired, valid, TaskCompletionMessage), so one upgrade runs
    /// per instance at a time; UpgradeSoftware does not start a second run while the worker is
    /// busy.
    /// </summary>
    class CANSWUpgrade
    {
        #region Enums and Structs
        #region enums

        /// <summary>
        /// Board index 0–4 used for UpgradeStatus, InstalledSWRecord, AvailableSoftwares,
        /// SWAgeCompareStuct, BaseIDs and ModuleNames; FIRST_TARGET aliases CCU_MAIN, and
        /// NUM_TARGETS (5) doubles as NULL_TARGET, one past the last valid index.
        /// </summary>
        public enum SystemBoardIDType
        {
            FIRST_TARGET = 0,
            CCU_MAIN = FIRST_TARGET,
            CCU_MAIN_ALT,
            CCU_SBL,
            CCU_IO,
            VELNOLOR_IO,
            LAST_TARGET = VELNOLOR_IO,
            NUM_TARGETS,
            NULL_TARGET = NUM_TARGETS
        } ;

        /// <summary>
        /// Commands handed to DoProcessing through ProcessCommand. Only FORCE_ALL, FORCE_SELECTED,
        /// LAUNCH_ALL, LAUNCH_SELECTED, CHECK_BOOTLOADER_STATE, VERSION_INFO_SELECTED, POWER_DOWN,
        /// DUMMY_PING and AUTO_DETECT_INITIATE have a case there; CMD_NONE drains received replies
        /// and any other value sends nothing.
        /// </summary>
        public enum DialogCMDType
        {
            CMD_NONE,
            FORCE_ALL,
            FORCE_SELECTED,
            LAUNCH_ALL,
            LAUNCH_SELECTED,
            LAUNCH_SELECTED_NO_VERIFY,
            VERIFY_SELECTED,
            CHECK_BOOTLOADER_STATE,
            PROGRAM_SELECTED_ALL,
            PROGRAM_SELECTED_DELTA,
            VERSION_INFO_SELECTED,
            POWER_DOWN,
            SET_RTC,
            DUMMY_PING,
            CANCEL_PROGRAMMING,
            AUTO_DETECT_INITIATE,
            ENABLE_TEMP_CONTROL,
            DISABLE_TEMP_CONTROL,
            ALARM_RESET
        };

        /// <summary>
        /// Element type of SWAgeCompareStuct; NUM_SW_COMPARE_TYPES counts the five values before
        /// it.
        /// </summary>
        public enum SWAgeCompareType
        {
            BOARD_SW_NOT_PRESENT,
            FLASH_SW_NOT_PRESENT,
            FLASH_SW_SAME,
            FLASH_SW_OLDER,
            FLASH_SW_NEWER,

            NUM_SW_COMPARE_TYPES
        };

        /// <summary>
        /// ProcessProgrammingCmd chooses PIC_PROGRAMMER for CCU_IO and VELNOLOR_IO and
        /// ARM_PROGRAMMER for the CCU main, alternate and SBL boards, and that choice decides
        /// between ParsePICBexFile and ParseARMBexFile. BuildSwUpgradeStatus stores the same split
        /// in each UpgradeStatus entry.
        /// </summary>
        public enum ProgrammerSelectType
        {
            NO_PROGRAMMER,
            PIC_PROGRAMMER,
            ARM_PROGRAMMER,
            ARM_SELF_PROG
        } ;

        public enum ProgrammingStatusType
        {
            NO_PROGRAMMING,
            PROGRAMMING_REQUIRED,
            PROGRAMMING_FAIL,
            PROGRAMMING_PASS,
            NUM_PROGRAM_STATUS
        };

        public enum SWProgrammingStateMachineType
        {
            SM_UPGRADE_IDLE,
            SM_UPGRADE_COMPLETE_NO_ACTION,
            SM_UPGRADE_BEGIN,
            SM_UPGRADE_REQUEST_DOWNLOAD,
            SM_UPGRADE_WAIT_FOR_SHUTDOWN,
            SM_UPGRADE_FORCE_BOOTLOAD,
            SM_UPGRADE_PROGRAM_SBL,
            SM_UPGRADE_VECTOR_TO_SBL,
            SM_UPGRADE_ERROR_NO_ACTION,
            SW_UPGRADE_ERROR_IN_PROGRAM,
            SM_UPGRADE_ERROR_OLD_MAJOR,
            SM_UPGRADE_ERROR_GTD_DEMO_ONLY,
            SM_UPGRADE_ERROR_GTD_NON_DEMO_ONLY
        };

        public enum SWUpgradeSelectType
        {
            PROGRAM_ALL_PLUS_SBL,
            PROGRAM_ALL,
            PROGRAM_ALL_DELTA,
            PROGRAM_NEWER
        };

        // Possible states for a software upgrade collection
        public enum SWUpgradeStateType
        {
            UPGRADE_NOT_REQUIRED,
            UPDATE_PENDING = 1,
            UPDATE_IN_PROGRESS = 2,
            UPDATE_PASS = 3,
            UPDATE_FAIL = 4,
            NUM_SW_UPGRADE_STATES = 5
        } ;


        /// <summary>
        /// Firmware kinds, offset by one from SystemBoardIDType because NO_TARGET takes 0.
        /// ProgDirName and ProgPrefix are indexed by this enum: TARGET_CCU_IO (4) selects "CCU_IO"
        /// and "CI", while the board index CCU_IO is 3.
        /// </summary>
        public enum TargetSWType
        {
            NO_TARGET,
            TARGET_CCU_MAIN,
            TARGET_CCU_MAIN_ALT,
            TARGET_CCU_SBL,
            TARGET_CCU_IO,
            TARGET_VELNOLOR_IO,
            MAX_SW_TYPES
        } ;

        /// <summary>
        /// Values of the application byte a node sends in data[1] of its version reply.
        /// CCU_MAIN_ALT_APP shares 8 with CCU_MAIN_APP, so any lookup by application ID stops at
        /// the CCU_MAIN entry first. PIC_BL and FREESCALE_BL equal the 0xBA and 0xFB family bytes
        /// ProcessProgrammingCmd expects in the unlock reply.
        /// </summary>
        public enum ApplicationIDTypes
        {
            CCU_MAIN_APP = 8,
            CCU_MAIN_ALT_APP = CCU_MAIN_APP,
            CCU_SBL_APP = 9,
            CCU_IO_APP = 10,
            VELNOLOR_IO_APP = 11,
            PIC_BL = 0xBA,
            FREESCALE_BL = 0xFB
        }

        #endregion enums

        #region structs

        /// <summary>
        /// One node's reported version as parsed by DoProcessing. ApplicationID and AppTypeByte
        /// both come from data[1]; the raw byte is kept so IsMainMicroInBootLoadState can test
        /// bootloader values that are not application IDs.
        /// </summary>
        internal class SWVersionInfoType
        {
            private ApplicationIDTypes _applicationID;
            private SystemBoardIDType _systemBoardID;
            private VersionNumber _version;

            public ApplicationIDTypes ApplicationID
            {
                get { return _applicationID; }
                set { _applicationID = value; }
            }

            public SystemBoardIDType SystemBoardID
            {
                get { return _systemBoardID; }
                set { _systemBoardID = value; }
            }

            public VersionNumber Version
            {
                get { return _version; }
                set { _version = value; }
            }

            public byte AppTypeByte { get; set; }
        }

        /// <summary>
        /// Fixed per-board description built by BuildSwUpgradeStatus: firmware kind, application
        /// ID, CAN node and programmer. Request IDs in this class are built from the BaseIDs array,
        /// not from the BaseID stored here.
        /// </summary>
        internal class SWUpgradeStatusType
        {
            private TargetSWType _targetSW;
            private ApplicationIDTypes _appID;
            private CANEnums.CAN_NODE_ID_TYPE _nodeID;
            private int _baseID;
            private SWUpgradeStateType _state;
            private ProgrammerSelectType _programmer;


            public TargetSWType TargetSW
            {
                get { return _targetSW; }
                set { _targetSW = value; }
            }

            public ApplicationIDTypes AppID
            {
                get { return _appID; }
                set { _appID = value; }
            }

            public CANEnums.CAN_NODE_ID_TYPE NodeID
            {
                get { return _nodeID; }
                set { _nodeID = value; }
            }

            public int BaseID
            {
                get { return _baseID; }
                set { _baseID = value; }
            }

            public SWUpgradeStateType State
            {
                get { return _state; }
                set { _state = value; }
            }

            public ProgrammerSelectType Programmer
            {
                get { return _programmer; }
                set { _programmer = value; }
            }

            public SWUpgradeStatusType(TargetSWType targetSW, ApplicationIDTypes appID, CANEnums.CAN_NODE_ID_TYPE nodeID, int baseID, SWUpgradeStateType state, ProgrammerSelectType programmer)
            {
                TargetSW = targetSW;
                AppID = appID;
                NodeID = nodeID;
                BaseID = baseID;
                State = state;
                Programmer = programmer;
            }
        }

        public class SWUpgradeRequestType
        {
            private byte[] _upgradeFlag;
            private VersionNumber _sblVersionNumber;
            private ProgrammingStatusType[] _boardProgStatus;

            public byte[] UpgradeFlag
            {
                get { return _upgradeFlag; }
                set { _upgradeFlag = value; }
            }

            public VersionNumber SBLVersionNumber
            {
                get { return _sblVersionNumber; }
                set { _sblVersionNumber = value; }
            }

            public ProgrammingStatusType[] BoardProgStatus
            {
                get { return _boardProgStatus; }
                set { _boardProgStatus = value; }
            }
        }

        /// <summary>
        /// Links a board to its CAN node. IsSelected is set by ProcessSWVersionInfoResp when a
        /// detected version differs from the image, and ProgrammingHandler programs only selected
        /// boards.
        /// </summary>
        public class BoardToNode
        {
            private bool _isSelected;
            private SystemBoardIDType _boardID;
            private CANEnums.CAN_NODE_ID_TYPE _nodeID;

            public bool IsSelected
            {
                get { return _isSelected; }
                set { _isSelected = value; }
            }

            public SystemBoardIDType BoardID
            {
                get { return _boardID; }
                set { _boardID = value; }
            }

            public CANEnums.CAN_NODE_ID_TYPE NodeID
            {
                get { return _nodeID; }
                set { _nodeID = value; }
            }

            public BoardToNode(SystemBoardIDType board, CANEnums.CAN_NODE_ID_TYPE node)
            {
                BoardID = board;
                NodeID = node;
                IsSelected = false;
            }

            public BoardToNode(SystemBoardIDType board, CANEnums.CAN_NODE_ID_TYPE node, bool isSelected)
            {
                BoardID = board;
                NodeID = node;
                IsSelected = isSelected;
            }
        }

        /// <summary>
        /// An image found on disk by GetAvailableSoftwares; Index is its slot in AvailableSoftwares
        /// and BexFileName is the full path that is later programmed.
        /// </summary>
        public class Node
        {
            public int Index;
            public TargetSWType TargetNode;
            public VersionNumber SWVersion;
            public string BexFileName;

            /// <summary>
            /// Shows only the file name of the path, e.g. "BexFileName: CI020103.bex, Version: ...,
            /// NodeType: TARGET_CCU_IO".
            /// </summary>
            public override string ToString()
            {
                return string.Format("BexFileName: {0}, Version: {1}, NodeType: {2}", Path.GetFileName(BexFileName), SWVersion, TargetNode.ToString());
            }
        }
        #endregion structs
        #endregion Enums and Structs

        #region fields
        /// <summary>
        /// Divisor of the programming percentage; AutoDetectBoards resets it to 0 and adds the
        /// sizes of the image files for boards needing an update.
        /// </summary>
        private long totalBytes;
        /// <summary>
        /// Count of boards that answered detection, recomputed by every AutoDetectBoards call.
        /// </summary>
        private int totalBoards;
        /// <summary>
        /// Record bytes (6 plus the data length per record) sent so far by the parsers; it is reset
        /// only by InitializeDataStructures, so the percentage spans every board of a run.
        /// </summary>
        private long processedBytes;
        /// <summary>
        /// Path of the image being programmed; ProcessProgrammingCmd sets it and the parsers read
        /// the whole file from it again.
        /// </summary>
        private string SelectedFile;
        /// <summary>
        /// Warnings gathered for the final result. PerformUpgradeSoftware seeds it with
        /// Environment.NewLine before detection, so AutoDetectBoards can call Contains on it, and a
        /// value still equal to NewLine means nothing was reported.
        /// </summary>
        private string TaskCompletionMessage;
        /// <summary>
        /// Log writer; PrintOutput sends nothing, not even to the UI callback, while it is null or
        /// its stream cannot be written.
        /// </summary>
        private StreamWriter fileWrite;
        /// <summary>
        /// Created only by the constructor that takes a program directory; on an instance built
        /// with the other constructor UpgradeSoftware does nothing.
        /// </summary>
        private BackgroundWorker _bgSWUpgradeWorker;
        private bool _logCANMsgs;
        /// <summary>
        /// Set by detection and by per-board programming. ProgrammingHandler clears it before each
        /// board and reads it afterwards to tell a failed update attempt from a board that needed
        /// nothing.
        /// </summary>
        private bool programmingRequired;
        private bool isNDTPProgramming;
        /// <summary>
        /// Replaced by DoProcessing for every version reply, so it holds the last reply parsed from
        /// any node; PerformUpgradeSoftware's major-version guard and ReadSoftwareVersion read it.
        /// </summary>
        private SWVersionInfoType targetSWVersion;
        /// <summary>
        /// Version of the software chosen for installation, set by CheckBEXStructure or
        /// SetSoftwaretoInstall; PerformUpgradeSoftware returns at once while it is null.
        /// </summary>
        private VersionNumber verAvailable;
        /// <summary>
        /// Installed CCU_MAIN version recorded by AutoDetectBoards and used to decide whether
        /// programming is needed.
        /// </summary>
        private VersionNumber mainVersion;
        /// <summary>
        /// Outcome of the last unlock, verify or launch exchange run on this instance;
        /// ProcessProgrammingCmd returns it and PerformUpgradeSoftware's final message depends on
        /// it. Locals named valid in other methods shadow it.
        /// </summary>
        private bool valid;
        /// <summary>
        /// Expected reply ID and received length for the exchanges that use the shared RespBuff.
        /// </summary>
        private int RespID;
        private int RespLength;
        /// <summary>
        /// Opened by OpenProgFile and closed in ProcessProgrammingCmd's finally block.
        /// </summary>
        private FileStream mProgFile;
        /// <summary>
        /// Rebuilt by BuildBoardNodeList on every InitializeDataStructures call, which also clears
        /// every IsSelected flag.
        /// </summary>
        private List<BoardToNode> _boardNodes;


        // Software Upgrade record.
        public SWUpgradeStatusType[] UpgradeStatus;

        // List of installed versions.
        public SWVersionInfoType[] InstalledSWRecord;

        /// <summary>
        /// Indexed like UpgradeStatus; a slot is null when no folder for that target exists under
        /// the chosen software folder.
        /// </summary>
        public Node[] AvailableSoftwares;

        // flash (as available) vs board software is 0 - 4. Targets
        public SWAgeCompareType[] SWAgeCompareStuct;

        /// <summary>
        /// Command DoProcessing runs next. ProcessCommand sets it and DoProcessing sets it back to
        /// CMD_NONE after a normal return, so a following DoProcessing(0) call only drains replies.
        /// </summary>
        private DialogCMDType mOrderedCMD;

        /// <summary>
        /// Counts every message read while draining the receive queue.
        /// </summary>
        private int _msgCount;
        /// <summary>
        /// Counts requests sent by WriteProgMsg.
        /// </summary>
        private long _messagesTransmitted;
        /// <summary>
        /// Loop flag for the drain in DoProcessing, refreshed from MessageWaiting after each
        /// message read.
        /// </summary>
        private bool DumpReceivedQueue;
        /// <summary>
        /// Set by AUTO_DETECT_INITIATE from its data byte. When true, ProcessSWVersionInfoResp
        /// records only nodes whose version or application ID differs from the available image;
        /// AutoDetectBoards, ReadSoftwareVersion and SendVersionRequest all pass 1.
        /// </summary>
        private bool m_DetectDelta;

        internal bool CANMessageLoggingEnabled
        {
            get { return _logCANMsgs; }
            set { _logCANMsgs = value; }
        }

        private UNICAN _oUNICAN;
        private string _programDirectory;
        /// <summary>
        /// Written on the worker thread and read from others through IsUpgradeInProgress, hence
        /// volatile.
        /// </summary>
        private volatile bool isUpgradingSoftware;

        public List<BoardToNode> BoardNodes { get => _boardNodes; set => _boardNodes = value; }
        public string ProgramDirectory { get => _programDirectory; set => _programDirectory = value; }
        public bool IsUpgradeInProgress { get => isUpgradingSoftware; private set => isUpgradingSoftware = value; }

        /// <summary>
        /// Reads a fixed-position string: characters 0–1, 3–4 and 6–7 give Major, Minor and Test,
        /// so "02.01.03" yields 2, 1, 3 whatever the separator characters are. Null is ignored, a
        /// shorter string throws ArgumentOutOfRangeException and non-digit pairs throw
        /// FormatException. BigVersionNumber is not updated.
        /// </summary>
        public void SetSoftwaretoInstall (string strVersion) {
            if (strVersion != null) {
                if (verAvailable == null) {
                    verAvailable = new VersionNumber();
                }
                verAvailable.Major = Convert.ToByte(strVersion.Substring(0, 2));
                verAvailable.Minor = Convert.ToByte(strVersion.Substring(3, 2));
                verAvailable.Test = Convert.ToByte(strVersion.Substring(6, 2));
            }
        }

        #endregion fields

        /// <summary>
        /// Size of every per-board array, one slot for each board index 0–4.
        /// </summary>
        private int NUM_TARGETS = 5;

        /// <summary>
        /// Indexed by TargetSWType with slot 0 for NO_TARGET. The three main-board kinds share the
        /// CCU_MAIN folder and are told apart by file prefix and by the APP or SMARTBL subfolder
        /// GetProgramVersionInfo picks.
        /// </summary>
        private string[] ProgDirName = { " ", "CCU_MAIN", "CCU_MAIN", "CCU_MAIN", "CCU_IO", "VELNOLOR_IO" };

        /// <summary>
        /// File-name prefix per TargetSWType that both FindFirstFile and DetermineVersion require;
        /// e.g. the CCU_IO image must start with "CI".
        /// </summary>
        private string[] ProgPrefix = { " ", "CM", "CA", "CS", "CI", "AI" };

        /// <summary>
        /// Request-ID base per SystemBoardIDType; a command is sent to base plus command number,
        /// e.g. base plus 1 for the unlock check that WriteAndValProgMsg retries.
        /// </summary>
        private int[] BaseIDs = {

            0x1120E800,	//  0 CCU_MAIN
            0x1120E800,	//  1 CCU_MAIN_ALT - aka new CCU MAIN
            0x1120E800,	//  2 CCU_SBL
            0x1108E800,	//  3 CCU_IO
            0x1131E800,	//  4 VELNOLOR_IO

          };


        /// <summary>
        /// Display names by board index, used by FormatString and the "SW Matches" output.
        /// </summary>
        private string[] ModuleNames = {
            "CCU MAIN", "CCU MAIN ALT", "CCU SBL", "CCU IO", "VELNOLOR IO"
        };
        /// <summary>
        /// Base ID for messages sent to all nodes at once: force bootload, launch and the
        /// auto-detect request.
        /// </summary>
        private int BroadcastID = 0x117EE800;

        /// <summary>
        /// Shared request payload; every request in this class sends it with length 0, so its bytes
        /// never go on the bus. RespBuff receives replies and ChkVals holds the bytes they must
        /// match, and both keep their contents between calls.
        /// </summary>
        byte[] Buff = { 0, 0, 0, 0, 0, 0, 0, 0 };
        byte[] RespBuff = { 0, 0, 0, 0, 0, 0, 0, 0 };
        byte[] ChkVals = { 0, 0, 0, 0, 0, 0, 0, 0 };

        /// <summary>
        /// Wires the worker's DoWork, ProgressChanged and RunWorkerCompleted handlers and builds
        /// the per-board tables; any exception is rethrown to the caller.
        /// </summary>
        public CANSWUpgrade (string programDirectory, UNICAN oUNICAN) {
            try {
                _programDirectory = programDirectory;
                _oUNICAN = oUNICAN;
                targetSWVersion = new SWVersionInfoType();
                _logCANMsgs = false;
                mOrderedCMD = DialogCMDType.CMD_NONE;

                _bgSWUpgradeWorker = new BackgroundWorker();
                _bgSWUpgradeWorker.WorkerReportsProgress = true;
                _bgSWUpgradeWorker.DoWork += bgWorker_DoWork;
                _bgSWUpgradeWorker.ProgressChanged += bgWorker_ProgressChanged;
                _bgSWUpgradeWorker.RunWorkerCompleted += bgWorker_RunWorkerCompleted;

                AvailableSoftwares = new Node[NUM_TARGETS];
                InitializeDataStructures();

            }
            catch (Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// Leaves _programDirectory null and creates no BackgroundWorker, so UpgradeSoftware does
        /// nothing and CheckBEXStructure returns false until ProgramDirectory is set; detection and
        /// direct commands still work.
        /// </summary>
        public CANSWUpgrade (UNICAN oUNICAN) {
            try {
                _oUNICAN = oUNICAN;
                targetSWVersion = new SWVersionInfoType();

                AvailableSoftwares = new Node[NUM_TARGETS];
                InitializeDataStructures();
            }
            catch (Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// Reallocates UpgradeStatus, InstalledSWRecord and SWAgeCompareStuct and rebuilds the
        /// board nodes, clearing every selection. AvailableSoftwares is not reallocated, so images
        /// found by CheckBEXStructure survive the reset.
        /// </summary>
        private void InitializeDataStructures () {
            UpgradeStatus = new SWUpgradeStatusType[NUM_TARGETS];
            InstalledSWRecord = new SWVersionInfoType[NUM_TARGETS];

            SWAgeCompareStuct = new SWAgeCompareType[NUM_TARGETS];

            BuildSwUpgradeStatus();
            BuildBoardNodeList();
            // Starts at 1 so the percentage computed in the parsers has a nonzero divisor until
            // AutoDetectBoards sums file sizes.
            totalBytes = 1;
            processedBytes = 0;
            totalBoards = 0;
        }

        /// <summary>
        /// Detaches the three worker handlers when the object is collected.
        /// </summary>
        ~CANSWUpgrade () {
            if (_bgSWUpgradeWorker != null) {
                _bgSWUpgradeWorker.DoWork -= bgWorker_DoWork;
                _bgSWUpgradeWorker.ProgressChanged -= bgWorker_ProgressChanged;
                _bgSWUpgradeWorker.RunWorkerCompleted -= bgWorker_RunWorkerCompleted;
            }
        }

        /// <summary>
        /// Creates &lt;LogFolderPath&gt;/&lt;UpgradeLogFolder&gt;/UPGRADE_CAN_LOG_&lt;short time
        /// with ':' replaced by '_'&gt;.log. StreamWriter overwrites an existing file, so two runs
        /// in the same minute share one name. Any failure is swallowed and leaves fileWrite as it
        /// was, which keeps PrintOutput silent if no writer was open.
        /// </summary>
        private void OpenLogFile () {
            try {
                string logFolderPath = Utilities.LogFolderPath;
                string logFilePath = Path.Combine(logFolderPath + Path.DirectorySeparatorChar
                                                + Utilities.UpgradeLogFolder);
                string logFileName = "UPGRADE_CAN_LOG_" + DateTime.Now.ToShortTimeString().Replace(":", "_")
                                             + ".log";
                if (!Directory.Exists(logFilePath)) {
                    Directory.CreateDirectory(logFilePath);
                }

                fileWrite = new StreamWriter(Path.Combine(logFilePath, logFileName));
            }
            catch (Exception) {
                //swallow.ignore;
            }
        }

        /// <summary>
        /// Closes without clearing fileWrite; PrintOutput's stream checks stop any further writes
        /// to the closed writer.
        /// </summary>
        public void CloseLogFile () {
            if (fileWrite != null) {
                fileWrite.Close();
            }
        }

        /// <summary>
        /// Fills the five slots by board index. The CCU main, alternate and SBL entries all use
        /// CAN_NODE_MAIN, which is why ProcessSWVersionInfoResp has to tell them apart by
        /// application ID.
        /// </summary>
        private void BuildSwUpgradeStatus () {
            try {
                UpgradeStatus[(int)SystemBoardIDType.CCU_MAIN] = new SWUpgradeStatusType(TargetSWType.TARGET_CCU_MAIN,
                    ApplicationIDTypes.CCU_MAIN_APP, CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_MAIN, 0x1110E800,
                    SWUpgradeStateType.UPGRADE_NOT_REQUIRED, ProgrammerSelectType.ARM_PROGRAMMER);

                UpgradeStatus[(int)SystemBoardIDType.CCU_MAIN_ALT] = new SWUpgradeStatusType(TargetSWType.TARGET_CCU_MAIN_ALT,
                    ApplicationIDTypes.CCU_MAIN_ALT_APP, CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_MAIN, 0x1110E800,
                    SWUpgradeStateType.UPGRADE_NOT_REQUIRED, ProgrammerSelectType.ARM_PROGRAMMER);

                UpgradeStatus[(int)SystemBoardIDType.CCU_SBL] = new SWUpgradeStatusType(TargetSWType.TARGET_CCU_SBL,
                    ApplicationIDTypes.CCU_SBL_APP, CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_MAIN, 0x1120E800,
                    SWUpgradeStateType.UPGRADE_NOT_REQUIRED, ProgrammerSelectType.ARM_PROGRAMMER);

                UpgradeStatus[(int)SystemBoardIDType.CCU_IO] = new SWUpgradeStatusType(TargetSWType.TARGET_CCU_IO,
                     ApplicationIDTypes.CCU_IO_APP, CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_CCU_IO, 0x1103E800,
                     SWUpgradeStateType.UPGRADE_NOT_REQUIRED, ProgrammerSelectType.PIC_PROGRAMMER);
                UpgradeStatus[(int)SystemBoardIDType.VELNOLOR_IO] = new SWUpgradeStatusType(TargetSWType.TARGET_VELNOLOR_IO,
                    ApplicationIDTypes.VELNOLOR_IO_APP, CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_VELNOLOR_IO, 0x1107E800,
                    SWUpgradeStateType.UPGRADE_NOT_REQUIRED, ProgrammerSelectType.PIC_PROGRAMMER);
            }
            catch (Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// Starts PerformUpgradeSoftware on the worker thread; a call while it is still running, or
        /// on an instance without a worker, is ignored.
        /// </summary>
        internal void UpgradeSoftware () {
            if (_bgSWUpgradeWorker != null && _bgSWUpgradeWorker.IsBusy == false)
                _bgSWUpgradeWorker.RunWorkerAsync();
        }

        /// <summary>
        /// An exception thrown by PerformUpgradeSoftware ends the work and reaches
        /// bgWorker_RunWorkerCompleted as e.Error.
        /// </summary>
        private void bgWorker_DoWork (object sender, DoWorkEventArgs e) {
            if(_bgSWUpgradeWorker.CancellationPending) {
                e.Cancel = true;
                return;
            }
            // Set on the worker thread; PerformUpgradeSoftware's finally block and the completion
            // handler both clear it.
            IsUpgradeInProgress = true;
            PerformUpgradeSoftware();
        }

        /// <summary>
        /// On error the exception text is logged and no UI message is sent. Otherwise the
        /// completion text is posted, preceded by a cancel notice when the work was cancelled.
        /// </summary>
        private void bgWorker_RunWorkerCompleted (object sender, RunWorkerCompletedEventArgs e) {
            isUpgradingSoftware = false;
            if (e.Error != null) {
                CANLogger.WriteLog(e.Error.ToString());
                return;
            }
            if (e.Cancelled) {
                CANDriver.GetCurrentInstance().NotifyOutputMessage?.Invoke("Extraction Cancelled.");
            }
            CANDriver.GetCurrentInstance().NotifyOutputMessage?.Invoke("Upgarde Completed.");
        }

        /// <summary>
        /// Progress reaches the UI through CANDriver's NotifyUpgradeProgress callbacks from the
        /// parsers, not through ReportProgress.
        /// </summary>
        private void bgWorker_ProgressChanged (object sender, ProgressChangedEventArgs e) {
        }

        /// <summary>
        /// Only CCU_MAIN, CCU_IO and VELNOLOR_IO get a BoardToNode, so GetNodeFromBoard returns
        /// null for CCU_MAIN_ALT and CCU_SBL and ProgrammingHandler never programs those two.
        /// </summary>
        private void BuildBoardNodeList () {
            if (_boardNodes == null) {
                _boardNodes = new List<BoardToNode>();
            }
            _boardNodes.Clear();
            _boardNodes.Add(new BoardToNode(SystemBoardIDType.FIRST_TARGET, CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_MAIN));
            _boardNodes.Add(new BoardToNode(SystemBoardIDType.CCU_IO, CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_CCU_IO));
            _boardNodes.Add(new BoardToNode(SystemBoardIDType.VELNOLOR_IO, CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_VELNOLOR_IO));
        }

        /// <summary>
        /// Finds the SW folder that holds the images and fills AvailableSoftwares and verAvailable
        /// from it. Either the program directory is itself an 8-character SW folder (its first SW
        /// subfolder is tried if it holds no images), or it is or contains a PROGRAM folder whose
        /// first SW subfolder is used. "SW020103" passes the test and gives version 2.1.3. Returns
        /// false with null outputs when the directory is missing, and false when no image was
        /// found.
        /// </summary>
        public bool CheckBEXStructure (out VersionNumber swVersion, out VersionNumber velnolorIOVersion, out VersionNumber ccuIOVersion) {
            var isAvailable = false;
            var isProgram = false;
            swVersion = null;
            velnolorIOVersion = null;
            ccuIOVersion = null;
            try {
                string rootFolder = _programDirectory;
                if (!Directory.Exists(rootFolder))
                    return default;
                var swFolder = new DirectoryInfo(rootFolder);
                // The folder name must be exactly 8 characters starting with "SW" (any case), the
                // form DetermineVersion can read.
                if (swFolder.Name.ToUpper().StartsWith("SW") && swFolder.Name.Length == 8) {
                    var ver = DetermineVersion(swFolder.Name, "SW");
                    swVersion = ver;
                    verAvailable = ver;
                    // True when at least one target folder was found below this SW folder.
                    isAvailable = GetAvailableSoftwares(rootFolder);
                    if (!isAvailable) {
                        foreach (var eachFolder in Directory.GetDirectories(rootFolder)) {
                            // The name is cut at the last backslash, so Windows path separators
                            // are assumed.
                            var folderName = eachFolder.Substring(eachFolder.LastIndexOf("\\") + 1);
                            if (folderName.ToUpper().StartsWith("SW") && folderName.Length == 8) {
                                ver = DetermineVersion(swFolder.Name, "SW");
                                swVersion = ver;
                                verAvailable = ver;
                                isAvailable = GetAvailableSoftwares(eachFolder);
                                break;
                            }
                        }
                    }
                }
                else {
                    // For each subfolder the inner scan searches rootFolder, which switches to the
                    // PROGRAM subfolder once one is seen; the outer loop ends after the pass in
                    // which isProgram became true.
                    foreach (var eachFolder in Directory.GetDirectories(rootFolder)) {
                        var folderName = eachFolder.Substring(eachFolder.LastIndexOf("\\") + 1);
                        if (rootFolder.ToUpper().EndsWith("PROGRAM")) {
                            isProgram = true;
                        }
                        else if (folderName.ToUpper() == "PROGRAM") {
                            rootFolder = eachFolder;
                            isProgram = true;
                        }
                        // Takes the first SW folder found and stops, so only one software set is
                        // ever loaded.
                        foreach (var eachData in Directory.GetDirectories(rootFolder)) {
                            var folderName1 = eachData.Substring(eachData.LastIndexOf("\\") + 1);
                            if (folderName1.ToUpper().StartsWith("SW") && folderName1.Length == 8) {
                                var verDet = DetermineVersion(folderName1, "SW");
                                swVersion = verDet;
                                verAvailable = verDet;
                                isAvailable = GetAvailableSoftwares(eachData);
                                break;
                            }
                        }

                        if (isProgram) {
                            break;
                        }
                    }
                }
                // The null-conditional operators yield null when no image exists for that board.
                velnolorIOVersion = AvailableSoftwares?.Where(i => i?.TargetNode == TargetSWType.TARGET_VELNOLOR_IO).FirstOrDefault()?.SWVersion;
                ccuIOVersion = AvailableSoftwares?.Where(i => i?.TargetNode == TargetSWType.TARGET_CCU_IO).FirstOrDefault()?.SWVersion;
            }
            catch (Exception ex) {
                throw ex;
            }
            return isAvailable;
        }

        /// <summary>
        /// Probes every UpgradeStatus slot under the given folder and stores a Node in the matching
        /// AvailableSoftwares slot, or null; returns true if any slot received a Node. Its
        /// PrintOutput lines appear only while a log file is open.
        /// </summary>
        private bool GetAvailableSoftwares (string programDirectory) {
            var foundRequired = false;
            try {

                for (int i = 0; i <= UpgradeStatus.GetUpperBound(0); i++) {
                    string bexFileName = "";
                    TargetSWType target = UpgradeStatus[i].TargetSW;
                    VersionNumber version = GetProgramVersionInfo(programDirectory, target, out bexFileName);
                    if (version != null) {
                        Node node = new Node();
                        node.TargetNode = target;
                        node.SWVersion = version;
                        node.BexFileName = bexFileName;
                        node.Index = i;
                        foundRequired = true;
                        PrintOutput(string.Format("{0}      : {1}", target, version.ToString()));
                        AvailableSoftwares[i] = node;
                    }
                    else {
                        AvailableSoftwares[i] = null;
                    }
                }
            }
            catch (Exception ex) {
                throw ex;
            }
            return foundRequired;
        }

        /// <summary>
        /// Reads two-digit Major, Minor and Test from characters 2–7 of a name that starts with the
        /// prefix (case-insensitive) and is 8 or 12 characters long. "CA020103.bex" gives 2, 1, 3
        /// and BigVersionNumber 2*1000 + 1*100 + 3 = 2103. Names that fail the prefix or length
        /// test return a new VersionNumber with default fields, not null; non-digit pairs throw
        /// FormatException.
        /// </summary>
        private VersionNumber DetermineVersion (string fileName, string prefix) {
            VersionNumber version;

            try {
                version = new VersionNumber();
                // A path with an extension is cut to its file name, so a full .bex path and a bare
                // folder name are both measured by name only.
                if (Path.HasExtension(fileName)) {
                    fileName = Path.GetFileName(fileName);
                }
                if (fileName.ToLower().StartsWith(prefix.ToLower())) {
                    if (fileName.Length == 8 || fileName.Length == 12) // SW020103  CA020103BL
                    {
                        version.Major = Convert.ToByte(fileName.Substring(2, 2));
                        version.Minor = Convert.ToByte(fileName.Substring(4, 2));
                        version.Test = Convert.ToByte(fileName.Substring(6, 2));
                        version.BigVersionNumber = version.Major * 1000 + version.Minor * 100 + version.Test;
                    }
                }
            }
            catch (Exception e) {
                throw e;
            }

            return version;
        }

        /// <summary>
        /// Builds &lt;dir&gt;/&lt;ProgDirName&gt;/&lt;SMARTBL for the SBL, APP otherwise&gt; and
        /// reads the version from the first matching .bex; for TARGET_CCU_IO that is
        /// &lt;dir&gt;/CCU_IO/APP/CI*.bex. Returns null when either folder is missing. Once the APP
        /// or SMARTBL folder exists the result is non-null even without a matching file, and
        /// bexFileName is then empty.
        /// </summary>
        internal VersionNumber GetProgramVersionInfo (string programDirectory, TargetSWType targetType, out string bexFileName) {
            VersionNumber version = null;
            bexFileName = "";
            try {
                string path = programDirectory;
                path = Path.Combine(path, ProgDirName[(int)targetType]);
                if (Directory.Exists(path)) {
                    if (targetType == TargetSWType.TARGET_CCU_SBL) {
                        path = Path.Combine(path, "SMARTBL");
                    }
                    else {
                        path = Path.Combine(path, "APP");
                    }
                    if (Directory.Exists(path)) {
                        string filePattern = ProgPrefix[(int)targetType];
                        string bexFile = FindFirstFile(path, filePattern);
                        bexFileName = bexFile;
                        version = new VersionNumber();
                        //this should be overwritten; just a stopgap in case of error
                        version.Major = 0xFF;
                        version.Minor = 0xFF;
                        version.Test = 0xFF;
                        version.BigVersionNumber = 0;
                        version = DetermineVersion(bexFile, filePattern);
                    }
                }

            }
            catch (Exception e) {
                throw e;
            }

            return version;
        }



        /// <summary>
        /// Runs three rounds of broadcast version request followed by draining replies for
        /// Utilities.gliCANDelay ms. Then, for each board with a recorded reply, it compares the
        /// installed version text with the image version and sets programmingRequired, mainVersion,
        /// totalBoards and totalBytes. InstalledSWRecord is not cleared between rounds, so a later
        /// reply replaces an earlier one slot by slot. With getStatus true, "SW not found" lines
        /// are added to TaskCompletionMessage, except for boards already named there.
        /// </summary>
        private void AutoDetectBoards (bool getStatus) {

            StringBuilder strTaskDashboard = new StringBuilder();
            StringBuilder strIteration = new StringBuilder();
            isNDTPProgramming = false;
            try {
                totalBoards = 0;
                // Recounted on every detection; only boards found needing an update add their file
                // size below.
                totalBytes = 0;
                for (int i = 0; i < 3; i++) {
                    if (Utilities.blnIsAuditEnabled) { strIteration = new StringBuilder(string.Format("Iteration : {0}", i)); }
                    ProcessCommand(DialogCMDType.AUTO_DETECT_INITIATE, 1);
                    DateTime delayTime = DateTime.Now.AddMilliseconds(Utilities.gliCANDelay);
                    // Busy-loops because DoProcessing(0), with mOrderedCMD back at CMD_NONE,
                    // empties the receive queue into InstalledSWRecord on each call.
                    while (delayTime > DateTime.Now) {
                        DoProcessing(0);
                    }
                    if (Utilities.blnIsAuditEnabled) {
                        for (int j = 0; j < NUM_TARGETS; j++) {
                            if (InstalledSWRecord[j] != null) {
                                strIteration.Append(string.Format("{2}\t Board : {0}, \t Version : {1}",
                                                                                (SystemBoardIDType)j, InstalledSWRecord[j].Version.ToString(), Environment.NewLine));
                            }
                        }
                        PrintOutput(strIteration.ToString());
                    }
                    // Pause between the three request rounds.
                    System.Threading.Thread.Sleep(200);
                }
                programmingRequired = false;

                // Only boards that replied are counted and compared; a board with no record is
                // ignored here.
                for (int selectedBoard = 0; selectedBoard < NUM_TARGETS; selectedBoard++) {
                    SWVersionInfoType versionInfo = InstalledSWRecord[selectedBoard];
                    if (versionInfo != null) {
                        if (selectedBoard == (int)SystemBoardIDType.CCU_MAIN) {
                            mainVersion = InstalledSWRecord[selectedBoard].Version;
                        }

                        string strAvailableVer = "SW not found";
                        if (AvailableSoftwares[selectedBoard] != null && AvailableSoftwares[selectedBoard].SWVersion != null) {
                            strAvailableVer = AvailableSoftwares[selectedBoard].SWVersion.ToString();
                        }
                        else {
                            // TaskCompletionMessage must be non-null here; PerformUpgradeSoftware
                            // seeds it before calling this method.
                            if (!TaskCompletionMessage.Contains(((SystemBoardIDType)selectedBoard).ToString())) {
                                SystemBoardIDType selectedBoardType = (SystemBoardIDType)selectedBoard;
                                var boardName = selectedBoardType == SystemBoardIDType.VELNOLOR_IO ? "VELNOLOR_IO" : selectedBoardType.ToString();
                                strTaskDashboard.Append(string.Format("SW not found for Board : {0}{1}", boardName, Environment.NewLine));
                            }
                        }
                        // Compares the formatted strings, so a board with no image ("SW not
                        // found") always counts as needing an upgrade.
                        bool upgradeRequired = versionInfo.Version.ToString() != strAvailableVer;
                        if (upgradeRequired) {
                            programmingRequired = true;
                        }
                        if (Utilities.blnIsAuditEnabled) {
                            PrintOutput(FormatString((SystemBoardIDType)selectedBoard, versionInfo.Version.ToString(), strAvailableVer, upgradeRequired));
                        }
                        // add to calcs for progress
                        Node nSW = AvailableSoftwares[selectedBoard];

                        // programmingRequired stays true once any board set it, so every later
                        // board with an image also adds its file size to totalBytes.
                        if (nSW != null && programmingRequired) {
                            byte[] fileBuffer = System.IO.File.ReadAllBytes(nSW.BexFileName);
                            totalBytes = totalBytes + fileBuffer.Length;
                        }

                        totalBoards = totalBoards + 1;
                    }
                }
            }
            finally {
                // Runs even when a file read above throws, so warnings gathered so far are kept.
                if (getStatus) {
                    TaskCompletionMessage += strTaskDashboard.ToString();
                }
            }
        }

        /// <summary>
        /// Runs a whole upgrade on the worker thread: detect, refuse to write an older major
        /// version, decide whether to program, force bootload, program the selected boards, launch,
        /// wait for the controller to answer, then detect again. Every exit, including the early
        /// returns, passes through finally, which clears the flags, sends progress int.MinValue,
        /// sends NotifyUpgradeComplete with responseStatus and closes the log.
        /// </summary>
        private void PerformUpgradeSoftware () {
            string responseStatus = string.Empty;
            try {
                var modelNumber = Utilities.currentModelNumber;
                TaskCompletionMessage = Environment.NewLine;
                // Returns through finally, which then reports completion with an empty status.
                if (verAvailable == null) {
                    PrintOutput("Please select the software to be installed");
                    return;
                }
                // Fresh record so a stale reply from an earlier run cannot feed the major-version
                // guard.
                targetSWVersion = new SWVersionInfoType();
                targetSWVersion.Version = new VersionNumber();
                CANDriver.GetCurrentInstance().NotifyUpgradeProgress?.Invoke(0, string.Empty);
                programmingRequired = false;
                // Opened before any PrintOutput call of this run, since PrintOutput sends nothing
                // without a writable log.
                OpenLogFile();
                if (Utilities.blnIsAuditEnabled) {
                    string processorArchitecture = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE").ToString();
                    PrintOutput(string.Format("OS Version is : {0}; CAN Adapter : {1}", processorArchitecture, Members.CANChannel));
                    PrintOutput("DELAY to read AutoDetect Response : " + Utilities.gliCANDelay);
                }
                // Resets the tables and board selections so only this run's detection decides what
                // is programmed.
                InitializeDataStructures();

                PrintOutput("AutoDetecting Boards....");
                AutoDetectBoards(true);


                // Anything beyond the seeded NewLine means some board had no image; listeners are
                // told before programming goes on.
                if (TaskCompletionMessage != Environment.NewLine) {
                    CANDriver.GetCurrentInstance().NotifyUpgradeComplete?.Invoke(false, false, TaskCompletionMessage, string.Empty);
                }

                // Refuses when the chosen software's major is lower than the major of the last
                // reply parsed, unless that major is 30 or more or the model is "BLANKMODEL".
                // Example: software 02 against a board at 03 is refused; against a board at 31 it
                // continues.
                if (verAvailable.Major < targetSWVersion.Version.Major && targetSWVersion.Version.Major < 30 && modelNumber != "BLANKMODEL") {
                    string message = string.Format("Board {0} has higher major version {1}. {2}" +
                        "Cannot write older software over some newer versions.",
                        targetSWVersion.SystemBoardID, targetSWVersion.Version.ToString(), Environment.NewLine);
                    PrintOutput(message);
                    CANDriver.GetCurrentInstance().NotifyUpgradeComplete?.Invoke(false, false, message, string.Empty);

                }
                else {

                    // Main version 0.0.3 always forces programming. Otherwise programming is
                    // forced when any single field of the last reply is larger than the same field
                    // of the main version, e.g. 2.1.5 against main 2.1.3 triggers on Test.
                    if (mainVersion != null) {
                        if ((mainVersion.Major == 0) &&
                            (mainVersion.Minor == 0) &&
                            (mainVersion.Test == 3)) {
                            programmingRequired = true;
                        }
                        else if ((targetSWVersion.Version.Major > mainVersion.Major) ||
                                (targetSWVersion.Version.Minor > mainVersion.Minor) ||
                                (targetSWVersion.Version.Test > mainVersion.Test)) {
                            programmingRequired = true;
                        }
                    }

                    // Programming goes ahead when a flag is set, no main version was seen, or the
                    // chosen major is lower than the main board's; otherwise the run ends with the
                    // "no update" status.
                    if (programmingRequired == true || mainVersion == null || (verAvailable.Major < mainVersion.Major)) {
                        PrintOutput("Programming Boards....");
                    }
                    else {
                        CANDriver.GetCurrentInstance().NotifyUpgradeProgress?.Invoke(0, string.Empty);
                        PrintOutput("Software Matches - NO UPDATE REQUIRED.");
                        responseStatus = "Software Matches - NO UPDATE REQUIRED.";
                        IsUpgradeInProgress = false;
                        return;
                    }
                    // With CAN debug enabled the bootload and programming steps are skipped, but
                    // the final detection below still runs.
                    if (!Utilities.blnIsCANDebugEnabled) {
                        #region Force to boot loader
                        PrintOutput("Forcing Boards to BOOTLOAD....");
                        // FORCE_ALL broadcasts the bootload request six times one second apart,
                        // about six seconds in all.
                        ProcessCommand(DialogCMDType.FORCE_ALL, 0);


                        PrintOutput("AutoDetecting Boards in BOOTLOAD mode...");
                        // Replies from boards in bootload mode are added to InstalledSWRecord on
                        // top of the first detection's records and select the boards to program.
                        AutoDetectBoards(true);

                        #endregion

                        // bDelta false: every selected board whose Major, Minor or Test differs
                        // from its image is written.
                        ProgrammingHandler(false);

                        PrintOutput("Launching  Boards....");

                        // LAUNCH_ALL is a single broadcast with no reply read, so it is repeated
                        // three times with one-second gaps.
                        ProcessCommand(DialogCMDType.LAUNCH_ALL, 0);
                        System.Threading.Thread.Sleep(1000);
                        ProcessCommand(DialogCMDType.LAUNCH_ALL, 0);
                        System.Threading.Thread.Sleep(1000);
                        ProcessCommand(DialogCMDType.LAUNCH_ALL, 0);
                        System.Threading.Thread.Sleep(1000);
                        PrintOutput("Checking installation....");
                        // Up to three checks: if the controller's sync broadcast is missing,
                        // launch is sent twice more; the loop ends early once ReadModelNumber
                        // returns zero or more.
                        int m = 0;
                        while (m < 3) {
                            if (!VELNOLORControllerWrapper.CurrentInstance.GetSyncMessageBroadcast()) {
                                ProcessCommand(DialogCMDType.LAUNCH_ALL, 0);
                                System.Threading.Thread.Sleep(1000);
                                ProcessCommand(DialogCMDType.LAUNCH_ALL, 0);
                            }

                            if (VELNOLORControllerWrapper.CurrentInstance.ReadModelNumber() >= 0) {
                                m = 3;
                            }
                            else {
                                m++;
                            }
                        }
                        PrintOutput("End of SW Upgrade....");
                    }
                    else {
                        PrintOutput("SW Upgrade not done....");
                    }
                    isNDTPProgramming = false;
                    PrintOutput("AutoDetecting Boards after SW Upgrade...");
                    // Cleared so the last detection records only what boards report after launch;
                    // the nine-second sleep precedes it.
                    this.InstalledSWRecord = new SWVersionInfoType[NUM_TARGETS];
                    System.Threading.Thread.Sleep(9000);
                    // getStatus false: this pass adds no new warnings to TaskCompletionMessage.
                    AutoDetectBoards(false);
                    // Uses the shared valid field, so the message reflects the last unlock or
                    // verify exchange run, i.e. the last board attempted.
                    responseStatus = !valid ? "Software Install Incomplete. Please try again." : "Software Install Completed." + TaskCompletionMessage;
                }

                return;

            }
            catch (Exception e) {
                // Reports failure and rethrows to the worker; finally then sends a second
                // NotifyUpgradeComplete with an empty status.
                IsUpgradeInProgress = false;
                CANDriver.GetCurrentInstance().NotifyUpgradeComplete?.Invoke(true, false, string.Empty, string.Empty);
                CANDriver.GetCurrentInstance().NotifyOutputMessage?.Invoke("Error occured, Software Install Incomplete.");
                throw e;
            }

            finally {
                IsUpgradeInProgress = false;
                isNDTPProgramming = false;
                CANDriver.GetCurrentInstance().NotifyUpgradeProgress?.Invoke(int.MinValue, string.Empty);
                CANDriver.GetCurrentInstance().NotifyUpgradeComplete?.Invoke(true, responseStatus != string.Empty, responseStatus, string.Empty);
                //closing the log file
                CloseLogFile();
            }
        }

        /// <summary>
        /// One audit line per board, e.g. "CCU IO \t CTRL Ver : &lt;installed&gt;\tPROGRAM Ver :
        /// &lt;image&gt; ****", where the stars mark a board needing programming.
        /// </summary>
        private string FormatString (SystemBoardIDType board, string controllerVersion, string programVersion, bool needProgramming) {
            return string.Format("{0} \t CTRL Ver : {1}\tPROGRAM Ver : {2} {3}",
                                 ModuleNames[(int)board], controllerVersion, programVersion, needProgramming ? "****" : "");
        }

        /// <summary>
        /// Visits board IDs 0 to 4 in order and programs those with a selected BoardToNode, which
        /// in practice means CCU_MAIN, CCU_IO and VELNOLOR_IO. modCnt counts the boards attempted.
        /// </summary>
        private void ProgrammingHandler (bool bDelta) {
            bool needOrderedProgramming = false;
            byte[] response;
            CANSWUpgrade.BoardToNode btn;
            int modCnt;


            modCnt = 0;
            needOrderedProgramming = false;

            for (int i = 0; i <= (int)SystemBoardIDType.VELNOLOR_IO; i++) {
                btn = GetNodeFromBoard((SystemBoardIDType)i);

                if (btn != null && btn.IsSelected) {
                    response = new byte[80];
                    if (_logCANMsgs) {
                        SystemBoardIDType systemBoardIDType = (SystemBoardIDType)i;
                        var boardName = systemBoardIDType == SystemBoardIDType.VELNOLOR_IO || systemBoardIDType == SystemBoardIDType.VELNOLOR_IO ? "VELNOLOR_IO" : systemBoardIDType.ToString();
                        PrintOutput(string.Format("Board {0} is selected", boardName));
                    }
                    // Cleared first so a false result is reported as a failure only when
                    // ProcessProgrammingCmd actually tried to write the board.
                    programmingRequired = false;
                    if (!ProcessProgrammingCmd(1, bDelta, (SystemBoardIDType)i) && programmingRequired) {
                        SystemBoardIDType selectedBoardType = (SystemBoardIDType)i;
                        var boardAlias = selectedBoardType == SystemBoardIDType.VELNOLOR_IO ? "VELNOLOR_IO" : selectedBoardType.ToString();
                        PrintOutput(string.Format("Program Failure : {0}\n", boardAlias));
                    }
                    modCnt++;
                }
            }
        }

        /// <summary>
        /// Returns the first BoardToNode for the board, or null (List.Find) when none was built.
        /// </summary>
        private BoardToNode GetNodeFromBoard (SystemBoardIDType board) {
            BoardToNode node = null;
            try {
                node = BoardNodes.Find(b => (b.BoardID == board));

            }
            catch (Exception e) {
                throw e;
            }
            return node;
        }

        /// <summary>
        /// For an index inside 0–4 this returns UpgradeStatus[index].
        /// </summary>
        private SWUpgradeStatusType GetSWUpgradeStatus (int index) {
            SWUpgradeStatusType status = null;
            try {
                for (int i = 0; i < NUM_TARGETS; i++) {
                    status = UpgradeStatus[i];
                    if (i == index) {
                        break;
                    }
                }
            }
            catch (Exception e) {
                throw e;
            }

            return status;
        }

        /// <summary>
        /// Returns the first slot with that application ID or -1; CCU_MAIN_ALT_APP equals
        /// CCU_MAIN_APP, so both give 0.
        /// </summary>
        private int GetApplicationIndex (ApplicationIDTypes applicationID) {
            int index = -1;
            try {
                for (int i = 0; i < NUM_TARGETS; i++) {
                    if (UpgradeStatus[i].AppID == applicationID) {
                        index = i;
                        break;
                    }
                }
            }
            catch (Exception e) {
                throw e;
            }
            return index;
        }

        /// <summary>
        /// Stops at the first slot with a matching AppID; for CCU_MAIN_APP or CCU_MAIN_ALT_APP that
        /// is the CCU_MAIN entry.
        /// </summary>
        private SWUpgradeStatusType GetSWUpgradeStatus (ApplicationIDTypes applicationID) {
            SWUpgradeStatusType status = null;
            try {
                for (int i = 0; i < NUM_TARGETS; i++) {
                    status = UpgradeStatus[i];
                    if (status.AppID == applicationID) {
                        break;
                    }
                }
            }
            catch (Exception e) {
                throw e;
            }

            return status;
        }

        /// <summary>
        /// The CCU main, alternate and SBL entries share CAN_NODE_MAIN, so a lookup by that node
        /// stops at the CCU_MAIN entry.
        /// </summary>
        private SWUpgradeStatusType GetSWUpgradeStatus (CANEnums.CAN_NODE_ID_TYPE nodeId) {
            SWUpgradeStatusType status = null;
            try {
                for (int i = 0; i < NUM_TARGETS; i++) {
                    status = UpgradeStatus[i];
                    if (status.NodeID == nodeId) {
                        break;
                    }
                }
            }
            catch (Exception e) {
                throw e;
            }

            return status;
        }

        /// <summary>
        /// Scans in board order and stops at the first entry with a matching TargetSW.
        /// </summary>
        private SWUpgradeStatusType GetSWUpgradeStatus (TargetSWType targetSW) {
            SWUpgradeStatusType status = null;
            try {
                for (int i = 0; i < NUM_TARGETS; i++) {
                    status = UpgradeStatus[i];
                    if (status.TargetSW == targetSW) {
                        break;
                    }
                }
            }
            catch (Exception e) {
                throw e;
            }
            return status;
        }

        /// <summary>
        /// Stops at the first non-null installed record with that application ID, scanning in board
        /// order.
        /// </summary>
        private SWVersionInfoType GetSWVersionInfo (ApplicationIDTypes AppId) {
            SWVersionInfoType versionInfo = null;
            try {
                for (int i = 0; i < NUM_TARGETS; i++) {
                    versionInfo = InstalledSWRecord[i];
                    if (versionInfo != null && versionInfo.ApplicationID == AppId) {
                        break;
                    }
                }
            }
            catch (Exception e) {
                throw e;
            }

            return versionInfo;
        }

        /// <summary>
        /// Matches a record whose board ID or application ID equals the arguments, whichever comes
        /// first in board order.
        /// </summary>
        private SWVersionInfoType GetSWVersionInfo (SystemBoardIDType Board, ApplicationIDTypes AppId) {
            SWVersionInfoType versionInfo = null;
            try {
                for (int i = 0; i < NUM_TARGETS; i++) {
                    versionInfo = InstalledSWRecord[i];
                    if (versionInfo != null && (versionInfo.SystemBoardID == Board || versionInfo.ApplicationID == AppId)) {
                        break;
                    }
                }
            }
            catch (Exception e) {
                throw e;
            }

            return versionInfo;
        }

        /// <summary>
        /// For an index inside 0–4 this is AvailableSoftwares[targetIndex], which may be null.
        /// </summary>
        private Node GetSWType (int targetIndex) {
            Node software = null;
            try {
                for (int indx = 0; indx < NUM_TARGETS; indx++) {
                    software = AvailableSoftwares[indx];
                    if (targetIndex == indx) {
                        break;
                    }
                }
            }
            catch (Exception e) {
                throw e;
            }

            return software;
        }

        /// <summary>
        /// Returns the first image for the target, or null when none was found.
        /// </summary>
        private Node GetSWType (TargetSWType target) {
            Node software = null;
            try {
                for (int i = 0; i < NUM_TARGETS; i++) {
                    if (AvailableSoftwares[i] != null && target == AvailableSoftwares[i].TargetNode) {
                        software = AvailableSoftwares[i];
                        break;
                    }
                }
            }
            catch (Exception e) {
                throw e;
            }

            return software;
        }

        /// <summary>
        /// Programs one board when SourceType is 1; 0 and 2 do nothing. It finds the installed and
        /// available versions, skips the board if Major, Minor and Test all match, then opens the
        /// image, checks that the bootloader answers as expected, streams the image with the PIC or
        /// ARM parser and verifies the download. It returns the shared valid field; failing to find
        /// the node or an installed version returns false.
        /// </summary>
        private bool ProcessProgrammingCmd (byte SourceType, bool bDeltaOnly, SystemBoardIDType Board) {

            // Requests go to this board's BaseIDs entry plus a command number.
            int BaseID = BaseIDs[(int)Board];
            try {
                BoardToNode btn = GetNodeFromBoard(Board);
                if (btn == null) {
                    PrintOutput(string.Format("Unable to find the BoardToNode for : {0}\n", Board));
                    return false;
                }
                // The main node uses medium priority and COMMAND type, other nodes low priority
                // and MEASURE; MsgID is the ID the node's replies are built from, with a command
                // number added per reply.
                CANEnums.CAN_PRIORITY_TYPE msgPri = btn.NodeID == CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_DISP_H || btn.NodeID == CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_MAIN ?
                    CANEnums.CAN_PRIORITY_TYPE.CAN_PRI_MED : CANEnums.CAN_PRIORITY_TYPE.CAN_PRI_LOW;
                CANEnums.CAN_MESAGE_TYPE msgType = btn.NodeID == CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_DISP_H || btn.NodeID == CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_MAIN ?
                    CANEnums.CAN_MESAGE_TYPE.CAN_MT_COMMAND : CANEnums.CAN_MESAGE_TYPE.CAN_MT_MEASURE;
                int MsgID = MakeMsgID(msgPri, msgType, CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_NONE, btn.NodeID, CANEnums.CAN_COMMAND_TYPE.CAN_CMD_SYNC);

                // UpgradeStatus and SystemBoardIDType share indices, so this is the board's fixed
                // description.
                SWUpgradeStatusType softwareStatus = UpgradeStatus[(int)Board];
                TargetSWType target = softwareStatus.TargetSW;
                SelectedFile = "";
                // ARM for CCU_MAIN, CCU_MAIN_ALT and CCU_SBL; PIC for CCU_IO and VELNOLOR_IO.
                ProgrammerSelectType ProgrammerType = (Board > SystemBoardIDType.FIRST_TARGET && Board != SystemBoardIDType.CCU_SBL
                                                        && Board != SystemBoardIDType.CCU_MAIN_ALT) ?
                                                         ProgrammerSelectType.PIC_PROGRAMMER : ProgrammerSelectType.ARM_PROGRAMMER;


                switch (SourceType) {
                    case 0:         //FIND single BOARD type FF / FREESCALE BL
                    case 2:         //VERIFY all boards
                        break;
                    default:        //enter with sourceType = 1

                        bool UpdateRequired = false;
                        string prefix = ProgPrefix[(int)target];

                        // The installed record is found by application ID rather than by board
                        // index, so CCU_MAIN and CCU_MAIN_ALT share the first record with ID 8.
                        SWVersionInfoType SoftwareVersionInfo = GetSWVersionInfo(softwareStatus.AppID);

                        if (SoftwareVersionInfo == null) {
                            PrintOutput(string.Format("Unable to find the SW Version for : {0}\n", Board));
                            return false;
                        }

                        SWUpgradeStatusType versionStatus = GetSWUpgradeStatus(SoftwareVersionInfo.ApplicationID);
                        TargetSWType targetType = versionStatus.TargetSW;

                        if (versionStatus != null) {
                            targetType = versionStatus.TargetSW;
                        }

                        BoardToNode BoardNode = GetNodeFromBoard(Board);
                        Node SoftwareType = GetSWType(targetType);

                        // With bDeltaOnly false the update is required up front; with it true only
                        // a different application ID or BigVersionNumber requires it.
                        if (!bDeltaOnly || (
                                  (bDeltaOnly) &&
                                  ((SoftwareVersionInfo.ApplicationID != softwareStatus.AppID) ||
                                  (SoftwareVersionInfo.Version.BigVersionNumber != SoftwareType.SWVersion.BigVersionNumber))
                                           )) {
                            UpdateRequired = true;
                        }
                        else if (bDeltaOnly) {
                            programmingRequired = false;
                            PrintOutput(string.Format("SW Matches - {0}", ModuleNames[(int)Board]));
                        }

                        // An exact three-field match overrides the decision above, so a board
                        // already at the image's version is not rewritten.
                        if ((SoftwareVersionInfo.Version.Major == SoftwareType.SWVersion.Major) &&
                            (SoftwareVersionInfo.Version.Minor == SoftwareType.SWVersion.Minor) &&
                            (SoftwareVersionInfo.Version.Test == SoftwareType.SWVersion.Test)) {
                            UpdateRequired = false;
                            programmingRequired = false;

                            PrintOutput(string.Format("SW Matches - {0}", ModuleNames[(int)Board]));
                        }

                        // determine if the file exists, is there the specific SW to be selected

                        if (UpdateRequired) {
                            // Set before the write so ProgrammingHandler reports a failure for
                            // this board if the steps below do not succeed.
                            programmingRequired = true;

                            // Always the image found for this board's own target kind, not the
                            // kind looked up by application ID.
                            SelectedFile = GetSWType(target).BexFileName;
                            if (!String.IsNullOrEmpty(SelectedFile) && System.IO.File.Exists(SelectedFile)) {
                                PrintOutput(string.Format("\nProgramming file: {0}", SelectedFile));
                                // OpenProgFile keeps the file open until finally below; the
                                // parsers read the same path separately.
                                if (OpenProgFile(SelectedFile)) {
                                    //We need to unlock the board. Set up a "check if we need to unlock"
                                    //response and then unlock if needed.
                                    UpdateRequired = true;
                                    // WriteAndValProgMsg compares all three reply bytes for family
                                    // 0xFB, but with 0xBA only the first byte counts, because a
                                    // family byte in 0xB0–0xBF bypasses its byte comparison.
                                    ChkVals[0] = CANConstants.CAN_ACK;
                                    if (Board == SystemBoardIDType.FIRST_TARGET || Board == SystemBoardIDType.CCU_MAIN_ALT || Board == SystemBoardIDType.CCU_SBL) {
                                        ChkVals[1] = 0xFB;//0xfb = freescale board
                                    }
                                    else {
                                        ChkVals[1] = 0xBA;//0xBA = PIC board
                                    }

                                    ChkVals[2] = 0x01;//turns out that this is the majver from the board

                                    // Reply ID for the check is MsgID + 1, matching the request
                                    // sent to BaseID + 1.
                                    RespID = MsgID + 1;
                                    //Write and validate
                                    valid = WriteAndValProgMsg(BaseID + 1, Buff, 0, ref RespID, RespBuff, ref RespLength, 3, ChkVals);
                                    // A failed check skips programming for this board and is added
                                    // to TaskCompletionMessage.
                                    if (!valid) {
                                        TaskCompletionMessage += string.Format("\nERROR - Bootloader in Wrong State : Board : {0}", Board);
                                        PrintOutput(String.Format("ERROR - Bootloader in Wrong State : Board : {0}", Board));
                                    }

                                    //Start programming
                                    if (valid) {
                                        // The parser sends START_DOWNLOAD, every record and
                                        // END/VERIFY itself, and returns false on the first step
                                        // that fails.
                                        if (ProgrammerType == ProgrammerSelectType.PIC_PROGRAMMER) {
                                            valid = ParsePICBexFile(Board);
                                        }
                                        else {
                                            valid = ParseARMBexFile(Board);
                                        }
                                        if (!valid) {
                                            TaskCompletionMessage += string.Format("\nERROR - Bootloader in Wrong State : Board : {0}", Board);
                                            PrintOutput(String.Format("ERROR - Failed Programming"));
                                        }
                                        else {
                                            ChkVals[0] = CANConstants.CAN_ACK;
                                            // The verify command number is one higher for CCU_SBL
                                            // and CCU_MAIN_ALT; the reply ID follows the same rule
                                            // and only its first byte must be ACK.
                                            RespID = MsgID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_VERIFY_DOWNLOAD + ((Board != SystemBoardIDType.CCU_SBL && Board != SystemBoardIDType.CCU_MAIN_ALT) ? 0 : 1);
                                            //Verify everything is HAPPY                    
                                            valid = WriteAndValProgMsg(BaseID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_VERIFY_DOWNLOAD + ((Board != SystemBoardIDType.CCU_SBL && Board != SystemBoardIDType.CCU_MAIN_ALT) ? 0 : 1),
                                                Buff, 0, ref RespID, RespBuff, ref RespLength, 1, ChkVals);
                                            if (!valid) {
                                                PrintOutput("ERROR - Verification Failure after Download");
                                            }
                                            else {
                                                PrintOutput("Programming Completed and Verified\n");
                                            }
                                        }
                                    }
                                }
                                else {
                                    PrintOutput("ERROR - Failed to Open .bex File");
                                }
                            }
                            else {
                                PrintOutput("ERROR - .bex File Not Found");
                            }
                        }
                        break;
                }
            }
            catch (Exception ex) {
                // Errors are shown, logged with their stack trace and rethrown; finally still
                // closes the image file.
                PrintOutput(string.Format("Exception in  ProcessCMD : {0}", ex.Message));
                CANLogger.WriteLog(ex.ToString());
                throw ex;
            }
            finally {
                // Closes the handle from OpenProgFile on every exit, including the early returns.
                if (mProgFile != null) {
                    mProgFile.Close();
                }
            }
            return valid;
        }

        /// <summary>
        /// Sends the message to NotifyOutputMessage and appends it to the log with a short time
        /// stamp, but only while the log stream can be written; otherwise the message is dropped.
        /// Every error is swallowed.
        /// </summary>
        private void PrintOutput (string message) {
            try {
                if (fileWrite != null && fileWrite.BaseStream != null && fileWrite.BaseStream.CanWrite) {
                    CANDriver.GetCurrentInstance().NotifyOutputMessage?.Invoke(message);
                    fileWrite.WriteLine(string.Format("{0}:{1}", DateTime.Now.ToShortTimeString(), message));
                }
            }
            catch (Exception) {
                //swallow.ignore
            }
        }

        /// <summary>
        /// Returns the first file, in Directory.GetFiles order, whose name starts with the prefix
        /// (case-sensitive) and whose extension is .bex in any case; an empty string when there is
        /// none or the folder is missing.
        /// </summary>
        private string FindFirstFile (string directoryPath, string searchString) {
            string firstFile =  "";
            try {
                if (Directory.Exists(directoryPath)) {
                    foreach (var eachFile in Directory.GetFiles(directoryPath)) {
                        var extension = Path.GetExtension(eachFile);
                        if (Path.GetFileName(eachFile).StartsWith(searchString) && extension.ToLower() == ".bex") {
                            firstFile = eachFile;
                            break;
                        }
                    }
                }
            }
            catch(Exception ex) {
                CANLogger.WriteLog(ex.ToString());
                throw ex;
            }
            return firstFile;
        }

        /// <summary>
        /// Opens the image for reading into mProgFile. File.OpenRead throws on a missing or locked
        /// file, and the exception is logged and rethrown.
        /// </summary>
        private bool OpenProgFile (string FileName) {
            bool opened = true;

            try {
                mProgFile = File.OpenRead(FileName);
                if (mProgFile == null) {
                    if (_logCANMsgs) {
                        PrintOutput(string.Format("Cannot locate input Bex file: {0}" , FileName));
                    }
                    opened = false;
                }
            }
            catch (Exception e) {
                CANLogger.WriteLog(e.ToString());
                throw e;
            }
            return opened;
        }

        /// <summary>
        /// Broadcasts a version request, drains replies for one second and returns the version of
        /// the last reply parsed; errors are swallowed. If no reply has ever been parsed the
        /// constructor's empty record gives null.
        /// </summary>
        public VersionNumber ReadSoftwareVersion () {
            try {
                ProcessCommand(DialogCMDType.AUTO_DETECT_INITIATE, 1);
                DateTime delayTime = DateTime.Now.AddMilliseconds(1000);
                while (delayTime > DateTime.Now) {
                    DoProcessing(0);
                }
            }
            catch (Exception) {
                //swallow.ignore
            }
            return targetSWVersion.Version;
        }

        /// <summary>
        /// Same request with a 200 ms drain; replies go into InstalledSWRecord, which is not
        /// cleared first.
        /// </summary>
        public void SendVersionRequest () {
            ProcessCommand(DialogCMDType.AUTO_DETECT_INITIATE, 1);
            DateTime delayTime = DateTime.Now.AddMilliseconds(200);
            while (delayTime > DateTime.Now) {
                DoProcessing(0);
            }
        }

        /// <summary>
        /// Uses the first record tagged CCU_MAIN or CCU_MAIN_ALT: bGotData tells whether such a
        /// record exists and the result whether its app type byte marks a bootloader. With no such
        /// record both stay false.
        /// </summary>
        public bool IsMainMicroInBootLoadState (ref bool bGotData) {
            bool bBootLoadMode = false;
            bGotData = false;
            if (InstalledSWRecord != null) {
                for (int i = 0; i < InstalledSWRecord.Length; i++) {
                    SWVersionInfoType swInfo = InstalledSWRecord[i];
                    if (swInfo != null) {
                        if ((swInfo.SystemBoardID == SystemBoardIDType.FIRST_TARGET) ||
                             (swInfo.SystemBoardID == SystemBoardIDType.CCU_MAIN_ALT)) {
                            bGotData = true;
                            // An app type byte of 0xFB or above, as opposed to the app IDs 8-11, is
                            // taken to mean the main micro is running its bootloader.
                            bBootLoadMode = (swInfo.AppTypeByte >= 0xFB) ? true : false;
                            break;
                        }
                    }
                }
            }
            return bBootLoadMode;
        }

        /// <summary>
        /// Runs mOrderedCMD once and then sets it to CMD_NONE, so callers set a command through
        /// ProcessCommand and then call DoProcessing(0) repeatedly to collect replies. processData
        /// is a board index for the selected-board commands and the delta flag for
        /// AUTO_DETECT_INITIATE.
        /// </summary>
        private void DoProcessing (byte processData) {
            CANMsg AUNICANMsg, AUNICANMsgRecv;
            int boardIndex = 0;
            int lenRecv;
            byte[] dataRecv;
            byte[] response = { 0, 0, 0, 0, 0, 0, 0, 0 };
            int respLength = 0;
            byte[] chkVals = { 0, 0, 0, 0, 0, 0, 0, 0 };
            try {
                switch (mOrderedCMD) {
                    case DialogCMDType.CMD_NONE:
                        dataRecv = new byte[8];
                        DumpReceivedQueue = true;
                        // Keeps reading while the driver reports another waiting message, so one
                        // call empties the queue; a failed read ends the loop.
                        while (DumpReceivedQueue) {
                            DumpReceivedQueue = false;
                            AUNICANMsgRecv = new UNICAN.CANMsg();

                            if (_oUNICAN.RecvCANMsg(ref AUNICANMsgRecv)) {
                                int IDRecv = AUNICANMsgRecv.ID;

                                lenRecv = AUNICANMsgRecv.Length;
                                dataRecv = new byte[lenRecv];
                                Array.Copy(AUNICANMsgRecv.Data, 0, dataRecv, 0, lenRecv);
                                _msgCount++;
                                DumpReceivedQueue = _oUNICAN.MessageWaiting();
                                CANId comID = new CANId();
                                comID.Whole = IDRecv;


                                // Accepts only ACK messages to the host from a device node
                                // carrying at least five data bytes that start with ACK; anything
                                // else is discarded.
                                if (comID.Parts.Type == (int)CANEnums.CAN_MESAGE_TYPE.CAN_MT_COMMAND ||
                                    comID.Parts.Type == (int)CANEnums.CAN_MESAGE_TYPE.CAN_MT_MEASURE ||
                                    comID.Parts.Type == (int)CANEnums.CAN_MESAGE_TYPE.CAN_MT_NOTIFICATION) {

                                    if (comID.Parts.Command == (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_ACK &&
                                       comID.Parts.Dest == (int)CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_HOST &&
                                       dataRecv[0] == CANConstants.CAN_ACK &&
                                       lenRecv >= 5 &&
                                       comID.Parts.Source <= (int)CANEnums.CAN_SENSOR_ID_TYPE.CAN_DEVICE_NODE_LIMIT) {

                                        byte defaultHardSoft = 0xFF;
                                        byte defaultBLMajVersion = 0xFF;

                                        // A new record per reply, because ProcessSWVersionInfoResp
                                        // stores this object itself in InstalledSWRecord.
                                        targetSWVersion = new SWVersionInfoType();
                                        Byte nodeID = Convert.ToByte(comID.Parts.Source);
                                        if (Utilities.blnIsAuditEnabled) {
                                            PrintOutput(string.Format("Source : 0x{0:X2}; Node Id : 0x{1:X2}; Data : {2}", comID.Parts.Source, nodeID,
                                                                                                                                                                            ConvertByteArraytoString(dataRecv)));
                                        }

                                        // Reply layout: data[1] application or bootloader byte,
                                        // data[2..4] Major, Minor, Test, optional data[6] hardware
                                        // configuration and data[7] bootloader major, each
                                        // defaulting to 0xFF when missing. Bytes 02 01 03 give
                                        // BigVersionNumber 2*10000 + 1*100 + 3 = 20103.
                                        targetSWVersion.ApplicationID = (ApplicationIDTypes)dataRecv[1];
                                        targetSWVersion.AppTypeByte = dataRecv[1];
                                        targetSWVersion.Version = new VersionNumber();
                                        targetSWVersion.Version.Major = dataRecv[2];
                                        targetSWVersion.Version.Minor = dataRecv[3];
                                        targetSWVersion.Version.Test = dataRecv[4];
                                        targetSWVersion.Version.BigVersionNumber = targetSWVersion.Version.Major * 10000 + targetSWVersion.Version.Minor * 100
                                                                                        + targetSWVersion.Version.Test;

                                        // Replies are filed by their source node, so several nodes
                                        // can answer one broadcast within one drain.
                                        ProcessSWVersionInfoResp((CANEnums.CAN_NODE_ID_TYPE)nodeID, targetSWVersion,
                                                                (lenRecv >= 7 ? dataRecv[6] : defaultHardSoft),
                                                                (lenRecv == 8 ? dataRecv[7] : defaultBLMajVersion));
                                        //continue looping to see if there are more modules to get state
                                    }
                                }
                            }
                        }
                        break;
                    // Six broadcasts of the ASCII payload "BOOTLOAD", one second apart; no reply
                    // is read.
                    case DialogCMDType.FORCE_ALL: //Force all available NODEs (boards) into bootload
                        for (int i = 0; i < 6; i++) {
                            AUNICANMsg = new UNICAN.CANMsg();
                            AUNICANMsg.ID = (this.BroadcastID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_FORCE_BOOTLOAD);
                            AUNICANMsg.Length = 8;
                            AUNICANMsg.Data = new byte[8];
                            AUNICANMsg.Data[0] = Convert.ToByte('B');
                            AUNICANMsg.Data[1] = Convert.ToByte('O');
                            AUNICANMsg.Data[2] = Convert.ToByte('O');
                            AUNICANMsg.Data[3] = Convert.ToByte('T');
                            AUNICANMsg.Data[4] = Convert.ToByte('L');
                            AUNICANMsg.Data[5] = Convert.ToByte('O');
                            AUNICANMsg.Data[6] = Convert.ToByte('A');
                            AUNICANMsg.Data[7] = Convert.ToByte('D');

                            _oUNICAN.SendCANMsg(AUNICANMsg);
                            PrintOutput(string.Format("Sent 0x{0} BOOTLOAD {1}", AUNICANMsg.ID.ToString("X"), i));
                            System.Threading.Thread.Sleep(1000);
                        }
                        break;
                    case DialogCMDType.FORCE_SELECTED: //Force the selected system board
                        // processData must be a board index 0–4; nine of the same messages are
                        // sent to that board's base ID, one second apart.
                        boardIndex = this.BaseIDs[processData];
                        for (int i = 0; i < 9; i++) {
                            AUNICANMsg = new UNICAN.CANMsg();
                            AUNICANMsg.ID = (boardIndex + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_FORCE_BOOTLOAD);
                            AUNICANMsg.Length = 8;
                            AUNICANMsg.Data = new byte[8];
                            AUNICANMsg.Data[0] = Convert.ToByte('B');
                            AUNICANMsg.Data[1] = Convert.ToByte('O');
                            AUNICANMsg.Data[2] = Convert.ToByte('O');
                            AUNICANMsg.Data[3] = Convert.ToByte('T');
                            AUNICANMsg.Data[4] = Convert.ToByte('L');
                            AUNICANMsg.Data[5] = Convert.ToByte('O');
                            AUNICANMsg.Data[6] = Convert.ToByte('A');
                            AUNICANMsg.Data[7] = Convert.ToByte('D');
                            _oUNICAN.SendCANMsg(AUNICANMsg);
                            PrintOutput("BOOTLOAD" + i);
                            System.Threading.Thread.Sleep(1000);
                        }
                        break;
                    // Zero-length broadcast; no reply is read.
                    case DialogCMDType.LAUNCH_ALL: // Launch all boards
                        AUNICANMsg = new UNICAN.CANMsg();
                        AUNICANMsg.ID = (this.BroadcastID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_VECTOR_TO_APP);
                        AUNICANMsg.Length = 0;
                        AUNICANMsg.Data = new byte[0];
                        _oUNICAN.SendCANMsg(AUNICANMsg);
                        break;
                    // Verifies the board's image, then vectors to the application. The inner
                    // mOrderedCMD test is true here because the reset to CMD_NONE happens only
                    // after the switch.
                    case DialogCMDType.LAUNCH_SELECTED: //Launch one of the boards
                        SystemBoardIDType Board = (SystemBoardIDType)processData;
                        boardIndex = this.BaseIDs[processData];
                        chkVals[0] = CANConstants.CAN_ACK;
                        valid = WriteAndValProgMsg(boardIndex + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_VERIFY_DOWNLOAD + ((Board != SystemBoardIDType.CCU_SBL &&
                            Board != SystemBoardIDType.CCU_MAIN_ALT) ? 0 : 1),
                            Buff, 0, ref RespID, response, ref respLength, 1, chkVals);
                        if (valid){
                            PrintOutput("APPLICATION PROGRAM VERIFIED");
                            if (mOrderedCMD == DialogCMDType.LAUNCH_SELECTED) {
                                valid = WriteAndValProgMsg(boardIndex + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_VECTOR_TO_APP, Buff, 0, ref RespID, response, ref respLength, 1, chkVals);
                                if (valid) {
                                    PrintOutput("APPLICATION LAUNCHED");
                                }
                                else {
                                    PrintOutput("APPLICATION LAUNCH FAILURE");
                                }
                            }
                        }
                        else {
                            PrintOutput("APPLICATION PROGRAM BAD");
                        }
                        break;
                    // Expects ACK and PIC family byte 0xBA with four reply bytes. With ACK first,
                    // the 0xBA family byte bypasses the byte comparison, so only a reply length of
                    // four or more decides the result.
                    case DialogCMDType.CHECK_BOOTLOADER_STATE:
                        boardIndex = this.BaseIDs[processData];
                        chkVals[0] = CANConstants.CAN_ACK;
                        chkVals[1] = Convert.ToByte(0xBA);
                        chkVals[2] = Convert.ToByte(0x01);
                        valid = WriteAndValProgMsg(boardIndex + 0x1, Buff, 0, ref RespID, response, ref respLength, 4, chkVals);
                        break;
                    // Version request to one board's base ID; replies are collected by later
                    // DoProcessing calls.
                    case DialogCMDType.VERSION_INFO_SELECTED:
                        boardIndex = this.BaseIDs[processData];
                        AUNICANMsg = new CANMsg();
                        AUNICANMsg.ID = boardIndex + 0x0;
                        AUNICANMsg.Length = 3;
                        AUNICANMsg.Data = new byte[3];
                        AUNICANMsg.Data[0] = Convert.ToByte(0x01);
                        AUNICANMsg.Data[1] = Convert.ToByte(0x01);
                        AUNICANMsg.Data[2] = Convert.ToByte(0x00);
                        _oUNICAN.SendCANMsg(AUNICANMsg);
                        break;

                    case DialogCMDType.POWER_DOWN: // Send power down to Main CPU

                        AUNICANMsg = new CANMsg();
                        AUNICANMsg.ID = 0x01FA83FE;
                        AUNICANMsg.Length = 3;
                        AUNICANMsg.Data = new byte[3];
                        AUNICANMsg.Data[0] = Convert.ToByte(0xAA);
                        AUNICANMsg.Data[1] = Convert.ToByte(0x04);
                        AUNICANMsg.Data[2] = Convert.ToByte(0x00);
                        _oUNICAN.SendCANMsg(AUNICANMsg);
                        break;

                    case DialogCMDType.DUMMY_PING:
                        AUNICANMsg = new CANMsg();
                        AUNICANMsg.ID = 0x1DDDDDDD;
                        AUNICANMsg.Length = 0;
                        AUNICANMsg.Data = new byte[0];
                        _oUNICAN.SendCANMsg(AUNICANMsg);
                        break;

                    // Sends the version request twice: a broadcast with data 01 01 00 and a second
                    // message to a fixed ID with data 01 01 BB. A nonzero processData makes
                    // ProcessSWVersionInfoResp ignore replies that match the available image.
                    case DialogCMDType.AUTO_DETECT_INITIATE:
                        m_DetectDelta = !(processData == 0);
                        AUNICANMsg = new CANMsg();
                        AUNICANMsg.ID = (this.BroadcastID + 0x2);
                        AUNICANMsg.Length = 3;
                        AUNICANMsg.Data = new byte[3];
                        AUNICANMsg.Data[0] = 0x1;
                        AUNICANMsg.Data[1] = 0x1;
                        AUNICANMsg.Data[2] = Convert.ToByte(0);
                        _oUNICAN.SendCANMsg(AUNICANMsg);
                        AUNICANMsg = new CANMsg();
                        AUNICANMsg.ID = 0x1110E802;
                        AUNICANMsg.Length = 3;
                        AUNICANMsg.Data = new byte[3];
                        AUNICANMsg.Data[0] = 0x1;
                        AUNICANMsg.Data[1] = 0x1;
                        AUNICANMsg.Data[2] = Convert.ToByte(0xBB);
                        _oUNICAN.SendCANMsg(AUNICANMsg);
                        break;

                }
            }
            catch (Exception e) {
                throw e;
            }
            // Reached only without an exception, so a throw leaves mOrderedCMD at the failing
            // command.
            mOrderedCMD = CANSWUpgrade.DialogCMDType.CMD_NONE;
        }

        /// <summary>
        /// Sends one request and checks its reply against chkVals. A request whose ID ends in 0x01
        /// (the unlock check) is resent up to three times until reply byte 0 equals chkVals[0]; any
        /// other request is sent once. Then the first valLength reply bytes must equal chkVals,
        /// except that an ID ending in 0x01 with a correct first byte and chkVals[1] in 0xB0–0xBF
        /// passes on length alone. A reply shorter than valLength fails.
        /// </summary>
        private bool WriteAndValProgMsg (int messageID, byte[] message, int msgLength, ref int respID, byte[] response, ref int respLength,
                                        int valLength, byte[] chkVals) {
            bool valid = true;
            if (_logCANMsgs) {
                PrintOutput(string.Format("CAN ID:{0:X2}:Data:{1}", messageID, ConvertByteArraytoString(message)));
            }
            try {

                // Each attempt waits up to nine seconds in WriteProgMsg, so a silent board delays
                // the unlock check by up to about 27 seconds.
                for (int Tries = 0; Tries < 3; Tries++) {
                    valid = WriteProgMsg(messageID, message, msgLength, ref respID, response, ref respLength);
                    if ((messageID & 0xFF) != 0x01 || (response[0] == chkVals[0])) {
                        break;
                    }
                    else {
                        PrintOutput(string.Format("Retrying... {2}, CAN ID:{0:X2}:Data:{1}", messageID, ConvertByteArraytoString(message), Tries));
                    }
                }
                // A timeout from WriteProgMsg returns false without checking the bytes.
                if (valid) {
                    if (respLength >= valLength) {
                        for (int i = 0; i < valLength; i++) {
                            // Example: with chkVals ACK, FB, 01 a reply ACK, FB, 02 fails on byte
                            // 2, while with ACK, BA, 01 the same mismatch passes because 0xBA lies
                            // in 0xB0–0xBF.
                            if ((messageID & 0xFF) != 0x01 || response[0] != chkVals[0] || chkVals[1] < 0xB0 || chkVals[1] > 0xBF) {
                                if (response[i] != chkVals[i]) {
                                    if (Utilities.blnIsAuditEnabled) {
                                        PrintOutput(string.Format("Data Mismatch,Req CAN ID:{0:X2}: Expected Data:{1}", messageID, ConvertByteArraytoString(chkVals)));
                                        PrintOutput(string.Format("Data Mismatch, Resp CAN ID:{0:X2}: Actual Data:{1}", respID, ConvertByteArraytoString(response)));
                                    }
                                    valid = false;
                                    break;
                                }
                            }
                        }
                    }
                    else {
                        // Too few reply bytes to compare counts as a failure.
                        valid = false;
                    }
                }
            }
            catch (Exception e) {
                throw e;
            }

            return valid;
        }

        /// <summary>
        /// Verifies and possibly launches the board, then forces it into bootload, pausing one
        /// second after each; the force step alone takes about nine seconds.
        /// </summary>
        private void LaunchAndForceBootLoad (SystemBoardIDType board) {
            PrintOutput(string.Format("{0} is launching and forcing to BOOTLOAD", board));

            LaunchSelected(board);
            System.Threading.Thread.Sleep(1000);
            ForceBootLoad(board);
            System.Threading.Thread.Sleep(1000);
        }

        /// <summary>
        /// Sends the "BOOTLOAD" force message nine times, one second apart, to the board's base ID
        /// plus the force command; no reply is read.
        /// </summary>
        public void ForceBootLoad (SystemBoardIDType board) {
            int boardID = BaseIDs[(int)board];

            for (int i = 0; i < 9; i++) {
                UNICAN.CANMsg AUNICANMsg;
                AUNICANMsg = new UNICAN.CANMsg();
                AUNICANMsg.ID = boardID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_FORCE_BOOTLOAD;
                AUNICANMsg.Length = 8;
                AUNICANMsg.Data = new byte[8];
                AUNICANMsg.Data[0] = Convert.ToByte('B');
                AUNICANMsg.Data[1] = Convert.ToByte('O');
                AUNICANMsg.Data[2] = Convert.ToByte('O');
                AUNICANMsg.Data[3] = Convert.ToByte('T');
                AUNICANMsg.Data[4] = Convert.ToByte('L');
                AUNICANMsg.Data[5] = Convert.ToByte('O');
                AUNICANMsg.Data[6] = Convert.ToByte('A');
                AUNICANMsg.Data[7] = Convert.ToByte('D');
                _oUNICAN.SendCANMsg(AUNICANMsg);
                PrintOutput(AUNICANMsg.ToString());
                System.Threading.Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Broadcast form of ForceBootLoad: nine sends to BroadcastID, about nine seconds in all.
        /// </summary>
        public void ForceBootLoadAll () {
            for (int i = 0; i < 9; i++) {
                UNICAN.CANMsg AUNICANMsg;
                AUNICANMsg = new UNICAN.CANMsg();
                AUNICANMsg.ID = this.BroadcastID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_FORCE_BOOTLOAD;
                AUNICANMsg.Length = 8;
                AUNICANMsg.Data = new byte[8];
                AUNICANMsg.Data[0] = Convert.ToByte('B');
                AUNICANMsg.Data[1] = Convert.ToByte('O');
                AUNICANMsg.Data[2] = Convert.ToByte('O');
                AUNICANMsg.Data[3] = Convert.ToByte('T');
                AUNICANMsg.Data[4] = Convert.ToByte('L');
                AUNICANMsg.Data[5] = Convert.ToByte('O');
                AUNICANMsg.Data[6] = Convert.ToByte('A');
                AUNICANMsg.Data[7] = Convert.ToByte('D');
                _oUNICAN.SendCANMsg(AUNICANMsg);
                PrintOutput(AUNICANMsg.ToString());
                System.Threading.Thread.Sleep(1000);

            }
        }

        /// <summary>
        /// Verifies the download and, only while mOrderedCMD is LAUNCH_SELECTED, vectors the board
        /// to its application. DoProcessing sets mOrderedCMD back to CMD_NONE when it finishes, so
        /// calls outside a LAUNCH_SELECTED command only verify. Results go into the shared valid
        /// field and RespBuff.
        /// </summary>
        private void LaunchSelected (SystemBoardIDType board) {
            int boardID = BaseIDs[(int)board];
            // Only the first byte is checked (valLength 1); ChkVals[1] and [2] keep whatever an
            // earlier unlock check left there.
            ChkVals[0] = CANConstants.CAN_ACK;
            valid = WriteAndValProgMsg(boardID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_VERIFY_DOWNLOAD + (
                    (board != SystemBoardIDType.CCU_SBL
                    && board != SystemBoardIDType.CCU_MAIN_ALT) ? 0 : 1),
                Buff, 0, ref RespID, RespBuff, ref RespLength, 1, ChkVals);

            if (valid) {
                PrintOutput("APPLICATION PROGRAM VERIFIED");
                if (mOrderedCMD == DialogCMDType.LAUNCH_SELECTED) {
                    valid = WriteAndValProgMsg(boardID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_VECTOR_TO_APP, Buff, 0, ref RespID, RespBuff, ref RespLength, 1, ChkVals);


                    if (valid) {
                        PrintOutput("APPLICATION LAUNCHED");
                    }
                    else {
                        PrintOutput("APPLICATION LAUNCH FAILURE");
                    }
                }
            }
            else {
                PrintOutput("APPLICATION PROGRAM BAD");
            }
        }

        /// <summary>
        /// Sends msgLength bytes of message (0 sends an empty frame) and polls for a reply with the
        /// expected ID for up to nine seconds. On success the reply data is copied into response,
        /// which must hold at least that many bytes, and respLength is set; on timeout it logs and
        /// returns false, leaving response and respLength untouched.
        /// </summary>
        private bool WriteProgMsg (int messageID, byte[] message, int msgLength, ref int respID, byte[] response, ref int respLength) {
            bool valid = true;
            try {
                // The expected reply ID comes from the caller through respID; the parsers build it
                // as MsgID plus the request's command number.
                uint recvID = (uint)respID;
                CANMsg AUNICANMsg;
                AUNICANMsg = new CANMsg();
                AUNICANMsg.ID = messageID;
                AUNICANMsg.Length = msgLength;
                AUNICANMsg.Data = new byte[AUNICANMsg.Length];
                Array.Copy(message, 0, AUNICANMsg.Data, 0, AUNICANMsg.Length);


                _oUNICAN.SendCANMsg(AUNICANMsg);
                _messagesTransmitted++;
                CANMsg AUNICANMsgRecv;
                AUNICANMsgRecv = new CANMsg();

                DateTime responseTimeout = DateTime.Now.AddMilliseconds(9000);
                bool messageRecieved = false;
                while (!messageRecieved && responseTimeout > DateTime.Now) {
                    messageRecieved = _oUNICAN.RecvSpecificCANMsg(recvID, ref AUNICANMsgRecv, 200, 0xFFF);
                    if (messageRecieved) {
                        break;
                    }
                }

                if (messageRecieved) {
                    // Callers that pass a GetByteArray result receive the reply in a temporary
                    // copy, so only respLength reaches their variables.
                    Array.Copy(AUNICANMsgRecv.Data, 0, response, 0, AUNICANMsgRecv.Length);
                    respLength = AUNICANMsgRecv.Length;
                }
                else {
                    valid = false;
                    PrintOutput(string.Format("Timeout waiting for Response for Message : 0x{0:X}", messageID));
                }
            }
            catch (Exception e) {
                valid = false;
                CANLogger.WriteLog(e.ToString());
                throw e;
            }
            return valid;
        }


        /// <summary>
        /// Files a version reply into InstalledSWRecord at the first board slot whose node matches,
        /// skipping the CCU_MAIN and CCU_MAIN_ALT slots for an SBL reply so it lands in the CCU_SBL
        /// slot. The record is stored and the board selected only when delta detection is off or
        /// the reply's application ID or version differs from the available image.
        /// </summary>
        private bool ProcessSWVersionInfoResp (CANEnums.CAN_NODE_ID_TYPE CANNodeID, SWVersionInfoType InstalledVersionInfo,
                                              byte HWCFGData, byte BLMajVersion) {
            bool bStoredSWType = false;
            try {
                // Stops at the first slot that has an image for this node, whether or not the
                // reply was stored.
                for (int SWTypeIndx = 0; SWTypeIndx <= (int)SystemBoardIDType.VELNOLOR_IO && !bStoredSWType; SWTypeIndx++) {
                    SWUpgradeStatusType swInfo = GetSWUpgradeStatus(SWTypeIndx);
                    if (swInfo != null && CANNodeID == swInfo.NodeID) {
                        // can get main_ctrl && main_ctrl_sbl on the same node
                        if (InstalledVersionInfo.ApplicationID == ApplicationIDTypes.CCU_SBL_APP && swInfo.AppID == ApplicationIDTypes.CCU_MAIN_APP) {
                            continue;
                        
                        }
                        // Without an available image the loop goes on to the next slot with the
                        // same node, if there is one.
                        Node swType = GetSWType(swInfo.TargetSW);
                        if (swInfo != null && swType != null) {
                            // if not Delta, or if delta && on chip vs. avail SW are different, store info
                            // use the version as the best available indicator of different builds
                            // standard identifier is the 3 byte version #
                        if (!m_DetectDelta || ( 
                                        (InstalledVersionInfo.ApplicationID != swInfo.AppID) ||
                                        (InstalledVersionInfo.Version.Major != swType.SWVersion.Major) ||
                                        (InstalledVersionInfo.Version.Minor != swType.SWVersion.Minor) ||
                                        (InstalledVersionInfo.Version.Test != swType.SWVersion.Test) 
                            )) {
                                InstalledSWRecord[SWTypeIndx] = InstalledVersionInfo;
                                // Only boards with a BoardToNode can be selected; for CCU_MAIN_ALT
                                // and CCU_SBL the record is stored but nothing is selected.
                                BoardToNode node = GetNodeFromBoard((SystemBoardIDType)SWTypeIndx);

                                if (node != null) {
                                    node.IsSelected = true;
                                    programmingRequired = true;
                                }
                            }
                            bStoredSWType = true;
                        }
                        else if (_logCANMsgs) {
                            PrintOutput(string.Format("Software not available: {0}", InstalledVersionInfo.ApplicationID.ToString()));
                        }
                    }
                }
            }
            catch (Exception e) {
                throw e;
            }

            return false;
        }

        /// <summary>
        /// Packs fields by shifting: command in bits 0–9, source node from bit 10, destination from
        /// bit 16, message type from bit 23 and priority from bit 26. Adding a command number to an
        /// ID built with command SYNC changes only the low field while the sum stays below 0x400,
        /// which is why the parsers can recover the command with the 0x3FF mask.
        /// </summary>
        private int MakeMsgID (CANEnums.CAN_PRIORITY_TYPE aePri, CANEnums.CAN_MESAGE_TYPE aeMsgType,  CANEnums.CAN_NODE_ID_TYPE aeDestNodeID,
                               CANEnums.CAN_NODE_ID_TYPE aeSrcID, CANEnums.CAN_COMMAND_TYPE aeCommand) {
            return ((int)aePri << 26) + ((int)aeMsgType << 23) + ((int)aeDestNodeID << 16) + ((int)aeSrcID << 10) + (int)aeCommand;
        }

        /// <summary>
        /// Sets the command and runs it once; replies that follow are collected by later
        /// DoProcessing calls.
        /// </summary>
        private void ProcessCommand (DialogCMDType dialogCMD, byte data) {
            try {
                mOrderedCMD = dialogCMD;
                DoProcessing(data);
            }
            catch (Exception e) {
                throw e;
            }
        }

        /// <summary>
        /// Formats bytes as uppercase hex pairs each followed by a space, e.g. {0x06, 0xBA} gives
        /// "06 BA ".
        /// </summary>
        private string ConvertByteArraytoString (byte[] ByteArray) {
            StringBuilder strArray = new StringBuilder();
            try {
                for (int i = 0; i < ByteArray.Length; i++) {
                    strArray.Append(string.Format("{0:X2} ", ByteArray[i]));
                }
            }
            catch (Exception e) {
                throw e;
            }
            return strArray.ToString();
        }

        /// <summary>
        /// Returns a new copy of one row, e.g. row 2 of a [5, 8] array as 8 bytes; writing into the
        /// copy does not change the matrix.
        /// </summary>
        private byte[] GetByteArray (byte[,] multiDim, int rowNumber) {
            byte[] byteArr = new byte[multiDim.GetUpperBound(1) + 1];
            for (int i = 0; i <= multiDim.GetUpperBound(1); i++) {
                byteArr[i] = multiDim[rowNumber, i];
            }
            return byteArr;
        }

        #region NDTPProgrammer

        /// <summary>
        /// Streams the selected image to a PIC board: start download, set address 0, then walk the
        /// file record by record and send each data record as an address message plus 4- or 8-byte
        /// data messages, each acknowledged. Records follow the Intel HEX layout stored as raw
        /// bytes: 0x3A, length, two offset bytes, type, data, checksum. An end-of-file record sends
        /// END and VERIFY and stops the loop; after a failure END is sent unchecked. Returns
        /// whether every step succeeded.
        /// </summary>
        public bool ParsePICBexFile (SystemBoardIDType Board) {

            bool valid = true;
            try {
                if (_logCANMsgs) { PrintOutput(string.Format("Entering ParsePICBexFile : Programming Board : {0}", Board)); }
                PrintOutput(string.Format("Programming Board : {0}", (Board == SystemBoardIDType.VELNOLOR_IO || Board == SystemBoardIDType.VELNOLOR_IO ? "VELNOLOR_IO" : Board.ToString())));
                byte[] fileBuff = System.IO.File.ReadAllBytes(SelectedFile);
                int BaseID = BaseIDs[(int)Board];

                CANEnums.CAN_PRIORITY_TYPE msgPri;
                CANEnums.CAN_MESAGE_TYPE msgType;
                BoardToNode btn = _boardNodes.Find(b => b.BoardID == Board);
                msgPri = (btn.NodeID == CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_DISP_H || btn.NodeID == CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_MAIN) ?
                                            CANEnums.CAN_PRIORITY_TYPE.CAN_PRI_MED : CANEnums.CAN_PRIORITY_TYPE.CAN_PRI_LOW;
                msgType = (btn.NodeID == CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_DISP_H || btn.NodeID == CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_MAIN) ?
                                            CANEnums.CAN_MESAGE_TYPE.CAN_MT_COMMAND : CANEnums.CAN_MESAGE_TYPE.CAN_MT_MEASURE;

                int MsgID = MakeMsgID(msgPri, msgType, CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_NONE, btn.NodeID, CANEnums.CAN_COMMAND_TYPE.CAN_CMD_SYNC);

                byte[] inputBuffer = new byte[fileBuff.Length];
                byte[] CanBuffer = new byte[100];

                CANEnums.FILE_RECORD_TYPE recordType;
                uint RecLen, Offset;
                bool LastRec = false;
                bool outOfRange = false;
                uint Base = 0;
                uint Xaddress = 0, PrevAddress = 0;

                ushort msgIdx, chunkIdx, dataIdx, byteIdx;
                byte ckSum;
                bool lastWord;
                bool writeFile = false;

                // Room for five queued messages per record: one address change plus four 8-byte
                // chunks, so a data record carries at most 32 data bytes here.
                byte[,] xReqMsg = new byte[5, 8];
                int[] xRespID = new int[5];
                byte[] xRespLen = new byte[5];
                int[] xRespIDRcv = new int[5];
                byte[,] xRespMsg = new byte[5, 8];
                int[] xLen = new int[5];
                byte[,] xChkVals = new byte[5, 8];
                byte[] xChkValLen = new byte[5];
                sbyte lastCounter = 0;

                int fileOffset = 0;
                int lenRec = 0;
                int cnt;
                int recStart = 0;
                int lenSave;
                bool readingRecord = true;
                bool failsafe = false;
                char[] chunk = new char[fileBuff.Length];
                byte[] xPrevChunk = new byte[fileBuff.Length];

                xChkVals[0, 0] = CANConstants.CAN_ACK;
                xRespIDRcv[0] = MsgID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_START_DOWNLOAD;
                // START_DOWNLOAD with no data, then DOWNLOAD_ADDR with the four zero bytes of the
                // untouched row 0; both must be acknowledged before any record is read.
                valid = WriteAndValProgMsg(BaseID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_START_DOWNLOAD, GetByteArray(xReqMsg, 0), 0, ref xRespIDRcv[0], GetByteArray(xRespMsg, 0), ref xLen[0], 1, GetByteArray(xChkVals, 0));
                if (valid) {
                    xChkVals[0, 0] = CANConstants.CAN_ACK;
                    xRespIDRcv[0] = MsgID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_DOWNLOAD_ADDR;
                    valid = WriteAndValProgMsg(BaseID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_DOWNLOAD_ADDR, GetByteArray(xReqMsg, 0), 4, ref xRespIDRcv[0], GetByteArray(xRespMsg, 0), ref xLen[0], 1, GetByteArray(xChkVals, 0));
                }

                // lenRec counts bytes still unread from cnt onward; the whole file is handled in
                // one pass.
                lenRec = fileBuff.Length;
                lenSave = fileBuff.Length;
                Offset = 0;
                cnt = 0;
                do {
                    if (!valid) {
                        break;
                    }
                    writeFile = false;

                    // Progress is reported when the byte position is a multiple of 50 and shown
                    // only below 100 percent, so updates depend on where records happen to start.
                    if (cnt % 50 == 0) {
                        int percentCompleted = Convert.ToInt32(processedBytes * 100 / totalBytes);
                        if (percentCompleted < 100) {
                            string strTitle = string.Format("{0} of {1} Bytes {2}",
                                processedBytes, totalBytes,
                                string.Format("{0}Programming Board : {1}", Environment.NewLine, (Board == SystemBoardIDType.VELNOLOR_IO || Board == SystemBoardIDType.VELNOLOR_IO ? "VELNOLOR_IO" : Board.ToString())));
                            CANDriver.GetCurrentInstance().NotifyUpgradeProgress?.Invoke(percentCompleted, strTitle);
                        }
                    }

                    if (lenRec == 0) {
                        readingRecord = true;
                    }
                    // First pass only: skips to the first 0x3A. The lenSave == remaining test
                    // holds only while fileOffset is 0, so a second read marks the file invalid.
                    if (readingRecord && !failsafe) {
                        readingRecord = false;
                        if (fileBuff.Length < 2)
                            valid = false;
                        if (valid) {
                            int remaining = fileBuff.Length - fileOffset;
                            chunk.Initialize();
                            xPrevChunk.Initialize();
                            int copied = 0;
                            for (long i = fileOffset; i < fileBuff.Length; i++) {
                                inputBuffer[copied] = fileBuff[i];
                                copied++;
                            }
                            cnt = 0;
                            recStart = 0;
                            for (; lenRec > 0 && fileBuff[cnt] != 0x3A; lenRec--, cnt++) { }
                            if (lenSave != remaining || fileBuff[cnt] != 0x3A)
                                valid = false; // programming error in the final file
                            fileOffset += lenSave;
                        }
                    }
                    // Every record must start exactly at a 0x3A byte; anything else ends
                    // programming.
                    if (valid && fileBuff[cnt] != 0x3A) {
                        valid = false; // programming error in the final file
                    }
                    if (valid) {
                        inputBuffer = xPrevChunk;
                        // Fewer than 6 bytes left cannot hold a record; failsafe stops any further
                        // re-read of the file.
                        if (lenRec < 6) {
                            fileOffset -= lenRec;
                            lenRec = 0;
                            readingRecord = true;
                            failsafe = true;
                        }
                        else {
                            // The byte after 0x3A is the data length; a whole record needs 6 +
                            // length bytes (colon, length, two offset bytes, type, data,
                            // checksum).
                            RecLen = fileBuff[cnt + 1];
                            ckSum = (byte)RecLen;
                            if (lenRec < 6 + RecLen) {
                                fileOffset -= lenRec;
                                lenRec = 0;
                                readingRecord = true;
                            }
                            else {
                                // Counts toward progress, then moves cnt past the record and any
                                // bytes up to the next 0x3A.
                                processedBytes += 6 + RecLen;
                                recStart = cnt;
                                lenRec -= (ushort)(6 + RecLen);
                                cnt += (ushort)(6 + RecLen);
                                while (lenRec > 0 && fileBuff[cnt] != 0x3A) {
                                    lenRec--;
                                    cnt++;
                                }
                            }
                            if (!readingRecord) {
                                // Offset is big-endian. The checksum sums length, both offset
                                // bytes, type, data and the checksum byte (msgIdx runs up to
                                // RecLen inclusive) and must be 0 mod 256: length 04, offset 0010,
                                // type 00 and data 01 02 03 04 sum to 0x1E, so checksum 0xE2
                                // brings the total to 0x100.
                                Offset = ((uint)fileBuff[recStart + 2] << 8) + fileBuff[recStart + 3];
                                ckSum += (byte)(Offset & 0xFF);
                                ckSum += (byte)(Offset >> 8);
                                recordType = (CANEnums.FILE_RECORD_TYPE)fileBuff[recStart + 4];
                                ckSum += (byte)recordType;
                                for (msgIdx = 0; msgIdx <= RecLen; msgIdx++) {
                                    CanBuffer[msgIdx] = fileBuff[recStart + msgIdx + 5];
                                    ckSum += CanBuffer[msgIdx];
                                }
                                // A bad checksum is reported but the record is still queued below;
                                // only the send loop then checks valid.
                                if (ckSum != 0) {
                                    PrintOutput(string.Format("INVALID CHECKSUM at Offset Address :0x{0:X}", Offset));
                                    valid = false;
                                }
                                msgIdx = 0;
                                chunkIdx = 0;
                                dataIdx = 0;
                                byteIdx = 0;
                                switch (recordType) {
                                    case CANEnums.FILE_RECORD_TYPE.DATA_RECORD:
                                        // Address 0x51FFC must carry exactly 4 bytes and other
                                        // data records a multiple of 4; from 0x52000 up a record
                                        // is reported and skipped. outOfRange is never cleared, so
                                        // every later data record is skipped as well.
                                        lastWord = Base + Offset == 0x51FFC;
                                        if (Base + Offset >= 0x52000) {
                                            outOfRange = true;
                                        }
                                        if (outOfRange) {
                                            PrintOutput(string.Format("OUT OF RANGE - 0x{0:X}", Base + Offset));
                                        }
                                        else if (lastWord && RecLen != 4 || !lastWord && RecLen % 4 > 0) {
                                            valid = false;
                                        }
                                        else {
                                            // chunks = ceil(RecLen / 8); a 20-byte record gives 3
                                            // messages of 8, 8 and 4 bytes.
                                            ushort chunks = (ushort)(RecLen / 8 + (RecLen % 8 != 0 ? 1 : 0));
                                            lastCounter = 0;
                                            writeFile = true;
                                            // An address message is queued only when this record
                                            // does not continue the previous one. The address is
                                            // halved before sending: byte address 0x0400 becomes
                                            // 0x200, sent little-endian as 00 02 00 00.
                                            if (Base + Offset != Xaddress) {
                                                Xaddress = Base + Offset;
                                                xRespID[msgIdx] = BaseID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_DOWNLOAD_ADDR;
                                                xRespLen[msgIdx] = 4;
                                                uint wordAddress = Xaddress / 2;
                                                xReqMsg[msgIdx, 0] = (byte)(wordAddress & 0xFF);
                                                xReqMsg[msgIdx, 1] = (byte)((wordAddress & 0xFF00) >> 8);
                                                xReqMsg[msgIdx, 2] = (byte)((wordAddress & 0xFF0000) >> 16);
                                                xReqMsg[msgIdx, 3] = (byte)((wordAddress & 0xFF000000) >> 24);
                                                xChkValLen[msgIdx] = 1;
                                                xChkVals[msgIdx, 0] = CANConstants.CAN_ACK;
                                                msgIdx++;
                                            }
                                            for (chunkIdx = 0; chunkIdx < chunks; chunkIdx++) {
                                                xRespID[msgIdx] = BaseID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_DOWNLOAD_DATA;
                                                if (lastWord) {
                                                    xRespLen[msgIdx] = 4;
                                                }
                                                else {
                                                    // Because lengths are multiples of 4, the last chunk
                                                    // of a record is 4 bytes whenever fewer than 8
                                                    // remain.
                                                    xRespLen[msgIdx] = (byte)(dataIdx + 8 <= RecLen ? 8 : 4);
                                                }
                                                for (byteIdx = 0; byteIdx < xRespLen[msgIdx]; byteIdx++) {
                                                    xReqMsg[msgIdx, byteIdx] = CanBuffer[dataIdx];
                                                    dataIdx++;
                                                }
                                                xChkValLen[msgIdx] = 1;
                                                xChkVals[msgIdx, 0] = CANConstants.CAN_ACK;
                                                msgIdx++;
                                            }
                                            lastCounter = (sbyte)msgIdx;
                                            // Next contiguous byte address, used to skip the
                                            // address message for a following record.
                                            Xaddress += RecLen;
                                        }
                                        break;
                                    case CANEnums.FILE_RECORD_TYPE.END_OF_FILE:
                                        if (_logCANMsgs) {
                                            PrintOutput("01 - END_OF_FILE");
                                        }
                                        writeFile = true;
                                        // Queues END_DOWNLOAD then VERIFY_DOWNLOAD, both with no
                                        // data and both checked for ACK.
                                        xRespID[msgIdx] = BaseID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_END_DOWNLOAD;
                                        for (chunkIdx = 0; chunkIdx < 2; chunkIdx++) {
                                            xRespLen[msgIdx] = 0;
                                            xChkValLen[msgIdx] = 1;
                                            xChkVals[msgIdx, 0] = CANConstants.CAN_ACK;
                                            msgIdx++;
                                            xRespID[msgIdx] = BaseID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_VERIFY_DOWNLOAD;
                                        }
                                        lastCounter = (sbyte)msgIdx;
                                        LastRec = true;
                                        break;
                                    case CANEnums.FILE_RECORD_TYPE.EXTENDED_SEG_ADDRESS:
                                        if (_logCANMsgs) {
                                            PrintOutput("02 - EXTENDED_SEG_ADDRESS");
                                        }
                                        writeFile = false;
                                        break;
                                    case CANEnums.FILE_RECORD_TYPE.START_SEG_ADDRESS:
                                        if (_logCANMsgs) {
                                            PrintOutput("03 - START_SEG_ADDRESS");
                                        }
                                        writeFile = false;
                                        break;
                                    case CANEnums.FILE_RECORD_TYPE.EXTENDED_LINEAR_ADDRESS:
                                        if (_logCANMsgs) {
                                            PrintOutput("04 - EXTENDED_LINEAR_ADDRESS");
                                        }
                                        // Upper 16 address bits from the two data bytes: 00 01
                                        // gives Base 0x00010000.
                                        Base = CanBuffer[0];
                                        Base <<= 8;
                                        Base += CanBuffer[1];
                                        Base <<= 16;
                                        if (_logCANMsgs) {
                                            PrintOutput(string.Format("X Base Addr : {0:X}, Offset Addr : {1:X}, Address : {2:X}, BufferIndex : {3:X}, Address Detla : {4:X}",
                                                Base, Offset, Xaddress, cnt, Xaddress - PrevAddress));
                                        }
                                        writeFile = false;
                                        break;
                                    case CANEnums.FILE_RECORD_TYPE.START_LINEAR_ADDRESS:
                                        if (_logCANMsgs) {
                                            PrintOutput("05 - START_LINEAR_ADDRESS");
                                        }
                                        writeFile = false;
                                        break;
                                    // Unknown record types end the loop without sending anything.
                                    default:
                                        LastRec = true;
                                        break;
                                }
                                PrevAddress = Xaddress;
                                if (writeFile) {
                                    for (msgIdx = 0; msgIdx < lastCounter && valid; msgIdx++) {
                                        // Reply ID is MsgID plus the low ten bits of the request
                                        // ID, i.e. its command number; the loop stops at the first
                                        // message that fails.
                                        xRespIDRcv[msgIdx] = MsgID + (xRespID[msgIdx] & 0x3FF);
                                        valid = WriteAndValProgMsg(xRespID[msgIdx], GetByteArray(xReqMsg, msgIdx), xRespLen[msgIdx], ref xRespIDRcv[msgIdx], GetByteArray(xRespMsg, msgIdx), ref xLen[msgIdx], xChkValLen[msgIdx], GetByteArray(xChkVals, msgIdx));
                                    }
                                }
                            }
                        }
                    }
                    PrevAddress = Xaddress;
                }
                while (valid && !LastRec);
                if (!valid) {
                    // After a failure END_DOWNLOAD is sent once without checking the reply.
                    xRespIDRcv[0] = MsgID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_END_DOWNLOAD;
                    WriteProgMsg(BaseID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_END_DOWNLOAD, GetByteArray(xReqMsg, 0), 0, ref xRespIDRcv[0], GetByteArray(xRespMsg, 0), ref xLen[0]);
                }
            }
            catch (Exception e) {
                throw e;
            }
            finally {
                if (_logCANMsgs) { PrintOutput(string.Format("Exiting ParsePICBexFile : Programming Board : {0}", Board)); }
            }
            return valid;
        }
        /// <summary>
        /// Same record walk as ParsePICBexFile, with ARM differences: no initial zero-address
        /// message, Base starts at 0x60000000, addresses are sent as byte addresses, there is no
        /// range or 4-byte alignment check, and the last chunk carries whatever bytes remain.
        /// </summary>
        public bool ParseARMBexFile (SystemBoardIDType Board) {

            bool valid = true;
            try {

                if (_logCANMsgs) { PrintOutput(string.Format("Entering ParseARMBexFile : Programming Board : {0}", Board)); }
                PrintOutput(string.Format("Programming Board : {0}", (Board == SystemBoardIDType.VELNOLOR_IO ? SystemBoardIDType.VELNOLOR_IO : Board)));
                byte[] fileBuff = System.IO.File.ReadAllBytes(SelectedFile);
                int BaseID = BaseIDs[(int)Board];

                CANEnums.CAN_PRIORITY_TYPE msgPri;
                CANEnums.CAN_MESAGE_TYPE msgType;
                BoardToNode btn = _boardNodes.Find(b => b.BoardID == Board);
                msgPri = (btn.NodeID == CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_DISP_H || btn.NodeID == CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_MAIN) ?
                                            CANEnums.CAN_PRIORITY_TYPE.CAN_PRI_MED : CANEnums.CAN_PRIORITY_TYPE.CAN_PRI_LOW;
                msgType = (btn.NodeID == CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_DISP_H || btn.NodeID == CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_MAIN) ?
                                            CANEnums.CAN_MESAGE_TYPE.CAN_MT_COMMAND : CANEnums.CAN_MESAGE_TYPE.CAN_MT_MEASURE;

                int MsgID = MakeMsgID(msgPri, msgType, CANEnums.CAN_NODE_ID_TYPE.CAN_NODE_NONE, btn.NodeID, CANEnums.CAN_COMMAND_TYPE.CAN_CMD_SYNC);

                byte[] inputBuffer;
                byte[] CanBuffer = new byte[100];

                CANEnums.FILE_RECORD_TYPE recordType;
                uint RecLen, Offset;
                bool LastRec = false;
                uint Base = 0x60000000;
                // Xaddress starts at 0xFFFFFFFF so the first data record always queues an address
                // message.
                uint Xaddress = 0xFFFFFFFF, PrevAddress = 0;
                ushort msgIdx, chunkIdx, dataIdx, byteIdx;
                byte ckSum;
                bool writeFile = false;

                byte[,] xReqMsg = new byte[5, 8];
                int[] xRespID = new int[5];
                byte[] xRespLen = new byte[5];
                int[] xRespIDRcv = new int[5];
                byte[,] xRespMsg = new byte[5, 8];
                int[] xLen = new int[5];
                byte[,] xChkVals = new byte[5, 8];
                byte[] xChkValLen = new byte[5];
                sbyte lastCounter = 0;

                int fileOffset = 0;
                int lenRec = 0;
                int cnt;
                int recStart = 0;
                int lenSave;
                bool readingRecord = true;
                bool failsafe = false;
                char[] chunk = new char[fileBuff.Length];
                byte[] inBuf = new byte[fileBuff.Length];

                xChkVals[0, 0] = CANConstants.CAN_ACK;
                xRespIDRcv[0] = MsgID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_START_DOWNLOAD;
                valid = WriteAndValProgMsg(BaseID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_START_DOWNLOAD, GetByteArray(xReqMsg, 0), 0, ref xRespIDRcv[0], GetByteArray(xRespMsg, 0), ref xLen[0], 1, GetByteArray(xChkVals, 0));

                lenRec = fileBuff.Length;
                lenSave = fileBuff.Length;
                Offset = 0;
                cnt = 0;
                do {
                    if (!valid) {
                        break;
                    }
                    writeFile = false;

                    if (cnt % 50 == 0) {
                        int percentCompleted = Convert.ToInt32(processedBytes * 100 / totalBytes);
                        if (percentCompleted < 100) {
                            string strTitle = string.Format("{0} of {1} Bytes {2}",
                                processedBytes, totalBytes,
                                string.Format("{0}Programming Board : {1}", Environment.NewLine, (Board == SystemBoardIDType.VELNOLOR_IO ? SystemBoardIDType.VELNOLOR_IO : Board)));
                            CANDriver.GetCurrentInstance().NotifyUpgradeProgress?.Invoke(percentCompleted, strTitle);
                        }
                    }

                    if (lenRec == 0) {
                        readingRecord = true;
                    }
                    if (readingRecord && !failsafe) {
                        readingRecord = false;
                        if (fileBuff.Length < 2)
                            valid = false;
                        if (valid) {
                            int remaining = fileBuff.Length - fileOffset;
                            chunk.Initialize();
                            inBuf.Initialize();
                            int copied = 0;
                            for (long i = fileOffset; i < fileOffset + remaining; i++) {
                                inBuf[copied] = fileBuff[i];
                                copied++;
                            }
                            cnt = 0;
                            recStart = 0;
                            for (; lenRec > 0 && fileBuff[cnt] != 0x3A; lenRec--, cnt++) { }
                            if (lenSave != remaining || fileBuff[cnt] != 0x3A)
                                valid = false; // programming error in the final file
                            fileOffset += lenSave;
                        }
                    }
                    if (valid && fileBuff[cnt] != 0x3A) {
                        valid = false; // programming error in the final file
                    }
                    if (valid) {
                        // Record fields are read from inBuf, the copy taken at fileOffset 0, while
                        // boundary scans use fileBuff; on the single pass both hold the same bytes
                        // at the same positions.
                        inputBuffer = inBuf;
                        if (lenRec < 6) {
                            fileOffset -= lenRec;
                            lenRec = 0;
                            readingRecord = true;
                            failsafe = true;
                        }
                        else {
                            RecLen = inputBuffer[cnt + 1];
                            ckSum = (byte)RecLen;
                            if (lenRec < 6 + RecLen) {
                                fileOffset -= lenRec;
                                lenRec = 0;
                                readingRecord = true;
                            }
                            else {
                                recStart = cnt;
                                processedBytes += 6 + RecLen;
                                lenRec -= (ushort)(6 + RecLen);
                                cnt += (ushort)(6 + RecLen);
                                while (lenRec > 0 && fileBuff[cnt] != 0x3A) {
                                    lenRec--;
                                    cnt++;
                                }
                            }
                            if (!readingRecord) {
                                Offset = ((uint)inputBuffer[recStart + 2] << 8) + inputBuffer[recStart + 3];
                                ckSum += (byte)(Offset & 0xFF);
                                ckSum += (byte)(Offset >> 8);
                                recordType = (CANEnums.FILE_RECORD_TYPE)inputBuffer[recStart + 4];
                                ckSum += (byte)recordType;
                                for (msgIdx = 0; msgIdx <= RecLen; msgIdx++) {
                                    CanBuffer[msgIdx] = inputBuffer[recStart + msgIdx + 5];
                                    ckSum += CanBuffer[msgIdx];
                                }
                                if (ckSum != 0) {
                                    PrintOutput(string.Format("INVALID CHECKSUM at Offset Address :0x{0:X}", Offset));
                                    valid = false;
                                }
                                msgIdx = 0;
                                chunkIdx = 0;
                                dataIdx = 0;
                                byteIdx = 0;
                                switch (recordType) {
                                    case CANEnums.FILE_RECORD_TYPE.DATA_RECORD:
                                        ushort chunks = (ushort)(RecLen / 8 + (RecLen % 8 != 0 ? 1 : 0));
                                        lastCounter = 0;
                                        writeFile = true;
                                        // Example: with Base 0x60000000 and offset 0x0100 the
                                        // address 0x60000100 is sent little-endian as 00 01 00 60.
                                        if (Base + Offset != Xaddress) {
                                            Xaddress = Base + Offset;
                                            xRespID[msgIdx] = BaseID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_DOWNLOAD_ADDR;
                                            xRespLen[msgIdx] = 4;
                                            xReqMsg[msgIdx, 0] = (byte)(Xaddress & 0xFF);
                                            xReqMsg[msgIdx, 1] = (byte)((Xaddress & 0xFF00) >> 8);
                                            xReqMsg[msgIdx, 2] = (byte)((Xaddress & 0xFF0000) >> 16);
                                            xReqMsg[msgIdx, 3] = (byte)((Xaddress & 0xFF000000) >> 24);
                                            xChkValLen[msgIdx] = 1;
                                            xChkVals[msgIdx, 0] = CANConstants.CAN_ACK;
                                            msgIdx++;
                                        }
                                        for (chunkIdx = 0; chunkIdx < chunks; chunkIdx++) {
                                            xRespID[msgIdx] = BaseID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_DOWNLOAD_DATA;
                                            // Full chunks are 8 bytes and the last holds the rest:
                                            // a 10-byte record gives 8 and 2.
                                            if (dataIdx + 8 <= RecLen) {
                                                xRespLen[msgIdx] = 8;
                                            }
                                            else {
                                                xRespLen[msgIdx] = (byte)(RecLen - dataIdx);
                                            }
                                            for (byteIdx = 0; byteIdx < xRespLen[msgIdx]; byteIdx++) {
                                                xReqMsg[msgIdx, byteIdx] = CanBuffer[dataIdx];
                                                dataIdx++;
                                            }
                                            xChkValLen[msgIdx] = 1;
                                            xChkVals[msgIdx, 0] = CANConstants.CAN_ACK;
                                            msgIdx++;
                                        }
                                        lastCounter = (sbyte)msgIdx;
                                        Xaddress += RecLen;
                                        break;
                                    case CANEnums.FILE_RECORD_TYPE.END_OF_FILE:
                                        if (_logCANMsgs) {
                                            PrintOutput("01 - END_OF_FILE");
                                        }
                                        writeFile = true;
                                        xRespID[msgIdx] = BaseID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_END_DOWNLOAD;
                                        for (chunkIdx = 0; chunkIdx < 2; chunkIdx++) {
                                            xRespLen[msgIdx] = 0;
                                            xChkValLen[msgIdx] = 1;
                                            xChkVals[msgIdx, 0] = CANConstants.CAN_ACK;
                                            msgIdx++;
                                            xRespID[msgIdx] = BaseID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_VERIFY_DOWNLOAD;
                                        }
                                        lastCounter = (sbyte)msgIdx;
                                        LastRec = true;
                                        break;
                                    case CANEnums.FILE_RECORD_TYPE.EXTENDED_SEG_ADDRESS:
                                        if (_logCANMsgs) {
                                            PrintOutput("02 - EXTENDED_SEG_ADDRESS");
                                        }
                                        writeFile = false;
                                        break;
                                    case CANEnums.FILE_RECORD_TYPE.START_SEG_ADDRESS:
                                        if (_logCANMsgs) {
                                            PrintOutput("03 - START_SEG_ADDRESS");
                                        }
                                        writeFile = false;
                                        break;
                                    case CANEnums.FILE_RECORD_TYPE.EXTENDED_LINEAR_ADDRESS:
                                        if (_logCANMsgs) {
                                            PrintOutput("04 - EXTENDED_LINEAR_ADDRESS");
                                        }
                                        // Replaces the starting Base of 0x60000000 with the
                                        // record's upper 16 bits, e.g. data 60 01 gives
                                        // 0x60010000.
                                        Base = CanBuffer[0];
                                        Base <<= 8;
                                        Base += CanBuffer[1];
                                        Base <<= 16;
                                        if (_logCANMsgs) {
                                            PrintOutput(string.Format("X Base Addr : {0:X}, Offset Addr : {1:X}, Address : {2:X}, BufferIndex : {3:X}, Address Detla : {4:X}",
                                                Base, Offset, Xaddress, cnt, Xaddress - PrevAddress));
                                        }
                                        writeFile = false;
                                        break;
                                    case CANEnums.FILE_RECORD_TYPE.START_LINEAR_ADDRESS:
                                        if (_logCANMsgs) {
                                            PrintOutput("05 - START_LINEAR_ADDRESS");
                                        }
                                        writeFile = false;
                                        break;
                                    default:
                                        LastRec = true;
                                        break;
                                }
                                PrevAddress = Xaddress;
                                if (writeFile) {
                                    for (msgIdx = 0; msgIdx < lastCounter && valid; msgIdx++) {
                                        xRespIDRcv[msgIdx] = MsgID + (xRespID[msgIdx] & 0x3FF);
                                        valid = WriteAndValProgMsg(xRespID[msgIdx], GetByteArray(xReqMsg, msgIdx), xRespLen[msgIdx], ref xRespIDRcv[msgIdx], GetByteArray(xRespMsg, msgIdx), ref xLen[msgIdx], xChkValLen[msgIdx], GetByteArray(xChkVals, msgIdx));
                                        // Logged after sending; msgIdx still indexes the message
                                        // just sent.
                                        if (_logCANMsgs) {
                                            PrintOutput(string.Format("CAN ID: {0:X2}, Data: {1}", xRespID[msgIdx], ConvertByteArraytoString(GetByteArray(xReqMsg, msgIdx))));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    PrevAddress = Xaddress;
                }
                while (valid && !LastRec);
                if (valid == false) {
                    // After a failure END_DOWNLOAD is sent once without checking the reply, as in
                    // the PIC parser.
                    xRespIDRcv[0] = MsgID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_END_DOWNLOAD;
                    WriteProgMsg(BaseID + (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_END_DOWNLOAD, GetByteArray(xReqMsg, 0), 0, ref xRespIDRcv[0], GetByteArray(xRespMsg, 0), ref xLen[0]);
                }
            }
            catch (Exception e) {
                throw e;
            }
            finally {
                if (_logCANMsgs) { PrintOutput(string.Format("Exiting ParseARMBexFile : Programming Board : {0}", Board)); }
            }
            return valid;
        }

        #endregion NDTPProgrammer
    }
}
