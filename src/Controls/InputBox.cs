/*
 * Modal prompt with a label and a prefilled text box; OK closes with DialogResult.OK, after which
 * sInputText returns the typed text.
 */
using ClrLib.Localization;
using System;
using System.Windows.Forms;

namespace ClrLib.Controls
{
	public partial class InputBox : Form
	{
		public string sInputText
		{
			get
			{
				return m_textbox.Text;
			}
		}

		/// <summary>
		/// The caption, label and initial text are shown as given; only the button labels are
		/// localized.
		/// </summary>
		public InputBox(string label, string caption, ILocalizationWrapper localization, string text = "")
		{
			InitializeComponent();
			Text = caption;
			m_label.Text = label;
			m_textbox.Text = text;
			m_bnOk.Text = localization.Localize("OK");
			m_bnCancel.Text = localization.Localize("CANCEL");
		}

		private void m_Ok_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
