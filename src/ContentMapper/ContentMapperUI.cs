/*
 * Shows a dialog in which the user picks one content item from lists attached to the nodes of a
 * filter tree. On load the tree is rebuilt from ContentMapperCtrl, and each node's Tag is read as
 * a List<IContent> that the grid binds to when the node is selected. Dragging grid rows onto
 * another node moves items between those lists, import appends items from a chosen file, and
 * search copies matching items of the selected node into a separate list. OK hands the first
 * selected item to the controller. Every close passes the tree back to the controller and saves
 * the form data through the UI store.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using ClrLib.Util;
using System.Security.Permissions;
using ClrLib.Localization;
using ClrLib.Controls;

namespace ClrLib.ContentMapper
{
    public partial class ContentMapperUI : Form
    {
        /// <summary>
        /// Must be assigned before the form loads, because the Load, selection, import, OK and
        /// closing handlers all call it without a null check.
        /// </summary>
        public IContentMapperCtrl ContentMapperCtrl { get; set; }

        /// <summary>
        /// m_targetNode is the node currently highlighted under a drag; m_sourceNode is the node
        /// that was selected when the drag began, and a drop removes rows from its list.
        /// </summary>
        TreeNode m_targetNode, m_sourceNode;

        WeldavikUIStore m_weldavikUIStore;
        /// <summary>
        /// Holds search results only; each search clears it and fills it again, so it never aliases
        /// a node's own list.
        /// </summary>
        BindingList<IContent> m_currentContent = new BindingList<IContent>();

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        public ContentMapperUI(ILocalizationWrapper localization, WeldavikUIStore weldavikUIStore, string sExtraDataText)
        {
            m_weldavikUIStore = weldavikUIStore;
            // An empty filter tells getImportFile to leave the dialog's default filter in place.
            ImportFileFilter = "";

            // The controls are created here, so every assignment below must come after this call.
            InitializeComponent();

            this.Icon = ResourcesGetter.WeldavikIcon;
            m_weldavikUIStore.LoadFormData(this);
            m_bnOK.Text = localization.Localize("OK");
            m_bnCancel.Text = localization.Localize("CANCEL");
            m_tsmiImport.Text = localization.Localize("IMPORT");
            m_tsmiRemove.Text = localization.Localize("REMOVE");
            m_bnSearch.Text = localization.Localize("SEARCH");
            m_lbSearchId.Text = localization.Localize("ID");
            m_lbSearchDescription.Text = localization.Localize("DESCRIPTION");
            m_lbExtraData.Text = localization.Localize("EXTRADATA");
            m_bnImport.Text = localization.Localize("IMPORT");
            this.Text = localization.Localize("MAPPER");
            sExtraData.HeaderText = localization.Localize("EXTRADATA");
            idDataGridViewTextBoxColumn.HeaderText = localization.Localize("ID");
            descriptionDataGridViewTextBoxColumn.HeaderText = localization.Localize("DESCRIPTION");
            // The caller's text overwrites the localized EXTRADATA label and column header set a
            // few lines above.
            m_lbExtraData.Text = sExtraData.HeaderText = sExtraDataText;

            // These handlers are wired in code and add to the ones InitializeComponent attaches.
            m_tvFilter.NodeMouseClick += new TreeNodeMouseClickEventHandler(vTvFilter_NodeMouseClick);
            m_tvFilter.AllowDrop = true;
            m_dgvContents.AllowDrop = true;
            m_dgvContents.MouseDown += new MouseEventHandler(vDgvProducts_MouseDown);
            m_dgvContents.DragOver += new DragEventHandler(vDgvProducts_DragOver);
            m_tvFilter.DragEnter += new DragEventHandler(vTvFilter_DragEnter);
            m_tvFilter.DragDrop += new DragEventHandler(vTvFilter_DragDrop);
            m_tvFilter.DragOver += new DragEventHandler(vTvFilter_DragOver);
            m_tvFilter.DragLeave += new EventHandler(vTvFilter_DragLeave);
            m_tbSearchId.KeyDown += new KeyEventHandler(vTbSearch_KeyDown);
            m_tbSearchDescription.KeyDown += new KeyEventHandler(vTbSearch_KeyDown);
            m_tbSearchExtraData.KeyDown += new KeyEventHandler(vTbSearch_KeyDown);
            m_dgvContents.SelectionChanged += new EventHandler(vDgvProducts_SelectionChanged);
            this.FormClosing += new FormClosingEventHandler(vContentMapperUI_FormClosing);
        }

        public string ImportFileFilter { get; set; }

        private void vMapperUI_Load(object sender, EventArgs e)
        {
            m_tvFilter.Nodes.Clear();
            // The tree always holds a single root after load, and later code relies on Nodes[0]
            // being that root.
            m_tvFilter.Nodes.Add(new FilterTree(ContentMapperCtrl.GetFilter(), ContentMapperCtrl.boLastFilterNodeIsTag));
            m_tvFilter.Nodes[0].Expand();

            // This runs before the root is selected, so the first AfterSelect binds the grid to
            // whatever Tag this call leaves on the root.
            ContentMapperCtrl.vSetContentOnTreeNodes(m_tvFilter.Nodes, null);

            // Without import support, both context menus go, so the Remove item on the grid is
            // unavailable too, not only Import.
            if (!ContentMapperCtrl.boSupportImport()) {
                m_tvFilter.ContextMenuStrip = null;
                m_dgvContents.ContextMenuStrip = null;
                m_bnImport.Visible = false;
            }
            // The grid gains 29 pixels and moves up to y 62, so its bottom edge stays put: from y
            // 91 with height 317 it goes to y 62 with height 346, both ending at 408.
            if (ContentMapperCtrl.boHideExtraData) {
                m_dgvContents.Height = m_dgvContents.Height + 29;
                m_dgvContents.Location = new Point(m_dgvContents.Location.X, 62);
                m_bnSearch.Location = new Point(m_bnSearch.Location.X, 35);
                sExtraData.Visible = false;
            }
            // Setting the selection raises AfterSelect, which fills the grid.
            if (m_tvFilter.SelectedNode == null)
            {
                m_tvFilter.SelectedNode = m_tvFilter.Nodes[0];
            }

        }

        /// <summary>
        /// The preview appears only when exactly one row is selected, that row is bound to an
        /// IContent and its preview file exists; every other case clears the picture. OK is enabled
        /// for any non-empty selection, and vBnOK_Click then uses the first selected row.
        /// </summary>
        private void vDgvProducts_SelectionChanged(object sender, EventArgs e)
        {
            if (m_dgvContents.SelectedRows.Count == 1)
            {
                IContent content = m_dgvContents.SelectedRows[0].DataBoundItem as IContent;

                if (content != null)
                {
                    string sPreview = ContentMapperCtrl.sGetPreviewPath(content);

                    if (File.Exists(sPreview))
                    {
                        m_pbPreview.ImageLocation = sPreview;
                    }
                    else
                    {
                        m_pbPreview.ImageLocation = null;
                    }
                }
                else
                {
                    m_pbPreview.ImageLocation = null;
                }
            }
            else
            {
                m_pbPreview.ImageLocation = null;
            }

            m_bnOK.Enabled = m_dgvContents.SelectedRows.Count > 0;
        }

        /// <summary>
        /// Enter in any of the three search boxes runs the search. The null EventArgs is fine
        /// because vBnSearch_Click does not read it.
        /// </summary>
        private void vTbSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                vBnSearch_Click(sender, null);
            }
        }

        /// <summary>
        /// A right click selects the node first, so the Import context item acts on the node that
        /// was clicked.
        /// </summary>
        private void vTvFilter_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                m_tvFilter.SelectedNode = e.Node;
            }
        }

        /// <summary>
        /// Clears the highlight when a drag leaves the tree. The drop handler also calls this to
        /// finish a drop that changes nothing.
        /// </summary>
        private void vTvFilter_DragLeave(object sender, EventArgs e)
        {
            if (m_targetNode != null)
            {
                m_targetNode.BackColor = Color.White;
                m_targetNode = null;
            }
        }

        /// <summary>
        /// The event gives screen coordinates, so they are converted to tree coordinates first. The
        /// old highlight is cleared when the cursor moves to another node or to empty space, and in
        /// the latter case m_targetNode becomes null.
        /// </summary>
        private void vTvFilter_DragOver(object sender, DragEventArgs e)
        {
            TreeNode tempNode = m_tvFilter.GetNodeAt(m_tvFilter.PointToClient(new Point(e.X, e.Y)));

            if (m_targetNode != null && tempNode != m_targetNode)
            {
                m_targetNode.BackColor = Color.White;
            }
            if (tempNode != null)
            {
                tempNode.BackColor = Color.LightBlue;
            }
            m_targetNode = tempNode;
        }

        /// <summary>
        /// Moves the dragged rows' items from the source node's list to the list of the node under
        /// the cursor.
        /// </summary>
        private void vTvFilter_DragDrop(object sender, DragEventArgs e)
        {
            TreeNode node = m_tvFilter.GetNodeAt(m_tvFilter.PointToClient(new Point(e.X, e.Y)));

            // A drop on the node the rows came from leaves it as it was.
            if (node == m_sourceNode)
            {
                vTvFilter_DragLeave(sender, e);
                return;
            }

            if (node != null)
            {
                List<IContent> currentContent = m_sourceNode.Tag as List<IContent>;
                List<IContent> newContent = node.Tag as List<IContent>;
                int iIndex = 0;
                DataGridViewSelectedRowCollection rows = e.Data.GetData(typeof(DataGridViewSelectedRowCollection)) as DataGridViewSelectedRowCollection;

                // A drop of anything but grid rows, or of rows from a node without a list,
                // changes nothing.
                if (rows == null || currentContent == null)
                {
                    vTvFilter_DragLeave(sender, e);
                    return;
                }

                // A target without a list gets a new one. Otherwise items go in at the old end of
                // its list, and because each insert uses that same index, a later row lands before
                // an earlier one: with 3 items and rows A then B, the list ends with B, A.
                if (newContent == null)
                {
                    node.Tag = newContent = new List<IContent>();
                }
                else
                {
                    iIndex = newContent.Count;
                }

                // When the selection covers the whole source list, the list is cleared in one step
                // instead of removing each item.
                if (rows.Count < currentContent.Count)
                {
                    foreach (DataGridViewRow row in rows)
                    {
                        newContent.Insert(iIndex, row.DataBoundItem as IContent);
                        currentContent.Remove(row.DataBoundItem as IContent);
                    }
                }
                else
                {
                    foreach (DataGridViewRow row in rows)
                    {
                        newContent.Insert(iIndex, row.DataBoundItem as IContent);
                    }

                    currentContent.Clear();
                }

                node.BackColor = Color.White;
                m_targetNode = null;
                // The grid goes back to the source node's list, which now lacks the moved items.
                m_contentsBindingSource.DataSource = null;
                m_contentsBindingSource.DataSource = currentContent;

                // Bold marks a node that has items; the source node returns to regular once its
                // list is empty.
                if (newContent.Count > 0)
                {
                    node.NodeFont = new Font(m_tvFilter.Font, FontStyle.Bold);
                }

                if (currentContent.Count == 0)
                {
                    m_sourceNode.NodeFont = new Font(m_tvFilter.Font, FontStyle.Regular);
                }
            }
        }

        /// <summary>
        /// Move is accepted for any data here; the drop handler itself checks that the data is grid
        /// rows.
        /// </summary>
        private void vTvFilter_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        private void vDgvProducts_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Every left press below the column headers starts a drag with the current selection and
        /// records the selected node as the source. DoDragDrop returns only when the drag ends.
        /// </summary>
        private void vDgvProducts_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Y > m_dgvContents.ColumnHeadersHeight)
            {
                m_sourceNode = m_tvFilter.SelectedNode;
                m_dgvContents.DoDragDrop(this.m_dgvContents.SelectedRows, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Expand and collapse also raise this event, and they are skipped so the grid keeps its
        /// content. Any other action binds the grid to the selected node's Tag, even when that Tag
        /// is null.
        /// </summary>
        private void vTvFilter_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Action != TreeViewAction.Collapse && e.Action != TreeViewAction.Expand)
            {
                m_contentsBindingSource.DataSource = m_tvFilter.SelectedNode.Tag;
            }
        }

        private void vImport_Click(object sender, EventArgs e)
        {
            // A cancelled file dialog returns null and leaves the node unchanged.
            string sImportFile = getImportFile();

            if (sImportFile == null)
            {
                return;
            }
            if (m_tvFilter.SelectedNode.Tag == null)
            {
                // A node without a list gets an empty one, so the imported items have somewhere to
                // go.
                m_tvFilter.SelectedNode.Tag = new List<IContent>();
            }
            List<IContent> main_content = m_tvFilter.SelectedNode.Tag as List<IContent>;
            main_content.AddRange(ContentMapperCtrl.ImportContents(sImportFile));

			if (main_content.Count > 0)
			{
				m_tvFilter.SelectedNode.NodeFont = new Font(m_tvFilter.Font, FontStyle.Bold);
			}

			// ByMouse gets past the Expand/Collapse check in the handler. The grid is unbound first,
			// as after a drop, since binding the same list again would not show the new rows.
			m_contentsBindingSource.DataSource = null;
			vTvFilter_AfterSelect(this, new TreeViewEventArgs(m_tvFilter.SelectedNode, TreeViewAction.ByMouse)); // refresh needed
        }

        /// <summary>
        /// Returns the chosen path, or null when the dialog is not confirmed with OK.
        /// </summary>
        private string getImportFile()
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                if (ImportFileFilter != "")
                {
                    dlg.Filter = ImportFileFilter;
                }
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    return dlg.FileName;
                }
                return null;
            }
        }

        /// <summary>
        /// Setting DialogResult and then closing raises FormClosing, so the tree and form data are
        /// saved after vAccept runs.
        /// </summary>
        private void vBnOK_Click(object sender, EventArgs e)
        {
            ContentMapperCtrl.vAccept(m_dgvContents.SelectedRows[0].DataBoundItem as IContent);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Filters the selected node's list into m_currentContent. If the node's Tag is not a list,
        /// the result list is still cleared but the binding is left unchanged.
        /// </summary>
        private void vBnSearch_Click(object sender, EventArgs e)
        {
            if (m_currentContent != null && m_tvFilter.SelectedNode != null)
            {
                m_currentContent.Clear();
                
                if (m_tvFilter.SelectedNode.Tag is List<IContent>)
                {
                    // The queries are lowercased and trimmed before boQuery sees them, so
                    // surrounding spaces and letter case in the boxes do not matter.
                    string sIdQuery = m_tbSearchId.Text.ToLower().Trim();
                    string sDescriptionQuery = m_tbSearchDescription.Text.ToLower().Trim();
                    string sExtraDataQuery = m_tbSearchExtraData.Text.ToLower().Trim();

                    // With all three boxes empty, the grid shows the node's full list instead of
                    // an empty result.
                    if (sIdQuery == "" && sDescriptionQuery == "" && sExtraDataQuery == "")
                    {
                        m_contentsBindingSource.DataSource = m_tvFilter.SelectedNode.Tag as List<IContent>;
                        m_dgvContents.DataSource = m_contentsBindingSource;
                        return;
                    }
                    foreach (IContent content in m_tvFilter.SelectedNode.Tag as List<IContent>)
                    {
                        if (content.boQuery(sIdQuery, sDescriptionQuery, sExtraDataQuery))
                        {
                            m_currentContent.Add(content);
                        }
                    }
                    m_contentsBindingSource.DataSource = m_currentContent;
                    m_dgvContents.DataSource = m_contentsBindingSource;
                }
            }
        }

        /// <summary>
        /// Runs on every close, Cancel included, so moves, imports and removals are handed to the
        /// controller even when no item is accepted.
        /// </summary>
        private void vContentMapperUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            ContentMapperCtrl.vSaveTreeNodes(m_tvFilter.Nodes);
            m_weldavikUIStore.SetFormData(this);
            m_weldavikUIStore.Save();
        }

        /// <summary>
        /// Falls back to the root when nothing is selected, because vImport_Click reads
        /// SelectedNode without checking it.
        /// </summary>
        private void m_bnImport_Click(object sender, EventArgs e)
        {
            if (m_tvFilter.SelectedNode == null && m_tvFilter.Nodes.Count > 0)
            {
                m_tvFilter.SelectedNode = m_tvFilter.Nodes[0];
            }

            vImport_Click(sender, e);
        }

        private void vTsmiRemove(object sender, EventArgs e)
        {
            if (m_dgvContents.SelectedRows.Count > 0)
            {
                List<IContent> main_content = m_tvFilter.SelectedNode.Tag as List<IContent>;

                // When every row of the node's list is selected, the list is cleared and the node
                // font reset, instead of removing rows one by one.
                if (m_dgvContents.SelectedRows.Count < main_content.Count)
                {
                    foreach (DataGridViewRow row in m_dgvContents.SelectedRows)
                    {
                        if (!row.IsNewRow)
                        {
                            main_content.Remove(row.DataBoundItem as IContent);
                        }

                    }
                }
                else
                {
                    main_content.Clear();
                    // Resetting to the tree's own font undoes the bold that marks a node with
                    // items.
                    m_tvFilter.SelectedNode.NodeFont = m_tvFilter.Font;
                }
                // Unbinding first makes the grid pick up the changed list when it is bound again.
                m_contentsBindingSource.DataSource = null;
                m_contentsBindingSource.DataSource = main_content;
            }
        }
    }
}
