using System;

namespace DATACONNECTION
{
    /// <summary>
    /// CompressFileクラスへの例外
    /// </summary>
    class CompressException : System.ApplicationException
    {
        /// <summary>
        /// CompressExceptionクラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="msg"></param>
        public CompressException(string msg = "") : base("CompressException : " + msg) { }

    }
}
