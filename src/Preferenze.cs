/*
 * Holds the application's preferences in static fields that mirror a preferences XML file beside
 * the executable. ParsePropertiesXml reads the file to fill the fields, giving missing optional
 * sections empty strings or false. Callers then read and change values through the static
 * properties. Each save method reloads the file, writes only its own group of values, and saves it
 * again, so in-memory changes outside that group are not written by that call.
 */
using System;
using System.Windows.Forms;

using System.Resources;

using APFramework.XmlEngine;
using Easy3D.Utils;


namespace Easy3D
{
    internal class Preferenze
    {
        static string sPathEseguibile = AppDomain.CurrentDomain.BaseDirectory;

        //Generali
        private static string nomeUtente;
        private static string lingua;
        /// <summary>
        /// Starts at 5 and changes only through M, because ParsePropertiesXml never reads it and no
        /// save method writes it.
        /// </summary>
        private static int m = 5;
        //------
        //Connessione
        private static string sEmail;
        private static string sFormatoCad;

        //===========

        private static bool bUseProxy;
        /// <summary>
        /// Records whether the ProxyServer section existed at the last parse, not whether the proxy
        /// is in use. A file can have the section with UseProxy false.
        /// </summary>
        private static bool bProxyServerChoosen;

        private static string sProxyHost;
        /// <summary>
        /// Kept as the raw text from the file; nothing here checks that it is a number.
        /// </summary>
        private static string sProxyPort;

        private static string sProxyUser;
        private static string sProxyDomain;
        private static string sProxyPassword;

        //--------------

        //Percorso
        private static string pathApri;
        /// <summary>
        /// Neither path is loaded by ParsePropertiesXml, so both stay null until set through their
        /// properties.
        /// </summary>
        private static string pathSalva;
        //----

        //Proprietà

        public static string NomeUtente
        {
            get { return Preferenze.nomeUtente; }
            set { Preferenze.nomeUtente = value; }
        }
        public static string Lingua
        {
            get { return Preferenze.lingua; }
            set { Preferenze.lingua = value; }
        }
        public static int M
        {
            get { return Preferenze.m; }
            set { Preferenze.m = value; }
        }

        public static string PathApri
        {
            get { return Preferenze.pathApri; }
            set { Preferenze.pathApri = value; }
        }
        public static string PathSalva
        {
            get { return Preferenze.pathSalva; }
            set { Preferenze.pathSalva = value; }
        }

        public static string Email
        {
            get { return Preferenze.sEmail; }
            set { Preferenze.sEmail = value; }
        }

        public static string FormatoCad
        {
            get { return Preferenze.sFormatoCad; }
            set { Preferenze.sFormatoCad = value; }
        }

        public static bool UseProxy
        {
            set { Preferenze.bUseProxy = value; }
            get { return Preferenze.bUseProxy; }
        }

        public static bool ProxyServerChoosen
        {
            set { Preferenze.bProxyServerChoosen = value; }
            get { return Preferenze.bProxyServerChoosen; }
        }

        public static string ProxyHost
        {
            set { Preferenze.sProxyHost = value; }
            get { return Preferenze.sProxyHost; }
        }

        public static string ProxyPort
        {
            set { Preferenze.sProxyPort = value; }
            get { return Preferenze.sProxyPort; }
        }

        public static string ProxyDomain
        {
            set { Preferenze.sProxyDomain = value; }
            get { return Preferenze.sProxyDomain; }
        }
        
        public static string ProxyUser
        {
            set { Preferenze.sProxyUser = value; }
            get { return Preferenze.sProxyUser; }
        }

        public static string ProxyPassword
        {
            set { Preferenze.sProxyPassword = value; }
            get { return Preferenze.sProxyPassword; }
        }
        //Metodi

        public static void ParsePropertiesXml()
        {
            XmlEngine oXml = new XmlEngine();
            oXml.LoadDocument(sPathEseguibile + "\\Data.Preferences.xml");
            // These two values are read without first checking that their nodes exist, unlike the
            // optional nodes below.
            nomeUtente = oXml.Get("NomeUtente:value");
            lingua = oXml.Get("Lingua:value");
            //Connessione
            if (XMLUtils.bCheckIfXMLNodeExist(oXml.Document, "Email"))
            {
                sEmail = oXml.Get("Email:value");
            }
            else
            {
                sEmail = "";
            }

            if (XMLUtils.bCheckIfXMLNodeExist(oXml.Document, "FormatoCad"))
            {
                sFormatoCad = oXml.Get("FormatoCad:value");
            }
            else
            {
                sFormatoCad = "";
            }
            //------------------------------------------------------------------------
            if (XMLUtils.bCheckIfXMLNodeExist(oXml.Document, "ProxyServer"))
            {
                // Convert.ToBoolean accepts "true" or "false" in any letter case and returns false
                // for a null string. Other text, such as "1" or "yes", throws FormatException and
                // stops the parse before the remaining proxy fields are read.
                bUseProxy = Convert.ToBoolean( oXml.Get("ProxyServer.UseProxy:value"));
                sProxyHost = oXml.Get("ProxyServer.ProxyHost:value");
                sProxyPort = oXml.Get("ProxyServer.ProxyPort:value");
                sProxyDomain = oXml.Get("ProxyServer.ProxyDomain:value");
                sProxyUser = oXml.Get("ProxyServer.ProxyUser:value");
                sProxyPassword = oXml.Get("ProxyServer.ProxyPassword:value");
                // Set to true whenever the section exists, even if UseProxy came back false.
                Preferenze.ProxyServerChoosen = true;
            }
            else
            {
                // Every proxy field is reset so values from an earlier parse do not outlive a file
                // that has no ProxyServer section.
                Preferenze.ProxyServerChoosen = false;
                Preferenze.UseProxy = false;
                Preferenze.ProxyHost = "";
                Preferenze.ProxyUser = "";
                Preferenze.ProxyPassword = "";
                Preferenze.ProxyPort = "";
                Preferenze.ProxyDomain = "";

            }
        }

        /// <summary>
        /// Salva le impostazioni del proxy
        /// </summary>
        public static void SalvaImpostazioniProxy() 
        {
            XmlEngine oXml = new XmlEngine();
            oXml.LoadDocument(sPathEseguibile + "\\Data.Preferences.xml");

            // ProxyServerChoosen is not written. The next parse derives it again from whether this
            // section exists.
            oXml.Set("ProxyServer.UseProxy:value", Preferenze.UseProxy);
            oXml.Set("ProxyServer.ProxyDomain:value", Preferenze.ProxyDomain);
            oXml.Set("ProxyServer.ProxyHost:value", Preferenze.ProxyHost);
            oXml.Set("ProxyServer.ProxyPort:value", Preferenze.ProxyPort);
            oXml.Set("ProxyServer.ProxyUser:value", Preferenze.ProxyUser);
            oXml.Set("ProxyServer.ProxyPassword:value", Preferenze.ProxyPassword);

            // The whole document is saved, so the file's other entries keep the values that were
            // just loaded from it.
            oXml.SaveDocument(sPathEseguibile + "\\Data.Preferences.xml");
        }
        /// <summary>
        /// Salva le impostazioni per il 3D
        /// </summary>
        public static void SalvaImpostazioni3D()
        {
            XmlEngine oXml = new XmlEngine();
            oXml.LoadDocument(sPathEseguibile + "\\Data.Preferences.xml");
            // Only Email and FormatoCad are written. The proxy and path values in the file stay as
            // they were.
            oXml.Set("Email:value", Preferenze.Email);
            oXml.Set("FormatoCad:value", Preferenze.FormatoCad);
            oXml.SaveDocument(sPathEseguibile + "\\Data.Preferences.xml");
        }

        /// <summary>
        /// Writes the path to the file only. The pathApri field and the PathApri property keep
        /// their old values, and ParsePropertiesXml does not read this entry back.
        /// </summary>
        public static void SetUltimoPercorso(string _path)
        {
            XmlEngine oXml = new XmlEngine();
            oXml.LoadDocument(sPathEseguibile + "\\Data.Preferences.xml");
            oXml.Set("PathApri", _path);
            oXml.SaveDocument(sPathEseguibile + "\\Data.Preferences.xml");

        }

     
    }
}
