/*
 * The window's images. The original art is not in the sources: each image is a placeholder, a
 * plain square of one colour, made once and then shared.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Authentic.Logging.Windows.Forms.Resources
{
    internal class Resources
    {
        private static readonly Dictionary<string, Bitmap> pImages = new Dictionary<string, Bitmap>();

        private static Bitmap Image(string pNom, Color pCouleur)
        {
            lock (pImages)
            {
                Bitmap lImage;
                if (!pImages.TryGetValue(pNom, out lImage))
                {
                    lImage = new Bitmap(32, 32);
                    using (Graphics lGraphics = Graphics.FromImage(lImage))
                        lGraphics.Clear(pCouleur);
                    pImages[pNom] = lImage;
                }
                return lImage;
            }
        }

        internal static Bitmap _009_HighPriority_32x32_72 => Image(nameof(_009_HighPriority_32x32_72), Color.OrangeRed);
        internal static Bitmap _010_LowPriority_32x42_72 => Image(nameof(_010_LowPriority_32x42_72), Color.SteelBlue);
        internal static Bitmap _109_AllAnnotations_Complete_32x32_72 => Image(nameof(_109_AllAnnotations_Complete_32x32_72), Color.ForestGreen);
        internal static Bitmap _109_AllAnnotations_Error_32x32_72 => Image(nameof(_109_AllAnnotations_Error_32x32_72), Color.DarkRed);
        internal static Bitmap _109_AllAnnotations_Info_32x32_72 => Image(nameof(_109_AllAnnotations_Info_32x32_72), Color.RoyalBlue);
        internal static Bitmap _109_AllAnnotations_RedWarning_256 => Image(nameof(_109_AllAnnotations_RedWarning_256), Color.Red);
        internal static Bitmap _109_AllAnnotations_Warning_32x32_72 => Image(nameof(_109_AllAnnotations_Warning_32x32_72), Color.Orange);
        internal static Bitmap _112_RightArrowLong_Green_32x32_72 => Image(nameof(_112_RightArrowLong_Green_32x32_72), Color.LimeGreen);
        internal static Bitmap _112_Tick_Green_32x32_72 => Image(nameof(_112_Tick_Green_32x32_72), Color.Green);
        internal static Bitmap _1683_Lightbulb_32x32 => Image(nameof(_1683_Lightbulb_32x32), Color.Gold);
        internal static Bitmap Annotation_New => Image(nameof(Annotation_New), Color.Khaki);
        internal static Bitmap base_asterick_32 => Image(nameof(base_asterick_32), Color.DarkGray);
        internal static Bitmap base_bubble => Image(nameof(base_bubble), Color.LightSkyBlue);
        internal static Bitmap base_cog_32 => Image(nameof(base_cog_32), Color.SlateGray);
        internal static Bitmap base_scroll_32 => Image(nameof(base_scroll_32), Color.Tan);
        internal static Bitmap search => Image(nameof(search), Color.MediumPurple);
        internal static Bitmap Task_Inspector_Suggestion => Image(nameof(Task_Inspector_Suggestion), Color.DeepSkyBlue);
        internal static Bitmap RaoPuceDroite => Image(nameof(RaoPuceDroite), Color.Black);
        internal static Bitmap RaoPuceGauche => Image(nameof(RaoPuceGauche), Color.DimGray);
    }
}
