using System;
using System.IO;
using Easy3D.Utils;
using APFramework.XmlEngine;

namespace Easy3D
{
  /// <summary>
  /// Static state holds the loaded language document and the current language, so every instance
  /// and every caller shares the same one.
  /// </summary>
  class LanguageEngine
  {
    private static string sPathEseguibile= AppDomain.CurrentDomain.BaseDirectory;
    private static XmlEngine xmlLanguage;

    private static string sLanguage;
    public string Language
    {
      get
      {
        return LanguageEngine.sLanguage;
      }
      set
      {
        LanguageEngine.sLanguage = value;
      }
    }

    public static string LanguageItem(string path)
    {
      return LanguageEngine.xmlLanguage.Get(path);
    }
    /// <summary>
    /// Tenta di caricare il file xml dato l'indice nell'hashtable Constants.htGetLanguageHT(), dove la chiave
    /// e' la lingua
    /// </summary>
    /// <param name="sLing"></param>
    /// <returns></returns>
    public static bool bInizializzaLingua(string sLing)
    {
      // bReturn is true once the language file has loaded; a failed load throws.
      bool bReturn=false;
      xmlLanguage = new XmlEngine();
      sLanguage = sLing;
      // The lookup uses the key just stored in sLanguage, so a language missing from the table
      // makes the path end without a file name and the load fails.
      xmlLanguage.LoadDocument(sPathEseguibile + "\\" + Constants.htGetLanguageHT()[sLanguage]);
      bReturn=true;
      return bReturn;
    }
    public static string sGetLanguage()
    {
      string sLanguage = "";
      foreach (string sLing in Constants.htGetLanguageHT().Keys)
      {
        // The first key whose file exists wins. Hashtable order is not defined, so when several
        // language files are present the choice is not predictable. An empty string means none was
        // found.
        if (File.Exists(sPathEseguibile + "\\" + Constants.htGetLanguageHT()[sLing]))
        {
          sLanguage = sLing;
          break;
        }
      }
      return sLanguage;
    }
  }
}
