using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace A600_CAT1_04_debugger
{
    public class AT_Cmd : UserControl
    {
        public class at_cmd_info
        {
            public delegate object inq_cb_t(string[] paras);

            public at_cmd_info(string name, string ops, string[] paraNames, string[] paraTypes,
                string groups, string description, string[] inqEndFlags, string[] setEndFlags, object unused,
                int inqWaitTime, int setWaitTime, int unused2, string[][] selItems, string[] defaultValues,
                inq_cb_t inq_cb, bool show, bool saveToFile)
            {
                throw new NotImplementedException();
            }
        }

        public CheckBox chkSelectAll;
        public Button btUnSelectAll;

        public AT_Cmd(at_cmd_info[] info, Func<byte[], int, int> txBytes, Func<string, int> txString,
            Func<string[], int, string> rxLine, string group)
        {
            throw new NotImplementedException();
        }

        public void showCheckedParas_Inq(string pwd) { throw new NotImplementedException(); }
        public void showCheckedParas_Set(string pwd) { throw new NotImplementedException(); }
        public int ParaInit() { throw new NotImplementedException(); }
        public string AllParasSave() { throw new NotImplementedException(); }
        public string AllCheckedParasSave() { throw new NotImplementedException(); }
        public string ParaLoadToBox(string line) { throw new NotImplementedException(); }
        public List<string> AllParasSaveNet() { throw new NotImplementedException(); }
        public List<string> AllCheckedParasSaveNet() { throw new NotImplementedException(); }
    }
}
