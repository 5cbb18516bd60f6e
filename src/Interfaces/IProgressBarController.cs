/*
 * Declares stepwise work for a progress bar: pre-work, single steps counted against a total,
 * post-work, and step text.
 */
namespace ClrLib.Interfaces
{
    public interface IProgressBarController
    {
        int NrStepsTotal { get; }
        int NrStepsDone { get; }
        void vDoPreWork();
        void vDoWorkStep();
        void vDoPostWork();
        string sGetTextStep(int indexCurrentWorkPiece);
    }
}
