/*
 * Names the formats a parameter value can take, mostly by byte width and encoding.
 */
using System;

namespace VELNOLOR.EventsParser
{
    enum ParamValueType
    {
        /// <summary>
        /// Members have no explicit values, so they number 0 to 10 in declaration order.
        /// </summary>
        Byte,
        Byte_BitMap,
        Two_Bytes_Float,
        Three_Bytes_Int,
        Float,
        String,
        DateTime,
        Variable,
        Three_Byte_Hours,
        Four_Byte_Hours,
        Two_byte_Int
    }
}
