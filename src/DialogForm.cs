using System;
using System.Windows.Forms;

namespace A600_CAT1_04_debugger
{
    public class DialogForm : Form
    {
        public string outText = "";
        public Label title = new Label();
        public Label stateText = new Label();
        public Action bfclose_cb;

        public DialogForm(string title, string prompt, string text) { }
        public DialogForm(string title, string instruction, int ms) { }
        public DialogForm(int ms) { }
    }
}
