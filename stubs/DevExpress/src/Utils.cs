// Stand-in for DevExpress.Utils (DevExpress is not served here): the image collection that the log window's level combo draws from.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>Serialized image data of a designer ImageCollection; the stand-in keeps none.</summary>
    public class ImageCollectionStreamer
    {
    }

    public class ImageCollection : Component, ISupportInitialize
    {
        private readonly ImageList pImageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };

        public ImageCollection(IContainer container)
        {
            container?.Add(this);
        }

        public ImageCollectionStreamer ImageStream { get; set; }

        public ImageList.ImageCollection Images => pImageList.Images;

        /// <summary>Puts the image at the given position, under the given key.</summary>
        public void InsertImage(Image image, string name, Type resourceType, int index)
        {
            List<Image> lImages = Images.Cast<Image>().ToList();
            List<string> lKeys = Images.Keys.Cast<string>().ToList();
            lImages.Insert(index, image);
            lKeys.Insert(index, name);
            Images.Clear();
            for (int i = 0; i < lImages.Count; i++)
                Images.Add(lKeys[i], lImages[i]);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
