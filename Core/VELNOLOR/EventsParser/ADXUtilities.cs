/*
 * Static helpers shared by the event parsers: they build ReportDataModel rows from an
 * ADXDataRecordInfo, turn raw record bytes into numbers, bits and text, and convert times to and
 * from second counts. GetReportModelInstance is the common starting point for a row.
 * GetByteParsedReportModel builds on it by adding a field name and a value taken from a one-byte
 * reading. The remaining methods are independent conversions, and the class keeps no shared state
 * beyond one static flag.
 */
namespace VELNOLOR.EventsParser
{
    using System;
    using System.Linq;
    using System.Text;
    using Renritia.Common;
    using Renritia.Common.Reports;

    internal class ADXUtilities
    {
        /// <summary>
        /// Static and writable, so every caller in the process reads and changes the same value.
        /// </summary>
        public static bool gblnEvent82Search = false;

        /// <summary>
        /// ID comes from the record's FieldID, and the time label uses 24-hour HH:mm, so five past
        /// two in the afternoon shows as 14:05; the unit type defaults to None.
        /// </summary>
        public static ReportDataModel GetReportModelInstance(ADXDataRecordInfo rawDataRecord, ParameterUnitType parameterUnitType = ParameterUnitType.None)
        {
            return new ReportDataModel
            {
                ID = (int)rawDataRecord.FieldID,
                ActualDateTime = rawDataRecord.Time,
                TimeStampAsString = rawDataRecord.Time.ToString("HH:mm"),
                ParameterUnitValueType = parameterUnitType
            };
        }

        public static ReportDataModel GetByteParsedReportModel(ADXDataRecordInfo rawDataRecord, RecordDataParam recordDataParam, byte value)
        {
            ReportDataModel model = GetReportModelInstance(rawDataRecord, recordDataParam.ParameterUnitType);
            model.DataContent = recordDataParam.FieldName;

            // With no description table the byte is shown as its decimal number, so 18 gives "18".
            // With a table, a byte the table lacks leaves ValueContent unassigned by this method.
            if (recordDataParam.ValueDescriptions == null)
            {
                model.ValueContent = value.ToString();
            }
            else
            {
                if (recordDataParam.ValueDescriptions.ContainsKey(value))
                {
                    model.ValueContent = recordDataParam.ValueDescriptions[value];
                }
            }

            return model;
        }

        /// <summary>
        /// Two nulls count as equal and a single null as unequal; otherwise the arrays match only
        /// when the lengths and every byte agree.
        /// </summary>
        public static bool ByteArrayComparer(byte[] fFirstVal, byte[] fSecondVal)
        {
            if (fFirstVal == null && fSecondVal == null)
            {
                return true;
            }

            if (fFirstVal == null || fSecondVal == null)
            {
                return false;
            }

            if (fFirstVal.Length != fSecondVal.Length)
            {
                return false;
            }

            for (int index = 0; index < fSecondVal.Length; index++)
            {
                if (fFirstVal[index] != fSecondVal[index])
                {
                    return false;
                }
            }

            return true;
        }

        public static byte[] FloatTo1Byte(float value, int offset)
        {
            // Despite its name, offset is the array length, not a position: every slot holds the
            // same value, the float times 18 truncated by the cast to byte.
            byte[] array = new byte[offset];
            for (int index = 0; index <= offset - 1; index++)
            {
                array[index] = (byte)(value * 18);
            }

            return array;
        }

        public static byte[] StrToByteArray(string str)
        {
            // ASCIIEncoding turns each character above 0x7F into '?', so the result has one byte
            // per character.
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            return encoding.GetBytes(str);
        }

        public static char[] ByteToStringConversion(byte[] validbits)
        {
            // Each byte becomes eight chars, most significant bit first, so {5, 130} gives
            // 0000010110000010.
            string bitString = string.Empty;
            for (int i = 0; i < validbits.Length; i++)
            {
                bitString += Convert.ToString(validbits[i], 2).PadLeft(8, '0');
            }

            return bitString.ToCharArray();
        }

        public static uint UnmanagedDateTimeConvertor(DateTime date)
        {
            // Convert.ToUInt32 rounds the seconds since this base time. Math.Abs makes an earlier
            // date count as its distance before the base, and a span over uint.MaxValue seconds
            // throws OverflowException.
            DateTime unmanagedDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return Convert.ToUInt32(Math.Abs((date - unmanagedDateTime).TotalSeconds));
        }

        public static uint RenritiaUnmanagedDateTimeConvertor(DateTime date)
        {
            // This is the same count as above but from this later base, so one hour after it gives
            // 3600.
            DateTime unmanagedDateTime = new DateTime(2009, 1, 1, 0, 0, 0, 0);
            return Convert.ToUInt32(Math.Abs((date - unmanagedDateTime).TotalSeconds));
        }

        /// <summary>
        /// Inverse of RenritiaUnmanagedDateTimeConvertor for dates on or after 2009-01-01, e.g. 86400
        /// gives 2009-01-02.
        /// </summary>
        public static DateTime ManagedDateTimeConvertor(uint time)
        {
            DateTime timeManagedDateTime = new DateTime(2009, 1, 1);
            return timeManagedDateTime.AddSeconds(time);
        }

        public static byte[] ConvertCommaDelimitedStringToByteArray(string input)
        {
            char[] delimiter = new char[] { ',' };
            // Each comma-separated piece must parse as 0 to 255, so "1,20,255" gives {1, 20, 255}.
            // An empty piece, such as one after a trailing comma, throws FormatException.
            string[] stringValues = input.Split(delimiter);

            byte[] values = new byte[stringValues.Length];

            for (int i = 0; i < stringValues.Length; i++)
            {
                values[i] = Convert.ToByte(stringValues[i]);
            }

            return values;
        }

        public static string ConvertByteArrayToCommaSeparatedString(byte[] input)
        {
            StringBuilder builder = new StringBuilder();
            for (int index = 0; index < input.Length; index++)
            {
                builder.Append(input[index] + ",");
            }

            // The dropped last character is the trailing comma, so {1, 20} gives "1,20". An empty
            // array makes the Substring length -1, which throws ArgumentOutOfRangeException.
            return builder.ToString().Substring(0, builder.ToString().Length - 1);
        }

        public static char[] ConvertByteArrayToCharArray(byte[] byteArray, int size)
        {
            // Only the first size bytes are read, each mapped to the char with the same code from
            // 0 to 255. A size larger than the array throws IndexOutOfRangeException.
            char[] charArray = new char[size];
            for (int index = 0; index < size; index++)
            {
                charArray[index] = Convert.ToChar(byteArray[index]);
            }

            return charArray;
        }

        public static byte GetTotalBitMapBytes(byte bitMapValidBits)
        {
            // Rounds a bit count up to whole bytes: 13 bits is 1 full byte with a remainder of 5,
            // so the result is 2.
            int addToByte = bitMapValidBits % 8;
            byte totalValidBits = (byte)(bitMapValidBits / 8);
            if (addToByte != 0)
            {
                return (byte)(totalValidBits + 1);
            }

            return totalValidBits;
        }

        public static float Get2ByteFloat(byte[] dataArray)
        {
            // Reads the first two bytes as a signed 16-bit value in the machine's byte order, then
            // divides by 32. On little-endian hardware, bytes 0x40, 0x01 give 320 / 32 = 10.
            float floatValue = BitConverter.ToInt16(dataArray, 0);

            floatValue /= 32f;

            return floatValue;
        }

        public static byte GetBitFromByte(byte Value, byte BitOffset, byte BitLength)
        {
            // Example: Value 180 (1011 0100) with offset 2 and length 3 builds mask 7, shifted to
            // 28. It keeps 20, then shifts down to 5, which is the three bits starting at bit 2.
            byte innerMask = 0x01;            //0000 0001
            byte outerMask = innerMask;
            // The shift on a byte is computed as int and cast back, so BitLength 8 gives 0, and
            // the decrement below then wraps it to 255, a full-byte mask.
            outerMask <<= BitLength;          //0000 0010
            outerMask--;                      //0000 0001
            outerMask <<= BitOffset;          //0000 0001 if offset is 0
            Value &= outerMask;               //0000 000x AND operation to zero-out higher order bits
            Value >>= BitOffset;              //0000 000x if offset is 0

            return Value;
        }

        public static int Get3ByteHours(byte[] data)
        {
            // On little-endian hardware this treats data[0..2] as a 24-bit count with a zero top
            // byte, so {0x10, 0x27, 0x00} gives 10000. data must hold at least three bytes.
            return BitConverter.ToInt32(new byte[] { data[0], data[1], data[2], 0 }, 0);
        }

        public static bool IsASCII(string value)
        {
            // Returns true only when every char encodes to one UTF-8 byte, that is, all chars are
            // below 0x80; an empty string gives true.
            return Encoding.UTF8.GetByteCount(value) == value.Length;
        }
    }
}
