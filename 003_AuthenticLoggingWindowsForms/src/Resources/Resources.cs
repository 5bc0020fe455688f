/*
 * The window's images. The original art is not in the sources: each image is a blank placeholder,
 * made once and then shared.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Authentic.Logging.Windows.Forms.Resources
{
    /// <summary>
    /// Hands out one bitmap per name, created on first use and kept for the life of the process.
    /// Every read of a property returns the same instance, so a caller that disposes it spoils the
    /// image for everyone.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// The cache is static and shared by all threads; the lock in Image guards every access to
        /// it.
        /// </summary>
        private static readonly Dictionary<string, Bitmap> pImages = new Dictionary<string, Bitmap>();

        private static Bitmap Image(string pNom)
        {
            // Holding the lock across both the lookup and the insert means that two threads asking
            // for a new name get the same bitmap.
            lock (pImages)
            {
                Bitmap lImage;
                if (!pImages.TryGetValue(pNom, out lImage))
                {
                    // Every name gets a 32x32 bitmap whatever its suffix says, so
                    // _010_LowPriority_32x42_72 and _109_AllAnnotations_RedWarning_256 are also
                    // 32x32.
                    lImage = new Bitmap(32, 32);
                    pImages[pNom] = lImage;
                }
                return lImage;
            }
        }

        /// <summary>
        /// nameof passes each property's own name as the key, so every property has its own cache
        /// entry and renaming a property changes only its key.
        /// </summary>
        internal static Bitmap _009_HighPriority_32x32_72 => Image(nameof(_009_HighPriority_32x32_72));
        internal static Bitmap _010_LowPriority_32x42_72 => Image(nameof(_010_LowPriority_32x42_72));
        internal static Bitmap _109_AllAnnotations_Complete_32x32_72 => Image(nameof(_109_AllAnnotations_Complete_32x32_72));
        internal static Bitmap _109_AllAnnotations_Error_32x32_72 => Image(nameof(_109_AllAnnotations_Error_32x32_72));
        internal static Bitmap _109_AllAnnotations_Info_32x32_72 => Image(nameof(_109_AllAnnotations_Info_32x32_72));
        internal static Bitmap _109_AllAnnotations_RedWarning_256 => Image(nameof(_109_AllAnnotations_RedWarning_256));
        internal static Bitmap _109_AllAnnotations_Warning_32x32_72 => Image(nameof(_109_AllAnnotations_Warning_32x32_72));
        internal static Bitmap _112_RightArrowLong_Green_32x32_72 => Image(nameof(_112_RightArrowLong_Green_32x32_72));
        internal static Bitmap _112_Tick_Green_32x32_72 => Image(nameof(_112_Tick_Green_32x32_72));
        internal static Bitmap _1683_Lightbulb_32x32 => Image(nameof(_1683_Lightbulb_32x32));
        internal static Bitmap Annotation_New => Image(nameof(Annotation_New));
        internal static Bitmap base_asterick_32 => Image(nameof(base_asterick_32));
        internal static Bitmap base_bubble => Image(nameof(base_bubble));
        internal static Bitmap base_cog_32 => Image(nameof(base_cog_32));
        internal static Bitmap base_scroll_32 => Image(nameof(base_scroll_32));
        internal static Bitmap search => Image(nameof(search));
        internal static Bitmap Task_Inspector_Suggestion => Image(nameof(Task_Inspector_Suggestion));
        internal static Bitmap RaoPuceDroite => Image(nameof(RaoPuceDroite));
        internal static Bitmap RaoPuceGauche => Image(nameof(RaoPuceGauche));
    }
}
