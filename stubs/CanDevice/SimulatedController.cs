// Stand-in for the truck-unit controller on the CAN bus (CCU main board 0x20, CCU IO board 0x08,
// VELNOLOR IO board 0x31), which cannot be had here. The Kvaser and PEAK adapter stand-ins carry
// frames between the program and this one controller. It answers each request the program sends
// from its own state, so a value written is the value later read; a caller (a test or a run) sets
// the starting state through the members below.
// Conventions of this stand-in: every reply is an 8-byte frame except recorder segments; the
// recorders hold their entries and send them framed as ADX/AAX records; a board's software version
// is the first three bytes (major, minor, test) at the lowest address of its programmed image.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Renritia.CANManager;
using static Renritia.CANManager.CANEnums;

namespace CanDevice
{
    public class SimulatedController
    {
        /// <summary>The controller the adapters are connected to.</summary>
        public static SimulatedController Instance { get; set; } = new SimulatedController();

        public class Board
        {
            public CAN_NODE_ID_TYPE Node;
            public byte AppId;
            /// <summary>0xFB (ARM) or 0xBA (PIC): the id the board reports while in its bootloader.</summary>
            public byte BootloaderId;
            public byte[] Version = { 10, 0, 0 };
            public byte[] BootloaderVersion = { 1, 0, 0 };
            public byte HardwareConfig;
            public bool InBootloader;
            internal SortedDictionary<uint, byte> Image;
            internal uint Address;
            internal bool Ended;

            internal byte[] NewVersion()
            {
                return Image.Count < 3 ? null : Image.Values.Take(3).ToArray();
            }
        }

        public class RecorderEntry
        {
            public byte EventId;
            public DateTime Time;
            public byte CommSource = 0x0E;
            public byte[] Payload;
        }

        public class Alarm
        {
            public short Number;
            public DateTime ActiveTime;
            /// <summary>Null while the alarm is active.</summary>
            public DateTime? InactiveTime;
        }

        private static readonly DateTime Epoch2009 = new DateTime(2009, 1, 1, 0, 0, 0);
        private readonly object _lock = new object();
        private readonly Queue<Tuple<int, byte[]>> _toHost = new Queue<Tuple<int, byte[]>>();
        private readonly Dictionary<byte, StringBuilder> _serialParts = new Dictionary<byte, StringBuilder>();
        private DateTime _clockBase = DateTime.Now, _clockSetAt = DateTime.Now, _lastBroadcast;
        private int _nextBroadcast;
        private readonly int[] _extractedCount = new int[2];

        /// <summary>False: the unit is off the bus and nothing answers or broadcasts.</summary>
        public bool Online { get; set; } = true;
        public int BroadcastIntervalMs { get; set; } = 5;
        public DateTime Clock
        {
            get { lock (_lock) { return _clockBase + (DateTime.Now - _clockSetAt); } }
            set { lock (_lock) { _clockBase = value; _clockSetAt = DateTime.Now; } }
        }
        public int ModelMappingId { get; set; }
        public string UnitSerialNumber { get; set; } = "";
        public string TractorSerialNumber { get; set; } = "";
        public string VelnolorModuleSerialNumber { get; set; } = "";
        public string CcuModuleSerialNumber { get; set; } = "";
        public double SetPoint { get; set; }
        public byte OrderedFanSpeed { get; set; }
        public bool RunStopSwitchOn { get; set; }
        public CAN_CONTROL_MODE ControlMode { get; set; }
        public byte RunMode { get; set; }
        public bool CabinAirHeaterOn { get; set; }
        /// <summary>Hour meters in minutes, by index (0 engine, 1 shore power, 2 switch on, 8 starter, 9 compressor, 10 maintenance).</summary>
        public Dictionary<byte, int> HourMeters { get; } = new Dictionary<byte, int>();
        /// <summary>Parameter values by [kind, block, index]: 1 byte, or 4 bytes of a float.</summary>
        public Dictionary<int, byte[]> Parameters { get; } = new Dictionary<int, byte[]>();
        public List<Alarm> Alarms { get; } = new List<Alarm>();
        public List<RecorderEntry> DataRecorder { get; } = new List<RecorderEntry>();
        public List<RecorderEntry> AlarmRecorder { get; } = new List<RecorderEntry>();
        public Board Main { get; } = new Board { Node = CAN_NODE_ID_TYPE.CAN_NODE_MAIN, AppId = 8, BootloaderId = 0xFB };
        public Board CcuIo { get; } = new Board { Node = CAN_NODE_ID_TYPE.CAN_NODE_CCU_IO, AppId = 10, BootloaderId = 0xBA };
        public Board VelnolorIo { get; } = new Board { Node = CAN_NODE_ID_TYPE.CAN_NODE_VELNOLOR_IO, AppId = 11, BootloaderId = 0xBA };

        private IEnumerable<Board> Boards => new[] { CcuIo, VelnolorIo, Main };

        public float CabinTemperature { get => GetFloat(0, 2, 0); set => SetParameter(0, 2, 0, value); }
        public float AmbientTemperature { get => GetFloat(0, 2, 3); set => SetParameter(0, 2, 3, value); }
        public byte FanSpeed { get => GetByte(0, 6, 0); set => SetParameter(0, 6, 0, value); }

        public void SetParameter(byte kind, byte block, byte index, float value) => Parameters[Key(kind, block, index)] = BitConverter.GetBytes(value);
        public void SetParameter(byte kind, byte block, byte index, byte value) => Parameters[Key(kind, block, index)] = new[] { value };
        public float GetFloat(byte kind, byte block, byte index) => Parameters.TryGetValue(Key(kind, block, index), out byte[] v) && v.Length == 4 ? BitConverter.ToSingle(v, 0) : 0;
        public byte GetByte(byte kind, byte block, byte index) => Parameters.TryGetValue(Key(kind, block, index), out byte[] v) ? v[0] : (byte)0;
        private static int Key(byte kind, byte block, byte index) => (kind << 16) | (block << 8) | index;

        public void RecordData(byte eventId, DateTime time, params byte[] payload) => DataRecorder.Add(new RecorderEntry { EventId = eventId, Time = time, Payload = payload });
        public void RecordAlarm(byte eventId, DateTime time, params byte[] payload) => AlarmRecorder.Add(new RecorderEntry { EventId = eventId, Time = time, Payload = payload });

        #region Bus side (used by the adapter stand-ins)

        /// <summary>A frame the program put on the bus.</summary>
        internal void FromHost(int id, byte[] data)
        {
            lock (_lock)
            {
                if (Online)
                {
                    Handle(id, data);
                }
            }
        }

        /// <summary>How many replies are queued for the program.</summary>
        internal int WaitingToHost { get { lock (_lock) { return _toHost.Count; } } }

        /// <summary>The next frame for the program: a queued reply, else a broadcast when one is due.</summary>
        internal bool ToHost(out int id, out byte[] data)
        {
            lock (_lock)
            {
                id = 0;
                data = null;
                if (_toHost.Count > 0)
                {
                    var frame = _toHost.Dequeue();
                    id = frame.Item1;
                    data = frame.Item2;
                    return true;
                }
                if (!Online || Main.InBootloader || (DateTime.Now - _lastBroadcast).TotalMilliseconds < BroadcastIntervalMs)
                {
                    return false;
                }
                _lastBroadcast = DateTime.Now;
                data = new byte[8];
                int broadcast = _nextBroadcast++ % 6;
                switch (broadcast)
                {
                    case 0:
                        id = 0x01408000;
                        Array.Copy(BitConverter.GetBytes((uint)(Clock - Epoch2009).TotalSeconds), data, 4);
                        break;
                    case 1:
                    case 2:
                        // Byte 0 names the sensor: 0x07 ambient, 0x08 cabin; float at bytes 2-5.
                        id = 0x04202300;
                        data[0] = (byte)(broadcast == 1 ? 0x07 : 0x08);
                        Array.Copy(BitConverter.GetBytes(broadcast == 1 ? AmbientTemperature : CabinTemperature), 0, data, 2, 4);
                        break;
                    case 3:
                        id = 0x0BB080DE;
                        data[1] = OrderedFanSpeed;
                        data[2] = (byte)(RunStopSwitchOn ? 0x01 : 0x00);
                        data[3] = (byte)ControlMode;
                        break;
                    case 4:
                        id = 0x0BB080DC;
                        data[5] = RunMode;
                        break;
                    default:
                        id = 0x01088101;
                        data[4] = (byte)(CabinAirHeaterOn ? 1 : 0);
                        break;
                }
                return true;
            }
        }

        #endregion

        private void Reply(int id, params byte[] data)
        {
            byte[] frame = new byte[8];
            Array.Copy(data, frame, Math.Min(8, data.Length));
            _toHost.Enqueue(Tuple.Create(id, frame));
        }

        private static int BoardReplyId(Board board, int command)
        {
            var type = board.Node == CAN_NODE_ID_TYPE.CAN_NODE_MAIN ? CAN_MESAGE_TYPE.CAN_MT_COMMAND : CAN_MESAGE_TYPE.CAN_MT_MEASURE;
            return ((int)CAN_PRIORITY_TYPE.CAN_PRIO_LOW << 26) | ((int)type << 23) | ((int)CAN_NODE_ID_TYPE.CAN_NODE_HOST << 16) | ((int)board.Node << 10) | command;
        }

        private void Handle(int id, byte[] data)
        {
            int command = id & 0x3FF;
            int dest = (id >> 16) & 0x3F;
            bool broadcast = dest == 0x3E;
            byte first = data.Length > 0 ? data[0] : (byte)0xFF;

            if (broadcast && command == (int)CAN_COMMAND_TYPE.CAN_CMD_FORCE_BOOTLOAD && Encoding.ASCII.GetString(data) == "BOOTLOAD")
            {
                foreach (var board in Boards)
                {
                    board.InBootloader = true;
                    board.Image = null;
                }
                return;
            }
            if (broadcast && command == (int)CAN_COMMAND_TYPE.CAN_CMD_VECTOR_TO_APP)
            {
                foreach (var board in Boards.Where(b => b.InBootloader))
                {
                    LaunchApplication(board);
                }
                return;
            }
            if (command == (int)CAN_COMMAND_TYPE.CAN_CMD_STATUS_REQ && data.Length == 3 && data[0] == 1 && data[1] == 1)
            {
                foreach (var board in Boards.Where(b => broadcast || (int)b.Node == dest))
                {
                    byte[] version = board.InBootloader ? board.BootloaderVersion : board.Version;
                    Reply(BoardReplyId(board, command), 0xAC, board.InBootloader ? board.BootloaderId : board.AppId,
                        version[0], version[1], version[2], 0, board.HardwareConfig, board.BootloaderVersion[0]);
                }
                return;
            }
            Board target = Boards.FirstOrDefault(b => (int)b.Node == dest);
            if (target != null && target.InBootloader)
            {
                HandleBootloader(target, command, data);
                return;
            }
            if (Main.InBootloader)
            {
                return;
            }

            switch (id)
            {
                case 0x1F204150:
                    HandleUnitRequest(data);
                    break;
                case 0x1F204120:
                    if (data.Length >= 3 && first == 0x09 && data[1] == 0x00 && data[2] == 0x00)
                    {
                        Reply(0x1E108120, Concat(data.Take(3), Int24(HourMeter(0))));
                    }
                    break;
                case 0x1320E920:
                    HandleGeneralRequest(data);
                    break;
                case 0x13204121:
                    SendAlarmTimes();
                    break;
                case 0x1FA0FD11:
                    if (first == 0x03 && data.Length >= 3)
                    {
                        SetPoint = BitConverter.ToInt16(data, 1) / 100.0;
                    }
                    else if (first == 0x0D && data.Length >= 2)
                    {
                        SetParameter(1, 4, 0xFF, data[1]);
                    }
                    break;
                case 0x0331F7F4:
                    SendModuleSerial(0x02BDC7F4, VelnolorModuleSerialNumber);
                    break;
                case 0x0308F7F4:
                    SendModuleSerial(0x02BD23F4, CcuModuleSerialNumber);
                    break;
                default:
                    if (dest == (int)CAN_NODE_ID_TYPE.CAN_NODE_MAIN && command == (int)CAN_COMMAND_TYPE.CAN_CMD_START_EXTRACTION && data.Length >= 2)
                    {
                        SendRecorder((CAN_RECORDER_TYPE)data[0], (DATA_EXTRACTION_REQUEST)data[1]);
                    }
                    else if (dest == (int)CAN_NODE_ID_TYPE.CAN_NODE_MAIN && command == (int)CAN_COMMAND_TYPE.CAN_CMD_EXTRACTION_CANCELED)
                    {
                        // The host stopped the extraction: drop what is still queued for it.
                        var rest = _toHost.Where(f => (f.Item1 & 0x3FF) < (int)CAN_COMMAND_TYPE.CAN_CMD_START_EXTRACTION
                                                  || (f.Item1 & 0x3FF) > (int)CAN_COMMAND_TYPE.CAN_CMD_EXTRACTION_TEST).ToList();
                        _toHost.Clear();
                        rest.ForEach(_toHost.Enqueue);
                    }
                    break;
            }
        }

        /// <summary>Request 0x1F204150, replies on 0x1E108150 echoing the request's leading bytes.</summary>
        private void HandleUnitRequest(byte[] data)
        {
            if (data.Length == 0)
            {
                return;
            }
            switch (data[0])
            {
                case 0x00:
                case 0x01:
                    if (data.Length < 4)
                    {
                        return;
                    }
                    int key = Key(data[0], data[1], data[2]);
                    if (data[3] == 0x01)
                    {
                        Parameters[key] = data.Skip(4).ToArray();
                    }
                    else
                    {
                        Reply(0x1E108150, Concat(data.Take(4), Parameters.TryGetValue(key, out byte[] value) ? value : new byte[4]));
                    }
                    break;
                case 0x02:
                    if (data.Length >= 4 && data[1] == 0x01 && data[3] == (byte)(data[2] + 128))
                    {
                        ModelMappingId = data[2];
                    }
                    Reply(0x1E108150, data[0], data[1], (byte)ModelMappingId);
                    break;
                case 0x04:
                    Reply(0x1E108150, 0x04, Main.Version[0], Main.Version[1], Main.Version[2]);
                    break;
                case 0x06:
                case 0x07:
                    if (data.Length >= 2 && data[1] == 0x00)
                    {
                        string serial = (data[0] == 0x07 ? UnitSerialNumber : TractorSerialNumber).PadRight(11);
                        for (byte part = 1; part <= (data[0] == 0x07 ? 3 : 2); part++)
                        {
                            Reply(0x1E108150, Concat(new byte[] { data[0], 0x00, part }, Encoding.ASCII.GetBytes(serial.Substring((part - 1) * 5, part == 3 ? 1 : 5))));
                        }
                    }
                    else if (data.Length >= 4 && data[1] == 0x01)
                    {
                        byte frameIndex = data[2];
                        if (frameIndex == 1 || !_serialParts.ContainsKey(data[0]))
                        {
                            _serialParts[data[0]] = new StringBuilder();
                        }
                        _serialParts[data[0]].Append(Encoding.ASCII.GetString(data, 3, data.Length - 3));
                        if (frameIndex == (data[0] == 0x07 ? 3 : 2))
                        {
                            if (data[0] == 0x07)
                                UnitSerialNumber = _serialParts[data[0]].ToString().TrimEnd();
                            else
                                TractorSerialNumber = _serialParts[data[0]].ToString().TrimEnd();
                        }
                    }
                    break;
            }
        }

        /// <summary>Request 0x1320E920, replies on 0x123A8120.</summary>
        private void HandleGeneralRequest(byte[] data)
        {
            if (data.Length == 0)
            {
                return;
            }
            switch (data[0])
            {
                case 0x00:
                    byte[] setPoint = BitConverter.GetBytes((short)Math.Round(SetPoint * 100));
                    Reply(0x123A8120, 0x00, 0, 0, 0, setPoint[0], setPoint[1]);
                    break;
                case 0x05:
                    if (data.Length >= 3 && data[1] == 0x03)
                    {
                        ResetAlarms((RENRITIA_ALARM_TYPE)data[2]);
                        Reply(0x123A8120, 0x05, 0x03, 0x00);
                    }
                    break;
                case 0x06:
                    var ordered = Alarms.Where(a => a.InactiveTime == null).Concat(Alarms.Where(a => a.InactiveTime != null)).Take(18).ToList();
                    byte activeCount = (byte)Alarms.Count(a => a.InactiveTime == null);
                    for (int i = 0; i < ordered.Count; i += 3)
                    {
                        byte[] frame = new byte[8];
                        frame[0] = 0x06;
                        frame[1] = (byte)(activeCount << 3);
                        for (int j = 0; j < 3 && i + j < ordered.Count; j++)
                        {
                            Array.Copy(BitConverter.GetBytes(ordered[i + j].Number), 0, frame, 2 + 2 * j, 2);
                        }
                        Reply(0x123A8120, frame);
                    }
                    break;
                case 0x09:
                    if (data.Length >= 3 && data[1] == 0x00)
                    {
                        Reply(0x123A8120, Concat(data.Take(3), Int24(HourMeter(data[2]))));
                    }
                    else if (data.Length >= 7 && data[1] == 0x01)
                    {
                        HourMeters[data[2]] = BitConverter.ToInt32(data, 3);
                    }
                    break;
                case CANConstants.CAN_CMD_SET_DATE_AND_TIME:
                    if (data.Length >= 5)
                    {
                        _clockBase = Epoch2009.AddSeconds(BitConverter.ToUInt32(data, 1));
                        _clockSetAt = DateTime.Now;
                    }
                    break;
            }
        }

        private void ResetAlarms(RENRITIA_ALARM_TYPE type)
        {
            DateTime now = _clockBase + (DateTime.Now - _clockSetAt);
            if (type == RENRITIA_ALARM_TYPE.ACTIVE)
            {
                Alarms.Where(a => a.InactiveTime == null).ToList().ForEach(a => a.InactiveTime = now);
            }
            else
            {
                Alarms.RemoveAll(a => type == RENRITIA_ALARM_TYPE.ALL || a.InactiveTime != null);
            }
        }

        /// <summary>
        /// 10-byte records (alarm LE16, active and inactive time LE32 in seconds since 2009): the
        /// first frame [00, 00, total LE16, 4 bytes], then frames [00, n, 6 bytes].
        /// </summary>
        private void SendAlarmTimes()
        {
            var payload = new List<byte>();
            foreach (var alarm in Alarms)
            {
                payload.AddRange(BitConverter.GetBytes(alarm.Number));
                payload.AddRange(BitConverter.GetBytes((uint)(alarm.ActiveTime - Epoch2009).TotalSeconds));
                payload.AddRange(BitConverter.GetBytes(alarm.InactiveTime.HasValue ? (uint)(alarm.InactiveTime.Value - Epoch2009).TotalSeconds : 0u));
            }
            Reply(0x12108121, Concat(new byte[] { 0x00, 0x00 }, BitConverter.GetBytes((short)payload.Count), payload.Take(4)));
            for (int offset = 4, n = 1; offset < payload.Count; offset += 6, n++)
            {
                Reply(0x12108121, Concat(new byte[] { 0x00, (byte)n }, payload.Skip(offset).Take(6)));
            }
        }

        private void SendModuleSerial(int replyId, string serial)
        {
            serial = serial.PadRight(12);
            Reply(replyId, Concat(new byte[] { 0x00, 0, 0 }, Encoding.ASCII.GetBytes(serial.Substring(0, 5))));
            Reply(replyId, Concat(new byte[] { 0x01, 0, 0 }, Encoding.ASCII.GetBytes(serial.Substring(5, 5))));
            Reply(replyId, Concat(new byte[] { 0x82, 0, 0 }, Encoding.ASCII.GetBytes(serial.Substring(10, 2))));
        }

        /// <summary>
        /// Streams the chosen recorder entries as framed records ("##", id, time LE32, source,
        /// length LE16, payload, checksum, '%') in segments of up to 8 bytes, then COMPLETE.
        /// </summary>
        private void SendRecorder(CAN_RECORDER_TYPE recorder, DATA_EXTRACTION_REQUEST request)
        {
            var entries = recorder == CAN_RECORDER_TYPE.ALARM_RECORDER ? AlarmRecorder : DataRecorder;
            DateTime now = _clockBase + (DateTime.Now - _clockSetAt);
            IEnumerable<RecorderEntry> selected = entries;
            if (request == DATA_EXTRACTION_REQUEST.EXTRACT_LAST_30_DAYS || request == DATA_EXTRACTION_REQUEST.EXTRACT_LAST_7_DAYS)
            {
                selected = entries.Where(e => e.Time >= now.AddDays(request == DATA_EXTRACTION_REQUEST.EXTRACT_LAST_7_DAYS ? -7 : -30));
            }
            else if (request == DATA_EXTRACTION_REQUEST.DATA_EXTRACT_QUICK)
            {
                selected = entries.Skip(_extractedCount[(int)recorder]);
            }
            var bytes = new List<byte>();
            foreach (var entry in selected)
            {
                bytes.AddRange(new byte[] { 0x23, 0x23, entry.EventId });
                bytes.AddRange(BitConverter.GetBytes((uint)(entry.Time - Epoch2009).TotalSeconds));
                bytes.Add(entry.CommSource);
                bytes.AddRange(BitConverter.GetBytes((ushort)(entry.Payload.Length + 2)));
                bytes.AddRange(entry.Payload);
                bytes.Add((byte)(-entry.Payload.Sum(b => b) & 0xFF));
                bytes.Add(0x25);
            }
            var message = CANMessage.GetInstance();
            // The size of the extraction comes first, at bytes 4-7 (little-endian).
            _toHost.Enqueue(Tuple.Create(message.CreateCANID(CAN_COMMAND_TYPE.CAN_CMD_EXTRACTION_BYTES_TO_RECORD, (uint)CAN_NODE_ID_TYPE.CAN_NODE_HOST, CAN_MESAGE_TYPE.CAN_MSG_TYPE_GRR, (uint)CAN_NODE_ID_TYPE.CAN_NODE_MAIN),
                new byte[] { (byte)recorder, 0, 0, 0 }.Concat(BitConverter.GetBytes(bytes.Count)).ToArray()));
            for (int offset = 0; offset < bytes.Count; offset += 8)
            {
                _toHost.Enqueue(Tuple.Create(message.CreateCANID(CAN_COMMAND_TYPE.CAN_CMD_RECORDER_DATA_SEGMENT, (uint)CAN_NODE_ID_TYPE.CAN_NODE_HOST, CAN_MESAGE_TYPE.CAN_MSG_TYPE_GRR, (uint)CAN_NODE_ID_TYPE.CAN_NODE_MAIN),
                    bytes.Skip(offset).Take(8).ToArray()));
            }
            Reply(message.CreateCANID(CAN_COMMAND_TYPE.CAN_CMD_RECORDER_EXTRCT_COMPLETE, (uint)CAN_NODE_ID_TYPE.CAN_NODE_HOST, CAN_MESAGE_TYPE.CAN_MSG_TYPE_GRR, (uint)CAN_NODE_ID_TYPE.CAN_NODE_MAIN), (byte)recorder);
            _extractedCount[(int)recorder] = entries.Count;
        }

        /// <summary>
        /// Bootloader commands, by offset from the board's base ID; each is answered on the same
        /// offset with 0xAC (accepted) or 0xEE (refused).
        /// </summary>
        private void HandleBootloader(Board board, int command, byte[] data)
        {
            bool pic = board.BootloaderId == 0xBA;
            byte status = 0xAC;
            switch (command)
            {
                case 0x001:
                    Reply(BoardReplyId(board, command), 0xAC, board.BootloaderId, board.BootloaderVersion[0]);
                    return;
                case (int)CAN_COMMAND_TYPE.CAN_CMD_START_DOWNLOAD:
                    board.Image = new SortedDictionary<uint, byte>();
                    board.Address = 0;
                    board.Ended = false;
                    break;
                case (int)CAN_COMMAND_TYPE.CAN_CMD_DOWNLOAD_ADDR:
                    if (board.Image == null || data.Length < 4)
                        status = 0xEE;
                    else
                        board.Address = BitConverter.ToUInt32(data, 0) * (pic ? 2u : 1u);
                    break;
                case (int)CAN_COMMAND_TYPE.CAN_CMD_DOWNLOAD_DATA:
                    if (board.Image == null)
                        status = 0xEE;
                    else
                        foreach (byte b in data)
                            board.Image[board.Address++] = b;
                    break;
                case (int)CAN_COMMAND_TYPE.CAN_CMD_END_DOWNLOAD:
                    board.Ended = board.Image != null;
                    break;
                case (int)CAN_COMMAND_TYPE.CAN_CMD_VERIFY_DOWNLOAD:
                case (int)CAN_COMMAND_TYPE.CAN_CMD_VERIFY_STATUS:
                    status = (byte)(board.Ended && board.NewVersion() != null ? 0xAC : 0xEE);
                    break;
                case (int)CAN_COMMAND_TYPE.CAN_CMD_VECTOR_TO_APP:
                    LaunchApplication(board);
                    break;
                default:
                    return;
            }
            Reply(BoardReplyId(board, command), status);
        }

        /// <summary>
        /// Leaves the bootloader for the application: a verified new image becomes the running
        /// version; a started but unfinished one keeps the board in its bootloader.
        /// </summary>
        private static void LaunchApplication(Board board)
        {
            if (board.Image == null)
            {
                board.InBootloader = false;
            }
            else if (board.Ended && board.NewVersion() != null)
            {
                board.Version = board.NewVersion();
                board.Image = null;
                board.InBootloader = false;
            }
        }

        private int HourMeter(byte index) => HourMeters.TryGetValue(index, out int value) ? value : 0;

        private static byte[] Int24(int value) => BitConverter.GetBytes(value).Take(3).ToArray();

        private static byte[] Concat(params IEnumerable<byte>[] parts) => parts.SelectMany(p => p).ToArray();
    }
}
