using System.IO;
using System.Resources;

namespace Easy3D.Utils
{
  static class FileUtil
  {
    /// <summary>
    /// Copia una cartella
    /// </summary>
    /// <param name="sourceFolder"></param>
    /// <param name="sDestFolderPath"></param>
    public static void CopyFolder(string sourceFolder, string sDestFolderPath)
    {
      //Controlla la cartella di destinazione, se non esiste, la crea
      if (!Directory.Exists(sDestFolderPath))
      {
        // CreateDirectory also makes any missing parent folders.
        Directory.CreateDirectory(sDestFolderPath);
      }

      //Copia i File
      string[] files = Directory.GetFiles(sourceFolder);
      foreach (string file in files)
      {
        string name = Path.GetFileName(file);
        string dest = Path.Combine(sDestFolderPath, name);
        // A file of the same name already in the destination is overwritten.
        File.Copy(file, dest, true);
      }

      // Copia le Directory
      string[] folders = Directory.GetDirectories(sourceFolder);
      foreach (string folder in folders)
      {
        string name = Path.GetFileName(folder);
        string dest = Path.Combine(sDestFolderPath, name);
        // Recursion copies one level per call. Subfolders are created by the check at the top of
        // the nested call.
        FileUtil.CopyFolder(folder, dest);
      }

    }
    /// <summary>
    /// Controlla se un file richiesto è presente nel path passato
    /// Scende ricorsivamente cercandolo nel path
    /// </summary>
    /// <param name="sFileName">Nome file da cercare</param>
    /// <param name="sDirToCheck">Path in cui cercare</param>
    /// <returns></returns>
    public static bool bIsFileInDir(string sFileName, string sDirToCheck)
    {
      bool bFound = false;
      string sFile = sFileName;
      DirectoryInfo[] hSubDirs = null;
      DirectoryInfo hRoot = new DirectoryInfo(sDirToCheck);


      // The file is looked for directly in each folder before descending. The search is
      // depth-first and stops at the first match. An unreadable subfolder throws, because nothing
      // catches the exception.
      if (!System.IO.File.Exists(hRoot + "//" + sFile))
      {
        hSubDirs = hRoot.GetDirectories();
        foreach (DirectoryInfo hSubDir in hSubDirs)
        {
          bFound = bIsFileInDir(sFileName, hSubDir.FullName);
          if (bFound)
            return bFound;
        }
      }
      else
      {
        bFound = true;
      }
      return bFound;
    }
  }
}
