using System.Windows.Forms;

namespace HongYe.Controls
{
    /// <summary>The message box the add-in shows its notices in.</summary>
    public static class HYMessageBox
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }
    }
}
