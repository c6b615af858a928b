using System.Windows.Forms;

namespace Obneza.Common
{
    /// <summary>
    /// Applies the colour plan to a form. Only the default plan ("默认") exists here; it keeps
    /// the colours that the form's designer set.
    /// </summary>
    public static class ColorPlan
    {
        public static void SetFrmColor(Form form)
        {
        }

        /// <summary>
        /// The plan's gradient for a panel; the default plan keeps the designer's colours.
        /// </summary>
        public static void SetColor4Gradient(Control control)
        {
        }
    }
}
