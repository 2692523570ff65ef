/*
 * Wraps a CANIDBits so one CAN identifier can be read or written either whole or field by field.
 */
namespace Renritia.CANManager
{
    public class CANId
    {
        private int _whole;
        private CANIDBits _parts;

        #region getters / setters
        public int Whole
        {
            get
            {
                // _whole is refreshed from Parts on every read, so field setters used on Parts, or
                // a replaced Parts object, show up here.
                _whole = this.Parts.Temp;
                return _whole;
            }
            set
            {
                Parts.Temp = value;
                _whole = value;
            }
        }
        public CANIDBits Parts
        {
            get
            {
                // Parts is created on first access, so Whole and the field setters never see a
                // null Parts.
                if (_parts == null)
                {
                    _parts = new CANIDBits();
                }
                return _parts;
            }
            set
            {
                _parts = value;
            }
        }

        #endregion

    }
}
