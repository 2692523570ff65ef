// Stand-in for the Kvaser CANlib driver API (Kvaser.CanLib.Canlib), which is not served here:
// only the members KVASER.cs calls. The library offers one adapter channel, connected to the
// simulated controller (CanDevice.SimulatedController).
using System;
using System.Collections.Generic;
using System.Linq;
using CanDevice;

namespace Kvaser.CanLib
{
    public static class Canlib
    {
        public enum canStatus
        {
            canOK = 0,
            canERR_PARAM = -1,
            canERR_NOMSG = -2,
            canERR_NOTINITIALIZED = -8,
            canERR_INVHANDLE = -10
        }

        /// <summary>
        /// These are plain bit rates in bit/s, which canSetBusParams stores and canWrite and
        /// canRead compare with 500000; in CANlib the canBITRATE_ constants are small negative
        /// codes that select predefined bus timings.
        /// </summary>
        public const int canBITRATE_1M = 1000000;
        public const int canBITRATE_500K = 500000;
        public const int canBITRATE_250K = 250000;
        public const int canBITRATE_125K = 125000;
        public const int canBITRATE_100K = 100000;
        public const int canBITRATE_83K = 83333;
        public const int canBITRATE_50K = 50000;
        public const int canBITRATE_10K = 10000;

        public const int canCHANNELDATA_CARD_TYPE = 4;
        public const int canCHANNELDATA_CHANNEL_NAME = 13;
        public const int canHWTYPE_VIRTUAL = 1;
        public const int canOPEN_ACCEPT_VIRTUAL = 0x20;
        public const int canIOCTL_FLUSH_TX_BUFFER = 1;
        public const int canIOCTL_GET_RX_BUFFER_LEVEL = 2;
        public const int canMSG_EXT = 0x4;

        /// <summary>Hardware type of the one (USB) adapter channel.</summary>
        private const int AdapterHardwareType = 2;

        private class Channel
        {
            public int BitRate;
            public bool BusOn;
        }

        private static readonly object _lock = new object();
        private static readonly Dictionary<int, Channel> _handles = new Dictionary<int, Channel>();
        private static bool _initialized;
        private static int _nextHandle;

        public static void canInitializeLibrary()
        {
            lock (_lock) { _initialized = true; }
        }

        /// <summary>Closes every open handle.</summary>
        public static canStatus canUnloadLibrary()
        {
            lock (_lock)
            {
                _handles.Clear();
                _initialized = false;
            }
            return canStatus.canOK;
        }

        public static canStatus canGetNumberOfChannels(out int channelCount)
        {
            channelCount = _initialized ? 1 : 0;
            return _initialized ? canStatus.canOK : canStatus.canERR_NOTINITIALIZED;
        }

        public static canStatus canGetChannelData(int channel, int item, out object buffer)
        {
            buffer = null;
            if (channel != 0)
                return canStatus.canERR_PARAM;
            if (item == canCHANNELDATA_CARD_TYPE)
                buffer = AdapterHardwareType;
            else if (item == canCHANNELDATA_CHANNEL_NAME)
                buffer = "KVASER";
            else
                return canStatus.canERR_PARAM;
            return canStatus.canOK;
        }

        public static int canOpenChannel(int channel, int flags)
        {
            lock (_lock)
            {
                if (!_initialized)
                    return (int)canStatus.canERR_NOTINITIALIZED;
                if (channel != 0)
                    return (int)canStatus.canERR_PARAM;
                _handles[_nextHandle] = new Channel();
                return _nextHandle++;
            }
        }

        /// <summary>The receive-level query answers how many frames wait for the program.</summary>
        public static canStatus canIoCtl(int handle, int function, ref object buffer)
        {
            // Any function other than the receive-level query returns canOK and does nothing, so a
            // flush request has no effect in this stub.
            if (Find(handle) == null)
                return canStatus.canERR_INVHANDLE;
            if (function == canIOCTL_GET_RX_BUFFER_LEVEL)
                buffer = SimulatedController.Instance.WaitingToHost;
            return canStatus.canOK;
        }

        public static canStatus canSetBusParams(int handle, int freq, int tseg1, int tseg2, int sjw, int noSamp, int syncmode)
        {
            Channel channel = Find(handle);
            if (channel == null)
                return canStatus.canERR_INVHANDLE;
            channel.BitRate = freq;
            return canStatus.canOK;
        }

        public static canStatus canBusOn(int handle) => SetBus(handle, true);

        public static canStatus canBusOff(int handle) => SetBus(handle, false);

        public static canStatus canClose(int handle)
        {
            lock (_lock)
            {
                return _handles.Remove(handle) ? canStatus.canOK : canStatus.canERR_INVHANDLE;
            }
        }

        /// <summary>Puts the frame on the bus (the controller runs at 500 kbit/s).</summary>
        public static canStatus canWrite(int handle, int id, byte[] msg, int dlc, int flag)
        {
            Channel channel = Find(handle);
            if (channel == null || !channel.BusOn)
                return canStatus.canERR_INVHANDLE;
            if (dlc < 0 || dlc > 8 || dlc > msg.Length)
                return canStatus.canERR_PARAM;
            if (channel.BitRate == canBITRATE_500K)
                SimulatedController.Instance.FromHost(id, msg.Take(dlc).ToArray());
            return canStatus.canOK;
        }

        public static canStatus canRead(int handle, out int id, byte[] msg, out int dlc, out int flag, out long time)
        {
            id = 0;
            dlc = 0;
            flag = 0;
            time = Environment.TickCount64;
            Channel channel = Find(handle);
            if (channel == null || !channel.BusOn)
                return canStatus.canERR_INVHANDLE;
            if (channel.BitRate != canBITRATE_500K || !SimulatedController.Instance.ToHost(out id, out byte[] data))
                return canStatus.canERR_NOMSG;
            dlc = data.Length;
            Array.Copy(data, msg, dlc);
            flag = canMSG_EXT;
            return canStatus.canOK;
        }

        /// <summary>
        /// Gives the enum member's name, unlike CANlib, which gives a readable description of the
        /// error.
        /// </summary>
        public static canStatus canGetErrorText(canStatus err, out string text)
        {
            text = err.ToString();
            return canStatus.canOK;
        }

        private static canStatus SetBus(int handle, bool on)
        {
            Channel channel = Find(handle);
            if (channel == null)
                return canStatus.canERR_INVHANDLE;
            channel.BusOn = on;
            return canStatus.canOK;
        }

        private static Channel Find(int handle)
        {
            lock (_lock)
            {
                return _handles.TryGetValue(handle, out Channel channel) ? channel : null;
            }
        }
    }
}
