/*
 * Holds a fixed-size array of data strings and an error array that grows by one slot on each
 * AddErr call.
 */
using System;

namespace DATACONNECTION
{
    public class FiberData
    {
        private int errcount_;
        private string[] err_;

        public int ErrCount { get { return errcount_; } }

        public string[] Data { get; set; }
        public string[] Err
        {
            get { return err_; }
            set { err_ = value; }
        }

        public FiberData(int count)
        {
            Data = new string[count];
            Err = new string[0];
            errcount_ = 0;
        }

        public void AddErr()
        {
            // The pre-increment keeps the array length equal to ErrCount; the new slot is null.
            Array.Resize(ref err_, ++errcount_);
        }
    }
}
