using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ClrLib.Controls
{
	partial class ProgressBarUi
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
			pbProgress = new System.Windows.Forms.ProgressBar();
			panTop = new System.Windows.Forms.Panel();
			lbStatus = new System.Windows.Forms.Label();
			panTop.SuspendLayout();
			SuspendLayout();
			// 
			// pbProgress
			// 
			pbProgress.ImeMode = ImeMode.NoControl;
			pbProgress.Location = new System.Drawing.Point(12, 48);
			pbProgress.Name = "pbProgress";
			pbProgress.Size = new Size(367, 23);
			pbProgress.TabIndex = 1;
			// 
			// panTop
			// 
			panTop.BackColor = SystemColors.Menu;
			panTop.Controls.Add(lbStatus);
			panTop.Location = new System.Drawing.Point(1, 2);
			panTop.Name = "panTop";
			panTop.Size = new Size(390, 40);
			panTop.TabIndex = 5;
			// 
			// lbStatus
			// 
			lbStatus.AutoSize = true;
			lbStatus.Font = new Font("Microsoft Sans Serif", 9F);
			lbStatus.ImeMode = ImeMode.NoControl;
			lbStatus.Location = new System.Drawing.Point(13, 13);
			lbStatus.Name = "lbStatus";
			lbStatus.Size = new Size(39, 15);
			lbStatus.TabIndex = 0;
			lbStatus.Text = "status";
			// 
			// ProgressBarUi
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(391, 88);
			Controls.Add(panTop);
			Controls.Add(pbProgress);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ProgressBarUi";
			SizeGripStyle = SizeGripStyle.Hide;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "UpdateReportInfosUi";
			panTop.ResumeLayout(false);
			panTop.PerformLayout();
			ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.ProgressBar pbProgress;
		private System.Windows.Forms.Panel panTop;
		private System.Windows.Forms.Label lbStatus;
	}
}
