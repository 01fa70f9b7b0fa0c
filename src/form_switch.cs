using System;
using System.Windows.Forms;

namespace A600_CAT1_04_debugger
{
    public enum CtlType
    {
        ctltype_comb,
        ctltype_text,
    }

    public class form_switch : Form
    {
        public form_switch(string title, string text, string[] buttons) { }
        public new string ShowDialog() { throw new NotImplementedException(); }
        public string[] ShowDialog(string[] para_txt, CtlType[] ctltypes, string[] values) { throw new NotImplementedException(); }
    }
}
