/*
 * Turns an article code and a family id into links on a remote 3D service and acts on them. Each
 * path first asks the service for a mident through sGetMident. It then builds a viewer link, an
 * email request link, or, through sGetZipLink, a zip download link read from an XML reply that may
 * need polling. All HTTP traffic goes through oGetWebResponse, which applies the proxy from
 * Preferenze when it is enabled. Most failures end in an empty string, often after a MessageBox,
 * and the DIRECT_EXIT_ERROR marker stops a proxy problem that was already reported from getting a
 * second message.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Threading;
using System.ComponentModel;
using Microsoft.Win32;

namespace Easy3D
{
    class Engine3D
    {
        /// <summary>
        /// One progress dialog per instance; Visualizza3D shows it modally and the completion
        /// handler closes it.
        /// </summary>
        ProgressForm frmProgress = new ProgressForm();
        private string sPathEseguibile = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Backs UseProxy. The HTTP code in this class decides on the proxy from
        /// Preferenze.UseProxy instead.
        /// </summary>
        bool bUseProxy;

        /// <summary>
        /// bGetUseProxy 
        /// gestisce la variabile globale di test per l'uso del proxy
        /// </summary>
        public bool UseProxy
        {
            get { return bUseProxy; }
            set { bUseProxy = value; }
        }

        /// <summary>
        /// If no preferences file exists, the preferences dialog is forced. Otherwise the file is
        /// loaded, and the dialog is shown again only for option "P". The returned flag is true when
        /// the dialog asks to close the program.
        /// </summary>
        public bool CaricaPreferenze(string sOpenOption)
        {
            bool bExit = false;
            if (!System.IO.File.Exists(sPathEseguibile + @"\Data.Preferences.xml"))
            {
                FormPreferenze frmPreferenze = new FormPreferenze(true, true);
                frmPreferenze.ShowDialog();
                if (frmPreferenze.bCloseApplication)
                {
                    bExit = true;
                }
            }
            else
            {
                // Preferenze's static values are what bCheckProxySettings and ReadProxySettings
                // read later, through oGetWebResponse.
                Preferenze.ParsePropertiesXml();
                if (sOpenOption.Equals("P"))
                {
                    FormPreferenze frmPreferenze = new FormPreferenze(false, true);
                    frmPreferenze.ShowDialog();
                    if (frmPreferenze.bCloseApplication)
                    {
                        bExit = true;
                    }
                }
            }
            return bExit;
        }


        public void Visualizza3D(string sLanguage, string sCodArt, string sIdFam)
        {
            // The worker does the network calls so that this thread can run the progress dialog.
            // Its completed event comes back on this UI thread inside ShowDialog's message loop;
            // that is how the dialog gets closed, and ShowDialog returns only afterwards.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(backWorker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backWorker_RunWorkerCompleted);
            // DoWork reads this array by position, so the order code, language, family must match
            // its indexes.
            string[] param = new string[] { sCodArt, sLanguage, sIdFam };
            worker.RunWorkerAsync(param);
            frmProgress.ShowDialog();
        }

        void backWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // sGetLink3D catches its own exceptions, so anything in e.Error comes from unpacking
            // the argument or from Process.Start.
            frmProgress.Close();
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, LanguageEngine.LanguageItem("ErrorMessage:testo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        void backWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // An empty or null link, which is what sGetLink3D returns on any failure, opens
            // nothing.
            string sCodArt = ((string[])e.Argument)[0];
            string sLanguage = ((string[])e.Argument)[1];
            string sIdFam = ((string[])e.Argument)[2];
            string sLink3D = sGetLink3D(sCodArt, sLanguage, sIdFam);
            // Process.Start with a URL opens it in the system's default handler, usually the
            // browser. Mono finds xdg-open for a URL but never runs it, so there it is started
            // directly.
            if ((sLink3D != null) && (!sLink3D.Equals("")))
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                { System.Diagnostics.Process.Start("xdg-open", sLink3D); }
                else
                { System.Diagnostics.Process.Start(sLink3D); }
            }
        }

        /// <summary>
        /// Invio Mail 3d Propedia
        /// gestisce La finestra di dialogo per l'inserimento dell'email ed il formato
        /// di download del disegno 3d
        /// </summary>
        /// <param name="sLingua"></param>
        /// <param name="sCodArt"></param>
        /// <param name="sIdFam"></param>
        public void RiceviEmail3D(string sLingua, string sCodArt, string sIdFam)
        {
            // The modal dialog does the email request. It is disposed by hand because a form shown
            // with ShowDialog is only hidden when it closes.
            FormFormatoCad formCadListEmail =
                new FormFormatoCad(FormFormatoCad.RICEVI_EMAIL_USAGE);
            formCadListEmail.Lingua = sLingua;
            formCadListEmail.CodArt = sCodArt;
            formCadListEmail.IdFam = sIdFam;
            formCadListEmail.ShowDialog();
            formCadListEmail.Dispose();

        }

        /// <summary>
        /// Invio download diretto disegno propedia
        /// gestisce La finestra di dialogo per il formato
        /// di download del disegno 3d
        /// </summary>
        /// <param name="sLingua"></param>
        /// <param name="sCodArt"></param>
        /// <param name="sIdFam"></param>
        public void Download3D(string sLingua, string sCodArt, string sIdFam)
        {
            // Same pattern as RiceviEmail3D, with the download usage, and the explicit Dispose is
            // needed for the same reason.
            FormFormatoCad formCadListDownload = new FormFormatoCad(FormFormatoCad.DOWNLOAD_USAGE);
            formCadListDownload.Lingua = sLingua;
            formCadListDownload.CodArt = sCodArt;
            formCadListDownload.IdFam = sIdFam;
            formCadListDownload.ShowDialog();
            formCadListDownload.Dispose();

        }

        /// <summary>
        /// Builds the viewer link: LINK_3D_PART1 with ##LANGUAGE## replaced, followed by the
        /// mident. Unknown languages fall back to "english". Returns "" when the code is null or
        /// empty, the family is null, no mident is found, or anything throws.
        /// </summary>
        public static string sGetLink3D(string sCodArt, string sLanguage, string sIdFam)
        {
            string sRes = "";
            string sMident = "";
            string sLang = "english";

            switch (sLanguage)
            {
                case "it": 
                    {
                        sLang = "italian";
                        break;
                    }
                case "en": 
                    {
                        sLang = "english";
                        break;
                    }
                default: 
                    {
                        break;
                    }
            }

            try
            {
                if (sCodArt != null && (!sCodArt.Equals("")) && sIdFam != null)
                {
                    sMident = sGetMident(sLang, sCodArt, sIdFam);
                }
                if (!sMident.Equals(""))
                {

                    sRes = Constants.LINK_3D_PART1.Replace("##LANGUAGE##", sLang);
                    sRes += sMident;

                }
            }
            catch (Exception)
            {
            }

            return sRes;
        }

        /// <summary>
        /// A missing format or email throws inside the try, so the caller simply gets "". The email
        /// is escaped as a query value.
        /// </summary>
        public static string sGetLink3D_Email(string sLingua, string sCodArt, string sIdFam, string sEmail, string sFormato)
        {
            string sRes = "";
            string sMident = "";
            string sLang = "";
            switch (sLingua)
            {
                case "it":
                    {
                        sLang = "italian";
                        break;
                    }
                case "en":
                    {
                        sLang = "english";
                        break;
                    }
                default:
                    {
                        sLang = "english";
                        break;
                    }
            }
            try
            {
                if (sFormato == null || sFormato.Equals(""))
                {
                    throw new Exception("FORMATO");
                }
                if (sEmail == null || sEmail.Equals(""))
                {
                    throw new Exception("EMAIL");
                }
                // Unlike sGetLink3D, a null sIdFam is passed on here; string.Replace with a null
                // new value removes ##ID_FAM## from the mident link.
                if (sCodArt != null && (!sCodArt.Equals("")))
                {
                    sMident = sGetMident(sLang, sCodArt, sIdFam);
                }

                if (!sMident.Equals(""))
                {
                    sRes = Constants.LINK_3D_EMAIL_PART1 + "&format=" + sFormato;
                    sRes += "&email=" + Uri.EscapeDataString(sEmail);
                    sRes += "&Part=" + sMident;
                }

            }
            catch (Exception)
            {
            }

            return sRes;
        }

        /// <summary>
        /// Returns the zip download link for a CAD format. The result is "" for a missing format, a
        /// missing code, no mident or any exception. A language other than "it" or "en" leaves
        /// sLang empty, so ##LANGUAGE## is removed from the links instead of being set to english.
        /// </summary>
        public static string sGetDownload3D(string sLingua, string sCodArt, string sIdFam, string sFormato)
        {
            string sRes = "";
            string sMident = "";
            string sLang = "";
            switch (sLingua)
            {
                case "it":
                    {
                        sLang = "italian";
                        break;
                    }
                case "en":
                    {
                        sLang = "english";
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            try
            {
                if (sFormato == null || sFormato.Equals(""))
                {
                    throw new Exception("FORMATO");
                }
                // As in sGetLink3D_Email, a null sIdFam reaches sGetMident, where the Replace
                // removes the ##ID_FAM## token.
                if (sCodArt != null && (!sCodArt.Equals("")))
                {
                    sMident = sGetMident(sLang, sCodArt, sIdFam);
                }

                if (!sMident.Equals(""))
                {
                    sRes = sGetZipLink(sLang, sFormato, sMident);
                }

            }
            catch (Exception)
            {
            }

            return sRes;
        }

        /// <summary>
        /// Spostata sGetZipLink da PropediaEngine a Engine3D
        /// </summary>
        /// <param name="sLang"></param>
        /// <param name="sCadQualifier"></param>
        /// <param name="sMident"></param>
        /// <returns></returns>
        private static string sGetZipLink(string sLang, string sCadQualifier, string sMident)
        {
            string sLink = "";
            string sRequestLink;
            string sOrderNo;
            string sZipFile;
            string sHttpResponse = "";

            sOrderNo = "";
            sZipFile = "";
            // Both placeholders are filled first, and the mident is appended last, after the
            // template's own text.
            sRequestLink = Constants.LINK_XML_DOWNLOAD.Replace("##CAD_QUALIFIER##", sCadQualifier).Replace("##LANGUAGE##", sLang);
            sRequestLink += sMident;

            XmlDocument oXmlDoc = new XmlDocument();
            XmlNodeList oXmlNodeList;

            // An empty reply, which sGetHttpResponseStream returns on any failure, gives an empty
            // link with no further message from here.
            sHttpResponse = sGetHttpResponseStream(sRequestLink);

            if (!sHttpResponse.Equals(""))
            {
                try
                {
                    oXmlDoc.LoadXml(sHttpResponse);
                }
                catch (Exception)
                {
                    // Malformed XML ends the method after a message, and the caller then gets "".
                    MessageBox.Show(LanguageEngine.LanguageItem("ErrorMessage.ErroreServer:testo"), LanguageEngine.LanguageItem("MessageBox.Img3dNonDisponibile:titolo"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return sLink;
                }
                // The first ORDERNO and ZIPFILE elements supply the values through their first
                // child, the text node. An element with no child makes ChildNodes[0] null, the
                // .Value access throws, and the catch in sGetDownload3D turns that into "".
                oXmlNodeList = oXmlDoc.GetElementsByTagName("ORDERNO");
                if (oXmlNodeList.Count > 0)
                {
                    sOrderNo = oXmlNodeList[0].ChildNodes[0].Value;
                }
                oXmlNodeList = oXmlDoc.GetElementsByTagName("ZIPFILE");
                if (oXmlNodeList.Count > 0)
                {
                    sZipFile = oXmlNodeList[0].ChildNodes[0].Value;
                }
                // Both values are required; if either is missing, the link stays empty.
                if (!sOrderNo.Equals("") && !sZipFile.Equals(""))
                {
                    sLink = Constants.LINK_DOWNLOAD_ZIP.Replace("##ORDERNO##", sOrderNo).Replace("##ZIPFILE##", sZipFile);
                }
            }

            return sLink;
        }

        /// <summary>
        /// metodo di recupero del codice html
        /// </summary>
        /// <param name="sHttpAddress"></param>
        /// <returns></returns>
        private static string sGetHttpResponseStream(string sHttpAddress)
        {
            // Returns a URL's body as text. A 200 reply is read at once. A 404 starts polling: ten
            // rounds, each sleeping 4 s, then checking the latest reply and requesting again if it
            // is not 200, so at most ten more requests and 40 s of sleep. Any other status, or no
            // reply, gives "".
            string sRes = "";

            string sUrlRetry = "";

            StreamReader stream;

            // A 404 reaches this point too, because oGetWebResponse returns the response carried
            // by the WebException; without that the NotFound branch could never run.
            HttpWebResponse response = oGetWebResponse(sHttpAddress, false, false);
            if (response != null)
            {
                stream = new StreamReader(response.GetResponseStream());
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    sRes = stream.ReadToEnd();
                }
                else
                {
                    if (response.StatusCode == HttpStatusCode.NotFound)
                    {
                        // ResponseUri is the address that finally answered, after any redirects,
                        // so the polling goes to that address.
                        sUrlRetry = response.ResponseUri.ToString();
                    }
                }
                if (!sUrlRetry.Equals(""))
                {
                    // A poll that gets no response at all, a timeout say, counts as not ready.
                    for (int i = 1; i <= 10; i++)
                    {
                        System.Threading.Thread.Sleep(4000);
                        if (response != null && response.StatusCode == HttpStatusCode.OK)
                        {
                            break;
                        }
                        else
                        {
                            if (response != null)
                            { response.Close(); }
                            response = oGetWebResponse(sUrlRetry, false, false);
                        }
                    }

                    // After the loop, only the last reply counts; anything but 200 shows the
                    // ServerSovraccarico message and leaves the result "".
                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        stream = new StreamReader(response.GetResponseStream());
                        sRes = stream.ReadToEnd();
                    }
                    else
                    {
                        MessageBox.Show(LanguageEngine.LanguageItem("MessageBox.ServerSovraccarico:testo"), LanguageEngine.LanguageItem("MessageBox.Img3dNonDisponibile:titolo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                if (response != null)
                { response.Close(); }
            }

            return sRes;
        }

        /// <summary>
        /// metodo di recupero del mident
        /// </summary>
        private static String sGetMident(string sLang, string sCodArt, string sIdFam)
        {

            // Returns the text of the first mident element in the service's XML reply. The result
            // is "" on a non-200 reply, no reply, an empty body or malformed XML. The reply "NOT
            // FOUND" is turned into "" with a message, so callers only need to test for "".
            String sRes = "";
            String sLink = "";
            String sXmlResponse = "";
            //Creazione link per GenericStandardPart
            sLink = Constants.LINK_GET_MIDENT.Replace("##CODE_ART##", sCodArt).Replace("##ID_FAM##", sIdFam).Replace("##LANGUAGE##", sLang);
            // The third argument true shows connection problems to the user; the second argument
            // false keeps the OK/KO boxes off.
            HttpWebResponse oHttpResponse = oGetWebResponse(sLink, false, true);
            if (oHttpResponse != null)
            {
                if (oHttpResponse.StatusCode == HttpStatusCode.OK)
                {
                    StreamReader oStream = new StreamReader(oHttpResponse.GetResponseStream());
                    sXmlResponse = oStream.ReadToEnd();
                    // The response is closed as soon as its body is read; the non-200 branch below
                    // closes it too.
                    oHttpResponse.Close();
                    if (!sXmlResponse.Equals(""))
                    {
                        XmlDocument oXmlDoc = new XmlDocument();
                        try
                        {
                            oXmlDoc.LoadXml(sXmlResponse);
                        }
                        catch (Exception)
                        {
                            MessageBox.Show(LanguageEngine.LanguageItem("ErrorMessage.ErroreServer:testo"), LanguageEngine.LanguageItem("MessageBox.Img3dNonDisponibile:titolo"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return sRes;
                        }

                        XmlNodeList oXmlNodeList = oXmlDoc.GetElementsByTagName("mident");
                        if (oXmlNodeList.Count > 0)
                        {
                            // A mident element with no text child makes ChildNodes[0] null and the
                            // access throws; each caller in this class calls this method inside a
                            // try.
                            sRes = oXmlNodeList[0].ChildNodes[0].Value;
                        }
                        if (sRes.Equals("NOT FOUND"))
                        {
                            sRes = "";
                            MessageBox.Show(LanguageEngine.LanguageItem("MessageBox.Img3dNonDisponibile:testo"), LanguageEngine.LanguageItem("MessageBox.Img3dNonDisponibile:titolo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
                else
                { oHttpResponse.Close(); }
            }
            return sRes;
        }

        /// <summary>
        /// metodo di verifica connessione tramite proxy, lina e messaggio di errore in caso 
        /// non ci sia disponibilitā 
        /// </summary>
        /// <param name="sLink"></param>
        /// <returns></returns>
        public static HttpWebResponse oGetWebResponse(string sLink, bool bAlert, bool bAlertConnectionProblems)
        {
            // Returns the response for a 200 or for an HTTP error status, and null when the link
            // is null or empty, the server cannot be reached, or any other exception occurs.
            // bAlert shows a box with the request's outcome; bAlertConnectionProblems shows
            // WebException messages. The caller owns the returned response and has to close it.
            HttpWebResponse oHttpWebResponse = null;
            if (sLink != null && !sLink.Equals(""))
            {

                try
                {
                    WebRequest oWebRequest = WebRequest.Create(sLink);
                    Uri oUri = oWebRequest.Proxy.GetProxy(new Uri(sLink));
                    // Without the preference, the request keeps the proxy that WebRequest.Create
                    // gave it by default.
                    if (Preferenze.UseProxy)
                    {
                        if (bCheckProxySettings(bAlert))
                        {
                            // A failure inside ReadProxySettings throws the same marker, which
                            // lands in the generic catch below.
                            oWebRequest.Proxy = ReadProxySettings(bAlert);
                        }
                        else
                        {
                            MessageBox.Show(LanguageEngine.LanguageItem("ErrorMessage.ProblemiDefinizioneProxy:testo"), LanguageEngine.LanguageItem("ErrorMessage:testo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // DIRECT_EXIT_ERROR marks an error that has already been reported, so
                            // the generic catch below does not show a second message.
                            throw new Exception(Constants.DIRECT_EXIT_ERROR);
                        }
                    }
                    // 20000 ms: each request, including every polling round in
                    // sGetHttpResponseStream, waits at most 20 s for its response.
                    oWebRequest.Timeout = 20000;
                    oHttpWebResponse = (HttpWebResponse)oWebRequest.GetResponse();
                    if (bAlert)
                    {
                        if (oHttpWebResponse.StatusCode == HttpStatusCode.OK)
                        {
                            MessageBox.Show(LanguageEngine.LanguageItem("MessageBox.HttpResponse:ok"), LanguageEngine.LanguageItem("MessageBox.caption:informazione"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            MessageBox.Show(LanguageEngine.LanguageItem("MessageBox.HttpResponse:ko") + " " + oHttpWebResponse.StatusDescription, LanguageEngine.LanguageItem("MessageBox.caption:informazione"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
                catch (WebException WebEx)
                {
                    // For an HTTP error status, the exception carries the server's response, which
                    // is returned so callers can read its status; for a connection failure that
                    // property is null.
                    oHttpWebResponse = (HttpWebResponse)WebEx.Response;
                    if (bAlertConnectionProblems)
                    {
                        MessageBox.Show(LanguageEngine.LanguageItem("ErrorMessage.ProblemiConnessione:testo") + ":" + WebEx.Message, LanguageEngine.LanguageItem("ErrorMessage:testo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                catch (Exception Exc)
                {
                    // Other exceptions, such as a malformed link, return null, with a message only
                    // when bAlert is set.
                    if (!Exc.Message.Equals(Constants.DIRECT_EXIT_ERROR))
                    {
                        if (bAlert)
                        {
                            MessageBox.Show(LanguageEngine.LanguageItem("ErrorMessage.ProblemiDefinizioneLink:testo"), LanguageEngine.LanguageItem("ErrorMessage:testo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            }
            return oHttpWebResponse;
        }

        public static bool bCheckProxySettings(bool bAlert)
        {
            // True when the proxy is off, or when user, password, domain, port and host are all
            // non-empty. With the proxy on, the five values must not be null, since Equals is
            // called on them; with it off they are not read. bAlert only controls the warning box.
            bool bProxyOkDefined = !Preferenze.UseProxy || (!Preferenze.ProxyUser.Equals("") && !Preferenze.ProxyPassword.Equals("") && !Preferenze.ProxyDomain.Equals("") && !Preferenze.ProxyPort.Equals("") && !Preferenze.ProxyHost.Equals(""));
            if (!bProxyOkDefined)
            {
                if (bAlert)
                {
                    MessageBox.Show(LanguageEngine.LanguageItem("ErrorMessage.ConfigurazioneProxy:testo"), LanguageEngine.LanguageItem("ErrorMessage:testo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            return bProxyOkDefined;
        }


        public static WebProxy ReadProxySettings(bool bAlert)
        {
            // Builds the proxy as an http address, the scheme UriBuilder uses by default, with
            // user and password also placed in the URI. The credentials carry the domain as well.
            WebProxy oWebProxy = new WebProxy();
            try
            {
                UriBuilder oUriBuilder = new UriBuilder();
                oUriBuilder.Host = Preferenze.ProxyHost;
                ushort proxyPort = 0;
                // A port that is not a number from 0 to 65535 leaves the builder's default: "8080"
                // gives port 8080, while "abc" or "70000" gives http's default port 80.
                if (ushort.TryParse(Preferenze.ProxyPort, out proxyPort))
                {
                    oUriBuilder.Port = proxyPort;
                }
                oUriBuilder.UserName = Preferenze.ProxyUser;
                oUriBuilder.Password = Preferenze.ProxyPassword;
                NetworkCredential oNetworkCredential = new NetworkCredential(Preferenze.ProxyUser, Preferenze.ProxyPassword, Preferenze.ProxyDomain);
                oWebProxy.Credentials = oNetworkCredential;
                // Reading Uri throws when the host does not form a valid address, and that ends in
                // the catch below.
                oWebProxy.Address = oUriBuilder.Uri;
            }
            catch (Exception)
            {
                if (bAlert)
                {
                    MessageBox.Show(LanguageEngine.LanguageItem("ErrorMessage.ProblemiDefinizioneProxy:testo"), LanguageEngine.LanguageItem("ErrorMessage:testo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // Any failure is rethrown as the DIRECT_EXIT_ERROR marker, so oGetWebResponse
                // treats it as already reported.
                throw new Exception(Constants.DIRECT_EXIT_ERROR);
            }

            return oWebProxy;
        }

    }
}
