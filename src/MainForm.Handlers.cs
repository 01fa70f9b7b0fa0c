/*
 * Drives the main window of a serial AT-command tool. It lets the user drag the window, send typed
 * text or hex bytes to the serial port once or on a timer, and read or write device parameters
 * through the AT_Cmd boxes g_cmdBoxUT, UART, NET, ETH, MQTT and SMS. Parameter sets are exported
 * as .at text or as packed .jat frames and loaded back by handing each command to the boxes in
 * turn; MainForm_FormClosed writes the parameters to lastSelectedParamsfile and MainForm_Load
 * reads them back at the next start. Long serial exchanges, such as bulk reads, version queries
 * and local or HTTP firmware updates, run on background threads that report through
 * messagebox_show and the update helper.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

namespace A600_CAT1_04_debugger
{
    public partial class MainForm : Form
    {
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Blocks the UI thread for one second before the saved parameters are loaded.
            Thread.Sleep(1000);
            // This restores the parameter set that MainForm_FormClosed writes to
            // lastSelectedParamsfile.
            atfileLoadToboxes(lastSelectedParamsfile);
		}

		/// <summary>
		/// Starts a window drag by recording the window position and the cursor position;
		/// MainForm_MouseMove moves the window by the cursor's offset from this point while
		/// mouseDown stays true.
		/// </summary>
		private void MainForm_MouseDown(object sender, MouseEventArgs e)
        {
            mouseDown = true;

            winPx = this.Location.X;
            winPy = this.Location.Y;

            // Control.MousePosition is in screen coordinates, so the offset does not shift when
            // the form itself moves, as a form-relative e.Location would.
            mousePx = Control.MousePosition.X;
            mousePy = Control.MousePosition.Y;
        }
        private void MainForm_MouseUp(object sender, MouseEventArgs e)
        {
            mouseDown = false;    
        }
        private void MainForm_MouseMove(object sender, MouseEventArgs e)
        {
            if (mouseDown)
            {
                int tpx = Control.MousePosition.X;
                int tpy = Control.MousePosition.Y;

                // Example: window at (100,100), cursor moving from (500,300) to (510,295) puts the
                // window at (110,95).
                winPx += tpx - mousePx;
                winPy += tpy - mousePy;

                this.Location = new Point(winPx, winPy);

                // The cursor is sampled again so the next move adds only the new offset and not
                // the whole drag again.
                mousePx = Control.MousePosition.X;
                mousePy = Control.MousePosition.Y;
            }
        }

        /// <summary>
        /// Maps the clicked button's name to its parameter box and opens the shared paraShowform
        /// listing that box's parameters; the button is passed along as well, and a sender that is
        /// not a Button or has an unlisted name does nothing.
        /// </summary>
        private void btParaShow_Click(object sender, EventArgs e)
        {
            Button tb = sender as Button;
            if(tb == null)
                return;
            
            switch (tb.Name)
            {
                case "btUTParaShow":
                    paraShowform.Visible = true;
                    paraShowform.paraList(g_cmdBoxUT, tb);
                    break;
                case "btUARTParaShow":
                    paraShowform.Visible = true;
                    paraShowform.paraList(g_cmdBoxUART, tb);
                    break;
                case "btNETParaShow":
                    paraShowform.Visible = true;
                    paraShowform.paraList(g_cmdBoxNET, tb);
                    break;
                case "btETHParaShow":
                    paraShowform.Visible = true;
                    paraShowform.paraList(g_cmdBoxETH, tb);
                    break;
                case "btMQTTParaShow":
                    paraShowform.Visible = true;
                    paraShowform.paraList(g_cmdBoxMQTT, tb);
                    break;
                case "btSMSParaShow":
                    paraShowform.Visible = true;
                    paraShowform.paraList(g_cmdBoxSMS, tb);
                    break;
            }
        }

        private void btSearchParas_Click(object sender, EventArgs e)
        {
            TabPage tab = this.tabParaBoxes.SelectedTab;
            Panel tp;
            AT_Cmd tabbox = null;            

            // Reading and setting parameters talks to the device, so the serial port must already
            // be open.
            if (uart.port.IsOpen == false)
            {
                messagebox_show("请先打开串口！");
                return;
            }
            
            // Looks only at AT_Cmd controls that sit directly inside a Panel placed directly on
            // the selected tab; if there are several, the last one found is used.
            foreach (Control tpc in tab.Controls)
            {                
                if(tpc is Panel)
                {
                    tp = tpc as Panel;
                    foreach(Control item in tp.Controls)
                    {
                        if(item is AT_Cmd)
                        {
                            tabbox = item as AT_Cmd;
                        }
                    }
                }
            }

            if(tabbox == null)
                return;

            // The form is disabled while the synchronous query runs on the UI thread, so no other
            // button can start a second exchange, and enabled again afterwards.
            this.Enabled = false;
            tabbox.showCheckedParas_Inq(nowATPwd);
            this.Enabled = true;
        }

        /// <summary>
        /// Mirrors btSearchParas_Click but writes the checked parameters of the current tab's
        /// AT_Cmd box with showCheckedParas_Set instead of querying them.
        /// </summary>
        private void btSetParas_Click(object sender, EventArgs e)
        {
            TabPage tab = this.tabParaBoxes.SelectedTab;

            Panel tp;
            AT_Cmd tabbox = null;    

            if (uart.port.IsOpen == false)
            {
                messagebox_show("请先打开串口！");
                return;
            }

            foreach (Control tpc in tab.Controls)
            {                
                if(tpc is Panel)
                {
                    tp = tpc as Panel;
                    foreach(Control item in tp.Controls)
                    {
                        if(item is AT_Cmd)
                        {
                            tabbox = item as AT_Cmd;
                        }
                    }
                }
            }

            if(tabbox == null)
                return;

            this.Enabled = false;
            tabbox.showCheckedParas_Set(nowATPwd);
            this.Enabled = true;
        }

        /// <summary>
        /// Shows a modal message box and returns once it is closed; it is also called from the
        /// worker threads below.
        /// </summary>
        private void messagebox_show(string show)
        {
            DialogResult ret = MessageBox.Show(show);
            if (ret == DialogResult.OK)
            {
                Thread.Sleep(1);
            }
        }

        private void LoadAllParasTripItem_Click(object sender, EventArgs e)
        {
            if (uart.port.IsOpen == false)
            {
                messagebox_show("请先打开串口！");
                return;
            }

            // The progress dialog is sized from the length of at_info; the worker thread started
            // below does the reading while ShowDialog blocks this handler.
            DialogForm stateform = new DialogForm(at_info.Length * 400);

            string err = "";

            // The worker first polls until the form has a handle, has child controls and reports
            // an accessibility state of None, and only then touches the boxes.
            Thread th = new Thread(delegate ()
            {
                while (!(this.IsHandleCreated))
                {
                    Thread.Sleep(1);
                }

                while (!(this.HasChildren))
                {
                    Thread.Sleep(1);
                }

                while (!(this.AccessibilityObject.State == AccessibleStates.None))
                {
                    Thread.Sleep(1);
                }

                // Every box is initialised even if an earlier one fails, and each negative
                // ParaInit result adds one line to err; for example, failures in UART and MQTT
                // leave two lines.
                if (g_cmdBoxUT.ParaInit() < 0)
                {
                    err += "g_cmdBoxUT 参数初始化失败！\r\n";
                }

                if (g_cmdBoxUART.ParaInit() < 0)
                {
                    err += "g_cmdBoxUART 参数初始化失败！\r\n";
                }                

                if (g_cmdBoxNET.ParaInit() < 0)
                {
                    err += "g_cmdBoxNET 参数初始化失败！\r\n";
                }

                if (g_cmdBoxETH.ParaInit() < 0)
                {
                    err += "g_cmdBoxETH 参数初始化失败！\r\n";
                }

                if (g_cmdBoxMQTT.ParaInit() < 0)
                {
                    err += "g_cmdBoxMQTT 参数初始化失败！\r\n";
                }

                if (g_cmdBoxSMS.ParaInit() < 0)
                {
                    err += "g_cmdBoxSMS 参数初始化失败！\r\n";
                }

            });

            // The closing callback reads err, which the worker thread fills through the same
            // captured variable, and reports either the list of failed boxes or success.
            stateform.bfclose_cb = delegate ()
            {
                if(err != "")
                {
                    this.messagebox_show(err);
                }
                else
                {
                    this.messagebox_show("读取参数成功！");
                }
            };

            th.Start();
            stateform.ShowDialog();
        }

        /// <summary>
        /// Joins AllParasSave of the UT, UART, NET, ETH and MQTT boxes, leaving out the SMS box,
        /// into the text format that atfileLoadToboxes reads back.
        /// </summary>
        private void SaveAllParasAsFileTripItem_Click(object sender, EventArgs e)
        {
            FileStream tFileStream;

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            String tstr = "";

            tstr += g_cmdBoxUT.AllParasSave();
            tstr += g_cmdBoxUART.AllParasSave();
            tstr += g_cmdBoxNET.AllParasSave();
            tstr += g_cmdBoxETH.AllParasSave();
            tstr += g_cmdBoxMQTT.AllParasSave();

            saveFileDialog.FileName = "All_ATcmds.at";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Any existing file is deleted first, so OpenOrCreate always starts from an empty
                // file and no tail of a longer older file is left behind.
                if (File.Exists(saveFileDialog.FileName)) File.Delete(saveFileDialog.FileName);

                tFileStream = new FileStream(saveFileDialog.FileName, FileMode.OpenOrCreate);
                // Encoding.Default is the system ANSI code page, the same encoding
                // atfileLoadToboxes uses to decode.
                tFileStream.Write(Encoding.Default.GetBytes(tstr), 0, Encoding.Default.GetByteCount(tstr));
                tFileStream.Close();
                tFileStream.Dispose();
            }
        }

        /// <summary>
        /// Same as SaveAllParasAsFileTripItem_Click, but only the checked parameters of the five
        /// boxes are written.
        /// </summary>
        private void SaveAllCheckedAsFileTripItem_Click(object sender, EventArgs e)
        {
            FileStream tFileStream;

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            String tstr = "";


            tstr += g_cmdBoxUT.AllCheckedParasSave();
            tstr += g_cmdBoxUART.AllCheckedParasSave();
            tstr += g_cmdBoxNET.AllCheckedParasSave();
            tstr += g_cmdBoxETH.AllCheckedParasSave();
            tstr += g_cmdBoxMQTT.AllCheckedParasSave();

            saveFileDialog.FileName = "Selected_ATcmds.at";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                if (File.Exists(saveFileDialog.FileName)) File.Delete(saveFileDialog.FileName);

                tFileStream = new FileStream(saveFileDialog.FileName, FileMode.OpenOrCreate);
                tFileStream.Write(Encoding.Default.GetBytes(tstr), 0, Encoding.Default.GetByteCount(tstr));
                tFileStream.Close();
                tFileStream.Dispose();
            }
        }

        /// <summary>
        /// Builds the network form of the parameter list: after a device ID is entered, the
        /// per-parameter strings are packed into frames of at most about 1020 characters,
        /// concatenated without separators and saved. An empty or cancelled ID writes nothing.
        /// </summary>
        private void save_netAtFile(string filename, bool all_f)
        {
            string outString = "";
            DialogForm idform = new DialogForm("设置DeviceId", "请输入设备编号：", "");

            idform.ShowDialog();

            if (idform.outText == null || idform.outText == "")
                return;


            List<string> paraList = new List<string>();

            // all_f chooses between every parameter and only the checked ones; the SMS box is not
            // included either way.
            if (all_f)
            {
                paraList.AddRange(g_cmdBoxUT.AllParasSaveNet());
                paraList.AddRange(g_cmdBoxUART.AllParasSaveNet());
                paraList.AddRange(g_cmdBoxNET.AllParasSaveNet());
                paraList.AddRange(g_cmdBoxETH.AllParasSaveNet());
                paraList.AddRange(g_cmdBoxMQTT.AllParasSaveNet());
            }
            else
            {
                paraList.AddRange(g_cmdBoxUT.AllCheckedParasSaveNet());
                paraList.AddRange(g_cmdBoxUART.AllCheckedParasSaveNet());
                paraList.AddRange(g_cmdBoxNET.AllCheckedParasSaveNet());
                paraList.AddRange(g_cmdBoxETH.AllCheckedParasSaveNet());
                paraList.AddRange(g_cmdBoxMQTT.AllCheckedParasSaveNet());
            }

            int cur_len = 0;        //{"deviceId":"<deviceId>","dataType":"devCfg","packindex":0,"packLen":941,"datas":{"<command1>":"<value>","<command2>":"<value>","<command3>":"<value>",“<commandN>”:“<value>”,}}
            int packindex = 0;
            int i = 0;
            string framestart = "";
            string datapart = "";
            string frameend = "";

            while (true)
            {
                framestart = "{\"deviceId\":\"" + idform.outText + "\",\"dataType\":\"devCfg\",\"packindex\":" + packindex + ",\"packLen\":";
                frameend = ",\"datas\":{\"";
                datapart = "";

                // The base length counts the header, the fixed middle part and the 4 closing
                // characters written at the end of the frame.
                cur_len = framestart.Length + frameend.Length + 4;
                // Parameters are added until the next one would push the count over 1020; i is not
                // reset, so the next frame continues with the first parameter that did not fit.
                for (; i < paraList.Count; i++)
                {
                    if ((cur_len + paraList[i].Length) > 1020)
                        break;

                    datapart += paraList[i];
                    cur_len += paraList[i].Length;
                }
                // The digits of packLen are part of the frame too. Example: if header, middle and
                // closing give 70 and three 300-character parameters fit (970), the next one would
                // reach 1270 and is left out, and 970 plus its 3 digits gives packLen 973, the
                // frame's full length in characters.
                cur_len += cur_len.ToString().Length;

                outString += (framestart + cur_len + frameend + datapart + "\"},}");

                // With no parameters at all, one frame with an empty datas part is written and the
                // loop ends at once.
                if (i == paraList.Count)
                    break;

                packindex++;
            }

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            byte[] btArray;

            saveFileDialog.FileName = filename;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                btArray = Encoding.Default.GetBytes(outString);

                if (File.Exists(saveFileDialog.FileName)) File.Delete(saveFileDialog.FileName);

                FileStream fileStream = new FileStream(saveFileDialog.FileName, FileMode.OpenOrCreate);
                fileStream.Write(btArray, 0, btArray.Length);
                fileStream.Close();
                fileStream.Dispose();
            }
        }

        /// <summary>
        /// Exports every parameter in the network frame format under a default name.
        /// </summary>
        private void SaveNetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            save_netAtFile("All_NetATcmds.jat", true);
        }

        /// <summary>
        /// Exports only the checked parameters in the network frame format.
        /// </summary>
        private void SaveCheckedNetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            save_netAtFile("Selected_NetATcmds.jat", false);
        }

        /// <summary>
        /// Reads an .at text file and feeds it command by command to the parameter boxes. A missing
        /// file is ignored without a message, while an empty file or one that does not begin with
        /// AT is reported.
        /// </summary>
        private void atfileLoadToboxes(string fileName)
        {
            string tstr = "";

            if (File.Exists(fileName) == false)
                return;

			FileStream tFileStream = new FileStream(fileName, FileMode.Open);
			if (tFileStream.Length == 0)
			{
				tFileStream.Close();
				messagebox_show("文件为空！");
			}
			else
			{
                byte[] Bytes = new byte[tFileStream.Length];
                tFileStream.Read(Bytes, 0, Bytes.Length);
                tFileStream.Close();
                tFileStream.Dispose();

                tstr = Encoding.Default.GetString(Bytes);

                if (tstr.IndexOf("AT") != 0)
                {
                    messagebox_show("文件格式错误！");
                    return;
                }

                while (true)
                {
                    string cmdstr;
                    string idstr;

                    if (tstr == null || tstr.Length == 0)
                    {
                        break;
                    }

                    // Each command runs up to and including the CRLF before the next "AT".
                    // Example: "AT+X=1\r\nAT+Y=2\r\n" gives "AT+X=1\r\n" (index 6 plus 2).
                    cmdstr = tstr.Substring(0, tstr.IndexOf("\r\nAT") + 2);
                    idstr = "";

                    // On the last command no "\r\nAT" is found, IndexOf gives -1 and the cut
                    // becomes just "A", so the command is taken up to its own CRLF instead.
                    if (cmdstr == null || cmdstr == "" || cmdstr == "A")
                    {
                        cmdstr = tstr.Substring(0, tstr.IndexOf("\r\n") + 2);
                    }

                    tstr = tstr.Substring(cmdstr.Length);

                    // The boxes are tried in a fixed order, UT, UART, NET, ETH and MQTT. "OK"
                    // means a box took the command and loading moves on, while "formetERR" stops
                    // the whole load. Any other reply passes the command to the next box, and a
                    // command no box accepts is dropped.
                    idstr = g_cmdBoxUT.ParaLoadToBox(cmdstr);

                    if (idstr == "OK")
                    {
                        continue;
                    }
                    else if (idstr == "formetERR")
                    {
                        messagebox_show("文件格式错误！");
                        break;
                    }

                    idstr = g_cmdBoxUART.ParaLoadToBox(cmdstr);

                    if (idstr == "OK")
                    {
                        continue;
                    }
                    else if (idstr == "formetERR")
                    {
                        messagebox_show("文件格式错误！");
                        break;
                    }

                    idstr = g_cmdBoxNET.ParaLoadToBox(cmdstr);

                    if (idstr == "OK")
                    {
                        continue;
                    }
                    else if (idstr == "formetERR")
                    {
                        messagebox_show("文件格式错误！");
                        break;
                    }

                    idstr = g_cmdBoxETH.ParaLoadToBox(cmdstr);

                    if (idstr == "OK")
                    {
                        continue;
                    }
                    else if (idstr == "formetERR")
                    {
                        messagebox_show("文件格式错误！");
                        break;
                    }

                    idstr = g_cmdBoxMQTT.ParaLoadToBox(cmdstr);

                    if (idstr == "OK")
                    {
                        continue;
                    }
                    else if (idstr == "formetERR")
                    {
                        messagebox_show("文件格式错误！");
                        break;
                    }
                }
            }
        }

        private void LoadParasFromFileTripItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // Shows .at files by default, with an option to list all files.
            openFileDialog.Filter = "at文件(*.at)|*.at|所有文件(*.*)|*.*";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                atfileLoadToboxes(openFileDialog.FileName);
            }
        }

        private void helpDTUNoRspTripItem_Click(object sender, EventArgs e)
        {
            // Opens the help window modally.
            helpDTUNoRspTripItemForm tform = new helpDTUNoRspTripItemForm();

            tform.ShowDialog();
        }

        /// <summary>
        /// Edits the stored flag that is sent to bring the device into configuration mode. The flag
        /// is kept as a hex string in intocmdflg.ini in the working directory, and the file is
        /// created if it is missing.
        /// </summary>
        private void IntoCmdSetStrip_Click(object sender, EventArgs e)
        {
            FileStream tFileStream;

            tFileStream = new FileStream("intocmdflg.ini", FileMode.OpenOrCreate);

            DialogForm flgform;
            // An empty or new file pre-fills the dialog with the default hex string; otherwise it
            // shows the stored one.
            if (tFileStream.Length == 0)
            {
                flgform = new DialogForm("设置进入配置模式的标志", "请输入进入配置模式的标志(十六进制字符串格式,最长16bytes)：", "3C2D3E");
            }
            else
            {
                Byte[] filecontent = new Byte[tFileStream.Length];
                tFileStream.Read(filecontent, 0, filecontent.Length);
                string tstr = Encoding.Default.GetString(filecontent);
                flgform = new DialogForm("设置进入配置模式的标志", "请输入进入配置模式的标志(十六进制字符串格式,最长16bytes)：", tstr);
            }
            flgform.ShowDialog();
            // The file is only changed when the entry is non-empty, passes DetectHex and is at
            // most 32 hex characters, which is 16 bytes at two characters per byte.
            if (flgform.outText != "")
            {
                if (strHandle.DetectHex(flgform.outText, false))
                {
                    if (flgform.outText.Length > 32)
                    {
                        messagebox_show("超出最大长度！");
                    }
                    else
                    {
                        // SetLength(0) truncates the file and moves the position back to the
                        // start, so the new flag replaces the old one instead of being appended
                        // after the bytes just read.
                        tFileStream.SetLength(0);
                        tFileStream.Write(Encoding.Default.GetBytes(flgform.outText), 0, flgform.outText.Length);
                    }
                }
                else
                {
                    messagebox_show("格式错误！");
                }
            }

            tFileStream.Close();
            tFileStream.Dispose();
        }

        private void FormTopMost_Click(object sender, EventArgs e)
        {
            FormTopMost.Checked = !FormTopMost.Checked;

            if (FormTopMost.Checked)
            {
                this.TopMost = true;
            }
            else
            {
                this.TopMost = false;
            }
        }

        private void btReset_Click(object sender, EventArgs e)
        {
            // Sends the reset command to the device as text.
            uartTxString("AT+UTRESET\r\n");            
        }

        /// <summary>
        /// Sends the stored hex flag from intocmdflg.ini as raw bytes. If the file is empty, or was
        /// just created empty by OpenOrCreate, the user is told where to set the flag.
        /// </summary>
        private void btIntoCmd_Click(object sender, EventArgs e)
        {
            FileStream tFileStream;

            tFileStream = new FileStream("intocmdflg.ini", FileMode.OpenOrCreate);
            if (tFileStream.Length != 0)
            {
                Byte[] filecontent = new Byte[tFileStream.Length];
                tFileStream.Read(filecontent, 0, filecontent.Length);
                string tstr = Encoding.Default.GetString(filecontent);

                Byte[] sendBytes;

                sendBytes = strHandle.HexStringToBytes(tstr, false);

                uartTxBytes(sendBytes, sendBytes.Length);
            }
            else
            {
                messagebox_show("未设置过进入配置模式的标志，请在菜单栏 编辑 - 自定义进入配置模式标志 设置，或者在配置模式下通过配置选项卡(\"通用参数\"中\"从其他模式进入配置模式的串口帧\")从DTU中读取。");
            }
            tFileStream.Close();
            tFileStream.Dispose();
        }

        /// <summary>
        /// Writes the first string to intocmdflg.ini only when the array has exactly one element,
        /// replacing the old content; it always returns null.
        /// </summary>
        private static object saveIntoCmdFlgWhenLoad(string[] sender)
        {
            FileStream tFileStream;

            if (sender.Length == 1)
            {
                tFileStream = new FileStream("intocmdflg.ini", FileMode.OpenOrCreate);
                tFileStream.SetLength(0);
                tFileStream.Write(Encoding.Default.GetBytes(sender[0]), 0, sender[0].Length);
                tFileStream.Close();
                tFileStream.Dispose();
            }

            return null;
        }

        /// <summary>
        /// Saves all five boxes' parameters to lastSelectedParamsfile in the same .at format so
        /// MainForm_Load can restore them.
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            FileStream tFileStream;
            string str = "";
            str += g_cmdBoxUT.AllParasSave();
            str += g_cmdBoxUART.AllParasSave();
            str += g_cmdBoxNET.AllParasSave();
            str += g_cmdBoxETH.AllParasSave();
            str += g_cmdBoxMQTT.AllParasSave();

            if (File.Exists(lastSelectedParamsfile)) File.Delete(lastSelectedParamsfile);

            tFileStream = new FileStream(lastSelectedParamsfile, FileMode.OpenOrCreate);
            tFileStream.Write(Encoding.Default.GetBytes(str), 0, Encoding.Default.GetByteCount(str));
            tFileStream.Close();
            tFileStream.Dispose();

            // Environment.Exit ends the whole process, including any background threads still
            // running, such as an update or a query.
            Environment.Exit(0);
        }

        private void linkLabelSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Hands the address to the shell, which opens it in the default browser.
            System.Diagnostics.Process.Start("www.vendor-site.example");
        }

        private void linkLabelShop_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Hands the shop address to the shell in the same way.
            System.Diagnostics.Process.Start("http://shop.vendor-store.example");
        }

        /// <summary>
        /// Sends the send box once, as hex bytes or as text depending on sendHexChkBox, and adds
        /// the number of bytes sent to manSendCnt, which grows until btClearSendCnt_Click resets
        /// it.
        /// </summary>
        private void btManSend_Click(object sender, EventArgs e)
        {
            if (uart.port.IsOpen == false)
            {
                messagebox_show("请先打开串口！");
                return;
            }

            if (sendHexChkBox.Checked)
            {
                // In hex mode the text must be valid hex in the spaced form that
                // manSendBox_TextChanged produces.
                if (strHandle.DetectHex(manSendBox.Text, true))
                {
                    Byte[] sendBytes = strHandle.HexStringToBytes(manSendBox.Text, true);
                    uartTxBytes(sendBytes, sendBytes.Length);

                    manSendCnt += sendBytes.Length;
                    labelManSendCnt.Text = "发送字节数：" + manSendCnt;
                }
                else
                {
                    messagebox_show("要发送的内容含有非HEX字符，每两个HEX字符空一格！");
                }
            }
            else
            {
                manSendCnt += uartTxString(manSendBox.Text);
                labelManSendCnt.Text = "发送字节数：" + manSendCnt;
            }
        }

		/// <summary>
		/// Converts the send box contents whenever the mode changes, so the same data appears as
		/// hex or as text.
		/// </summary>
		private void sendHexChkBox_CheckedChanged(object sender, EventArgs e)
		{
            if (sendHexChkBox.Checked)
            {
                // Setting Text raises manSendBox_TextChanged; since Checked is already true, the
                // new hex is then regrouped into space-separated pairs.
                manSendBox.Text = strHandle.ASCIIStringToHexString(manSendBox.Text, true);
            }
            else
            {
                manSendBox.Text = strHandle.HexStringToASCIIString(manSendBox.Text, true);
            }
		}

		/// <summary>
		/// Lets the user convert a log box in place: Yes turns its text into hex, No turns hex back
		/// into ASCII only if the text passes DetectHex, and Cancel leaves it unchanged.
		/// </summary>
		private void txtRxLog_DoubleClick(object sender, EventArgs e)
		{
			TextBox tb = sender as TextBox;
			DialogResult dr = MessageBox.Show("注意！\r\n\r\n当前将执行以下操作：\r\n1、点击“是”按钮，将输入的文本转换为HEX模式的数据。\r\n2、点击“否”按钮，将当前视为HEX数据，转换为ASCII字符串，如果此文本不符合HEX规范，不作任何转换。\r\n3、点击“取消”按钮，不作任何转换。", "格式转换提示", MessageBoxButtons.YesNoCancel);
			if (DialogResult.Yes == dr)
			{
				tb.Text = strHandle.ASCIIStringToHexString(tb.Text, false);
			}
			if (DialogResult.No == dr)
			{
				if (strHandle.DetectHex(tb.Text, false))
				{
					tb.Text = strHandle.HexStringToASCIIString(tb.Text, false);
				}
			}
		}

        /// <summary>
        /// Timer callback for repeated sending, doing the same work as btManSend_Click. The label
        /// is updated through update.UpdateText rather than directly, as a System.Timers.Timer
        /// callback can run off the UI thread.
        /// </summary>
        private void mainSendTimer_cb(Object sender, ElapsedEventArgs e)
        {
            if (uart.port.IsOpen == false)
            {
                // The timer is stopped before the modal prompt, so later ticks do not raise more
                // prompts while the first one is open.
                mainSendTimer.Enabled = false;
                messagebox_show("请先打开串口！");
                return;
            }

            if (sendHexChkBox.Checked)
            {
                if (strHandle.DetectHex(manSendBox.Text, true))
                {
                    Byte[] sendBytes = strHandle.HexStringToBytes(manSendBox.Text, true);
                    uartTxBytes(sendBytes, sendBytes.Length);

                    manSendCnt += sendBytes.Length;
                    update.UpdateText(labelManSendCnt, "发送字节数：" + manSendCnt);
                }
                else
                {
                    // As above, the timer is stopped so the message is not repeated on every tick.
                    mainSendTimer.Enabled = false;
                    messagebox_show("要发送的内容含有非HEX字符，每两个HEX字符空一格！");
                }
            }
            else
            {
                manSendCnt += uartTxString(manSendBox.Text);
                update.UpdateText(labelManSendCnt, "发送字节数：" + manSendCnt);
            }
        }

        /// <summary>
        /// Resets only the sent-bytes counter and its label.
        /// </summary>
        private void btClearSendCnt_Click(object sender, EventArgs e)
        {
            manSendCnt = 0;
            labelManSendCnt.Text = "发送字节数：" + manSendCnt;
        }

        private void btClearRcv_Click(object sender, EventArgs e)
        {
            // Clears the received data held by uart as well as the received-bytes counter.
            uart.rcvDataDelete();
            rcvCnt = 0;
            update.UpdateText(labelRcvCnt, "接收字节数：" + rcvCnt);
        }

        private void btClearSendBox_Click(object sender, EventArgs e)
        {
            manSendBox.Text = "";
        }

        /// <summary>
        /// Queries the firmware version on a background thread, waiting up to 5000 ms for a line
        /// containing OK or ERROR, and shows the text between "+UTVER:" and the final "\r\nOK\r\n".
        /// For example, "\r\n+UTVER:1.2\r\nOK\r\n" shows "1.2".
        /// </summary>
        private void VersionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Thread th = new Thread(delegate ()
            {

                string str = "";

                uartTxString("AT+UTVER=?\r\n");
                str = uartRxLine(new string[] { "OK", "ERROR" }, 5000);

                // The check is > 0, so a reply that starts exactly with "+UTVER:" shows nothing,
                // and neither does one without the marker.
                if (str.IndexOf("+UTVER:") > 0)
                {
                    str = str.Substring(str.IndexOf("+UTVER:") + 7);
                    str = str.Substring(0, str.IndexOf("\r\nOK\r\n"));

                    messagebox_show(str);
                }
            });

            th.Start();
        }

        /// <summary>
        /// Turns timed sending on or off using the interval in milliseconds typed in
        /// mainSendTimeBox.
        /// </summary>
        private void timedSendChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (timedSendChkBox.Checked)
            {
                int t = 0;

                try
                {
                    t = Convert.ToInt32(mainSendTimeBox.Text);
                }
                catch
                {
                    messagebox_show("请输入十进制数数");
                    // A non-number unchecks the box, which raises this handler again and stops the
                    // timer; t is still 0 here, so the branch below also leaves the timer off.
                    timedSendChkBox.Checked = !timedSendChkBox.Checked;
                }

                // An interval of 0 only disables the timer, since System.Timers.Timer does not
                // accept a zero Interval.
                if (t == 0)
                {
                    mainSendTimer.Enabled = false;
                }
                else
                {
                    // The timer is stopped, given the new interval and started again, so the next
                    // send comes one full new interval from now.
                    mainSendTimer.Enabled = false;
                    mainSendTimer.Interval = t;
                    mainSendTimer.Enabled = true;
                }
            }
            else
            {
                mainSendTimer.Enabled = false;
            }
        }

        private void btClearTxLog_Click(object sender, EventArgs e)
        {
            // Clears the sent-data log that the uart object writes to.
            uart.txBox.Text = "";
        }

        /// <summary>
        /// In hex mode, regroups the send box into two-character pairs separated by single spaces.
        /// Example: "A1B2C" becomes "A1 B2 C".
        /// </summary>
        private void manSendBox_TextChanged(object sender, EventArgs e)
        {
            if (!sendHexChkBox.Checked)
            {
                return;
            }

            int i;
            String str;
            string head;
            string tail;

            // All spaces are removed first, so spacing typed by the user never doubles.
            str = manSendBox.Text.Replace(" ", "");
            i = 0;
            tail = "";
            while ((i + 2) < str.Length)
            {
                if (str[i + 2] != ' ')
                {
                    head = str.Substring(0, i + 2);
                    tail = str.Substring(i + 2);
                    str = head + " " + tail;
                }
                
                // Each step moves past one pair and the space inserted after it, three characters
                // in all.
                i = i + 3;
            }

            // The handler detaches itself while rewriting the text, because setting Text would
            // otherwise call it again.
            manSendBox.TextChanged -= new EventHandler(manSendBox_TextChanged);

            manSendBox.Text = "";
            // AppendText after clearing puts the caret at the end of the new text.
            manSendBox.AppendText(str);

            manSendBox.TextChanged += new EventHandler(manSendBox_TextChanged);
        }

        /// <summary>
        /// Stores the chosen firmware file path for btUpdateStart_Click.
        /// </summary>
        private void btSelectUpdateFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                tBoxUpdateFile.Text = openFileDialog.FileName;
            }    
        }

        /// <summary>
        /// Debug callback handed to the updater; it appends to the update log through the update
        /// helper, like the other UI changes made from worker threads.
        /// </summary>
        private void updateDbg(string str)
        {
            update.AppendText(txtUpdateState, str);
        }

        /// <summary>
        /// Progress callback for the updater; it moves the bar and shows a whole-number percentage,
        /// so max 200 and progress 50 show "25%".
        /// </summary>
        private void updateprogress(int max, int progress)
        {
            update.ProgressUpdate(progressUpdate, max, progress);
            update.UpdateText(labelUpdateBFB, (progress * 100 / max).ToString() + "%");
        }

        /// <summary>
        /// Runs a local firmware update on a background thread. It needs a chosen file and a stored
        /// Version0, then builds an updater around the serial send and receive methods, switches
        /// the device into update mode, and starts the transfer once search_Device finds the
        /// device.
        /// </summary>
        private void btUpdateStart_Click(object sender, EventArgs e)
        {
            if (tBoxUpdateFile.Text == null || tBoxUpdateFile.Text == "")
            {
                txtUpdateState.Text += "请先选择升级文件。\r\n";
                return;
            }

            Thread th = new Thread(delegate ()
            {
                string Version0 = "";

                // Version0 is read from A600_info.resources in the working directory. If reading
                // it throws, the user is asked for a version, which is written to that file, but
                // Version0 stays empty, so this run ends and the update has to be started again.
                ResourceManager resources = ResourceManager.CreateFileBasedResourceManager("A600_info", ".", null);
                try
                {
                    Version0 = resources.GetString("Version0");
                }
                catch
                {
                    DialogForm verForm = new DialogForm("修改版本号", "请输入修改后的版本(长度不超过100)：", version0);
                    verForm.ShowDialog();

                    ResourceWriter resourceWriter = new ResourceWriter("A600_info.resources");
                    resourceWriter.AddResource("Version0", verForm.outText);

                    resourceWriter.Close();
                }

                resources.ReleaseAllResources();

                if (Version0 == null || Version0 == "")
                {
                    return;
                }

                // The updater is kept in device_update so btUpdateStop_Click can stop it; both
                // callbacks are set before anything is sent to the device.
                device_update = new updater(uart.TxBytes, uartRxBytesLine, tBoxUpdateFile.Text, Version0, "123456789012");
                device_update.Dbg_cb = updateDbg;
                device_update.progress_cb = updateprogress;

                uartTxString("AT+UTUPDATE=LOCA\r\n");

                // A short pause after the mode command, before the device is searched for.
                Thread.Sleep(20);

                if (device_update.search_Device())
                {
                    device_update.update_start();
                }
            });

        th.Start();            
        }

        private void btUpdateStop_Click(object sender, EventArgs e)
        {
            if (device_update != null)
            {
                device_update.update_stop();
            }
        }

        /// <summary>
        /// Keyboard shortcuts on the parameter tabs: Ctrl+X edits the stored Version0, and Ctrl+R
        /// shows it.
        /// </summary>
        private void tabParaBoxes_KeyUp(object sender, KeyEventArgs e)
        {
            ResourceManager resources;

            if (e.Control && e.KeyCode == Keys.X)
            {               
                resources = ResourceManager.CreateFileBasedResourceManager("A600_info", ".", null);

                string Version0 = "";

                //Load the static value.
                try
                {
                    Version0 = resources.GetString("Version0");
                }
                catch
                {
                    // If the resource file cannot be read, the dialog starts from the version0
                    // field instead.
                    Version0 = version0;
                }

                resources.ReleaseAllResources();

                DialogForm verForm = new DialogForm("修改版本号", "请输入修改后的版本(长度不超过100)：", Version0);
                verForm.ShowDialog();

                // ResourceWriter creates A600_info.resources anew, so afterwards it holds only the
                // Version0 entry just typed.
                ResourceWriter resourceWriter = new ResourceWriter("A600_info.resources");
                resourceWriter.AddResource("Version0", verForm.outText);

                resourceWriter.Close();
            }

            if (e.Control && e.KeyCode == Keys.R)
            {
                resources = ResourceManager.CreateFileBasedResourceManager("A600_info", ".", null);

                MessageBox.Show(resources.GetString("Version0"));

                resources.ReleaseAllResources();
            }
        }

        private void btClearUpdateState_Click(object sender, EventArgs e)
        {
            txtUpdateState.Text = "";
        }

		/// <summary>
		/// Starts an HTTP firmware download on the device with the URL from txtUpdateURL, then
		/// gathers its +HTTPUPDATA replies on a background thread and shows the versions, the total
		/// size and the MD5 reported.
		/// </summary>
		private void btHTTPUpdate_Click(object sender, EventArgs e)
		{
            string ver = "";
            string url = txtUpdateURL.Text;

            if(txtUpdateURL.Text == null || txtUpdateURL.Text == "")
            {
                txtUpdateState.Text += "请先设置升级链接。\r\n";
                return;
            }

            Thread th = new Thread(delegate ()
            {
                uartTxString("AT+HTTPUPDATA=\"" + url + "\"\r\n");

                /*AT+HTTPUPDATA="<url>"\r\n
                  OK\r\n

                    +HTTPUPDATA:148960,557dafdc01d5e0d24a7d29f272aab3cb\r\n
                    +HTTPUPDATA:OK,Version:DTU_V2.0.0,Time:20180726190907\r\n
                    +HTTPUPDATA:DataSize:148960,MD5:557dafdc01d5e0d24a7d29f272aab3cb\r\n
                    +HTTPUPDATA:DataReceiveSUC\r\n

                    OK\r\n*/

                string str;
                string tstr;
                int len = 0;
                string md5 = "";

                str ="";
                // The first read waits up to 20000 ms and stops early only on ERROR; without any
                // "+HTTPUPDATA:" in it the connection is reported as failed.
                str += uartRxLine(new string[] { "ERROR" }, 20000);

                if (str.IndexOf("+HTTPUPDATA:") < 0)
                {
                    messagebox_show("连接失败！");
                    return;
                }

                // Further lines are read, up to 5000 ms each, until a line containing OK or ERROR
                // arrives, unless the final OK came in the first read. Everything read is kept in str
                // for parsing below.
                while (str.IndexOf("\r\nOK\r\n", str.LastIndexOf("+HTTPUPDATA:")) < 0)
                {
                    tstr = uartRxLine(new string[] { "OK", "ERROR" }, 5000);
                    str += tstr;

                    if (tstr.IndexOf("OK") >= 0)
                    {
                        messagebox_show("连接并接收成功！");
                        break;
                    }

                    if (tstr.IndexOf("ERROR") >= 0)
                    {
                        messagebox_show("连接失败！");
                        break;
                    }
                }

                ver = "无";
                len = 0;
                md5 = "无";

                // The collected text is split into CRLF-terminated lines; lines without
                // "+HTTPUPDATA:" and any text after the last CRLF are skipped, and the
                // 12-character prefix is removed from the rest.
                if (str.IndexOf("+HTTPUPDATA:") >= 0)
                {
                    while (true)
                    {
                        int index;
                        int i;

                        if (str.IndexOf("\r\n") < 0)
                            break;

                        i = str.IndexOf("\r\n");

                        if (i < 0)
                            break;

                        tstr = str.Substring(0, i + 2);

                        str = str.Substring(i + 2);

                        index = tstr.IndexOf("+HTTPUPDATA:");

                        if (index < 0)
                            continue;

                        tstr = tstr.Substring(index + 12);

                        // Each version found is the text between ",Version:" and ",Time:"; the
                        // first line replaces the placeholder, later ones are added after four
                        // spaces, and every version ends with CRLF.
                        if (tstr.IndexOf(",Version:") > 0)
                        {
                            string temp;
                            index = tstr.IndexOf(",Version:");

                            temp = tstr.Substring(index + 9); //DTU_V2.0.0,Time:20180726190907\r\n

                            index = temp.IndexOf(",Time:");

                            temp = temp.Substring(0, index);    ////DTU_V2.0.0

                            if (ver == "无")
                            {
                                ver = temp;
                            }
                            else
                            {
                                ver = ver + "    " + temp;
                            }
                            ver = ver + "\r\n";
                        }
                        else if (tstr.IndexOf("DataSize:") >= 0)
                        {
                            string temp;
                            int tlen;

                            index = tstr.IndexOf("DataSize:");

                            temp = tstr.Substring(index + 9); //148960,MD5:557dafdc01d5e0d24a7d29f272aab3cb

                            index = tstr.IndexOf(",MD5:");

                            temp = temp.Substring(0, temp.IndexOf(",MD5:"));    ////148960

                            tlen = Convert.ToInt32(temp);

                            len = len + tlen;

                            md5 = tstr.Substring(index + 5).TrimEnd();
                        }
                    }

                    messagebox_show("远程FOTA: 成功！\r\n\r\n版本信息:\r\n" + ver + "\r\n文件大小: " + len + "\r\n\r\n文件MD5: " + md5);
                }
            });

            th.Start();
        }

		/// <summary>
		/// Disposes the designer's component container when called from Dispose() and then lets the
		/// base form release its own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
