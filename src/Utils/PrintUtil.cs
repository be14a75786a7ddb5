using System;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Easy3D.Utils
{
  static class PrintUtil
  {
    //Separatore per le conversioni da stringa a paperSize, con split per memorizzare altezza e larghezza
    private static Char[] cSplitter = new Char[] { ';' };

    /// <summary>
    /// Converte la printersize in una stringa con separatore
    /// </summary>
    /// <param name="pSizeToConvert"></param>
    /// <returns></returns>
    public static string sConvertPrinterSizeToString(PaperSize pSizeToConvert)
    {
      string sNewPSize = "";
      TypeConverter Tconv = TypeDescriptor.GetConverter(typeof(PaperSize)); //conversore predefinito

      try
      {
        //il conversore predefinito non riconosce alcune misure non standard, per questo la passiamo
        //così, nel formato: nome;larghezza;altezza
        string sPaper = pSizeToConvert.PaperName;
        string sHeight = pSizeToConvert.Height.ToString();
        string sWidth = pSizeToConvert.Width.ToString();
        // The order is name;width;height, and oConvertStringToPaperSize reads it back in the same
        // order. A paper name containing ';' yields four parts and will not round-trip.
        sNewPSize = sPaper + cSplitter[0] + sWidth + cSplitter[0] + sHeight;
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message);
      }
      return sNewPSize;
    }

    /// <summary>
    /// Converte la stringa di un printersize e restituisce la printsize
    /// </summary>
    /// <param name="sPaperSize"></param>
    /// <returns></returns>
    public static PaperSize oConvertStringToPaperSize(string sPaperSize)
    {
      PaperSize pSizeReturn = null;
      try
      {
        string[] sSplittedPaperSize = sPaperSize.Split(cSplitter);
        // Any part count other than 3 returns null without throwing. Callers must handle a null
        // paper size.
        if (sSplittedPaperSize.Length == 3)
        {
          string sPaperName = sSplittedPaperSize[0];
          // ToInt16 limits each size to 32767, so anything larger or non-numeric lands in the
          // catch and gives null.
          int iWidth = Convert.ToInt16(sSplittedPaperSize[1]);  //larghezza
          int iHeight = Convert.ToInt16(sSplittedPaperSize[2]); //altezza
          pSizeReturn = new PaperSize(sPaperName, iWidth, iHeight);
        }
      }
      catch (Exception)
      {
        pSizeReturn = null;
      }
      return pSizeReturn;
    }
  }
}
