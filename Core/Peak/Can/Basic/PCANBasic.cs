namespace Peak.Can.Basic
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Enumeration of PCAN device types
    /// </summary>
    public enum TPCANDevice : byte
    {
        /// <summary>
        /// Undefined, unknown or not selected PCAN device value
        /// </summary>
        PCAN_NONE = 0x00,
        /// <summary>
        /// PCAN-PCI, PCI Bus
        /// </summary>
        PCAN_PEAKCAN = 0x01,
        /// <summary>
        /// PCAN-ISA, i82371 Bus
        /// </summary>
        PCAN_ISA = 0x02,
        /// <summary>
        /// PCAN-Dongle, Parallel Port Bus
        /// </summary>
        PCAN_DNG = 0x03,
        /// <summary>
        /// PCAN-PCI, PCI Bus
        /// </summary>
        PCAN_PCI = 0x04,
        /// <summary>
        /// PCAN-USB, USB Bus
        /// </summary>
        PCAN_USB = 0x05,
        /// <summary>
        /// PCAN-PC/104, PCC Bus
        /// </summary>
        PCAN_PCC = 0x06,
    }

    /// <summary>
    /// Represents a PCAN message
    /// </summary>
    public struct TPCANMsg
    {
        /// <summary>
        /// Gets/Sets the Identifier of the CAN message
        /// </summary>
        public UInt32 ID;
        /// <summary>
        /// Gets/Sets the Type of the CAN message
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public TPCANMessageType MSGTYPE;
        /// <summary>
        /// Gets/Sets the Data Length Code of the message (0..8)
        /// </summary>
        public byte LEN;
        /// <summary>
        /// Gets/Sets the Data of the message (Data[0]...Data[7])
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] DATA;
    }

    /// <summary>
    /// Describes the type of a PCAN message
    /// </summary>
    [Flags()]
    public enum TPCANMessageType : byte
    {
        /// <summary>
        /// The PCAN message is a CAN Standard Frame (11-bit identifier)
        /// </summary>
        PCAN_MESSAGE_STANDARD = 0x00,
        /// <summary>
        /// The PCAN message is a CAN Remote-Transfer-Request Frame
        /// </summary>
        PCAN_MESSAGE_RTR = 0x01,
        /// <summary>
        /// The PCAN message is a CAN Extended Frame (29-bit identifier)
        /// </summary>
        PCAN_MESSAGE_EXTENDED = 0x02,
        /// <summary>
        /// The PCAN message represents a PCAN status message
        /// </summary>
        PCAN_MESSAGE_STATUS = 0x80,
    }

    /// <summary>
    /// Enumeration of PCAN Modes
    /// </summary>
    public enum TPCANMode : byte
    {
        /// <summary>
        /// Mode is Standard (11-bit identifiers)
        /// </summary>
        PCAN_MODE_STANDARD = 0x00,
        /// <summary>
        /// Mode is Extended (29-bit identifiers)
        /// </summary>
        PCAN_MODE_EXTENDED = 0x02,
    }
}
