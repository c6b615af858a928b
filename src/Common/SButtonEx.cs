using System.Drawing;
using System.Windows.Forms;

namespace Obneza.Generic
{
    /// <summary>
    /// The program's button: a Button that keeps the look settings its designers set.
    /// </summary>
    public class SButtonEx : Button
    {
        public Color GlowColor { get; set; }

        public Color InnerBorderColor { get; set; }

        public Color OuterBorderColor { get; set; }

        public Color ShineColor { get; set; }

        public bool LeftOrRight { get; set; }

        public bool PaintImg { get; set; }

        public bool Selected { get; set; }

        public string Tabno1 { get; set; }
    }
}
