/*
 * Fixed numeric keys, 1 to 4, for four kinds of serial number.
 */
namespace CANManager
{
    public enum CacheManagerKeys
    {
        VELNOLOR_MODULE_SERIAL_NUMBER = 1,
        CCU_MODULE_SERIAL_NUMBER = 2,
    UNIT_SERIAL_NUMBER = 3,
        TRACTOR_SERIAL_NUMBER = 4,
    }
}
