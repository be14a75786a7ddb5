using System;
using System.Reflection;
using System.Collections.Generic;

namespace Easy3D.Utils
{
  static class ObjUtil
  {
    /// <summary>
    /// Legge tutte le proprietà e ne compone la stringa
    /// </summary>
    /// <param name="obj">oggetto in cui leggere le proprietà</param>
    /// <returns></returns>
    public static string sGetAllProperties(object obj)
    {
      string sReturn = "";
      PropertyInfo[] oProperty = obj.GetType().GetProperties();
      // The dictionary is never used.
      Dictionary<string, object> hDictProperties = new Dictionary<string, object>();
      //ciclo su tutte le proprietà, le aggiungo alla stringa
      foreach (PropertyInfo property in oProperty)
      {
        try
        {
          //concateno tutte le proprietà nella stringa
          sReturn += property.Name + " : " + property.GetValue(obj, null) + "\n";
        }
        catch (Exception)
        {

        }
      }
      return sReturn;
    }
  }
}
