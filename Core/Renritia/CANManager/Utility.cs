/*
 * Static helpers for the CAN layer. They load model records from an XML file stored beside the
 * executing assembly and map mapping ids to display names. Other helpers convert between byte
 * arrays, bit strings, text and little-endian integers, pull bit fields out of bytes, and turn
 * adapter names into UNICAN.DeviceType values. A table-driven 16-bit checksum is also provided.
 * The methods do not depend on each other, so none of them needs another to be called first; the
 * public static fields hold process-wide state.
 */
using System;
using System.Collections.Generic;
using Renritia.Common;
using System.IO;
using System.Reflection;
using System.Text;

namespace Renritia.CANManager
{
    public static class Utility
    {
        /// <summary>
        ///  Model Number is extracted from the CAN Messages. 
        /// </summary>
        public static string ModelNumber;

        internal static string ModelFilePath;

        /// <summary>
        /// Used for internal App development for making secure section valiting function always true.
        /// </summary>
        public static bool SecureSectionValid = false;

        public static bool secFile1Valid = false;
        public static bool secFile2Valid = false;

        public static List<Model> LoadAllModelsFromXML()
        {
            List<Model> lstModels = null;
            string modelsXmlFileName = string.Empty;
            lstModels = new List<Model>();
            // The file name is resolved against the folder of the executing assembly, not the
            // current working directory.
            modelsXmlFileName = Path.Combine(Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName, "APXModels.xml");
            System.Data.DataSet modelsDataSetToLoadAll = new System.Data.DataSet();
            // ReadXml throws if the file is missing or malformed. Only the first table's rows
            // become models, and a row without one of the indexed columns throws.
            modelsDataSetToLoadAll.ReadXml(modelsXmlFileName);
            foreach (System.Data.DataRow dr in modelsDataSetToLoadAll.Tables[0].Rows)
            {
                Model model = new Model();
                model.Name = dr["Name"].ToString();
                model.DisplayName = dr["DisplayName"].ToString();
                model.Type = dr["Type"].ToString();
                // An empty or non-numeric MappingId or ModelFamily becomes 0 instead of failing.
                int.TryParse(dr["MappingId"].ToString(), out int mappingId);
                model.MappingId = mappingId;
                int.TryParse(dr["ModelFamily"].ToString(), out int modelFamily);
                model.ModelFamily = modelFamily;
                lstModels.Add(model);
            }
            return lstModels;
        }

        public static Model GetModelByMappingId(int mappingId)
        {
            // Only MappingId and DisplayName are set. Ids 0 to 3 get a name; every other id,
            // including negative ones, gets "BLANK MODEL".
            Model model = new Model();
            model.MappingId = mappingId;
            switch (mappingId)
            {
                case 0:
                    {
                        model.DisplayName = "A-INT";
                        break;
                    }

                case 1:
                    {
                        model.DisplayName = "A-STA";
                        break;
                    }

                case 2:
                    {
                        model.DisplayName = "A-SKY";
                        break;
                    }

                case 3:
                    {
                        model.DisplayName = "A-PWR";
                        break;
                    }

                default:
                    {
                        model.DisplayName = "BLANK MODEL";
                        break;
                    }
            }
            return model;
        }
        /// <summary>
        /// Reverses the given string
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        internal static string Reverse(string s)
        {
            char[] charArray = s.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }

        internal static char[] ByteToBitString(byte[] validbits)
        {
            string bitValue = "";
            for (int i = 0; i < validbits.Length; i++)
            {
                // Each byte becomes eight characters with bit 0 first. For example, 0x05 gives
                // "00000101", which is reversed to "10100000", so index n of the result is bit n
                // of the array.
                string value = Reverse(Convert.ToString(validbits[i], 2).PadLeft(8, '0'));  // Conversion to bits representation value in string format.
                bitValue += value;
            }
            return bitValue.ToCharArray();
        }

        /// <summary>
        /// Returns ASCII string from a particular index to particular index
        /// </summary>
        /// <param name="arrSource">Source ASCII array</param>
        /// <param name="startIndex">Start index</param>
        /// <param name="length">Length of the bytes</param>
        /// <returns></returns>
        internal static string BytesToString(byte[] arrSource, int startIndex, int length)
        {
            byte[] arrDestination = new byte[length];
            Array.Copy(arrSource, startIndex, arrDestination, 0, length);
            // The bytes are decoded as UTF-7, so a '+' starts an encoded sequence instead of
            // standing for itself; a range outside arrSource makes Array.Copy throw.
            return Encoding.UTF7.GetString(arrDestination);
        }

        /// <summary>
        /// Returns Integer string from a particular index to particular index
        /// </summary>
        /// <param name="arrSource">Source ASCII array</param>
        /// <param name="startIndex">Start index</param>
        /// <param name="length">Length of the bytes</param>
        /// <returns></returns>
        internal static int BytesToInteger(byte[] arrSource, int startIndex, int length)
        {
            int decValue = 0;
            byte[] arrDestination = new byte[length];
            Array.Copy(arrSource, startIndex, arrDestination, 0, length);
            for (int i = 0; i < arrDestination.Length; i++)
            {
                // The bytes are read little-endian. For example, {0x34, 0x12} gives 0x34 + 0x12 ×
                // 256 = 4660. With four bytes and a top byte of 0x80 or more, the sum runs past
                // int's range.
                decValue = decValue + (arrDestination[i] * (int)Math.Pow(2, (i * 8)));
            }

            return decValue;
        }
        /// <summary>
        /// Converts the given ASCII Encoded string to Byte array
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        internal static byte[] StringToBytes(string strValue)
        {
            return new ASCIIEncoding().GetBytes(strValue);
        }

        internal static byte[] ValidateString(string strText, int minLength, int maxLength)
        {
            // A null strText throws here. Text over maxLength is cut. Text under minLength is
            // padded with spaces up to maxLength, not minLength, and lengths in between are kept
            // as they are.
            strText = strText.ToUpper();
            if (strText.Length > maxLength)
            {
                strText = strText.Substring(0, maxLength);
            }
            if (strText.Length < minLength)
            {
                strText = strText.PadRight(maxLength, ' ');
            }
            char[] chrValue = strText.ToCharArray();

            // Every character that is not a space, a digit or A–Z becomes a space. For example,
            // "ab-1" with min 6 and max 8 becomes "AB 1    ", which is 8 bytes.
            for (int count = 0; count < chrValue.Length; count++)
            {
                if (chrValue[count] != ' ')
                {
                    if ((chrValue[count] < '0') || (chrValue[count] > '9'))
                    {
                        if ((chrValue[count] < 'A') || (chrValue[count] > 'Z'))
                        {
                            chrValue[count] = ' ';
                        }
                    }
                }
            }
            return StringToBytes(new string(chrValue));
        }

        /// <summary>
        /// Helper Method to fetch bits from a byte. 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="bitOffset"></param>
        /// <param name="bitLength"></param>
        /// <returns></returns>
        public static byte GetBitFromByte(byte value, byte bitOffset, byte bitLength)
        {
            // The mask is (1 << bitLength) − 1, moved left by bitOffset. For example, value 0xB4
            // with offset 2 and length 3 uses mask 0x1C and returns 0b101 = 5. A bitLength of 8
            // wraps the byte to 0, and the decrement turns it into 0xFF.
            byte bitmask = 1;
            bitmask <<= bitLength;
            bitmask--;
            bitmask <<= bitOffset;
            value &= bitmask;
            value >>= bitOffset;
            return value;
        }

        public static UNICAN.DeviceType GetSelectedDevice(string deviceName)
        {
            // Matching is exact and case-sensitive; any other name, null included, gives ANY.
            var deviceType = UNICAN.DeviceType.ANY;
            if (deviceName == "KVASER")
            {
                deviceType = UNICAN.DeviceType.KVASER;
            }
            else if (deviceName == "PCAN_USB")
            {
                deviceType = UNICAN.DeviceType.PCAN;
            }

            return deviceType;
        }

        public static UInt16 CalculateCRC16(byte[] input, UInt32 dataLen)
        {
            // Each byte is XORed into the low byte of the running value. The low and high nibbles
            // of that result select entries from the two 16-entry tables, and the two entries are
            // XORed together. That value is then XORed with the previous high byte moved down
            // eight bits. The running value starts at 0.
            UInt16[] tabl_h = new UInt16[16] { 0x0000, 0xC0C1, 0xC181, 0x0140, 0xC301, 0x03C0, 0x0280, 0xC241,
        0xC601, 0x06C0, 0x0780, 0xC741, 0x0500, 0xC5C1, 0xC481, 0x0440 };
            UInt16[] tabl_l = new UInt16[16] { 0x0000, 0xCC01, 0xD801, 0x1400, 0xF001, 0x3C00, 0x2800, 0xE401,  
         0xA001, 0x6C00, 0x7800, 0xB401, 0x5000, 0x9C01, 0x8801, 0x4400 };
            UInt16 nTemp, nTemp_l;
            UInt16 nCrcRet = 0;
            // dataLen, not input.Length, controls the loop, so it must not be larger than the
            // array; a dataLen of 0 returns 0.
            for (int i = 0; i < dataLen; i++)
            {

                nTemp = (UInt16)(input[i] ^ nCrcRet);
                nTemp_l = (UInt16)(tabl_h[nTemp & 0x000F] ^ tabl_l[(nTemp & 0x00F0) >> 4]);
                nCrcRet = (UInt16)(((nCrcRet >> 8) & 0x00FF) ^ nTemp_l);
            }
            return nCrcRet;
        }
    }
}
