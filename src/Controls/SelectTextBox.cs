using System;
using System.Windows.Forms;

namespace ClrLib.Controls
{
	public class SelectTextBox : TextBox
	{
		private bool _focused;

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);

			//only select all if focus
			if (MouseButtons == MouseButtons.None)
			{
				SelectAll();
				_focused = true;
			}
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			_focused = false;
		}

		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			base.OnMouseUp(mevent);

			// Select all if we did not have focus.
			if (!_focused)
			{
				// Keeps a selection the user dragged with the first click.
				if (SelectionLength == 0)
					SelectAll();

				_focused = true;
			}
		}
	}
}
