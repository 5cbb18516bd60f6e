/*
 * Looks up localized strings in a wrapped ResourceManager and uses them to translate Windows Forms
 * UI. A control's current text serves as the resource key, and a non-empty value that is found
 * replaces it. vPopulateFormTexts translates the form itself and then walks its control tree depth
 * first through vRecPop, translating each context menu once and DataGridView column headers along
 * the way. m_updateItems records the menus already done and is cleared at the start of each
 * vPopulateFormTexts call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using System.IO;

namespace ClrLib
{
    [Serializable]
    public class WeldavikResourceManager : IWeldavikResourceManager
    {
        private ResourceManager m_resourceManager;
        private List<IComponent> m_updateItems = new List<IComponent>();
        /// <summary>
        /// Controls of these types are skipped together with all their children.
        /// </summary>
        private List<Type> m_controlsSupportNoText = new List<Type> { typeof(WebBrowser) };

        public WeldavikResourceManager()
        {
        }

        public WeldavikResourceManager(ResourceManager resourceManager)
        {
            this.m_resourceManager = resourceManager;
        }

        /// <summary>
        /// Returns "" when there is no resource manager or no value for the key; a stored backslash
        /// followed by n becomes a real line break.
        /// </summary>
        public string sGetString(string sKey)
        {
            if (this.m_resourceManager != null)
            {
                // This lookup turns exceptions into an empty string, so a failed lookup also ends
                // as "".
                string sValue = getStringFromResourceManager_safe(sKey);
                if (sValue != null)
                {
                    return sValue.Replace("\\n", Environment.NewLine);
                }
            }
            return "";
        }

        public string sGetString(string key, string arg)
        {
            if (this.m_resourceManager != null)
            {
                string value = m_resourceManager.GetString(key);

                if (value == null)
                {
                    return "";
                }

                // Every "%s" is replaced with arg, so "Open %s" with "x.txt" gives "Open x.txt";
                // backslash-n is left as it is here.
                return value.Replace("%s", arg);
            }
            return "";
        }

        public UnmanagedMemoryStream GetStream(string sName)
        {
            return m_resourceManager.GetStream(sName);
        }

        public void vPopulateFormTexts(Control control)
        {
            // Clearing here lets each new pass translate menus again, while within one pass a menu
            // shared by several controls is translated only once.
            m_updateItems.Clear();

            // Text to main form
            string value = m_resourceManager.GetString(control.Text);
            if (value != null && value.Length > 0)
            {
                control.Text = value;
            }

            vRecPop(control.Controls);
        }

        public void vRecPopContextMenuStrip(ContextMenuStrip cms)
        {
            // The membership check stops a menu from being translated twice, which would otherwise
            // use already translated text as a new key.
            if (!m_updateItems.Contains(cms))
            {
                m_updateItems.Add(cms);

                foreach (ToolStripItem item in cms.Items)
                {
                    if (item.Text != null)
                    {
                        string value = m_resourceManager.GetString(item.Text);
                        if (value != null && value.Length > 0)
                        {
                            item.Text = value;
                        }
                    }
                }
            }
        }

        private void vRecPop(Control.ControlCollection controlCollection)
        {
            foreach (Control ctrl in controlCollection)
            {
                if (m_controlsSupportNoText.Contains(ctrl.GetType()))
                    continue;

                if (ctrl.ContextMenuStrip != null)
                {
                    vRecPopContextMenuStrip(ctrl.ContextMenuStrip);
                }

                // Header text in data grids
                if (ctrl.GetType() == typeof(DataGridView))
                {
                    // Column headers are not part of the Controls tree, so they are translated
                    // separately.
                    vRecPopDGV(ctrl);
                }

                // All other text is shared between controllers
                string value = m_resourceManager.GetString(ctrl.Text);
                if (value != null && value.Length > 0)
                {
                    ctrl.Text = value;
                }

                // Recursive call for all controls
                if (ctrl.Controls.Count > 0)
                {
                    vRecPop(ctrl.Controls);
                }
            }
        }

        private void vRecPopDGV(Control ctrl)
        {
            foreach (DataGridViewColumn dgvcol in ((DataGridView)ctrl).Columns)
            {
                string value = m_resourceManager.GetString(dgvcol.HeaderText);
                // Unlike the other texts, an empty resource value here does replace the header
                // text.
                if (value != null)
                {
                    dgvcol.HeaderText = value;
                }
            }
        }

        /// <summary>
        /// Any exception from the lookup gives an empty string; a missing key still gives null,
        /// which the caller checks for.
        /// </summary>
        private string getStringFromResourceManager_safe(string key)
        {
            string res = "";
            try
            {
                res = m_resourceManager.GetString(key);
            }
            catch (Exception)
            {
                return string.Empty;
            }
            return res;
        }
    }
}
