namespace A600_CAT1_04_debugger
{
    partial class MainForm
    {
        private void InitializeComponent()
        {
        }
    }
}
