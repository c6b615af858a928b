using System.Windows.Forms;

namespace Obneza.Generic
{
    /// <summary>
    /// Puts the input method of a control's window into the state the soft keyboard types in.
    /// X has no per-window input-method state to set, so nothing changes here.
    /// </summary>
    public static class clsIme
    {
        public static void SetIme(Control control)
        {
        }
    }
}
