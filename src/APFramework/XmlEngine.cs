using System;
using System.Xml;

namespace APFramework.XmlEngine
{
  /// <summary>
  /// Reads and writes one XML document by paths below its root element: "A.B:attr" is the
  /// attribute attr of the element A/B, and a path without ':' is the text of that element.
  /// </summary>
  public class XmlEngine
  {
    private XmlDocument oDocument;

    public XmlDocument Document
    {
      get { return oDocument; }
      set { oDocument = value; }
    }

    public void NewDocument(string sRootName)
    {
      oDocument = new XmlDocument();
      oDocument.AppendChild(oDocument.CreateXmlDeclaration("1.0", "utf-8", null));
      oDocument.AppendChild(oDocument.CreateElement(sRootName));
    }

    public void LoadDocument(string sPath)
    {
      oDocument = new XmlDocument();
      oDocument.Load(sPath);
    }

    public void SaveDocument(string sPath)
    {
      oDocument.Save(sPath);
    }

    /// <summary>
    /// Returns null when the element or the attribute is missing.
    /// </summary>
    public string Get(string sPath)
    {
      string[] asPath = sPath.Split(':');
      XmlElement oElement = oGetElement(asPath[0], false);
      if (oElement == null)
      {
        return null;
      }
      if (asPath.Length == 1)
      {
        return oElement.InnerText;
      }
      XmlAttribute oAttribute = oElement.Attributes[asPath[1]];
      return oAttribute == null ? null : oAttribute.Value;
    }

    /// <summary>
    /// Creates the missing elements and writes the value as text, so a bool becomes "True" or
    /// "False".
    /// </summary>
    public void Set(string sPath, object oValue)
    {
      string[] asPath = sPath.Split(':');
      XmlElement oElement = oGetElement(asPath[0], true);
      if (asPath.Length == 1)
      {
        oElement.InnerText = Convert.ToString(oValue);
      }
      else
      {
        oElement.SetAttribute(asPath[1], Convert.ToString(oValue));
      }
    }

    private XmlElement oGetElement(string sElementPath, bool bCreate)
    {
      XmlElement oElement = oDocument.DocumentElement;
      foreach (string sName in sElementPath.Split('.'))
      {
        XmlElement oChild = oElement[sName];
        if (oChild == null)
        {
          if (!bCreate)
          {
            return null;
          }
          oChild = (XmlElement)oElement.AppendChild(oDocument.CreateElement(sName));
        }
        oElement = oChild;
      }
      return oElement;
    }
  }
}
