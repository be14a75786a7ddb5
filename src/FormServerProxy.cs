using System;
using System.Drawing;
using System.Windows.Forms;

namespace Easy3D
{
    /// <summary>
    /// Edits the proxy values. Ok writes them into Preferenze, where FormPreferenze saves them
    /// when it closes; Annulla changes nothing.
    /// </summary>
    public class FormServerProxy : Form
    {
        private Label lblHost;
        private Label lblPort;
        private Label lblDomain;
        private Label lblUser;
        private Label lblPassword;
        private TextBox txtHost;
        private TextBox txtPort;
        private TextBox txtDomain;
        private TextBox txtUser;
        private TextBox txtPassword;
        private CheckBox chkUseProxy;
        private Button btnOk;
        private Button btnAnnulla;

        public FormServerProxy(string sHost, string sPort, string sDomain, string sUser, string sPassword, bool bUseProxy)
        {
            InitializeComponent();
            LeggiLingua();
            txtHost.Text = sHost;
            txtPort.Text = sPort;
            txtDomain.Text = sDomain;
            txtUser.Text = sUser;
            txtPassword.Text = sPassword;
            chkUseProxy.Checked = bUseProxy;
        }

        private void InitializeComponent()
        {
            this.chkUseProxy = new CheckBox();
            this.chkUseProxy.AutoSize = true;
            this.chkUseProxy.Location = new Point(12, 12);
            this.chkUseProxy.Name = "chkUseProxy";
            this.Controls.Add(this.chkUseProxy);

            this.lblHost = NewLabel("lblHost", 40);
            this.txtHost = NewTextBox("txtHost", 40);
            this.lblPort = NewLabel("lblPort", 66);
            this.txtPort = NewTextBox("txtPort", 66);
            this.lblDomain = NewLabel("lblDomain", 92);
            this.txtDomain = NewTextBox("txtDomain", 92);
            this.lblUser = NewLabel("lblUser", 118);
            this.txtUser = NewTextBox("txtUser", 118);
            this.lblPassword = NewLabel("lblPassword", 144);
            this.txtPassword = NewTextBox("txtPassword", 144);
            this.txtPassword.PasswordChar = '*';

            this.btnAnnulla = NewButton("btnAnnulla", 156, this.btnAnnulla_Click);
            this.btnOk = NewButton("btnOk", 237, this.btnOk_Click);

            this.ClientSize = new Size(324, 215);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "FormServerProxy";
        }

        private Label NewLabel(string sName, int iTop)
        {
            Label lbl = new Label();
            lbl.AutoSize = true;
            lbl.Location = new Point(12, iTop + 3);
            lbl.Name = sName;
            this.Controls.Add(lbl);
            return lbl;
        }

        private TextBox NewTextBox(string sName, int iTop)
        {
            TextBox txt = new TextBox();
            txt.Location = new Point(112, iTop);
            txt.Name = sName;
            txt.Size = new Size(200, 20);
            this.Controls.Add(txt);
            return txt;
        }

        private Button NewButton(string sName, int iLeft, EventHandler oClick)
        {
            Button btn = new Button();
            btn.Location = new Point(iLeft, 180);
            btn.Name = sName;
            btn.Size = new Size(75, 23);
            btn.Click += oClick;
            this.Controls.Add(btn);
            return btn;
        }

        private void LeggiLingua()
        {
            this.Text = LanguageEngine.LanguageItem("FormServerProxy:testo");
            chkUseProxy.Text = LanguageEngine.LanguageItem("FormServerProxy.chkUseProxy:testo");
            lblHost.Text = LanguageEngine.LanguageItem("FormServerProxy.lblHost:testo");
            lblPort.Text = LanguageEngine.LanguageItem("FormServerProxy.lblPort:testo");
            lblDomain.Text = LanguageEngine.LanguageItem("FormServerProxy.lblDomain:testo");
            lblUser.Text = LanguageEngine.LanguageItem("FormServerProxy.lblUser:testo");
            lblPassword.Text = LanguageEngine.LanguageItem("FormServerProxy.lblPassword:testo");
            btnOk.Text = LanguageEngine.LanguageItem("CommonText.Ok:testo");
            btnAnnulla.Text = LanguageEngine.LanguageItem("CommonText.Annulla:testo");
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Preferenze.ProxyHost = txtHost.Text.Trim();
            Preferenze.ProxyPort = txtPort.Text.Trim();
            Preferenze.ProxyDomain = txtDomain.Text.Trim();
            Preferenze.ProxyUser = txtUser.Text.Trim();
            Preferenze.ProxyPassword = txtPassword.Text;
            Preferenze.UseProxy = chkUseProxy.Checked;
            Close();
        }

        private void btnAnnulla_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
