/*
 * Builds a parameter box for one group of AT commands and runs the command dialogue through two
 * callbacks: txString sends a command line, and rxLine is given end flags and a wait time and
 * returns the reply text. The constructor creates each row's controls once, and relayout stacks
 * the rows that are shown. Inquiries split the "+NAME:" reply with splitFields and load it into
 * the inputs through setValue; set commands send the text that values builds. Each row's check box
 * turns green or red with the outcome. The same values text feeds saved files and net items, and
 * ParaLoadToBox reads a saved line back into the inputs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace A600_CAT1_04_debugger
{
    /// <summary>
    /// One parameter box: a row (check box, captions, inputs) for each at_info entry of its group.
    /// Inquiry is "AT+NAME=?\r\n", set "AT+NAME=v1,v2\r\n" with "str" values quoted. With a
    /// non-empty AT command password it goes first, bare: "AT+NAME=pwd,?\r\n", "AT+NAME=pwd,v1,v2\r\n".
    /// </summary>
    public class AT_Cmd : UserControl
    {
        /// <summary>
        /// One command's description. captions, kinds and defaults are indexed per parameter and
        /// must be at least as long as captions. choices[i] is read only where kinds[i] is "sel".
        /// </summary>
        public class at_cmd_info
        {
            public delegate object inq_cb_t(string[] paras);

            internal string name;
            internal bool canInq;
            internal bool canSet;
            internal string[] captions;
            internal string[] kinds;
            internal string[] groups;
            internal string description;
            internal string[] inqEndFlags;
            internal string[] setEndFlags;
            internal int inqWaitTime;
            internal int setWaitTime;
            internal string[][] choices;
            internal string[] defaults;
            internal inq_cb_t inq_cb;
            internal bool show;
            internal bool saveToFile;

            public at_cmd_info(string name, string ops, string[] paraNames, string[] paraTypes,
                string groups, string description, string[] inqEndFlags, string[] setEndFlags, object unused,
                int inqWaitTime, int setWaitTime, int unused2, string[][] selItems, string[] defaultValues,
                inq_cb_t inq_cb, bool show, bool saveToFile)
            {
                this.name = name;
                // ops is matched by substring, so "inq,set" enables both inquiry and set.
                canInq = ops.Contains("inq");
                canSet = ops.Contains("set");
                captions = paraNames;
                kinds = paraTypes;
                // Split on ',' without trimming, so "UT, NET" yields " NET", which fails the exact
                // group match in the AT_Cmd constructor.
                this.groups = groups.Split(',');
                this.description = description;
                this.inqEndFlags = inqEndFlags;
                this.setEndFlags = setEndFlags;
                this.inqWaitTime = inqWaitTime;
                this.setWaitTime = setWaitTime;
                choices = selItems;
                defaults = defaultValues;
                this.inq_cb = inq_cb;
                this.show = show;
                this.saveToFile = saveToFile;
            }
        }

        /// <summary>
        /// Controls for one command. captions and boxes run parallel to info.captions. shown starts
        /// from info.show and is changed by showRow.
        /// </summary>
        class row
        {
            public at_cmd_info info;
            public bool shown;
            public CheckBox chk;
            public Label[] captions;
            public Control[] boxes;
        }

        List<row> rows = new List<row>();
        Func<string, int> txString;
        Func<string[], int, string> rxLine;
        CheckBox selectAll;
        Button unSelectAll;
        /// <summary>
        /// Width at the last layout. OnSizeChanged compares against it, so the Height that relayout
        /// sets does not trigger another layout.
        /// </summary>
        int laidWidth = -1;

        // Assigned by MainForm after construction; the events are hooked here.
        public CheckBox chkSelectAll
        {
            get { return selectAll; }
            set
            {
                selectAll = value;
                value.CheckedChanged += delegate { checkAll(value.Checked); };
            }
        }

        public Button btUnSelectAll
        {
            get { return unSelectAll; }
            set
            {
                unSelectAll = value;
                // Unchecking selectAll already runs checkAll(false) through its CheckedChanged
                // handler, but only if it was checked. The explicit call covers a box that was
                // already clear. selectAll must be assigned before this button is clicked.
                value.Click += delegate { selectAll.Checked = false; checkAll(false); };
            }
        }

        public AT_Cmd(at_cmd_info[] info, Func<byte[], int, int> txBytes, Func<string, int> txString,
            Func<string[], int, string> rxLine, string group)
        {
            this.txString = txString;
            this.rxLine = rxLine;
            foreach (at_cmd_info c in info)
            {
                // Exact, case-sensitive match against the entry's split group list; rows keep the
                // order of info.
                if (Array.IndexOf(c.groups, group) < 0)
                    continue;
                row r = new row { info = c, shown = c.show, chk = new CheckBox { Text = c.description },
                    captions = new Label[c.captions.Length], boxes = new Control[c.captions.Length] };
                Controls.Add(r.chk);
                for (int i = 0; i < c.captions.Length; i++)
                {
                    r.captions[i] = new Label { Text = c.captions[i] };
                    // A "sel" parameter gets a drop-down list, which only accepts listed items;
                    // any other kind gets a free text box.
                    if (c.kinds[i] == "sel")
                    {
                        ComboBox cb = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                        cb.Items.AddRange(c.choices[i]);
                        r.boxes[i] = cb;
                    }
                    else
                    {
                        r.boxes[i] = new TextBox();
                    }
                    // For a drop-down, a default that is missing from choices is appended so that
                    // it can still be selected.
                    setValue(r.boxes[i], c.defaults[i]);
                    Controls.Add(r.captions[i]);
                    Controls.Add(r.boxes[i]);
                }
                rows.Add(r);
            }
            relayout();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (Width != laidWidth)
                relayout();
        }

        // Stacks the shown rows (captions left, inputs right) and fits Height to them.
        void relayout()
        {
            // Example: with Width 600, lw is 270, captions sit at x 20 and inputs at x 300 with
            // width 296. Each shown row takes 24 for the check box, max(caption height + 3, input
            // height) + 4 per parameter, then 6.
            int y = 4;
            int w = Width;
            int lw = w / 2 - 30;

            laidWidth = w;
            foreach (row r in rows)
            {
                r.chk.Visible = r.shown;
                for (int i = 0; i < r.boxes.Length; i++)
                {
                    r.captions[i].Visible = r.shown;
                    r.boxes[i].Visible = r.shown;
                }
                // Hidden rows keep their controls but take no vertical space.
                if (!r.shown)
                    continue;
                r.chk.SetBounds(0, y, w, 22);
                y += 24;
                for (int i = 0; i < r.boxes.Length; i++)
                {
                    // Captions are measured with word wrap at width lw, so a long caption grows
                    // taller instead of running under the input.
                    int lh = TextRenderer.MeasureText(r.captions[i].Text, Font, new Size(lw, 0),
                        TextFormatFlags.WordBreak).Height;
                    r.captions[i].SetBounds(20, y + 3, lw, lh);
                    r.boxes[i].SetBounds(w / 2, y, w / 2 - 4, r.boxes[i].Height);
                    y += Math.Max(lh + 3, r.boxes[i].Height) + 4;
                }
                y += 6;
            }
            Height = y;
        }

        static void setValue(Control box, string v)
        {
            ComboBox cb = box as ComboBox;
            if (cb == null)
            {
                box.Text = v;
                return;
            }
            // A value the choices lack is added, so a device's value still shows.
            if (!cb.Items.Contains(v))
                cb.Items.Add(v);
            cb.SelectedItem = v;
        }

        // Splits on commas outside double quotes and strips one pair of quotes from each field.
        static string[] splitFields(string s)
        {
            List<string> fields = new List<string>();
            bool quoted = false;
            int start = 0;
            // Runs to i == s.Length so the last field is emitted. An empty string gives one empty
            // field, and a trailing comma gives a trailing empty field.
            for (int i = 0; i <= s.Length; i++)
            {
                if (i == s.Length || (s[i] == ',' && !quoted))
                {
                    string f = s.Substring(start, i - start);
                    // Example: "a,b",5,"c" gives a,b then 5 then c. Quotes that do not wrap the
                    // whole field are kept.
                    if (f.Length >= 2 && f[0] == '"' && f[f.Length - 1] == '"')
                        f = f.Substring(1, f.Length - 2);
                    fields.Add(f);
                    start = i + 1;
                }
                else if (s[i] == '"')
                {
                    quoted = !quoted;
                }
            }
            return fields.ToArray();
        }

        // "v1,v2" from the row's inputs, "str" values in double quotes.
        static string values(row r)
        {
            string s = "";
            for (int i = 0; i < r.boxes.Length; i++)
            {
                string v = r.boxes[i].Text;
                s += (i > 0 ? "," : "") + (r.info.kinds[i] == "str" ? "\"" + v + "\"" : v);
            }
            return s;
        }

        static string pwdField(string pwd)
        {
            // Null or empty adds nothing; otherwise the password plus a comma goes before ? or the
            // values.
            return string.IsNullOrEmpty(pwd) ? "" : pwd + ",";
        }

        // Called on the UI thread or a worker thread: controls only through Invoke.
        bool inquire(row r, string pwd)
        {
            at_cmd_info c = r.info;
            txString("AT+" + c.name + "=" + pwdField(pwd) + "?\r\n");
            string rsp = rxLine(c.inqEndFlags, c.inqWaitTime);
            int p = rsp.IndexOf("+" + c.name + ":");
            // OK needs "\r\nOK" after the "+NAME:" header. That also guarantees a "\r\n" after the
            // header, which the line cut below depends on.
            bool ok = p >= 0 && rsp.IndexOf("\r\nOK", p) > 0;
            string[] v = null;
            if (ok)
            {
                // Skips "+", the name and ":". With "+BAUD:9600,8\r\n\r\nOK" the first line left
                // is 9600,8. A space after the colon would stay on the first field.
                rsp = rsp.Substring(p + c.name.Length + 2);
                v = splitFields(rsp.Substring(0, rsp.IndexOf("\r\n")));
            }
            // Invoke runs on the UI thread and blocks until it finishes. Extra reply fields are
            // ignored, and when there are fewer fields the remaining inputs keep their text.
            Invoke((MethodInvoker)delegate
            {
                for (int i = 0; ok && i < v.Length && i < r.boxes.Length; i++)
                    setValue(r.boxes[i], v[i]);
                r.chk.ForeColor = ok ? Color.Green : Color.Red;
            });
            // Runs on the calling thread, and only after the inputs are updated for a successful
            // reply.
            if (ok && c.inq_cb != null)
                c.inq_cb(v);
            return ok;
        }

        void clearMarks()
        {
            Invoke((MethodInvoker)delegate
            {
                foreach (row r in rows)
                    r.chk.ForeColor = Color.Empty;
            });
        }

        void checkAll(bool on)
        {
            foreach (row r in rows)
                r.chk.Checked = on && r.shown;
        }

        /// <summary>
        /// Queries checked rows one after another, each waiting for its reply. Rows without inquiry
        /// support are skipped.
        /// </summary>
        public void showCheckedParas_Inq(string pwd)
        {
            clearMarks();
            foreach (row r in rows)
            {
                if (r.chk.Checked && r.info.canInq)
                    inquire(r, pwd);
            }
        }

        /// <summary>
        /// Reads and colours the check boxes directly rather than through Invoke.
        /// </summary>
        public void showCheckedParas_Set(string pwd)
        {
            clearMarks();
            foreach (row r in rows)
            {
                if (!r.chk.Checked || !r.info.canSet)
                    continue;
                txString("AT+" + r.info.name + "=" + pwdField(pwd) + values(r) + "\r\n");
                string rsp = rxLine(r.info.setEndFlags, r.info.setWaitTime);
                // Green only when the reply contains "OK" and nowhere contains "ERROR".
                r.chk.ForeColor = rsp.IndexOf("OK") >= 0 && rsp.IndexOf("ERROR") < 0 ? Color.Green : Color.Red;
            }
        }

        /// <summary>
        /// Queries every row that supports inquiry, whether checked or shown, without a password.
        /// Returns -1 if any query fails but still tries the rest.
        /// </summary>
        public int ParaInit()
        {
            int res = 0;
            clearMarks();
            foreach (row r in rows)
            {
                if (r.info.canInq && !inquire(r, ""))
                    res = -1;
            }
            return res;
        }

        // The rows written to parameter files: all of them, or the checked ones.
        List<row> fileRows(bool checkedOnly)
        {
            // Only rows marked saveToFile, in row order.
            return rows.FindAll(r => r.info.saveToFile && (!checkedOnly || r.chk.Checked));
        }

        string saveLines(bool checkedOnly)
        {
            string s = "";
            foreach (row r in fileRows(checkedOnly))
                s += "AT+" + r.info.name + "=" + values(r) + "\r\n";
            return s;
        }

        public string AllParasSave() { return saveLines(false); }
        public string AllCheckedParasSave() { return saveLines(true); }

        /// <summary>
        /// Example: "AT+BAUD=9600,8\r\n" fills BAUD's two inputs and returns "OK". Unknown or
        /// unsaved names give "notFound". A missing "=" or a wrong field count gives "formetERR".
        /// Hidden rows load too.
        /// </summary>
        public string ParaLoadToBox(string line)
        {
            line = line.TrimEnd('\r', '\n');
            if (!line.StartsWith("AT+"))
                return "notFound";
            int eq = line.IndexOf('=');
            string name = eq < 0 ? line.Substring(3) : line.Substring(3, eq - 3);
            row r = fileRows(false).Find(x => x.info.name == name);
            if (r == null)
                return "notFound";
            if (eq < 0)
                return "formetERR";
            string[] v = splitFields(line.Substring(eq + 1));
            if (v.Length != r.boxes.Length)
                return "formetERR";
            for (int i = 0; i < v.Length; i++)
                setValue(r.boxes[i], v[i]);
            return "OK";
        }

        // Items for save_netAtFile, which packs them between "datas":{" and "},} so each reads
        // NAME":"v1,v2"," (inner quotes escaped) and the frame reads {"NAME":"v1,v2","NAME2":"...",""},}.
        List<string> netItems(bool checkedOnly)
        {
            // Example: BAUD with values "a",1 gives BAUD":"\"a\",1",".
            return fileRows(checkedOnly).ConvertAll(r => r.info.name + "\":\"" + values(r).Replace("\"", "\\\"") + "\",\"");
        }

        public List<string> AllParasSaveNet() { return netItems(false); }
        public List<string> AllCheckedParasSaveNet() { return netItems(true); }

        // For paraCfgForm: the rows' descriptions and whether they show.
        public int rowCount { get { return rows.Count; } }
        public string rowText(int i) { return rows[i].info.description; }
        public bool rowShown(int i) { return rows[i].shown; }

        /// <summary>
        /// A row that is hidden is also unchecked, so queries and sets skip it. relayout then moves
        /// the remaining rows up.
        /// </summary>
        public void showRow(int i, bool show)
        {
            rows[i].shown = show;
            if (!show)
                rows[i].chk.Checked = false;
            relayout();
        }
    }
}
