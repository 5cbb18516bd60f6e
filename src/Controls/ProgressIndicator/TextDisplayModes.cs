/*
 * Flags for shown text; Both is 3, that is Percentage (1) OR Text (2).
 */
using System;

namespace ClrLib.Controls.ProgressIndicator
{
	[Flags()]
	public enum TextDisplayModes : int
	{
		None = 0,
		Percentage = 1,
		Text = 2,
		Both = 3
	}
}
