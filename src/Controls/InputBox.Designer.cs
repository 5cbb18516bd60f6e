using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ClrLib.Controls
{
	partial class InputBox
	{
		private IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form Designer generierter Code

		private void InitializeComponent()
		{
			m_label = new System.Windows.Forms.Label();
			m_textbox = new System.Windows.Forms.TextBox();
			m_bnOk = new System.Windows.Forms.Button();
			m_bnCancel = new System.Windows.Forms.Button();
			SuspendLayout();
			// 
			// m_label
			// 
			m_label.AutoSize = true;
			m_label.Location = new System.Drawing.Point(12, 26);
			m_label.Name = "m_label";
			m_label.Size = new Size(53, 13);
			m_label.TabIndex = 0;
			m_label.Text = "Label text";
			// 
			// m_textbox
			// 
			m_textbox.Location = new System.Drawing.Point(12, 56);
			m_textbox.Name = "m_textbox";
			m_textbox.Size = new Size(428, 20);
			m_textbox.TabIndex = 1;
			// 
			// m_bnOk
			// 
			m_bnOk.Location = new System.Drawing.Point(284, 82);
			m_bnOk.Name = "m_bnOk";
			m_bnOk.Size = new Size(75, 23);
			m_bnOk.TabIndex = 2;
			m_bnOk.Text = "OK";
			m_bnOk.UseVisualStyleBackColor = true;
			m_bnOk.Click += new System.EventHandler(m_Ok_Click);
			// 
			// m_bnCancel
			// 
			m_bnCancel.DialogResult = DialogResult.Cancel;
			m_bnCancel.Location = new System.Drawing.Point(365, 82);
			m_bnCancel.Name = "m_bnCancel";
			m_bnCancel.Size = new Size(75, 23);
			m_bnCancel.TabIndex = 3;
			m_bnCancel.Text = "CANCEL";
			m_bnCancel.UseVisualStyleBackColor = true;
			// 
			// InputBox
			// 
			AcceptButton = m_bnOk;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = m_bnCancel;
			ClientSize = new System.Drawing.Size(452, 117);
			Controls.Add(m_bnCancel);
			Controls.Add(m_bnOk);
			Controls.Add(m_textbox);
			Controls.Add(m_label);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			Name = "InputBox";
			Text = "InputBox";
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label m_label;
		private System.Windows.Forms.TextBox m_textbox;
		private System.Windows.Forms.Button m_bnOk;
		private System.Windows.Forms.Button m_bnCancel;
	}
}
