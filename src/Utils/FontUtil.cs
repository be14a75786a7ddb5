using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Easy3D.Utils
{
  static class FontUtil
  {
    /// <summary>
    /// Converte il font passato in una stringa <tipo::valori> usato per salvare il font
    /// </summary>
    /// <param name="fToConvert"></param>
    /// <returns></returns>
    public static string sConvertFontToString(Font fToConvert)
    {
      string sFont = "";
      TypeConverter Tconv = TypeDescriptor.GetConverter(typeof(Font)); //conversore predefinito
      try
      {
        //bug presente con sistemi a 64 bit: la forma americana della stringa del font è
        //Tipo, 10,0pt dove la virgola separa dalla dimensione e il Pt è messo in minuscolo da system32, nel costruttore guarda
        //anche se è minuscolo o maiuscolo
        CultureInfo MyCulture = new CultureInfo("it-IT");
        //la virgola viene accettata dalla stringa 10,0pt solo se sostituita con punto -> perdo il locale!!!
        MyCulture.NumberFormat.NumberDecimalDigits = 2;
        MyCulture.NumberFormat.NumberDecimalSeparator = ".";
        // On failure the error is shown to the user and "" is returned, which oConvertStringToFont
        // then turns into the default font.
        sFont = Tconv.ConvertToString(null,MyCulture, fToConvert);
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message);
      }
      return sFont;
    }

    /// <summary>
    /// Converte la stringa di un font e restituisce il font in default in caso di fallimento (evitare eccezioni)
    /// </summary>
    /// <param name="sFont"></param>
    /// <returns></returns>
    public static Font oConvertStringToFont(string sFont)
    {
      Font fRitorno = null;
      TypeConverter Tconv = TypeDescriptor.GetConverter(typeof(Font)); //conversore predefinito
      try
      {
        //bug presente con sistemi a 64 bit: la forma americana della stringa del font è
        //Tipo, 10,0pt dove la virgola separa dalla dimensione e il Pt è messo in minuscolo da system32, nel costruttore guarda
        //anche se è minuscolo o maiuscolo
        CultureInfo MyCulture = new CultureInfo("it-IT");
        //la virgola viene accettata dalla stringa 10,0pt solo se sostituita con punto -> perdo il locale!!!
        MyCulture.NumberFormat.NumberDecimalDigits = 2;
        MyCulture.NumberFormat.NumberDecimalSeparator = ".";
        fRitorno = (Font)Tconv.ConvertFromString(null, MyCulture, sFont);
      }
      catch (Exception)
      {
        // Any parse failure, including null or empty input, falls back to the system default font
        // instead of throwing.
        fRitorno = SystemFonts.DefaultFont;
      }
      return fRitorno;
    }
  }
}
