/*
 * Collects the non-empty Text values of every control on a form, walking each top-level control
 * and all controls nested inside it.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace ClrLib.Controls
{
	public static class ControlHelpers
	{
		//Methode gibt alle Texte einer Form zurück
		public static List<string> getAllTexts(Form ui)
		{
			List<string> texts = new List<string>();
			foreach (Control control in ui.Controls)
			{

				if (control.Text != "")
				{
					texts.Add(control.Text);
				}

				// Despite its name, GetAllTextBoxControls returns every descendant of any type.
				foreach (Control descendant in GetAllTextBoxControls(control))
				{
					if (descendant.Text != "")
					{
						texts.Add(descendant.Text);
					}
				}

			}                        
			return texts;
		}

		public static IEnumerable<Control> GetAllTextBoxControls(Control container)
		{
			List<Control> controlList = new List<Control>();

			foreach (Control control in container.Controls)
			{
				// Recursing before adding puts a control's descendants ahead of it: a panel
				// holding a label yields [label, panel].
				controlList.AddRange(GetAllTextBoxControls(control));
				controlList.Add(control);
			}

			return controlList;
		}
	}
}
