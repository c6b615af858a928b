/*
 * Serves the program's named images as properties. Each getter builds and returns a new Bitmap of
 * a fixed size with nothing drawn on it, and this happens on every read. No instance is cached, so
 * two reads of the same property never give back the same object, and each caller owns the bitmap
 * it receives.
 */
using System.Drawing;

namespace Obneza.Meal.Properties
{
    /// <summary>
    /// The program's images. The art is missing: each is a blank placeholder.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Backs every 32-pixel property. It creates a new 32×32 Bitmap on each call, so no
        /// property shares an instance with another or with a later read.
        /// </summary>
        private static Bitmap Blank()
        {
            return new Bitmap(32, 32);
        }

        internal static Bitmap 大厅空闲 { get { return Blank(); } }

        internal static Bitmap 大厅就餐 { get { return Blank(); } }

        internal static Bitmap 大厅结账 { get { return Blank(); } }

        internal static Bitmap 大厅预订 { get { return Blank(); } }

        internal static Bitmap 包间空闲 { get { return Blank(); } }

        internal static Bitmap 包间就餐 { get { return Blank(); } }

        internal static Bitmap 包间结账 { get { return Blank(); } }

        internal static Bitmap 包间预订 { get { return Blank(); } }

        internal static Bitmap F大厅空闲 { get { return Blank(); } }

        internal static Bitmap F大厅就餐 { get { return Blank(); } }

        internal static Bitmap F大厅结账 { get { return Blank(); } }

        internal static Bitmap F大厅预订 { get { return Blank(); } }

        internal static Bitmap F包间空闲 { get { return Blank(); } }

        internal static Bitmap F包间就餐 { get { return Blank(); } }

        internal static Bitmap F包间结账 { get { return Blank(); } }

        internal static Bitmap F包间预订 { get { return Blank(); } }

        internal static Bitmap F大厅就餐01 { get { return Blank(); } }

        internal static Bitmap F包间就餐02 { get { return Blank(); } }

        internal static Bitmap return_40_695652173913px_1157313_easyicon_net { get { return Blank(); } }

        /// <summary>
        /// The last three properties skip Blank and size their own bitmaps: 72, 73 and 70 pixels
        /// square.
        /// </summary>
        internal static Bitmap keyboard_72px_1200378_easyicon_net { get { return new Bitmap(72, 72); } }

        internal static Bitmap arrow_thick_thin_up_73_282442748092px_1189150_easyicon_net { get { return new Bitmap(73, 73); } }

        internal static Bitmap h70_left { get { return new Bitmap(70, 70); } }
    }
}
