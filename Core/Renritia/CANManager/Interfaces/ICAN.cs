namespace Renritia.CANManager.Interfaces
{
    /// <summary>
    /// One CAN adapter API (KVASER, PEAK) as UNICAN drives it: open a channel at a bit rate, send
    /// and receive frames on its handle, close it.
    /// </summary>
    public interface ICAN
    {
        int LookupBaudRate(UNICAN.BaudRate baudRate);

        bool Initialize(UNICAN.BaudRate baudRate, out UNICAN.ChannelType lsChannel);

        void Close(int channelHandle);

        void SendCANMsg(UNICAN.CANMsg canMsg, int channelHandle);

        bool RecvCANMsg(ref UNICAN.CANMsg canMsg, int channelHandle);

        bool MessageWaiting(int channelHandle);
    }
}
