using System;

namespace Renritia.Common.Reports
{
    /// <summary>
    /// One framed recorder record: "##", field id, time, comm source, length, then RecordData
    /// (payload, checksum, '%').
    /// </summary>
    public class ADXDataRecordInfo
    {
        public byte[] HeaderID { get; set; }

        /// <summary>
        /// The event id.
        /// </summary>
        public byte FieldID { get; set; }

        public DateTime Time { get; set; }

        public byte CommSource { get; set; }

        /// <summary>
        /// Byte count after the header: payload + checksum + tailer.
        /// </summary>
        public ushort Length { get; set; }

        public byte[] RecordData { get; set; }

        public byte CheckSum { get; set; }

        public byte TailerTag { get; set; }
    }
}
