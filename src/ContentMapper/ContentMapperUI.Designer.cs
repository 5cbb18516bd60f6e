using System;
using System.ComponentModel;
using ClrLib.Controls;
using ClrLib.Util;

namespace ClrLib.ContentMapper
{
    partial class ContentMapperUI
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContentMapperUI));
            this.m_pbPreview = new System.Windows.Forms.PictureBox();
            this.m_bnOK = new System.Windows.Forms.Button();
            this.m_bnCancel = new System.Windows.Forms.Button();
            this.m_tvFilter = new System.Windows.Forms.TreeView();
            this.m_cmsMenuTV = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_tsmiImport = new System.Windows.Forms.ToolStripMenuItem();
            this.m_dgvContents = new System.Windows.Forms.DataGridView();
            this.sExtraData = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_cmsMenuDgv = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_tsmiRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.m_bnSearch = new System.Windows.Forms.Button();
            this.m_tbSearchId = new System.Windows.Forms.TextBox();
            this.m_tbSearchDescription = new System.Windows.Forms.TextBox();
            this.m_tbSearchExtraData = new System.Windows.Forms.TextBox();
            this.m_lbSearchId = new System.Windows.Forms.Label();
            this.m_lbSearchDescription = new System.Windows.Forms.Label();
            this.m_lbExtraData = new System.Windows.Forms.Label();
            this.m_bnImport = new System.Windows.Forms.Button();
            this.idDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descriptionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_contentsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_pbPreview)).BeginInit();
            this.m_cmsMenuTV.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvContents)).BeginInit();
            this.m_cmsMenuDgv.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_contentsBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // m_pbPreview
            // 
            this.m_pbPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_pbPreview.BackColor = System.Drawing.SystemColors.Window;
            this.m_pbPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_pbPreview.Location = new System.Drawing.Point(12, 255);
            this.m_pbPreview.Name = "m_pbPreview";
            this.m_pbPreview.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.m_pbPreview.Size = new System.Drawing.Size(230, 153);
            this.m_pbPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_pbPreview.TabIndex = 11;
            this.m_pbPreview.TabStop = false;
            // 
            // m_bnOK
            // 
            this.m_bnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_bnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_bnOK.Enabled = false;
            this.m_bnOK.Location = new System.Drawing.Point(512, 414);
            this.m_bnOK.Name = "m_bnOK";
            this.m_bnOK.Size = new System.Drawing.Size(85, 23);
            this.m_bnOK.TabIndex = 9;
            this.m_bnOK.Text = "OK";
            this.m_bnOK.UseVisualStyleBackColor = true;
            this.m_bnOK.Click += new System.EventHandler(this.vBnOK_Click);
            // 
            // m_bnCancel
            // 
            this.m_bnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_bnCancel.Location = new System.Drawing.Point(603, 414);
            this.m_bnCancel.Name = "m_bnCancel";
            this.m_bnCancel.Size = new System.Drawing.Size(85, 23);
            this.m_bnCancel.TabIndex = 8;
            this.m_bnCancel.Text = "CANCEL";
            this.m_bnCancel.UseVisualStyleBackColor = true;
            // 
            // m_tvFilter
            // 
            this.m_tvFilter.AllowDrop = true;
            this.m_tvFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.m_tvFilter.ContextMenuStrip = this.m_cmsMenuTV;
            this.m_tvFilter.HideSelection = false;
            this.m_tvFilter.Location = new System.Drawing.Point(12, 12);
            this.m_tvFilter.Name = "m_tvFilter";
            this.m_tvFilter.Size = new System.Drawing.Size(230, 237);
            this.m_tvFilter.TabIndex = 7;
            this.m_tvFilter.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.vTvFilter_AfterSelect);
            // 
            // m_cmsMenuTV
            // 
            this.m_cmsMenuTV.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tsmiImport});
            this.m_cmsMenuTV.Name = "m_cmsMenu";
            this.m_cmsMenuTV.Size = new System.Drawing.Size(119, 26);
            // 
            // m_tsmiImport
            // 
            this.m_tsmiImport.Name = "m_tsmiImport";
            this.m_tsmiImport.Size = new System.Drawing.Size(118, 22);
            this.m_tsmiImport.Text = "IMPORT";
            this.m_tsmiImport.Click += new System.EventHandler(this.vImport_Click);
            // 
            // m_dgvContents
            // 
            this.m_dgvContents.AllowUserToAddRows = false;
            this.m_dgvContents.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvContents.AutoGenerateColumns = false;
            this.m_dgvContents.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.m_dgvContents.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_dgvContents.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.idDataGridViewTextBoxColumn,
            this.descriptionDataGridViewTextBoxColumn,
            this.sExtraData});
            this.m_dgvContents.ContextMenuStrip = this.m_cmsMenuDgv;
            this.m_dgvContents.DataSource = this.m_contentsBindingSource;
            this.m_dgvContents.Location = new System.Drawing.Point(248, 91);
            this.m_dgvContents.Name = "m_dgvContents";
            this.m_dgvContents.ReadOnly = false;
            this.m_dgvContents.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_dgvContents.Size = new System.Drawing.Size(440, 317);
            this.m_dgvContents.TabIndex = 14;
            // 
            // sExtraData
            // 
            this.sExtraData.DataPropertyName = "sExtraData";
            this.sExtraData.HeaderText = "EXTRADATA";
            this.sExtraData.Name = "sExtraData";
            this.sExtraData.ReadOnly = true;
            // 
            // m_cmsMenuDgv
            // 
            this.m_cmsMenuDgv.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tsmiRemove});
            this.m_cmsMenuDgv.Name = "m_cmsMenuDgv";
            this.m_cmsMenuDgv.Size = new System.Drawing.Size(121, 26);
            // 
            // m_tsmiRemove
            // 
            this.m_tsmiRemove.Name = "m_tsmiRemove";
            this.m_tsmiRemove.Size = new System.Drawing.Size(120, 22);
            this.m_tsmiRemove.Text = "REMOVE";
            this.m_tsmiRemove.Click += new System.EventHandler(this.vTsmiRemove);
            // 
            // m_bnSearch
            // 
            this.m_bnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_bnSearch.Location = new System.Drawing.Point(613, 62);
            this.m_bnSearch.Name = "m_bnSearch";
            this.m_bnSearch.Size = new System.Drawing.Size(75, 23);
            this.m_bnSearch.TabIndex = 15;
            this.m_bnSearch.Text = "SEARCH";
            this.m_bnSearch.UseVisualStyleBackColor = true;
            this.m_bnSearch.Click += new System.EventHandler(this.vBnSearch_Click);
            // 
            // m_tbSearchId
            // 
            this.m_tbSearchId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tbSearchId.Location = new System.Drawing.Point(329, 12);
            this.m_tbSearchId.Name = "m_tbSearchId";
            this.m_tbSearchId.Size = new System.Drawing.Size(278, 20);
            this.m_tbSearchId.TabIndex = 16;
            // 
            // m_tbSearchDescription
            // 
            this.m_tbSearchDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tbSearchDescription.Location = new System.Drawing.Point(329, 37);
            this.m_tbSearchDescription.Name = "m_tbSearchDescription";
            this.m_tbSearchDescription.Size = new System.Drawing.Size(278, 20);
            this.m_tbSearchDescription.TabIndex = 17;
            // 
            // m_tbSearchExtraData
            // 
            this.m_tbSearchExtraData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tbSearchExtraData.Location = new System.Drawing.Point(329, 63);
            this.m_tbSearchExtraData.Name = "m_tbSearchExtraData";
            this.m_tbSearchExtraData.Size = new System.Drawing.Size(278, 20);
            this.m_tbSearchExtraData.TabIndex = 18;
            // 
            // m_lbSearchId
            // 
            this.m_lbSearchId.AutoSize = true;
            this.m_lbSearchId.Location = new System.Drawing.Point(249, 12);
            this.m_lbSearchId.Name = "m_lbSearchId";
            this.m_lbSearchId.Size = new System.Drawing.Size(18, 13);
            this.m_lbSearchId.TabIndex = 19;
            this.m_lbSearchId.Text = "ID";
            // 
            // m_lbSearchDescription
            // 
            this.m_lbSearchDescription.AutoSize = true;
            this.m_lbSearchDescription.Location = new System.Drawing.Point(249, 37);
            this.m_lbSearchDescription.Name = "m_lbSearchDescription";
            this.m_lbSearchDescription.Size = new System.Drawing.Size(80, 13);
            this.m_lbSearchDescription.TabIndex = 20;
            this.m_lbSearchDescription.Text = "DESCRIPTION";
            // 
            // m_lbExtraData
            // 
            this.m_lbExtraData.AutoSize = true;
            this.m_lbExtraData.Location = new System.Drawing.Point(249, 66);
            this.m_lbExtraData.Name = "m_lbExtraData";
            this.m_lbExtraData.Size = new System.Drawing.Size(72, 13);
            this.m_lbExtraData.TabIndex = 21;
            this.m_lbExtraData.Text = "EXTRADATA";
            // 
            // m_bnImport
            // 
            this.m_bnImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_bnImport.Location = new System.Drawing.Point(12, 414);
            this.m_bnImport.Name = "m_bnImport";
            this.m_bnImport.Size = new System.Drawing.Size(85, 23);
            this.m_bnImport.TabIndex = 22;
            this.m_bnImport.Text = "IMPORT";
            this.m_bnImport.UseVisualStyleBackColor = true;
            this.m_bnImport.Click += new System.EventHandler(this.m_bnImport_Click);
            // 
            // idDataGridViewTextBoxColumn
            // 
            this.idDataGridViewTextBoxColumn.DataPropertyName = "sId";
            this.idDataGridViewTextBoxColumn.HeaderText = "ID";
            this.idDataGridViewTextBoxColumn.Name = "idDataGridViewTextBoxColumn";
            this.idDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // descriptionDataGridViewTextBoxColumn
            // 
            this.descriptionDataGridViewTextBoxColumn.DataPropertyName = "sDescription";
            this.descriptionDataGridViewTextBoxColumn.HeaderText = "DESCRIPTION";
            this.descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
            this.descriptionDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // m_contentsBindingSource
            // 
            this.m_contentsBindingSource.DataSource = typeof(ClrLib.ContentMapper.Content);
            // 
            // ContentMapperUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(700, 449);
            this.Controls.Add(this.m_dgvContents);
            this.Controls.Add(this.m_bnImport);
            this.Controls.Add(this.m_lbExtraData);
            this.Controls.Add(this.m_lbSearchDescription);
            this.Controls.Add(this.m_lbSearchId);
            this.Controls.Add(this.m_tbSearchExtraData);
            this.Controls.Add(this.m_tbSearchDescription);
            this.Controls.Add(this.m_tbSearchId);
            this.Controls.Add(this.m_bnSearch);
            this.Controls.Add(this.m_pbPreview);
            this.Controls.Add(this.m_bnOK);
            this.Controls.Add(this.m_bnCancel);
            this.Controls.Add(this.m_tvFilter);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(500, 300);
            this.Name = "ContentMapperUI";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "MAPPER";
            this.Load += new System.EventHandler(this.vMapperUI_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_pbPreview)).EndInit();
            this.m_cmsMenuTV.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvContents)).EndInit();
            this.m_cmsMenuDgv.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_contentsBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox m_pbPreview;
        private System.Windows.Forms.Button m_bnOK;
        private System.Windows.Forms.Button m_bnCancel;
        private System.Windows.Forms.TreeView m_tvFilter;
        private System.Windows.Forms.ContextMenuStrip m_cmsMenuTV;
        private System.Windows.Forms.ToolStripMenuItem m_tsmiImport;
        private System.Windows.Forms.BindingSource m_contentsBindingSource;
        private System.Windows.Forms.DataGridView m_dgvContents;
        private System.Windows.Forms.Button m_bnSearch;
        private System.Windows.Forms.TextBox m_tbSearchId;
        private System.Windows.Forms.TextBox m_tbSearchDescription;
        private System.Windows.Forms.TextBox m_tbSearchExtraData;
        private System.Windows.Forms.Label m_lbSearchId;
        private System.Windows.Forms.Label m_lbSearchDescription;
        private System.Windows.Forms.Label m_lbExtraData;
        private System.Windows.Forms.Button m_bnImport;
        private System.Windows.Forms.ContextMenuStrip m_cmsMenuDgv;
        private System.Windows.Forms.ToolStripMenuItem m_tsmiRemove;
        private System.Windows.Forms.DataGridViewTextBoxColumn idDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sExtraData;
    }
}
