namespace DATACONNECTION
{
    static partial class FsmUSBComm
    {
        /// <summary>
        /// アップグレードモード：PCUG パケット (8 バイト、書込みはデータ付き) を送り、返信を受ける。
        /// Null on failure.
        /// </summary>
        public static byte[] SendBinaryAndReceiveBinary(byte[] packet, int timeout)
        {
            return Exchange(packet, timeout);
        }
    }
}
