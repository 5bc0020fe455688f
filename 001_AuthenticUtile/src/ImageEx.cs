using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace Authentic.Utile {
  /// <summary>
  /// Extensions sur la classe Image.
  /// </summary>
  public static class ImageEx {
    /// <summary>
    /// Retourne les données binaires de l'image this au format défini.
    /// </summary>
    public static byte[] GetData(this Image img, ImageFormat format) {
      using(MemoryStream ms = new MemoryStream()) {
        img.Save(ms, format);
        // ToArray copies only the bytes written, unlike GetBuffer, which can include unused space.
        return ms.ToArray();
      }
    }
  }
}
