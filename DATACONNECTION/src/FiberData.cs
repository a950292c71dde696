using System;

namespace DATACONNECTION
{
    /// <summary>
    /// 心線ごとのデータとエラーリストを保持し、エラーカウントを行うクラス。
    /// </summary>
    public class FiberData
    {
        /// <summary>
        /// エラーの個数
        /// </summary>
        private int errcount_;

        /// <summary>
        /// エラー文字列の配列
        /// </summary>
        private string[] err_;


        /// <summary>
        /// エラーの個数
        /// </summary>
        public int ErrCount { get { return errcount_; } }

        /// <summary>
        /// 心線ごとのデータ
        /// </summary>
        public string[] Data { get; set; }

        /// <summary>
        /// エラー文字列の配列
        /// </summary>
        public string[] Err { get { return err_; } set { err_ = value; } }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="count">心線数</param>
        public FiberData(int count)
        {
            // Holds one entry per fiber, all null until filled.
            Data = new string[count];
            // Starts empty rather than null, so Err.Length is 0 before any error.
            Err = new string[0];
            errcount_ = 0;
        }

        /// <summary>
        /// エラーの個数を1つ増やす。
        /// </summary>
        public void AddErr()
        {
            // The new size comes from errcount_, not Err.Length, so an array assigned through Err
            // is resized to ErrCount here. The added last slot is null for the caller to fill.
            Array.Resize<string>(ref err_, ++errcount_);
        }
    }
}
