/*
 * Shows a web page in a dialog and lets the user drag a link onto the drop button below it.
 * DragEnter checks the dragged text and stores it in CurrentUrlString if accepted; DragDrop then
 * hands that stored link to ContentMapperCtrl.vAccept, records the browser's current address in
 * sCatalogUrl and closes with OK. ContentMapperCtrl must be set before a drag reaches the button,
 * because the check calls its bEvalLink.
 */
using ClrLib.Controls.BrowserMapper.Entities;
using ClrLib.ContentMapper;
using ClrLib.Localization;
using ClrLib.Util;
using OrcaInterface.Entities;
using System;
using System.Security.Permissions;
using System.Windows.Forms;

namespace ClrLib.Controls
{
	public partial class BrowserMapperUI : Form
	{
		private WebUrl m_webUrl;
		private HtmlHelper m_htmlHelper;

		public IContentMapperCtrl ContentMapperCtrl { get; set; }

		public string sCatalogUrl { get; set; }

		private string CurrentUrlString { get; set; }

		[PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
		public BrowserMapperUI(ILocalizationWrapper localization, WeldavikUIStore weldavikUIStore, string startUrl)
		{
			InitializeComponent();
			CurrentUrlString = "";
			Text = localization.Localize("AUSSCHREIBEN");
			// Assigning through the webURL property starts navigation to startUrl, so
			// InitializeComponent must already have created the browser.
			webURL = new WebUrl(startUrl);
			wB_webBrowser.IsWebBrowserContextMenuEnabled = true;
			wB_webBrowser.ScriptErrorsSuppressed = true;
			m_htmlHelper = new HtmlHelper();
		}

		public WebUrl webURL
		{
			[PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
			get
			{
				return m_webUrl;
			}
			[PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
			set
			{
				m_webUrl = value;
				// Every assignment loads the page at once.
				wB_webBrowser.Navigate(value.ToString());
			}
		}

		public string sClickedLink { get; set; }

		private void b_Ok_Click(object sender, EventArgs e)
		{
			// Stores the page the browser is showing now, not the one first navigated to.
			m_webUrl.uri = wB_webBrowser.Url;
			ContentMapperCtrl.vAccept(sClickedLink);
			DialogResult = DialogResult.OK;
			Close();
		}

		private void b_Cancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void BrowserMapperUI_Load(object sender, EventArgs e)
		{
			Visible = true;
		}

		private void bDragHere_DragDrop(object sender, DragEventArgs e)
		{
			DoDragDropUrl(new LinkDataObject(e.Data));
		}

		private void DoDragDropUrl(LinkDataObject ldo)
		{
			// Acts on the link stored by the last accepted DragEnter.
			if (CurrentUrlString != null && CurrentUrlString != "")
			{
				ContentMapperCtrl.vAccept(CurrentUrlString);
				sCatalogUrl = wB_webBrowser.Url.ToString();
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private void bDragHere_DragEnter(object sender, DragEventArgs e)
		{
			LinkDataObject ldo = new LinkDataObject(e.Data);
			string urlString = (string)ldo.GetData(typeof(string));
			if (boIsValidLink(urlString))
			{
				e.Effect = DragDropEffects.Copy;
				// A later rejected drag leaves this stored link in place.
				CurrentUrlString = urlString;
			}
			else
			{
				e.Effect = DragDropEffects.None; 
			}
		}

		private bool boIsValidLink(string urlString)
		{
			// The wait cursor covers the bEvalLink call and is reset on both return paths.
			Cursor.Current = Cursors.WaitCursor;
			Uri uri;
			// Relative, unparsable or null strings fail TryCreate, and any host other than this
			// fixed one is rejected before the controller is asked.
			if (!Uri.TryCreate(urlString, UriKind.Absolute, out uri) || uri.Host != "www.ausschreiben.de")
			{
				Cursor.Current = Cursors.Default;
				return false;
			}
			bool result = ContentMapperCtrl.bEvalLink(uri.AbsoluteUri);
			Cursor.Current = Cursors.Default;
			return result;
		}
	}
}
