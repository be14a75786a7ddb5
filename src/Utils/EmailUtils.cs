using System;

namespace Easy3D.Utils
{
  static class EmailUtils
  {
    //***************************************************************************************
    //MANAGEMENT EMAIL
    /// <summary>
    /// Check formale su una stringa che dovrebbe contenere una e-mail da controllare sempre prima di un
    /// invio di una email
    /// </summary>
    /// <param name="sEmailAddress"></param>
    /// <returns></returns>
    public static bool bCheckEmailAddress(string sEmailAddress)
    {
      bool bReturn = true;
      //i sappiamo che per essere corretto mi deve avere almeno una chiocciola e un punto
      // e la chiocciola stessa deve precedere il punto
      int iPuntoPos = -1;
      int iChiPos = -1;
      if (sEmailAddress == null || sEmailAddress.Equals(""))
      {
        bReturn = false;
      }
      else
      {
        iPuntoPos = sEmailAddress.LastIndexOf(".");
        iChiPos = sEmailAddress.LastIndexOf("@");
      }
      if (iPuntoPos == -1 || iChiPos == -1)
      { bReturn = false; }
      //la chiocciola deve proceder il punto, il punto non deve essere l'ultimo carattere, la chiocciola non
      //deve essere il primo carattere
      else if ((iChiPos > iPuntoPos) || iPuntoPos == sEmailAddress.Length - 1 || iChiPos == 0)
      { bReturn = false; }
      return bReturn;
    }
  }
}
