using System;
using System.Data.Odbc;

namespace Easy3D.Utils
{
  static class DBUtil
  {
    /// <summary>
    /// Crea la stringa di connessione per effettuare la connessione con il db passato
    /// </summary>
    /// <param name="sDriver">Protocollo di connessione</param>
    /// <param name="sDBFullPath">Path completo del database sul quale aprire la connessione</param>
    /// <param name="sDBPassword">Password del DB</param>
    /// <returns>stringa formattata per comporre la connessione odbc</returns>
    public static string sGetConnString(string sDriver, string sDBFullPath, string sDBPassword)
    {
      string sReturn = "";
      OdbcConnectionStringBuilder hConnString = new OdbcConnectionStringBuilder();
      // The builder is new and therefore already empty, so Clear has no effect.
      hConnString.Clear();
      hConnString.Driver = sDriver;
      hConnString.Add("Dbq", sDBFullPath);
      // A null password throws here. Only an empty string leaves out the Pwd key.
      if (!sDBPassword.Equals(""))
      {
        hConnString.Add("Pwd", sDBPassword);
      }
      sReturn = hConnString.ConnectionString;
      return sReturn;
    }
  }
}
