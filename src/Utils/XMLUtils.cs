using System.Xml;

namespace Easy3D.Utils
{
  static class XMLUtils
  {
    /// <summary>
    /// Controlla se il nodo è presente in un documento
    /// </summary>
    /// <param name="oXMLDoc">Il documento xml</param>
    /// <param name="sElementName">Nome dell'elemento tag che si vuole cercare nell'xml</param>
    /// <returns>se esiste il nodo in quel documento</returns>
    public static bool bCheckIfXMLNodeExist(XmlDocument oXMLDoc, string sElementName)
    {
      bool bReturn = false;
      // The search covers every element in the document at any depth, not only the direct children
      // of the root.
      XmlNodeList oList = oXMLDoc.GetElementsByTagName(sElementName);
      if (oList.Count > 0)
      {
        bReturn = true;
      }
      return bReturn;
    }
  }
}
