using System;
using System.Collections.Generic;

namespace Easy3D.Utils
{
  static class ListUtil
  {
    //la stringa di separazione degli elementi della lista
    private static String[] STRING_SEPARATOR = new String[] { "#+&%&+#" };
    /// <summary>
    /// Restituisce il più piccolo numero intero non presente in una lista di interi
    /// </summary>
    /// <param name="lListaInt">Lista in cui verificare l'esistenza dell'intero</param>
    /// <returns>Piccolo intero non contenuto in una lista</returns>
    public static int iGetMinNotUsed(List<int> lListaInt)
    {
      int iMen = 0;
      // Only values from 1 up to Count+1 are checked. That range always holds at least one unused
      // value, so the result is never 0 for a non-null list. For example, {1,2,4} gives 3 and {}
      // gives 1.
      for (int i = 1; i <= lListaInt.Count + 1; i++)
      {
        if (!lListaInt.Contains(i))
        {
          iMen = i;
          break;
        }
      }
      return iMen;
    }
    //*****************************************************************
    //GESTIONE DA STRINGHE

    /// <summary>
    /// Restituisce una stningo separato da '#+&%&+#' al fonfdo di ogni segmento di lista
    /// </summary>
    static public string sMakeStringFromList(List<string> lsLista)
    {
      string sReturn = "";
      for (int i = 0; i < lsLista.Count; i++)
      {
        if (i != lsLista.Count - 1)
        {
          // The separator goes between items and not after the last one. An empty list gives "",
          // and ["a","b"] gives "a#+&%&+#b".
          sReturn += lsLista[i] + STRING_SEPARATOR[0];
        }
        else
        {
          sReturn += lsLista[i];
        }
      }
      return sReturn;
    }
    /// <summary>
    /// Per riprendere una lista dovo la serializzazione basta splittare la stringa dove c'è il separatore
    /// </summary>
    /// <param name="sString"></param>
    /// <returns></returns>
    static public List<string> lsGetFromString(string sString)
    {
      List<string> lsReturn = new List<string>();
      // "" is what an empty list gives, so it comes back as an empty list. Splitting with None
      // keeps empty segments otherwise. An item that itself contains the separator comes back as
      // two items.
      if (sString.Equals(""))
      {
        return lsReturn;
      }
      string[] sSeparatedItems =sString.Split(STRING_SEPARATOR, StringSplitOptions.None);
      for (int i = 0; i < sSeparatedItems.Length; i++)
      {
        lsReturn.Add(sSeparatedItems[i]); 
      }
      return lsReturn; 
    }
  }
}
