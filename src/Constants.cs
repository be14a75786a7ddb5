/*
 * Groups the program's fixed strings: web address templates carrying ##NAME## placeholder tokens,
 * a key used to signal an error that ends the application, and the table of supported interface
 * languages. htGetLanguageHT builds that table from the private asKeyLanguage array and from file
 * names derived from it, passing both lists to HashTableUtil in the same order.
 */
using Easy3D.Utils;
using System.Collections;

namespace Easy3D {
    public static class Constants {
        /// <summary>
        /// Ends with an empty part= parameter, so a part code has to be appended, and its
        /// ##LANGUAGE## token stays literal until something replaces it.
        /// </summary>
        public const string LINK_3D_PART1 = "http://www.partcommunity.com/cgi-bin/plogger.asp?cgiaction=preview&format=PARTjava&firm=metalwork&language=##LANGUAGE##&part=";
        public const string LINK_3D_EMAIL_PART1 = "http://www.partcommunity.com/cgi-bin/cgi2pview.exe?cgiaction=generate";
        public const string LINK_DATASHEET_PART1 = "http://webdev.zone-secure.net/metal_work_2013";
        /// <summary>
        /// Holds three placeholder tokens, ##LANGUAGE##, ##CODE_ART## and ##ID_FAM##, that must be
        /// filled in before the address can be used.
        /// </summary>
        public const string LINK_GET_MIDENT = "http://www.partcommunity.com/cgi-bin/" +
                                                "vbshtmlcgi.exe?script=$CADENAS_DATA/23d-libs/metalwork/" +
                                               "assistant/vbs/search.vbb&language=##LANGUAGE##&code=" +
                                               "##CODE_ART##&fam=##ID_FAM##&catalog=metalwork";
        /// <summary>
        /// Mixes the ##CAD_QUALIFIER## and ##LANGUAGE## tokens with an ok_url value that is already
        /// percent-encoded, and ends with an empty part= parameter.
        /// </summary>
        public const string LINK_XML_DOWNLOAD = "http://www.partcommunity.com/cgi-bin/cgi2pview.exe?cgiaction=download&format=" +
                                                "##CAD_QUALIFIER##&firm=metalwork&language=##LANGUAGE##" +
                                                "&downloadFlags=ZIP&ok_url=%3C%25download_xml%25%3E&part=";
        public const string LINK_DOWNLOAD_ZIP = "http://www.partcommunity.com/partserver/preview/"+
                                                "##ORDERNO##/##ZIPFILE##";
        public const string LINK_GET_FORMATI = "http://www.partcommunity.com/cadqualifier.asp?firm=metalwork";
        
        // Chiave per la notifica di un errore e conseguente uscita dell'applicazione
        public const string DIRECT_EXIT_ERROR = "X_EXIT_X";

        /// <summary>
        /// Two-letter culture names; each index here matches the same index in asXmlLanguageFiles.
        /// </summary>
        static string[] asKeyLanguage= {"en", "it" };
        /// <summary>
        /// Rebuilt on every read from each key's English culture name, so "en" gives
        /// "Language.English.xml" and "it" gives "Language.Italian.xml". A key that CultureInfo
        /// does not know makes the getter throw.
        /// </summary>
        private static string[] asXmlLanguageFiles{
	            get{
	                string[] asXmlFile = new string[asKeyLanguage.Length];
	                for(int i =0;i< asKeyLanguage.Length;i++) {
	                    asXmlFile[i]="Language."+ System.Globalization.CultureInfo.GetCultureInfo(asKeyLanguage[i]).EnglishName+".xml";
	                }
	                return asXmlFile;
	            }
	        }

        /// <summary>
        /// Builds a new table on every call. Both lists come from the same key array, so their
        /// lengths and order always match.
        /// </summary>
        public static Hashtable htGetLanguageHT() {
            ArrayList alKeyLanguage = HashTableUtil.alGetFromArray(asKeyLanguage);
            ArrayList alXmlLanguageFiles = HashTableUtil.alGetFromArray(asXmlLanguageFiles);
            Hashtable htLanguage = HashTableUtil.htGetFromAl(alKeyLanguage, alXmlLanguageFiles);
            return htLanguage;
        }

    }
}
