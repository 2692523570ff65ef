using System.Text;

namespace Core.Tests;

/// <summary>
/// Writes recorder files (.ADX/.AAX) as the controller download writes them, for the parser tests.
/// </summary>
internal static class RecorderFiles
{
    /// <summary>2024-03-05 14:00:00 in controller seconds (since 2009-01-01).</summary>
    public static readonly uint T0 = (uint)(new DateTime(2024, 3, 5, 14, 0, 0) - new DateTime(2009, 1, 1)).TotalSeconds;

    public static DateTime Time(uint seconds) => new DateTime(2009, 1, 1).AddSeconds(seconds);

    /// <summary>"##", id, time, comm source, length, payload, checksum, '%'.</summary>
    public static byte[] Frame(byte id, uint time, byte commSource, params byte[] payload)
    {
        var frame = new List<byte> { 0x23, 0x23, id };
        frame.AddRange(BitConverter.GetBytes(time));
        frame.Add(commSource);
        frame.AddRange(BitConverter.GetBytes((ushort)(payload.Length + 2)));
        frame.AddRange(payload);
        frame.Add((byte)(-payload.Sum(b => b) & 0xFF));
        frame.Add(0x25);
        return frame.ToArray();
    }

    /// <summary>
    /// Event 76: set point 18.0, tractor id, serials, model, then the data coder configuration
    /// (by default 8 sensors' 2-bit logging states in two bytes), system mode and hour meter states.
    /// </summary>
    public static byte[] ControllerInformation(uint time, byte[] dataCoder = null) => Frame(76, time, 0, new byte[] { 0x40, 0x02 }
        .Concat("TRK-0001\0\0"u8.ToArray()).Concat("USN12345678"u8.ToArray()).Concat("A-STA\0\0\0\0\0\0\0\0"u8.ToArray())
        .Concat(new byte[] { 0xFF, 0xFF }).Concat(dataCoder ?? new byte[] { 0x04, 0x02, 0x08, 0x95, 0xAA, 0x03, 0x00 }).ToArray());

    public static byte[] AdxHeader(string model = "A-STA") => Encoding.ASCII.GetBytes(
        "Filename:2024_03_05_14-00-00.ADX\n" +
        "Extraction Time:24/03/05 14:30\n" +
        "Extraction Method:WELVEVIA 01.07.00\n" +
        "Micro Software Revision:02.10.03\n" +
        "Micro Serial Number:MSN001\n" +
        "Tractor ID:TRK-0001\n" +
        "Unit Serial Number:USN12345678\n" +
        "Model Number:" + model + "\n\0");

    public static string Write(string extension, params byte[][] parts)
    {
        string path = Path.Combine(Path.GetTempPath(), "velnolor-" + Guid.NewGuid().ToString("N") + extension);
        File.WriteAllBytes(path, parts.SelectMany(p => p).ToArray());
        return path;
    }
}
