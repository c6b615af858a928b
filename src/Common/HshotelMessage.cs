/*
 * Shows the program's message boxes, each under the same caption, "提示". The methods differ only in
 * their buttons, their icon and whether they return the user's choice.
 */
using System.Windows.Forms;

namespace Obneza.Generic
{
    /// <summary>
    /// The program's message boxes.
    /// </summary>
    public static class HshotelMessage
    {
        public static void CheckInformationMessage(string message)
        {
            MessageBox.Show(message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Asks a yes/no question; true when the answer is yes.
        /// </summary>
        public static bool DeleteQueryMessage(string message, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button2)
        {
            // The default is the second button, No, so pressing Enter does not confirm unless the
            // caller picks another default.
            return MessageBox.Show(message, "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question, defaultButton) == DialogResult.Yes;
        }

        /// <summary>
        /// Returns the raw DialogResult with Yes as the default button, unlike DeleteQueryMessage.
        /// </summary>
        public static DialogResult ShowYesNo(string message)
        {
            return MessageBox.Show(message, "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        public static DialogResult ShowYesNoCancel(string message)
        {
            return MessageBox.Show(message, "提示", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        public static void ReadFaltMessage(string message)
        {
            MessageBox.Show(message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void SaveFaltMessage(string message)
        {
            // Prefixes a fixed failure phrase, so callers pass only the reason.
            MessageBox.Show("保存失败，" + message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
