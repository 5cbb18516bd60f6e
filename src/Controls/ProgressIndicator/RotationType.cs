/*
 * Spin directions; the values 1 and -1 can serve as a sign factor.
 */
namespace ClrLib.Controls.ProgressIndicator
{
	public enum RotationType : int
	{
		Clockwise = 1,
		CounterClockwise = -1
	}
}
