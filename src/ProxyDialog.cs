/*
 * Modal form that collects a user name and password for proxy authentication; all visible text
 * comes from the localization wrapper while the controls are built, and the caller reads Username
 * and Password after the dialog closes with OK.
 */
using ClrLib.Interfaces;
using ClrLib.Localization;

namespace ClrLib;

public class ProxyDialog : Form
{
    private readonly ILocalizationWrapper m_localization;
    public string Username { get => tbUsername.Text; set => tbUsername.Text = value; }
    public string Password { get => tbPassword.Text; set => tbPassword.Text = value; }
    public ProxyDialog(ILocalizationWrapper localization)
    {
        // Must be assigned before InitializeComponent, which calls Localize for every caption.
        m_localization = localization;
        InitializeComponent();
    }
    private void OnOkButtonClicked(object? sender, EventArgs e)
    {
        // Unlike btCancel, btOK has no DialogResult of its own, so the handler sets OK before
        // closing.
        DialogResult = DialogResult.OK;
        Close();
    }
    private void OnCancelButtonClicked(object? sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        btCancel = new Button();
        btOK = new Button();
        tbPassword = new TextBox();
        tbUsername = new TextBox();
        lbPassword = new Label();
        lbUsername = new Label();
        lbProxyReqAuth = new Label();
        SuspendLayout();
        // 
        // btCancel
        // 
        btCancel.DialogResult = DialogResult.Cancel;
        btCancel.Location = new System.Drawing.Point(250, 128);
        btCancel.Name = "btCancel";
        btCancel.Size = new System.Drawing.Size(75, 23);
        btCancel.TabIndex = 13;
        btCancel.Text = m_localization.Localize("Cancel");
        btCancel.UseVisualStyleBackColor = true;
        // 
        // btOK
        // 
        btOK.Location = new System.Drawing.Point(169, 128);
        btOK.Name = "btOK";
        btOK.Size = new System.Drawing.Size(75, 23);
        btOK.TabIndex = 12;
        btOK.Text = m_localization.Localize("OK");
        btOK.UseVisualStyleBackColor = true;
        btOK.Click += OnOkButtonClicked;
        // 
        // tbPassword
        // 
        tbPassword.Location = new System.Drawing.Point(131, 78);
        tbPassword.Name = "tbPassword";
        tbPassword.PasswordChar = '*';
        tbPassword.Size = new System.Drawing.Size(194, 20);
        tbPassword.TabIndex = 11;
        // 
        // tbUsername
        // 
        tbUsername.Location = new System.Drawing.Point(131, 46);
        tbUsername.Name = "tbUsername";
        tbUsername.Size = new System.Drawing.Size(194, 20);
        tbUsername.TabIndex = 10;
        // 
        // lbPassword
        // 
        lbPassword.AutoSize = true;
        lbPassword.Location = new System.Drawing.Point(15, 78);
        lbPassword.Name = "lbPassword";
        lbPassword.Size = new System.Drawing.Size(0, 13);
        lbPassword.TabIndex = 9;
        lbPassword.Text = $"{m_localization.Localize("Password")}:";
        // 
        // lbUsername
        // 
        lbUsername.AutoSize = true;
        lbUsername.Location = new System.Drawing.Point(15, 46);
        lbUsername.Name = "lbUsername";
        lbUsername.Size = new System.Drawing.Size(0, 13);
        lbUsername.TabIndex = 8;
        lbUsername.Text = $"{m_localization.Localize("Username")}:";
        // 
        // lbProxyReqAuth
        // 
        lbProxyReqAuth.AutoSize = true;
        lbProxyReqAuth.Location = new System.Drawing.Point(12, 9);
        lbProxyReqAuth.Name = "lbProxyReqAuth";
        lbProxyReqAuth.Size = new System.Drawing.Size(0, 13);
        lbProxyReqAuth.TabIndex = 7;
        lbProxyReqAuth.Text = m_localization.Localize("ProxyReq");
        lbProxyReqAuth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // ProxyDialog
        // 
        AcceptButton = btOK;
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = btCancel;
        ClientSize = new System.Drawing.Size(337, 160);
        ControlBox = false;
        Controls.Add(btCancel);
        Controls.Add(btOK);
        Controls.Add(tbPassword);
        Controls.Add(tbUsername);
        Controls.Add(lbPassword);
        Controls.Add(lbUsername);
        Controls.Add(lbProxyReqAuth);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "ProxyDialog";
        StartPosition = FormStartPosition.CenterParent;
        Text = m_localization.Localize("ProxyAuth");
        ResumeLayout(false);
        PerformLayout();
    }
    private System.ComponentModel.IContainer components;
    private Button btCancel;
    private Button btOK;
    private TextBox tbPassword;
    private TextBox tbUsername;
    private Label lbPassword;
    private Label lbUsername;
    private Label lbProxyReqAuth;
}
