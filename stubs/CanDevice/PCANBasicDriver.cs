// Stand-in for the PEAK PCAN-Basic driver class (Peak.Can.Basic.PCANBasic with TPCANStatus,
// TPCANBaudrate and TPCANTimestamp), which is not served here: only the members PEAK.cs calls. The
// message structs stay in Core/Peak/Can/Basic/PCANBasic.cs. One adapter is present, on
// PCAN_USBBUS1, connected to the simulated controller (CanDevice.SimulatedController).
using System;
using System.Linq;
using CanDevice;

namespace Peak.Can.Basic
{
    [Flags]
    public enum TPCANStatus : uint
    {
        PCAN_ERROR_OK = 0x00,
        /// <summary>The receive queue is empty.</summary>
        PCAN_ERROR_QRCVEMPTY = 0x01,
        /// <summary>No hardware on that channel handle.</summary>
        PCAN_ERROR_ILLHW = 0x02,
        /// <summary>The channel is not initialized.</summary>
        PCAN_ERROR_INITIALIZE = 0x04
    }

    /// <summary>Bit-timing register values, as PEAK.LookupBaudRate passes them.</summary>
    public enum TPCANBaudrate : ushort
    {
        PCAN_BAUD_1M = 0x0014,
        PCAN_BAUD_500K = 0x001C,
        PCAN_BAUD_250K = 0x011C,
        PCAN_BAUD_125K = 0x031C,
        PCAN_BAUD_100K = 0x432F,
        PCAN_BAUD_83K = 0x852B,
        PCAN_BAUD_50K = 0x472F,
        PCAN_BAUD_10K = 0x672F
    }

    public struct TPCANTimestamp
    {
        public uint millis;
        public ushort micros;
    }

    public static class PCANBasic
    {
        /// <summary>Channel handles of the USB adapters: device type PCAN_USB in the upper nibble.</summary>
        public const byte PCAN_USBBUS1 = 0x51;
        public const byte PCAN_USBBUS8 = 0x58;

        private static TPCANBaudrate? _baudrate;

        public static TPCANStatus GetStatus(byte channel)
        {
            if (channel != PCAN_USBBUS1)
                return TPCANStatus.PCAN_ERROR_ILLHW;
            return _baudrate == null ? TPCANStatus.PCAN_ERROR_INITIALIZE : TPCANStatus.PCAN_ERROR_OK;
        }

        public static TPCANStatus Initialize(byte channel, TPCANBaudrate baudrate)
        {
            if (channel != PCAN_USBBUS1)
                return TPCANStatus.PCAN_ERROR_ILLHW;
            _baudrate = baudrate;
            return TPCANStatus.PCAN_ERROR_OK;
        }

        public static TPCANStatus Uninitialize(byte channel)
        {
            TPCANStatus status = GetStatus(channel);
            _baudrate = null;
            return status;
        }

        /// <summary>Puts the frame on the bus (the controller runs at 500 kbit/s).</summary>
        public static TPCANStatus Write(byte channel, ref TPCANMsg msg)
        {
            TPCANStatus status = GetStatus(channel);
            if (status == TPCANStatus.PCAN_ERROR_OK && _baudrate == TPCANBaudrate.PCAN_BAUD_500K)
                SimulatedController.Instance.FromHost((int)msg.ID, msg.DATA.Take(msg.LEN).ToArray());
            return status;
        }

        /// <summary>Takes the next received frame; its DATA is always 8 bytes.</summary>
        public static TPCANStatus Read(byte channel, out TPCANMsg msg, out TPCANTimestamp timestamp)
        {
            msg = new TPCANMsg { DATA = new byte[8] };
            timestamp = new TPCANTimestamp { millis = (uint)Environment.TickCount64 };
            TPCANStatus status = GetStatus(channel);
            if (status != TPCANStatus.PCAN_ERROR_OK)
                return status;
            if (_baudrate != TPCANBaudrate.PCAN_BAUD_500K || !SimulatedController.Instance.ToHost(out int id, out byte[] data))
                return TPCANStatus.PCAN_ERROR_QRCVEMPTY;
            msg.ID = (uint)id;
            msg.MSGTYPE = TPCANMessageType.PCAN_MESSAGE_EXTENDED;
            msg.LEN = (byte)data.Length;
            Array.Copy(data, msg.DATA, data.Length);
            return TPCANStatus.PCAN_ERROR_OK;
        }
    }
}
