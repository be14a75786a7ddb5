/*
 * Lets the user pick a CAD export format, split into 2D or 3D and native or neutral, and then
 * either save it as a preference, request the model by email or start a download. The constructor
 * fills four format lists from an XML catalogue that is fetched over HTTP, with a cached local
 * copy as fallback. It then restores the last saved format through SetQualifier. The selected
 * format lives in sFormatoCad as a display string with a " (2D)" or " (3D)" suffix. On OK,
 * SetQualifier turns that string back into the catalogue qualifier sent to Engine3D.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

using APFramework.XmlEngine;
using Easy3D.Utils;

namespace Easy3D
{
    public partial class FormFormatoCad : Form
    {
        /// <summary>
        /// Usage modes passed to the constructor; they choose the OK button caption, whether the
        /// email field is shown, whether a progress dialog runs and what btnOK_Click does.
        /// </summary>
        public const Int32 SETTA_PREFERENZE_USAGE = 1;
        public const Int32 RICEVI_EMAIL_USAGE = 2;
        public const Int32 DOWNLOAD_USAGE = 3;

        #region xmlNodeFormatoCad
        /// <summary>
        /// One catalogue entry; sNome + sVersione is the text shown in the list boxes and the key
        /// SetQualifier matches against, while sQualifier is what the server requests use.
        /// </summary>
        private struct xmlNodeFormatoCad
        {
            public string sNome;
            public string sVersione;
            public string sQualifier;
        }
        #endregion

        /// <summary>
        /// Entries are sorted into these four lists by their cad and type attributes; each radio
        /// button shows one native list and one neutral list.
        /// </summary>
        List<xmlNodeFormatoCad> oLista2DNeutro = new List<xmlNodeFormatoCad>();
        List<xmlNodeFormatoCad> oLista2DNativi = new List<xmlNodeFormatoCad>();
        List<xmlNodeFormatoCad> oLista3DNeutro = new List<xmlNodeFormatoCad>();
        List<xmlNodeFormatoCad> oLista3DNativi = new List<xmlNodeFormatoCad>();

        string sEmail="";
        Int32 iFormUsage;
        /// <summary>
        /// Display string of the chosen format plus " (2D)" or " (3D)"; it is empty until a list
        /// item is selected and is stored in Preferenze.FormatoCad on OK.
        /// </summary>
        string sFormatoCad="";
        /// <summary>
        /// Empty means no catalogue entry matched; bGetEmail and bGetDownload refuse to proceed in
        /// that case.
        /// </summary>
        string sCadQualifier = "";
        string sCodArt = "";
        string sLingua = "";
        string sIdFam = "";
        string sPathEseguibile = AppDomain.CurrentDomain.BaseDirectory;

        ProgressForm frmProgress;

        /// <summary>
        /// Order matters: the lists must be loaded before rb3D.Checked fires rb3D_CheckedChanged to
        /// fill the list boxes, and both must happen before SetQualifier tries to reselect the
        /// saved format.
        /// </summary>
        public FormFormatoCad(Int32 iUsage)
        {
            InitializeComponent();

            iFormUsage = iUsage;

            InitializeLanguage();
            LoadListBox();

            rb3D.Checked = true;
            LeggiImpostazioniPrecedenti();

            if (iUsage == DOWNLOAD_USAGE)
            {
                lblEmail.Visible = false;
                txtEmail.Visible = false;
            }
        }

        /// <summary>
        /// If the saved format is 2D, setting rb2D.Checked inside SetQualifier refills the boxes
        /// and clears sFormatoCad. Selecting the item then raises SelectedIndexChanged, which
        /// writes sFormatoCad again.
        /// </summary>
        private void LeggiImpostazioniPrecedenti()
        {
            sEmail = Preferenze.Email;
            txtEmail.Text = sEmail;
            sFormatoCad = Preferenze.FormatoCad;
            SetQualifier(sFormatoCad);
        }

        /// <summary>
        /// CodArt, Lingua and IdFam default to empty and are only read when OK builds the email or
        /// download request.
        /// </summary>
        public string CodArt
        {
            get
            { return sCodArt; }
            set
            { sCodArt = value; }
        }

        public string Lingua
        {
            get
            { return sLingua; }
            set
            { sLingua = value; }
        }

        public string IdFam
        {
            get
            { return sIdFam; }
            set
            { sIdFam = value; }
        }

        /// <summary>
        /// Any usage value other than the three constants leaves the OK button captioned "ERROR".
        /// </summary>
        private void InitializeLanguage()
        {
            this.Text = LanguageEngine.LanguageItem("FormFormatoCad:testo");
            rb2D.Text = LanguageEngine.LanguageItem("FormFormatoCad.rb2D:testo");
            rb3D.Text = LanguageEngine.LanguageItem("FormFormatoCad.rb3D:testo");
            lblNativo.Text = LanguageEngine.LanguageItem("FormFormatoCad.lblNativo:testo");
            lblNeutro.Text = LanguageEngine.LanguageItem("FormFormatoCad.lblNeutro:testo");
            lblEmail.Text = LanguageEngine.LanguageItem("FormFormatoCad.lblEmail:testo");
            switch (iFormUsage)
            {
                case RICEVI_EMAIL_USAGE:
                    btnOK.Text = LanguageEngine.LanguageItem("FormFormatoCad.btnOK:testoRicevi");
                    break;
                case SETTA_PREFERENZE_USAGE:
                    btnOK.Text = LanguageEngine.LanguageItem("FormFormatoCad.btnOK:testoOK");
                    break;
                case DOWNLOAD_USAGE:
                    btnOK.Text = LanguageEngine.LanguageItem("FormFormatoCad.btnOK:testoDownload");
                    break;
                default:
                    btnOK.Text = "ERROR";
                    break;
            }
            btnAnnulla.Text = LanguageEngine.LanguageItem("FormFormatoCad.btnAnnulla:testo");
        }

        /// <summary>
        /// An entry is listed only when its available attribute is "green". Any cad value other
        /// than "3d" counts as 2D, and any type other than "native" counts as neutral. A missing
        /// name, version or qualifier child leaves that field null.
        /// </summary>
        private void LoadListBox()
        {
            bool bAvailable = false;
            bool b3D = false;
            bool bN = false;
            XmlEngine oXml = new XmlEngine();
            xmlNodeFormatoCad xmlNew;

            // The local file is loaded first so it can serve as the fallback if the online
            // catalogue can't be fetched or parsed.
            oXml.LoadDocument(this.sPathEseguibile + @"\Data.cadqualifier.xml");
            oXml = oXMLFormatiReadFromCadenas(oXml);

            foreach (System.Xml.XmlNode oSingleNode in oXml.Document.DocumentElement)
            {
                bAvailable = false;
                b3D = false;
                bN = false;
                xmlNew = new xmlNodeFormatoCad();
                foreach (System.Xml.XmlNode oChildNode in oSingleNode.ChildNodes)
                {
                    if (oChildNode.Name.Equals("name"))
                    { xmlNew.sNome = oChildNode.InnerText; }
                    if (oChildNode.Name.Equals("version"))
                    { xmlNew.sVersione = oChildNode.InnerText; }
                    if (oChildNode.Name.Equals("qualifier"))
                    { xmlNew.sQualifier = oChildNode.InnerText; }
                }
                foreach (System.Xml.XmlNode oAttribute in oSingleNode.Attributes)
                {
                    if (oAttribute.Name.Equals("available") && oAttribute.Value.Equals("green"))
                    { bAvailable = true; }
                    if (oAttribute.Name.Equals("cad") && oAttribute.Value.Equals("3d"))
                    { b3D = true; }
                    if (oAttribute.Name.Equals("type") && oAttribute.Value.Equals("native"))
                    { bN = true; }
                }
                if (bAvailable)
                {
                    if (b3D)
                    {
                        if (bN)
                        { this.oLista3DNativi.Add(xmlNew); }
                        else
                        { this.oLista3DNeutro.Add(xmlNew); }
                    }
                    else
                    {
                        if (bN)
                        { this.oLista2DNativi.Add(xmlNew); }
                        else
                        { this.oLista2DNeutro.Add(xmlNew); }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new engine holding the downloaded catalogue and overwrites the local cache
        /// with it. It returns oOldXML on a null or non-OK response, an empty body, or an exception
        /// while parsing or saving. Every failure except the empty body also shows a message box.
        /// </summary>
        private APFramework.XmlEngine.XmlEngine oXMLFormatiReadFromCadenas(APFramework.XmlEngine.XmlEngine oOldXML)
        {
            APFramework.XmlEngine.XmlEngine xmlEngine;
            string sXmlResponse = "";
            string sHTTP;
            xmlEngine = new XmlEngine();
            sHTTP = "http://www.partcommunity.com/cadqualifier.asp?firm=examplefirm";
            HttpWebResponse myHttpWebResponse = Easy3D.Engine3D.oGetWebResponse(sHTTP, false, true);
            if (myHttpWebResponse != null && myHttpWebResponse.StatusCode == HttpStatusCode.OK)
            {
                StreamReader myStreamReader = new StreamReader(myHttpWebResponse.GetResponseStream());
                sXmlResponse = myStreamReader.ReadToEnd();
                myHttpWebResponse.Close();
                if (!sXmlResponse.Equals(""))
                {
                    try
                    {
                        xmlEngine.Document = new System.Xml.XmlDocument();
                        xmlEngine.Document.LoadXml(sXmlResponse);
                        // Saving here means the next start can fall back to this copy if the
                        // server is unreachable.
                        xmlEngine.SaveDocument(this.sPathEseguibile + @"\Data.cadqualifier.xml");
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(LanguageEngine.LanguageItem("MessageBox.ElencoFormatiNonDisponibile:testo"),
                                        LanguageEngine.LanguageItem("MessageBox.ElencoFormatiNonDisponibile:titolo"),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Hand);
                        xmlEngine = oOldXML;
                    }
                }
                else
                { xmlEngine = oOldXML; }
            }
            else
            {
                if (myHttpWebResponse != null)
                { myHttpWebResponse.Close(); }
                MessageBox.Show(LanguageEngine.LanguageItem("MessageBox.ElencoFormatiNonDisponibile:testo"),
                                LanguageEngine.LanguageItem("MessageBox.ElencoFormatiNonDisponibile:titolo"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
                xmlEngine = oOldXML;
            }

            return xmlEngine;
        }

        /// <summary>
        /// The parameter hides the field of the same name. Example "Foo12 (2D)": LastIndexOf gives
        /// 6, Substring(7, 10-6-2) gives "2D", and Substring(0, 5) gives "Foo12". The cut assumes
        /// one space before the parenthesis. With no "(" after index 0, the whole string is matched
        /// against the 3D lists.
        /// </summary>
        private void SetQualifier(string sFormatoCad)
        {
            bool b2D = false;
            if (sFormatoCad != null && !sFormatoCad.Equals(""))
            {
                int i = sFormatoCad.LastIndexOf("(");
                if (i > 0)
                {
                    if (sFormatoCad.Substring(i + 1, sFormatoCad.Length - i - 2).Equals("2D"))
                    { b2D = true; }
                    sFormatoCad = sFormatoCad.Substring(0, i - 1);
                }

                // Native entries are searched before neutral ones, so a name found in both selects
                // the native list box. When nothing matches, sCadQualifier keeps its previous
                // value.
                if (b2D)
                {
                    foreach (xmlNodeFormatoCad xmlSingle in oLista2DNativi)
                    {
                        if ((xmlSingle.sNome + xmlSingle.sVersione).Equals(sFormatoCad))
                        {
                            rb2D.Checked = true;
                            listBoxNativo.SelectedItem = sFormatoCad;
                            sCadQualifier = xmlSingle.sQualifier;
                            return;
                        }
                    }
                    foreach (xmlNodeFormatoCad xmlSingle in oLista2DNeutro)
                    {
                        if ((xmlSingle.sNome + xmlSingle.sVersione).Equals(sFormatoCad))
                        {
                            rb2D.Checked = true;
                            listBoxNeutro.SelectedItem = sFormatoCad;
                            sCadQualifier = xmlSingle.sQualifier;
                            return;
                        }
                    }
                }
                else
                {
                    foreach (xmlNodeFormatoCad xmlSingle in oLista3DNativi)
                    {
                        if ((xmlSingle.sNome + xmlSingle.sVersione).Equals(sFormatoCad))
                        {
                            // rb3D is normally already checked, so no CheckedChanged fires;
                            // selecting the item still raises SelectedIndexChanged, which rewrites
                            // sFormatoCad.
                            rb3D.Checked = true;
                            listBoxNativo.SelectedItem = sFormatoCad;
                            sCadQualifier = xmlSingle.sQualifier;
                            return;
                        }
                    }
                    foreach (xmlNodeFormatoCad xmlSingle in oLista3DNeutro)
                    {
                        if ((xmlSingle.sNome + xmlSingle.sVersione).Equals(sFormatoCad))
                        {
                            rb3D.Checked = true;
                            listBoxNeutro.SelectedItem = sFormatoCad;
                            sCadQualifier = xmlSingle.sQualifier;
                            return;
                        }
                    }
                }
            }
            else
            {
                sCadQualifier = "";
            }
        }

        #region Events
        /// <summary>
        /// In email and download modes a BackgroundWorker shows the progress dialog while the
        /// request runs on the UI thread. Every exit path calls SetBGWorkerStop(true) on that
        /// dialog. Preferences are written only after a successful request or in preferences mode.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (iFormUsage != SETTA_PREFERENZE_USAGE)
            {
                frmProgress = new ProgressForm();
                frmProgress.TopMost = true;
                BackgroundWorker backWorker = new BackgroundWorker();
                backWorker.WorkerSupportsCancellation = true;
                backWorker.DoWork += new DoWorkEventHandler(backWorker_DoWork);
                backWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backWorker_RunWorkerCompleted);
                backWorker.RunWorkerAsync();
            }

            if (iFormUsage == RICEVI_EMAIL_USAGE)
            {
                if (!bGetEmail(sCodArt))
                {
                    frmProgress.SetBGWorkerStop(true);
                    return;
                }
            }
            else if (iFormUsage == DOWNLOAD_USAGE)
            {
                if(!bGetDownload())
                {
                    frmProgress.SetBGWorkerStop(true);
                    return;
                }
            }
            else
            {
                // Only preferences mode stores the typed email here; bGetEmail stores it itself
                // after the email is validated.
                Preferenze.Email = txtEmail.Text;
            }
            Preferenze.FormatoCad = sFormatoCad;
            // Proxy and 3D settings are written only when the preferences file already exists.
            if (File.Exists(this.sPathEseguibile + @"\Data.Preferences.xml"))
            {
                Preferenze.SalvaImpostazioniProxy();
                Preferenze.SalvaImpostazioni3D();
            }
            if (iFormUsage != SETTA_PREFERENZE_USAGE)
            {
                 frmProgress.SetBGWorkerStop(true);
            }
            Close();
         }

        /// <summary>
        /// Runs once DoWork returns, which happens when the modal ShowDialog call ends.
        /// </summary>
        void backWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            frmProgress.Dispose();
            frmProgress.Close();
        }

        /// <summary>
        /// ShowDialog blocks this worker thread until the progress dialog is closed.
        /// </summary>
        void backWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            frmProgress.ShowDialog();
        }

        private void btnAnnulla_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Switching radio buttons raises CheckedChanged on both buttons. The one being unchecked
        /// just clears the boxes, the checked one refills them, and both reset sFormatoCad so a
        /// format from the other dimension can't carry over.
        /// </summary>
        private void rb2D_CheckedChanged(object sender, EventArgs e)
        {
            listBoxNativo.Items.Clear();
            listBoxNeutro.Items.Clear();
            if (rb2D.Checked)
            {
                foreach (xmlNodeFormatoCad xmlSingle in oLista2DNativi)
                {
                    listBoxNativo.Items.Add(xmlSingle.sNome + xmlSingle.sVersione);
                }
                foreach (xmlNodeFormatoCad xmlSingle in oLista2DNeutro)
                {
                    listBoxNeutro.Items.Add(xmlSingle.sNome + xmlSingle.sVersione);
                }
            }
            sFormatoCad = "";
        }

        private void rb3D_CheckedChanged(object sender, EventArgs e)
        {
            listBoxNativo.Items.Clear();
            listBoxNeutro.Items.Clear();
            if (rb3D.Checked)
            {
                foreach (xmlNodeFormatoCad xmlSingle in oLista3DNativi)
                {
                    listBoxNativo.Items.Add(xmlSingle.sNome + xmlSingle.sVersione);
                }
                foreach (xmlNodeFormatoCad xmlSingle in oLista3DNeutro)
                {
                    listBoxNeutro.Items.Add(xmlSingle.sNome + xmlSingle.sVersione);
                }
            }
            this.sFormatoCad = "";
        }

        /// <summary>
        /// Setting the other box's SelectedItem to null raises its handler, which does nothing on
        /// null. This keeps at most one selection across the two boxes. Clearing a selection leaves
        /// sFormatoCad unchanged.
        /// </summary>
        private void listBoxNativo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBoxNativo.SelectedItem != null)
            {
                listBoxNeutro.SelectedItem = null;
            }
            if (listBoxNativo.SelectedItem != null)
            {
                if (rb2D.Checked)
                {
                    // The suffix is what SetQualifier later parses to choose between the 2D and 3D
                    // lists.
                    sFormatoCad = listBoxNativo.SelectedItem.ToString() + " (2D)";
                }
                else
                {
                    sFormatoCad = listBoxNativo.SelectedItem.ToString() + " (3D)";
                }
            }
        }

        private void listBoxNeutro_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBoxNeutro.SelectedItem != null)
            {
                listBoxNativo.SelectedItem = null;
            }
            if (listBoxNeutro.SelectedItem != null)
            {
                if (rb2D.Checked)
                {
                    sFormatoCad = listBoxNeutro.SelectedItem.ToString() + " (2D)";
                }
                else
                {
                    sFormatoCad = listBoxNeutro.SelectedItem.ToString() + " (3D)";
                }
            }
        }
        #endregion

        /// <summary>
        /// The email is validated before the format is checked, so an invalid address is reported
        /// first. Once both checks pass it returns true, whether or not a link was built or the
        /// server answered.
        /// </summary>
        private bool bGetEmail(string sCodArt)
        {
            bool b = false;
            string sLink;
            // Recomputes sCadQualifier from the current selection, since the user may have changed
            // it since the constructor ran.
            SetQualifier(sFormatoCad);

            sEmail = txtEmail.Text;
            if (!EmailUtils.bCheckEmailAddress(sEmail))
            {
                MessageBox.Show(LanguageEngine.LanguageItem("ErrorMessage.IndirizzoEmailNonValido:testo"),
                                LanguageEngine.LanguageItem("ErrorMessage:testo"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return b;
            }
            if (sCadQualifier.Equals(""))
            {
                MessageBox.Show(LanguageEngine.LanguageItem("ErrorMessage.FormatoCad:testo"),
                                LanguageEngine.LanguageItem("ErrorMessage:testo"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                return b;
            }
            // The wait cursor is reset only on the path that reaches the request; both early
            // returns happen before it is set.
            this.Cursor = Cursors.WaitCursor;
            sLink = Easy3D.Engine3D.sGetLink3D_Email(sLingua, sCodArt, sIdFam, sEmail, sCadQualifier);
            if (sLink != null && !sLink.Equals(""))
            {
                HttpWebResponse oResponse = Easy3D.Engine3D.oGetWebResponse(sLink, true, true);
                if (oResponse != null)
                { oResponse.Close(); }
            }
            b = true;
            this.Cursor = Cursors.Default;
            Preferenze.Email = txtEmail.Text;
            return b;
        }

        /// <summary>
        /// Returns false only when no qualifier matches the selection. A null, empty, relative or
        /// non-HTTP(S) result from sGetDownload3D is skipped silently and still returns true.
        /// </summary>
        private bool bGetDownload()
        {
            bool b = false;
            string sDownload;
            SetQualifier(sFormatoCad);
            if (sCadQualifier.Equals(""))
            {
                MessageBox.Show(LanguageEngine.LanguageItem("ErrorMessage.FormatoCad:testo"),
                                LanguageEngine.LanguageItem("ErrorMessage:testo"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                return b;
            }
            sDownload = Easy3D.Engine3D.sGetDownload3D(sLingua, sCodArt, sIdFam, sCadQualifier);
            this.Cursor = Cursors.Default;
            Uri oDownloadUri;
            if (sDownload != null && !sDownload.Equals("")
                && Uri.TryCreate(sDownload, UriKind.Absolute, out oDownloadUri)
                && (oDownloadUri.Scheme == Uri.UriSchemeHttp || oDownloadUri.Scheme == Uri.UriSchemeHttps))
            {
                // On Unix the URL is handed to xdg-open; elsewhere Process.Start on the URL opens
                // it with the shell's default handler.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                { System.Diagnostics.Process.Start("xdg-open", oDownloadUri.AbsoluteUri); }
                else
                { System.Diagnostics.Process.Start(oDownloadUri.AbsoluteUri); }
            }
            b = true;
            return b;
        }
    }
}
