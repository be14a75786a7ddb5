using System;
using System.Collections.Generic;
using System.Collections;

namespace Easy3D.Utils
{
  static class HashTableUtil
  {
    /// <summary>
    /// Crea un arrayList a partire dall'hashtable
    /// </summary>
    /// <param name="icToConvert"></param>
    /// <returns></returns>
    public static ArrayList alGetFromHT(ICollection icToConvert)
    {
      ArrayList alReturn = new ArrayList();
      foreach (object oToAdd in icToConvert)
      {
        // Null items are dropped, so the result may be shorter than the source collection.
        if (oToAdd != null)
        {
          alReturn.Add(oToAdd);
        }
      }
      return alReturn;
    }
    /// <summary>
    /// Crea un hashtable da due arraylist <chiavi> e <valori>... Passare prima il chiavi e poi il valori!!
    /// </summary>
    /// <param name="al1"></param>
    /// <param name="al2"></param>
    /// <returns></returns>
    public static Hashtable htGetFromAl(ArrayList al1, ArrayList al2)
    {
      Hashtable htReturn = new Hashtable();
      // Lists of different length give an empty table rather than a partial one.
      if (al1.Count == al2.Count)
      {
        for (int i = 0; i < al1.Count; i++)
        {
          // Hashtable.Add throws on a duplicate or null key, so a repeated entry in the first list
          // aborts the whole conversion.
          htReturn.Add(al1[i], al2[i]);
        }
      }
      return htReturn;
    }
    public static ArrayList alGetFromArray(Array a)
    {
      ArrayList alReturn = new ArrayList();
      foreach (object o in a)
      {
        alReturn.Add(o);
      }
      return alReturn;
    }
  }
}
