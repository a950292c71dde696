using System.Text;

namespace DATACONNECTION
{
    static partial class FsmUSBComm
    {
        #region 送受信 (コンフィグコード)
        /// <summary>
        /// Sends the text, '|' and the bytes as one frame (e.g. "?SETCONFIGSECRET|" and 4096
        /// bytes). True on failure (no reply, or an empty one).
        /// </summary>
        public static bool SendBinaryAndReceiveResponse(string text, byte[] data, int timeout)
        {
            byte[] head = Encoding.ASCII.GetBytes(text + "|");
            byte[] request = new byte[head.Length + data.Length];
            head.CopyTo(request, 0);
            data.CopyTo(request, head.Length);

            byte[] reply = Exchange(request, timeout);
            return reply == null || reply.Length == 0;
        }
        #endregion
    }
}
