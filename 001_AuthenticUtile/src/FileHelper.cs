using System;
using System.IO;
using System.Text;
using Authentic.Utile.IO;

namespace Authentic.Utile {
  /// <summary>
  /// Classe permettant de gérer les entrées sorties de fichier.
  /// </summary>
  public class FileHelper {
    /// <summary>
    /// Défini / écrase le contenu d'un fichier.
    /// </summary>
    public static void SetFic(FileInfo fileinfo, string contenuFichier) {
      SetFic(fileinfo.FullName, contenuFichier);
    }
    
    /// <summary>
    /// Défini / écrase le contenu d'un fichier.
    /// </summary>
    public static void SetFic(AutoRefreshFileInfo fileinfo, string contenuFichier) {
      SetFic(fileinfo.FullName, contenuFichier);
    }
    
    /// <summary>
    /// Défini / écrase le contenu d'un fichier.
    /// </summary>
    public static void SetFic(string cheminFichier, string contenuFichier) {
      // UTF-8 without a byte order mark, so the file begins directly with the text.
      var utf8 = new UTF8Encoding(false);
      SetFic(cheminFichier, contenuFichier, utf8);
    }
    
    /// <summary>
    /// Défini / écrase le contenu d'un fichier.
    /// </summary>
    public static void SetFic(FileInfo fileinfo, string contenuFichier, Encoding encoding) {
      SetFic(fileinfo.FullName, contenuFichier, encoding);
    }
    
    /// <summary>
    /// Défini / écrase le contenu d'un fichier.
    /// </summary>
    public static void SetFic(AutoRefreshFileInfo fileinfo, string contenuFichier, Encoding encoding) {
      SetFic(fileinfo.FullName, contenuFichier, encoding);
    }
    
    /// <summary>
    /// Défini / écrase le contenu d'un fichier.
    /// </summary>
    public static void SetFic(string cheminFichier, string contenuFichier, Encoding encoding) {
      Stream fFlux = null;
      StreamWriter fW = null;

      try {
        // Slashes are changed to the system separator, so paths written with either separator open the same
        // file on Windows.
        cheminFichier = cheminFichier.Replace('/', Path.DirectorySeparatorChar);
        
        // FileMode.Create truncates an existing file; FileShare.ReadWrite lets other handles stay
        // open on it while it is written.
        fFlux = File.Open(cheminFichier, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
        fW = new StreamWriter(fFlux, encoding);
        fW.Write(contenuFichier);
        fW.Close();
        
      } finally {
        // Closing the writer also closes the stream under it; the stream is closed alone only if
        // the writer was never built.
        if(fW != null)
          fW.Close();
        else if(fFlux != null)
          fFlux.Close();
      }
    }

    /// <summary>
    /// Retourne le contenu d'un fichier.
    /// </summary>
    public static string GetFic(FileInfo fileinfo) {
      return GetFic(fileinfo.FullName);
    }
    
    /// <summary>
    /// Retourne le contenu d'un fichier.
    /// </summary>
    public static string GetFic(AutoRefreshFileInfo fileinfo) {
      return GetFic(fileinfo.FullName);
    }
    
    /// <summary>
    /// Retourne le contenu d'un fichier.
    /// </summary>
    public static string GetFic(string cheminFichier) {
      // Encoding.UTF8 is used when reading; a StreamReader also follows a byte order mark at the
      // start of the file.
      return GetFic(cheminFichier, Encoding.UTF8);
    }
    
    /// <summary>
    /// Retourne le contenu d'un fichier.
    /// </summary>
    public static string GetFic(FileInfo fileinfo, Encoding encoding) {
      return GetFic(fileinfo.FullName, encoding);
    }
    
    /// <summary>
    /// Retourne le contenu d'un fichier.
    /// </summary>
    public static string GetFic(AutoRefreshFileInfo fileinfo, Encoding encoding) {
      return GetFic(fileinfo.FullName, encoding);
    }
    
    /// <summary>
    /// Retourne le contenu d'un fichier.
    /// </summary>
    public static string GetFic(string cheminFichier, Encoding encoding) {
      // If the open fails, the exception propagates, so this empty default is returned only after
      // a successful read.
      string content = "";
      
      Stream fFlux = null;
      StreamReader fR = null;
      try {
        
        cheminFichier = cheminFichier.Replace('/', Path.DirectorySeparatorChar);
        
        fFlux = File.Open(cheminFichier, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        fR = new StreamReader(fFlux, encoding);
        content = fR.ReadToEnd();
      } finally {
        if(fR != null)
          fR.Close();
        else if(fFlux != null)
          fFlux.Close();
      }
      return content;
    }
    
    /// <summary>
    /// (obsolète) Retourne le contenu d'un fichier sous forme de tableau de bytes.
    /// </summary>
    [Obsolete("Utilisez plutôt FileEx.GetContent", false)]
    public static byte[] GetFicBytes(string pFic) {
      var utf8 = new UTF8Encoding(false);
      return GetFicBytes(pFic, utf8);
    }
    
    /// <summary>
    /// (obsolète) Retourne le contenu d'un fichier sous forme de tableau de bytes.
    /// </summary>
    [Obsolete("Utilisez plutôt FileEx.GetContent", false)]
    public static byte[] GetFicBytes(string pFic, Encoding pEncoding) {
      FileInfo fInfo = null;
      FileStream fFlux = null;
      BinaryReader fR = null;
      byte[] fRes = null;
      try {
        
        fInfo = new FileInfo(pFic);
        fFlux = new FileStream(pFic, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        // The size is computed as Length - 1 + 1, which equals Length; Convert.ToInt32 throws for
        // files over int.MaxValue bytes.
        fRes = new byte[Convert.ToInt32(fInfo.Length) - 1 + 1];
        
        // An empty file keeps the zero-length array from above instead of being read.
        if(fInfo.Length > 0) {
          fR = new BinaryReader(fFlux, pEncoding);
          fRes = fR.ReadBytes(Convert.ToInt32(fInfo.Length));
        }
        
      } finally {
        if(fR != null)
          fR.Close();
        else if(fFlux != null)
          fFlux.Close();
      }
      return fRes;
    }
    
    /// <summary>
    /// (obsolète) Défini / écrase le contenu d'un fichier avec un tableau de bytes.
    /// </summary>
    [Obsolete("Utilisez plutôt FileEx.SetContent", false)]
    public static void SetFicBytes(string pFic, byte[] pBytes) {
      var utf8 = new UTF8Encoding(false);
      SetFicBytes(pFic, pBytes, utf8);
    }
    
    /// <summary>
    /// (obsolète) Défini / écrase le contenu d'un fichier avec un tableau de bytes.
    /// </summary>
    [Obsolete("Utilisez plutôt FileEx.SetContent", false)]
    public static void SetFicBytes(string pFic, byte[] pBytes, Encoding pEncoding) {
      FileStream fFlux = null;
      BinaryWriter fW = null;
      try {
        // FileShare.Write lets other handles write to the file but not read it while this one is
        // open.
        fFlux = new FileStream(pFic, FileMode.Create, FileAccess.Write, FileShare.Write);
        if(pBytes != null) {
          fW = new BinaryWriter(fFlux);
          fW.Write(pBytes);
        }
      } finally {
        if(fW != null)
          fW.Close();
        else if(fFlux != null)
          fFlux.Close();
      }
    }
    
    /// <summary>
    /// Retourne le contenu d'un fichier encodé en Base64.
    /// </summary>
    public static string ConvertFileToBase64(string fileName) {
      StringBuilder base64 = new StringBuilder();
      FileStream fStream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
      // 57000 is a multiple of 3, so every block except the last encodes without padding and the
      // lines join into one valid Base64 text.
      int blockSize = 57000;
      byte[] dataBuffer = new byte[blockSize + 1];
      // The encoding given to BinaryReader does not change ReadBytes, which returns the raw bytes.
      BinaryReader bReader = new BinaryReader(fStream, System.Text.Encoding.UTF8);
      
      dataBuffer = bReader.ReadBytes(blockSize);
      while(dataBuffer.Length != 0) {
        // Each block is one line ending in CRLF; Convert.FromBase64String skips white space, so
        // the result can be decoded as a whole.
        base64 = base64.Append(System.Convert.ToBase64String(dataBuffer) + "\r\n");
        dataBuffer = bReader.ReadBytes(blockSize);
      }
      // The stream is closed only on success; an exception from a read leaves it open until it is
      // finalized.
      bReader.Close();
      return base64.ToString();
    }
    
    /// <summary>
    /// Retourne le contenu d'un fichier encodé en Base64.
    /// </summary>
    public static string ConvertFileToBase64(FileInfo fileInfo) {
      return ConvertFileToBase64(fileInfo.FullName);
    }
    
    /// <summary>
    /// Défini / écrase le contenu d'un fichier avec un contenu encodé en Base64.
    /// </summary>
    public static void ConvertBase64ToFile(string fileName, string base64) {
      File.WriteAllBytes(fileName, Convert.FromBase64String(base64));
    }
    
    /// <summary>
    /// Défini / écrase le contenu d'un fichier avec un contenu encodé en Base64.
    /// </summary>
    public static void ConvertBase64ToFile(string fileName, byte[] base64) {
      // The bytes are written as given, with no Base64 decoding.
      File.WriteAllBytes(fileName, base64);
    }
    
    /// <summary>
    /// Défini / écrase le contenu d'un fichier avec un contenu encodé en Base64.
    /// </summary>
    public static void ConvertBase64ToFile(FileInfo fileInfo, string base64) {
      ConvertBase64ToFile(fileInfo.FullName, base64);
    }
    
    /// <summary>
    /// Retourne le contenu d'une chaîne encodée en Base64 selon l'encoding.
    /// </summary>
    public static string ConvertStringToBase64(string str, Encoding encoding) {
      return Convert.ToBase64String(encoding.GetBytes(str));
    }
    
    /// <summary>
    /// Retourne le contenu d'une chaîne encodée en Base64 en UTF8.
    /// </summary>
    public static string ConvertStringToBase64(string str) {
      return ConvertStringToBase64(str, Encoding.UTF8);
    }
    
    /// <summary>
    /// Retourne le contenu d'une chaîne encodée en Base64 selon l'encoding.
    /// </summary>
    public static string ConvertBase64ToString(string base64, Encoding encoding) {
      return encoding.GetString(Convert.FromBase64String(base64));
    }
    
    /// <summary>
    /// Retourne le contenu d'une chaîne encodée en Base64 en UTF8.
    /// </summary>
    public static string ConvertBase64ToString(string base64) {
      return ConvertBase64ToString(base64, Encoding.UTF8);
    }
  }
}
