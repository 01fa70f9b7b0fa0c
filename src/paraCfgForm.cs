using System.Drawing;
using System.Windows.Forms;

namespace A600_CAT1_04_debugger
{
    /// <summary>
    /// Lists one box's parameters, each with a check box that shows or hides its row. MainForm
    /// keeps one instance, so closing it only hides it.
    /// </summary>
    public class paraCfgForm : Form
    {
        public paraCfgForm(AT_Cmd[] boxes)
        {
            AutoScroll = true;
            ClientSize = new Size(400, 480);
            StartPosition = FormStartPosition.CenterScreen;
            FormClosing += delegate (object sender, FormClosingEventArgs e)
            {
                e.Cancel = true;
                Hide();
            };
        }

        public void paraList(AT_Cmd box, Button button)
        {
            Text = button.Text;
            while (Controls.Count > 0)
                Controls[0].Dispose();
            AutoScrollPosition = Point.Empty;
            for (int i = 0; i < box.rowCount; i++)
            {
                int n = i;
                CheckBox chk = new CheckBox { Text = box.rowText(i), Checked = box.rowShown(i), AutoSize = true,
                    Location = new Point(12, 8 + i * 24) };
                chk.CheckedChanged += delegate { box.showRow(n, chk.Checked); };
                Controls.Add(chk);
            }
        }
    }
}
