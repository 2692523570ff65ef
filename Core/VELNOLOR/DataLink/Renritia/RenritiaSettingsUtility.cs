using System;
using System.Collections.Generic;
using System.Linq;
using VELNOLOR.Core.Models;
using Renritia.Common.Data;

namespace VELNOLOR.DataLink.Renritia
{
    /// <summary>
    /// Turns parameter values into the bytes of a settings-file data chunk. Values are stored
    /// little-endian: a float parameter as its 4 IEEE bytes, any other as one byte, and a setting
    /// with a bit length in the whole bytes that hold those bits.
    /// </summary>
    internal static class RenritiaSettingsUtility
    {
        /// <summary>
        /// Model number of the unit whose settings are being written or read.
        /// </summary>
        public static string ControllerName { get; private set; }

        public static void SetControllerName(string controllerName)
        {
            ControllerName = controllerName;
        }

        /// <summary>
        /// Bytes of one setting, as wide as its bit length, else its parameter's data type; a value
        /// that is not a number is written as the default.
        /// </summary>
        public static byte[] FillElementValue(Parameter parameter, int bitLength, object defaultValue)
        {
            double value;
            if (!double.TryParse(parameter.Value, out value))
                value = Convert.ToDouble(defaultValue);
            if (bitLength > 0)
                return GetBytes((ulong)(long)Math.Round(value), bitLength);
            if (parameter.DataType == typeof(float))
                return BitConverter.GetBytes((float)value);
            return new byte[] { Convert.ToByte(value) };
        }

        /// <summary>
        /// Packs several settings into one value: each member's number goes at its partition
        /// offset, with the bits up to the next offset (or the total bit length).
        /// </summary>
        public static byte[] FillElementCollectionValue(IntellisetModelExtras packet, List<Parameter> parameters)
        {
            RenritiaPacketStructure structure = new RenritiaPacketStructure(packet);
            ulong bits = 0;
            for (int index = 0; index < structure.Parameters.Count; index++)
            {
                IntellisetElementInfo member = structure.Parameters[index];
                Parameter parameter = parameters.FirstOrDefault(x => x.IntellisetId == member.IntellisetId);
                long value;
                if (parameter == null || !long.TryParse(parameter.Value, out value))
                    value = Convert.ToInt64(member.DefaultValue);
                int width = GetPartitionWidth(structure, index);
                bits |= ((ulong)value & ((1UL << width) - 1)) << structure.PartitionOffsets[index];
            }
            return GetBytes(bits, structure.BitLength);
        }

        /// <summary>
        /// One lockout value: the bit at each member's offset is set when that member is locked.
        /// </summary>
        public static byte[] FillLockoutParameterValue(IntellisetModelExtras lockout, List<Parameter> parameters)
        {
            RenritiaLockoutBitFormat format = new RenritiaLockoutBitFormat(lockout);
            ulong bits = 0;
            for (int index = 0; index < format.Parameters.Count; index++)
            {
                Parameter parameter = parameters.FirstOrDefault(x => x.IntellisetId == format.Parameters[index].IntellisetId);
                if (parameter != null && parameter.IsLocked)
                    bits |= 1UL << format.BitOffsets[index];
            }
            return GetBytes(bits, lockout.BitLength > 0 ? lockout.BitLength : 8);
        }

        internal static int GetPartitionWidth(RenritiaPacketStructure structure, int index)
        {
            int end = index + 1 < structure.PartitionOffsets.Length ? structure.PartitionOffsets[index + 1] : structure.BitLength;
            return end - structure.PartitionOffsets[index];
        }

        private static byte[] GetBytes(ulong bits, int bitLength)
        {
            byte[] bytes = new byte[(bitLength + 7) / 8];
            for (int index = 0; index < bytes.Length; index++)
                bytes[index] = (byte)(bits >> (8 * index));
            return bytes;
        }
    }
}
