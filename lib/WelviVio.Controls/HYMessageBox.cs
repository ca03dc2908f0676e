namespace WelviVio.Controls
{
    /// <summary>The message box the add-in shows its notices in (the same as HongYe.Controls').</summary>
    public static class HYMessageBox
    {
        public static System.Windows.Forms.DialogResult Show(string text)
        {
            return HongYe.Controls.HYMessageBox.Show(text);
        }
    }
}
