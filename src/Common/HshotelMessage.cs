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

        public static void SaveFaltMessage(string message)
        {
            MessageBox.Show("保存失败，" + message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
