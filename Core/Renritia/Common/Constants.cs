/*
 * Gathers shared constants: progress message codes and their texts, CAN adapter identifiers,
 * display names for hardware modules, option labels, and labels beginning with "by " that name
 * boards, displays and tools. The class has no members other than these constants. Being const,
 * each value is copied into the code that uses it at compile time. Changing a value therefore
 * needs every referencing assembly rebuilt.
 */
using System;

namespace Renritia.Common
{
    /// <summary>
    /// Summary description for Constants.
    /// </summary>
    public class Constants
    {
        #region Fields
        public const string PRODUCTSHIELD_FRESHTEMP = "ProductShieldFreshTemp";

        public const string EXTRACTION_DATE = "Extraction Date";
        public const string EXTRACTION_TIME = "Extraction Time";

        /// <summary>
        /// The update message code is positive, while the two progress codes below are negative, so
        /// none of the three collide. Each negative code has a matching text constant beside it.
        /// </summary>
        public const int TRUVIEW_USERMSG_UPD_MSG = 1040;
        public const string TRUVIEW_FILE_LOAD_CAPTION = "File Loading";
        public const int TRUVIEW_USERMSG_PROCESSING_DOWNLOAD = -1;
        public const string TRUVIEW_MSG_PROCESSING_DOWNLOAD = "Processing download...";
        public const int TRUVIEW_USERMSG_CREATING_DISPLAY = -2;
        public const string TRUVIEW_MSG_CREATING_DISPLAY = "Creating download display...";
        public const string BLANKMODEL_TEXT = "BLANKMODEL";
        /// <summary>
        /// Consists only of spaces, so it is blank once trimmed, unlike BLANKMODEL_TEXT, which
        /// holds readable text.
        /// </summary>
        public const string BLANKMODEL_NUMBER = "            ";
        /// <summary>
        /// Upper limit of 25 held as a plain integer; nothing in this class enforces it.
        /// </summary>
        public const int MAX_SET_FILES_ALLOWED = 25;

        /// <summary>
        /// Adapter identifiers held as plain strings, so comparisons against them are
        /// case-sensitive unless the caller chooses otherwise.
        /// </summary>
        public const string CAN_KVASER = "KVASER";
        public const string CAN_PCAN = "PCAN_USB";
        public const string NO_CAN_DEVICE_FOUND = "No CAN Device Found";
        /// <summary>
        /// Full user-facing message telling the user to switch the connection type to Serial in PC
        /// setup; Serial and CAN are the two members of Enumerations.ConnectionType.
        /// </summary>
        public const string CAN_MODEL_NOT_SUPPORTED = "Connection Type is set to CAN. The current model is not supported by CAN. See PC setup to change the Connection Type to Serial.";

        /// <summary>
        /// Module names shown to users. Numbered groups run from the highest number down to 1, and
        /// any lookup must match the exact text, including spacing and case.
        /// </summary>
        public const string INPUTMODULE2 = "Input Module 2";
        public const string INPUTMODULE1 = "Input Module 1";
        public const string OUTPUTMODULE2 = "Output Module 2";
        public const string OUTPUTMODULE1 = "Output Module 1";
        public const string NDTPDISPLAY = "NDTP Display";
        public const string STANDARDTRAILERDISPLAY = "Standard Trailer Display";
        public const string REMOTEDISPLAY1 = "Remote Display 1";
        public const string SINGLESTEPPERMODULE4 = "Single Stepper Motor control Module 4";
        public const string REMOTEDISPLAY2 = "Remote Display 2";
        public const string GRAPHICALTRAILERDISPLAY = "Graphical Trailer Display Module";
        public const string SINGLESTEPPERMODULE3 = "Single Stepper Motor Control Module 3";
        public const string SINGLESTEPPERMODULE2 = "Single Stepper Motor Control Module 2";
        public const string SINGLESTEPPERMODULE1 = "Single Stepper Motor Control Module 1";
        public const string DUALSTEPPERMODULE4 = "Dual Stepper Motor Control Module 4";
        public const string DUALSTEPPERMODULE3 = "Dual Stepper Motor Control Module 3";
        public const string DUALSTEPPERMODULE2 = "Dual Stepper Motor Control Module 2";
        public const string DUALSTEPPERMODULE1 = "Dual Stepper Motor Control Module 1";
        public const string CONTACTORMODULE4 = "Contactor Control Module 4";
        public const string CONTACTORMODULE3 = "Contactor Control Module 3";
        public const string CONTACTORMODULE2 = "Contactor Control Module 2";
        public const string CONTACTORMODULE1 = "Contactor Control Module 1";
        public const string CANBRIDGEWIFIMODULE4 = "CAN Bridge Module 4 WIFI";
        public const string CANBRIDGEWIFIMODULE3 = "CAN Bridge Module 3 WIFI";
        public const string CANBRIDGEMODULE2 = "CAN Bridge Module 2";
        public const string CANBRIDGEMODULE1 = "CAN Bridge Module 1";
        public const string MAINMICROMODULE = "Main Micro Module";
        public const string MCAMAINMODULE = "MCA Main Module";
        public const string MSM2MAINMODULE = "MSM2 Main Module";
        public const string TRUCKPOWERCONTROL = "Truck Power Control";
        public const string MSM2INPUTMODULE = "MSM2 Input Module";
        public const string MSM1INPUTMODULE = "MSM1 Input Module";
        public const string MAINCONTROLASSEMBLY = "Main Control Assembly Input";
        public const string MCAMSMBOOTLOADER = "MCA/MSM BootLoader";
        public const string MSM2BOOTLOADER = "MSM2 BootLoader";
        public const string STEPPERINPUTOUTPUT = "Stepper Input/Output";
        public const string TRISTEPPERMODULE4 = "Tri-Stepper Module 4";
        public const string TRISTEPPERMODULE3 = "Tri-Stepper Module 3";
        public const string TRISTEPPERMODULE2 = "Tri-Stepper Module 2";
        public const string TRISTEPPERMODULE1 = "Tri-Stepper Module 1";
        public const string EESMODULEHARDWARE = "EES Module Hardware";
        public const string EESMODULESOFTWARE = "EES Module Software";
        public const string EESMODULEFIRMWARE = "EES Module Firmware";

        // Assets for option setting
        public const string ESBP_InH2O = "ESBP(InH2O)";
        /// <summary>
        /// Two unit variants of the same option label, inches of water and kilopascals, kept as
        /// separate strings.
        /// </summary>
        public const string ESBP_Kpa = "ESBP(kPa)";

        // Server Access via board options
        public const string NoSource = "";
        /// <summary>
        /// Each label here starts with "by " and names a board, display, tool or service. Code
        /// matching a label must use the full text, prefix included.
        /// </summary>
        public const string DisplayHighTier = "by DISPLAY High Tier";
        public const string DisplayLowTier = "by DISPLAY Low Tier";
        public const string InputBoard1 = "by INPUT Board 1";
        public const string InputBoard2 = "by INPUT Board 2";
        public const string OutputBoard1 = "by OUTPUT Board 1";
        public const string OutputBoard2 = "by OUTPUT Board 2";
        public const string StepperBoard1 = "by STEPPER Board 1";
        public const string StepperBoard2 = "by STEPPER Board 2";
        public const string TRUTech = "by TRU-Tech";
        public const string AnonymousPCApp = "by ANONYMOUS PC APP";
        public const string USBFLASH = "by USB FLASH";
        public const string SATELLITE = "by SATELLITE";
        public const string DATARECORDER = "by DATA RECORDER";
        public const string MONITORPCAPP = "by MONITOR (PC APP)";
        /// <summary>
        /// The constant's name and its text differ: the text reads "by RENRITIA SIMULATOR".
        /// </summary>
        public const string ZENITHSIMULATOR = "by RENRITIA SIMULATOR";
        public const string INTELLISET = "by INTELLISET";
        public const string MANUFACTURING = "by MANUFACTURING";
        public const string REMOTEPANEL1 = "by DISPLAY Remote Panel 1";
        public const string REMOTEPANEL2 = "by DISPLAY Remote Panel 2";
        public const string COMMDEVICE = "by COMM Device";
        /// <summary>
        /// Last source label; unlike most of the others it is in mixed case.
        /// </summary>
        public const string RESTOREPREV = "by Restore Previous";
        #endregion
    }
}
