using System.Drawing;

namespace Obneza.Meal.Properties
{
    /// <summary>
    /// The program's images. The art is missing: each is a blank placeholder.
    /// </summary>
    internal static class Resources
    {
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
    }
}
