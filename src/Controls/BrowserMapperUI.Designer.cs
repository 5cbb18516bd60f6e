using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;

namespace ClrLib.Controls
{
	partial class BrowserMapperUI
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		[PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowserMapperUI));
			wB_webBrowser = new System.Windows.Forms.WebBrowser();
			splitContainer1 = new System.Windows.Forms.SplitContainer();
			bDragHere = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(splitContainer1)).BeginInit();
			splitContainer1.Panel1.SuspendLayout();
			splitContainer1.Panel2.SuspendLayout();
			splitContainer1.SuspendLayout();
			SuspendLayout();
			// 
			// wB_webBrowser
			// 
			wB_webBrowser.Dock = DockStyle.Fill;
			wB_webBrowser.Location = new System.Drawing.Point(0, 0);
			wB_webBrowser.Margin = new Padding(4, 5, 4, 5);
			wB_webBrowser.MinimumSize = new Size(30, 31);
			wB_webBrowser.Name = "wB_webBrowser";
			wB_webBrowser.ScriptErrorsSuppressed = true;
			wB_webBrowser.Size = new Size(816, 960);
			wB_webBrowser.TabIndex = 0;
			// 
			// splitContainer1
			// 
			splitContainer1.Dock = DockStyle.Fill;
			splitContainer1.FixedPanel = FixedPanel.Panel2;
			splitContainer1.IsSplitterFixed = true;
			splitContainer1.Location = new System.Drawing.Point(0, 0);
			splitContainer1.Margin = new Padding(4, 5, 4, 5);
			splitContainer1.Name = "splitContainer1";
			splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			splitContainer1.Panel1.Controls.Add(wB_webBrowser);
			// 
			// splitContainer1.Panel2
			// 
			splitContainer1.Panel2.AllowDrop = true;
			splitContainer1.Panel2.Controls.Add(bDragHere);
			splitContainer1.Size = new Size(816, 1095);
			splitContainer1.SplitterDistance = 960;
			splitContainer1.SplitterWidth = 6;
			splitContainer1.TabIndex = 3;
			// 
			// bDragHere
			// 
			bDragHere.AllowDrop = true;
			bDragHere.Dock = DockStyle.Fill;
			bDragHere.FlatAppearance.BorderSize = 0;
			bDragHere.FlatStyle = FlatStyle.Flat;
			bDragHere.Image = (Image)resources.GetObject("bDragHere.Image");
			bDragHere.Location = new System.Drawing.Point(0, 0);
			bDragHere.Margin = new Padding(4, 5, 4, 5);
			bDragHere.Name = "bDragHere";
			bDragHere.Size = new Size(816, 129);
			bDragHere.TabIndex = 5;
			bDragHere.TabStop = false;
			bDragHere.UseVisualStyleBackColor = true;
			bDragHere.DragDrop += new DragEventHandler(bDragHere_DragDrop);
			bDragHere.DragEnter += new DragEventHandler(bDragHere_DragEnter);
			// 
			// BrowserMapperUI
			// 
			AllowDrop = true;
			AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(816, 1095);
			Controls.Add(splitContainer1);
			Margin = new Padding(4, 5, 4, 5);
			Name = "BrowserMapperUI";
			ShowIcon = false;
			ShowInTaskbar = false;
			Text = "AUSSCHREIBEN";
			Load += new System.EventHandler(BrowserMapperUI_Load);
			splitContainer1.Panel1.ResumeLayout(false);
			splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(splitContainer1)).EndInit();
			splitContainer1.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.WebBrowser wB_webBrowser;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private Button bDragHere;
	}
}
