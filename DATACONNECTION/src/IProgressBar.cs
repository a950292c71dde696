/*
 * Contract for a progress display: it is started with a range and state text, then updated, then
 * ended.
 */
namespace DATACONNECTION
{
    //interface
    public interface IProgressBar
    {
        void ProgressBarStart(int startValue, int endValue, string state);
        void ProgressBarUpdate(int value);
        void ProgressBarEnd();
    }
}
