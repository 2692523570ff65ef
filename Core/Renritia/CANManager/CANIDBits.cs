/*
 * Packs and unpacks the fields of a CAN identifier held in one int: Command in bits 0–9, Source
 * 10–15, Dest 16–21, Group bit 22, Type 23–25, Priority 26–28 and Unused 29–31. Getters mask and
 * shift the packed value. Setters shift and OR into it without clearing, so the packed value must
 * be zeroed through Temp before fields are written.
 */
using System;


namespace Renritia.CANManager
{
    public class CANIDBits
    {
        /// <summary>
        /// Packed identifier. The per-field variables below are only overwritten caches, and no
        /// getter reads them back.
        /// </summary>
        private int _temp;
        private int _command;
        private int _source;
        private int _dest;
        private int _group;
        private int _type;
        private int _priority;
        private int _unused;

        #region getters / setters
        /// <summary>
        /// Assigning Temp replaces every packed field at once, and it is the only way to clear
        /// bits, because the field setters only OR.
        /// </summary>
        public int Temp
        {
            get
            {
                return _temp;
            }
            set
            {
                _temp = value;
            }
        }
        public int Command
        {
            get
            {
                _command = _temp & 0x3ff;
                return _command;
            }
            set
            {
                _command = value;
                // The value is neither masked nor cleared first. Writing Command twice ORs both
                // values, and 0x400 would spill into bit 10 and read back as Source 1.
                _temp |= (_command);
            }
        }
        public int Source
        {
            get
            {
                _source = (_temp & 0xfc00);
                // Example: Source 0x3A is stored as 0xE800, and masking 0xE800 with 0xFC00 then
                // shifting right by 10 gives 0x3A again.
                _source = (_source >> 10);
                return _source;
            }
            set
            {
                _source = value;
                _temp |= (_source << 10);
            }
        }
        public int Dest
        {
            get
            {
                _dest = (_temp & 0x3f0000);
                _dest = (_dest >> 16);
                return _dest;
            }
            set
            {
                _dest = value;
                _temp |= (_dest << 16);
            }
        }
        public int Group
        {
            get
            {
                _group = (_temp & 0x400000);
                _group = (_group >> 22);
                return _group;
            }
            set
            {
                _group = value;
                _temp |= (_group << 22);
            }
        }
        public int Type
        {
            get
            {
                _type = (_temp & 0x3800000);
                _type = (_type >> 23);
                return _type;
            }
            set
            {
                _type = value;
                _temp |= (_type << 23);
            }
        }
        public int Priority
        {
            get
            {
                _priority = (_temp & 0x1C000000);
                _priority = (_priority >> 26);
                return _priority;
            }
            set
            {
                _priority = value;
                _temp |= (_priority << 26);
            }
        }
        public int Unused
        {
            get
            {
                // The mask is done in long because 0xE0000000 does not fit in int. The masked long
                // is shifted down before Convert.ToInt32, so it stays within int range.
                _unused = Convert.ToInt32((((long)_temp) & unchecked((long)0xE0000000)) >> 29);
                return _unused;
            }
            set
            {
                _unused = value;
                // A value of 4 sets bit 31, which makes the packed int negative.
                _temp |= (_unused << 29);
            }
        }
        #endregion
    }
}
