using System;
using System.Windows.Forms;

namespace A600_CAT1_04_debugger
{
    public class paraCfgForm : Form
    {
        public paraCfgForm(AT_Cmd[] boxes) { }
        public void paraList(AT_Cmd box, Button button) { throw new NotImplementedException(); }
    }
}
