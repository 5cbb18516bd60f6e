/*
 * Wraps a tree view together with a search box, a result list and back and forward buttons. Typing
 * in the box fills the result list, either through the TextSearch event or through a default
 * case-insensitive match on node text. Picking an entry selects the tree node whose key equals the
 * entry text up to its first space. Every tree selection is recorded in a history list, which the
 * buttons walk through by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Navigator {
    public partial class ExtendedTreeView : UserControl {
        public ExtendedTreeView() {
            InitializeComponent();
            NavigateIndex = 0;
        }
        /// <summary>
        /// Give callers direct access to the inner controls, for example so that a TextSearch
        /// handler can fill the result list itself.
        /// </summary>
        public TreeView Tree() { return m_tvTree; }
        public ListBox SearchResult() { return m_lbEntitySearch; }
        public TextBox SearchField() { return m_tbSearch; }
        /// <summary>
        /// Setting Text raises TextChanged, which fills the result list before the count is
        /// checked. Selecting index 0 then jumps to that node. The list takes focus only when there
        /// is more than one result to choose from.
        /// </summary>
        public void vSearchFieldSetAndSelectFirstFound(string value) {
            m_tbSearch.Text = value;
            if (m_lbEntitySearch.Items.Count >= 1) {
                m_lbEntitySearch.SelectedIndex = 0;
                if (m_lbEntitySearch.Items.Count > 1) {
                    m_lbEntitySearch.Focus();
                }
            }
        }
        /// <summary>
        /// Always set this through NavigateIndex so the enabled state of the two buttons stays in
        /// step with the history.
        /// </summary>
        int m_iNavigateIndex;
        int NavigateIndex {
            set {
                m_iNavigateIndex = value;
                m_bnPrev.Enabled = m_iNavigateIndex > 0;
                // With an empty history, Count - 1 is -1, so both buttons are disabled.
                m_bnNext.Enabled = m_iNavigateIndex < m_navigateList.Count - 1;
            }
            get {
                return m_iNavigateIndex;
            }
        }
        public bool boCanGoBackward() { return NavigateIndex > 0; }
        public bool boCanGoForward() { return NavigateIndex < m_navigateList.Count - 1; }
        public void GoBackward() {
            // Setting SelectedNode raises AfterSelect. AddCurrentNodeToNavigateList then finds
            // that node already at the current index, so the history is left unchanged.
            if (boCanGoBackward()) { NavigateIndex--; m_tvTree.SelectedNode = m_navigateList[NavigateIndex]; }
        }
        public void GoForward() {
            if (boCanGoForward()) { NavigateIndex++; m_tvTree.SelectedNode = m_navigateList[NavigateIndex]; }
        }
        public void ClearNavigateList() {
            m_navigateList.Clear();
            NavigateIndex = 0;
        }
        List<TreeNode> m_navigateList = new List<TreeNode>();
        public void AddCurrentNodeToNavigateList() {
            // The Count check comes first, so an empty list is never indexed. Reselecting the
            // current entry adds nothing.
            if (m_navigateList.Count == 0 || m_navigateList[NavigateIndex] != m_tvTree.SelectedNode) {
                // Selecting a new node after going back drops the forward entries. For example,
                // history [A,B,C] at index 0, then selecting D, gives [A,D] at index 1.
                if (m_navigateList.Count - 1 > NavigateIndex) { m_navigateList.RemoveRange(NavigateIndex + 1, m_navigateList.Count - (NavigateIndex + 1)); }
                m_navigateList.Add(m_tvTree.SelectedNode);
                NavigateIndex = m_navigateList.Count - 1;
            }
        }
        public event EventHandler<EventArgs> TextSearch;
        // all the search is composed of three parts
        // On m_textBoxSearch_TextChanged find the items matched (now is a very simple search to all the tree) 
        // On m_listBoxEntitySearch_SelectedIndexChanged => when any item is selected => action..
        // goto a node.
        // can be overloaded with the OnTextSearch to reduce the items found and the action = example : enter => goto item
        private void m_textBoxSearch_TextChanged(object sender, EventArgs e) {
            OnTextSearch(e);
        }
        protected virtual void OnTextSearch(EventArgs e) {
            EventHandler<EventArgs> handler = TextSearch;
            if (handler != null) {
                // The flag stays true while the handler runs, so list selections the handler makes
                // do not jump the tree.
                m_boFromSearch = true;
                handler(this, e);
                m_boFromSearch = false;
            } else {
                ArrayList sSearchResult = new ArrayList();
                vSearchDefault(sSearchResult, m_tbSearch.Text.ToLower(), m_tvTree.Nodes);
                // Refilling the list selects its first item; no jump to a node until the user picks.
                m_boFromSearch = true;
                m_lbEntitySearch.DataSource = sSearchResult;
                m_lbEntitySearch.SelectedIndex = -1;
                m_boFromSearch = false;
            }
        }
        void vSearchDefault(ArrayList resultList, String sSearchString, TreeNodeCollection nodesToSearchIn) {
            foreach (TreeNode child in nodesToSearchIn) {
                // Both sides are lowercased, so matching ignores case. Results come in depth-first
                // order: a parent before its descendants.
                if (child.Text.ToLower().Contains(sSearchString)) { resultList.Add(child.Text); }
                vSearchDefault(resultList, sSearchString, child.Nodes);
            }
        }
        private void m_textBoxSearch_Enter(object sender, EventArgs e) {
            ((Form)TopLevelControl).KeyPreview = false;
        }

        private void m_textBoxSearch_Leave(object sender, EventArgs e) {
            ((Form)TopLevelControl).KeyPreview = true;
        }
        private void m_textBoxSearch_KeyPress(object sender, KeyPressEventArgs e) {
            if (e.KeyChar == '\r') { //Enter key 
                if (m_lbEntitySearch.Items.Count >= 1) {
                    m_lbEntitySearch.SelectedIndex = 0;
                    if (m_lbEntitySearch.Items.Count > 1) { m_lbEntitySearch.Focus(); }
                }
            }
        }
        bool m_boFromSearch;
        private void m_listBoxEntitySearch_SelectedIndexChanged(object sender, EventArgs e) {
            if (!m_boFromSearch)
                if (m_lbEntitySearch.SelectedValue != null) {
                    string sCode = m_lbEntitySearch.SelectedValue.ToString();
                    // Only the text before the first space is used as the lookup key. For example,
                    // "42 Pump" looks up "42".
                    int pos = sCode.IndexOf(" ");
                    if (pos != -1) { sCode = sCode.Substring(0, pos); }

                    // Find searches every level and matches node keys (Name), not their Text. The
                    // first match is selected.
                    TreeNode[] foundNodes = m_tvTree.Nodes.Find(sCode, true);
                    if (foundNodes.Length > 0) {
                        m_tvTree.SelectedNode = foundNodes[0];
                    }
                }
        }
        private void m_buttonPrev_Click(object sender, EventArgs e) {
            GoBackward();
        }

        private void m_buttonNext_Click(object sender, EventArgs e) {
            GoForward();
        }

        private void m_tree_AfterSelect(object sender, TreeViewEventArgs e) {
            AddCurrentNodeToNavigateList();
        }

    }
}
