using System.Windows.Forms;

namespace Obneza.Generic
{
    /// <summary>
    /// Makes a text box take numbers only: digits, and a decimal point and a leading minus sign
    /// where allowed.
    /// </summary>
    public static class NumeralTextBox
    {
        public static void Numeralization(TextBox textBox, bool allowPoint = true, bool allowMinus = false)
        {
            textBox.KeyPress += delegate (object sender, KeyPressEventArgs e)
            {
                char key = e.KeyChar;
                if (char.IsDigit(key) || char.IsControl(key))
                {
                    return;
                }
                if (allowPoint && key == '.' && textBox.Text.IndexOf('.') < 0)
                {
                    return;
                }
                if (allowMinus && key == '-' && textBox.SelectionStart == 0 && textBox.Text.IndexOf('-') < 0)
                {
                    return;
                }
                e.Handled = true;
            };
        }
    }
}
