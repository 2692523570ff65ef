/*
 * Describes one parameter inside a record's data: its byte position and size, how to read its
 * value, an optional code-to-text map, its units and its display settings. The constructor fixes
 * every property except Enable and SkipParam, which can be changed later.
 */
using System;
using System.Collections.Generic;
using Renritia.Common.Reports;
using Renritia.Common;
using static Renritia.Common.Members;

namespace VELNOLOR.EventsParser
{
    class RecordDataParam
    {
        public int Index { get; }
        public string FieldName { get; }
        public int ByteOffset { get; }
        public int Size { get; }
        public ParamValueType ValueType { get; }

        /// <summary>
        /// The constructor never assigns this, so every instance reports "°C" whatever its
        /// ParameterUnitType is.
        /// </summary>
        public string ValueUnits { get; } = "°C";
        public ParameterUnitType ParameterUnitType { get; }
        public bool Enable { get; set; }
        public bool SkipParam { get; set; }
        public byte ParamBitEnumValue { get; } = 0xFF;
        public Dictionary<byte, string> ValueDescriptions { get; }
        public IODumpType IODump { get; }
        public string Abbrevation { get; }

        /// <summary>
        /// Several parameters map to differently named properties: isSpare sets SkipParam,
        /// displayOrder sets ParamBitEnumValue and DisplayName sets Abbrevation. Values defaults to
        /// null, so ValueDescriptions can be null.
        /// </summary>
        public RecordDataParam(int index, string fieldName, int offset, int size, ParamValueType valueType, Dictionary<byte, string> values = null, bool isSpare = false, byte displayOrder = 0xFF, ParameterUnitType UnitType = ParameterUnitType.Empty, IODumpType IODumpType = IODumpType.NONE, string DisplayName = "", bool enable = false)
        {
            Index = index;
            FieldName = fieldName;
            ByteOffset = offset;
            Size = size;
            ValueType = valueType;
            ValueDescriptions = values;
            SkipParam = isSpare;
            Enable = enable;
            ParamBitEnumValue = displayOrder;
            ParameterUnitType = UnitType;
            IODump = IODumpType;
            Abbrevation = DisplayName;

        }

    }


}
