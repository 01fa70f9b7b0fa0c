/*
 * Builds the serial-port link and the six AT command panels, and drives guided setup of a serial
 * device over AT commands. All traffic goes through wrappers around one UartControl: the logging
 * variants echo sent text into the TX log, and the boot variants send without logging. The two
 * setup wizards first call intoCmdModeCheck, which blocks on a modal dialog while a worker thread
 * tries to switch the device into AT mode. They then walk the user through form_switch dialog
 * steps, storing answers in shared parameter objects. A background thread finally sends the
 * ordered AT sequence and reports a numeric result code.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using NPOI.SS.UserModel;
using System.Drawing;
using System.Windows.Forms;


namespace A600_CAT1_04_debugger
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Wires the UART controls and creates six AT_Cmd panels that share at_info and the same
        /// logging send and line-read delegates. Each panel sits 20 px from the left with its width
        /// reduced by 40, leaving 20 px on each side. The Top, Left and Right anchors make it
        /// stretch with its panel.
        /// </summary>
        void defaultInit()
        {
            uart = new UartControl(combCom, combBaud, combData, combStop, combParity, btOpenPort);
            // Received bytes are counted through uart_rcv_cb, and both log boxes are handed to the
            // UartControl.
            uart.g_rcv_cb = uart_rcv_cb;
            uart.txBox = txtTxLog;
            uart.rcvBox = txtRxLog;

            g_cmdBoxUT = new AT_Cmd(at_info, uartTxBytes, uartTxString, uartRxLine, "通用参数");
            g_cmdBoxUT.Parent = panelUT;
            g_cmdBoxUT.chkSelectAll = UT_SelectAll;
            g_cmdBoxUT.btUnSelectAll = UT_unSelectAll;
            g_cmdBoxUT.Location = new Point(20, 0);
            g_cmdBoxUT.Width = panelUT.Width - 40;
            g_cmdBoxUT.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
    | AnchorStyles.Right);

            g_cmdBoxUART = new AT_Cmd(at_info, uartTxBytes, uartTxString, uartRxLine, "串口参数");
            g_cmdBoxUART.Parent = panelUART;
            g_cmdBoxUART.chkSelectAll = UART_SelectAll;
            g_cmdBoxUART.btUnSelectAll = UART_unSelectAll;
            g_cmdBoxUART.Location = new Point(20, 0);
            g_cmdBoxUART.Width = panelUART.Width - 40;
            g_cmdBoxUART.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
    | AnchorStyles.Right);


            g_cmdBoxNET = new AT_Cmd(at_info, uartTxBytes, uartTxString, uartRxLine, "网络");
            g_cmdBoxNET.Parent = panelNET;
            g_cmdBoxNET.chkSelectAll = NET_SelectAll;
            g_cmdBoxNET.btUnSelectAll = NET_unSelectAll;
            g_cmdBoxNET.Location = new Point(20, 0);
            g_cmdBoxNET.Width = panelNET.Width - 40;
            g_cmdBoxNET.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
    | AnchorStyles.Right);

            g_cmdBoxETH = new AT_Cmd(at_info, uartTxBytes, uartTxString, uartRxLine, "TCP/UDP");
            g_cmdBoxETH.Parent = panelETH;
            g_cmdBoxETH.chkSelectAll = ETH_SelectAll;
            g_cmdBoxETH.btUnSelectAll = ETH_unSelectAll;
            g_cmdBoxETH.Location = new Point(20, 0);
            g_cmdBoxETH.Width = panelETH.Width - 40;
            g_cmdBoxETH.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
    | AnchorStyles.Right);

            g_cmdBoxMQTT = new AT_Cmd(at_info, uartTxBytes, uartTxString, uartRxLine, "MQTT");
            g_cmdBoxMQTT.Parent = panelMQTT;
            g_cmdBoxMQTT.chkSelectAll = MQTT_SelectAll;
            g_cmdBoxMQTT.btUnSelectAll = MQTT_unSelectAll;
            g_cmdBoxMQTT.Location = new Point(20, 0);
            g_cmdBoxMQTT.Width = panelMQTT.Width - 40;
            g_cmdBoxMQTT.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
    | AnchorStyles.Right);

            g_cmdBoxSMS = new AT_Cmd(at_info, uartTxBytes, uartTxString, uartRxLine, "SMS");
            g_cmdBoxSMS.Parent = panelSMS;
            g_cmdBoxSMS.chkSelectAll = SMS_SelectAll;
            g_cmdBoxSMS.btUnSelectAll = SMS_unSelectAll;
            g_cmdBoxSMS.Location = new Point(20, 0);
            g_cmdBoxSMS.Width = panelSMS.Width - 40;
            g_cmdBoxSMS.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
    | AnchorStyles.Right);

            // The configuration form gets all six panels in this fixed order.
            paraShowform = new paraCfgForm(new AT_Cmd[6] { g_cmdBoxUT, g_cmdBoxUART, g_cmdBoxNET, g_cmdBoxETH, g_cmdBoxMQTT, g_cmdBoxSMS });
        }
        /// <summary>
        /// Adds each received chunk to the running total rcvCnt, which is never reset here, and
        /// refreshes the counter label.
        /// </summary>
        public void uart_rcv_cb(byte[] rcvBytes, int cnt)
        {
            rcvCnt += cnt;
            update.UpdateText(labelRcvCnt, "接收字节数：" + rcvCnt);
        }

        /// <summary>
        /// Sends the first cnt bytes and echoes the buffer, decoded with the system default
        /// encoding, into the TX log. It returns whatever UartControl.TxBytes returns.
        /// </summary>
        private int uartTxBytes(byte[] tBytes, int cnt)
        {
            String str = System.Text.Encoding.Default.GetString(tBytes);
            int res = uart.TxBytes(tBytes, 0, cnt);
            update.AppendText(txtTxLog, str);

            return res;
        }

        /// <summary>
        /// Same send as uartTxBytes but without writing to the TX log.
        /// </summary>
        private int bootTxBytes(byte[] tBytes, int cnt)
        {
            int res = uart.TxBytes(tBytes, 0, cnt);

            return res;
        }

        private void bootTxString(String tStr)
        {

            uart.TxString(tStr);
        }

        /// <summary>
        /// Sends a string and appends it to the TX log; every wizard command below goes through
        /// this, so all of them are logged.
        /// </summary>
        private int uartTxString(String tStr)
        {
            int res = uart.TxString(tStr);
            update.AppendText(txtTxLog, tStr);

            return res;
        }
        /// <summary>
        /// Blocks until one of the end markers arrives or the timeout (ms) passes; callers below
        /// treat a null reply as a timeout.
        /// </summary>
        private String uartRxLine(String[] endflg, int timeout)
        {
            return uart.RxLine(endflg, timeout);
        }

        private byte[] uartRxBytesLine(String[] endflg, int timeout)
        {
            return uart.RxBytesLine(endflg, timeout);
        }



        /// <summary>
        /// Updates the title and text of admstateform; outtim is not used by this method.
        /// </summary>
        private void admstateform_show(string til, string instruction, int outtim)
        {
            update.UpdateText(admstateform.title, til);
            update.UpdateText(admstateform.stateText, instruction);
        }
        /// <summary>
        /// Sends cmd and splits the reply after the "+cmd:" prefix on commas. It returns null if
        /// the prefix is absent. For example, a reply of "+X:1,2\r\n" to cmd "X" yields ["1","2"].
        /// </summary>
        private List<string> cmdinq(String cmd, String[] endflg, int timeout)
        {
            List<string> admstring = new List<string>();

            uartTxString(cmd);
            string para = uartRxLine(endflg, timeout);
            if (para.IndexOf("+" + cmd + ":") < 0)
            {
                return null;
            }
            para = para.Substring(para.IndexOf("+" + cmd + ":") + ("+" + cmd + ":").Length);
            while (true)
            {
                string temp;
                int pos = para.IndexOf(",");
                if (pos < 0)
                {
                    // The last field has every CRLF pair removed, not only a trailing one.
                    temp = para.Replace("\r\n", "");

                }
                else
                {
                    temp = para.Substring(0, pos);
                }

                admstring.Add(temp);
                if (pos < 0)
                {
                    break;
                }
                para = para.Substring(pos + 1);
            }

            return admstring;
        }
        /// <summary>
        /// Sends cmd, waits up to 1000 ms for OK or ERROR, strips the echoed command, then collects
        /// each CRLF-terminated line.
        /// </summary>
        private List<string> adminq(string cmd)
        {
            List<string> admstring = new List<string>();

            uartTxString(cmd);
            string retstring = uartRxLine(new string[2] { "OK", "ERROR" }, 1000);
            if (retstring.IndexOf(cmd) >= 0)
            {
                retstring = retstring.Replace(cmd, "");
            }
            while (true)
            {
                // Stops once only the final "\r\nOK\r\n" remains. For example,
                // "a\r\nb\r\n\r\nOK\r\n" gives ["a","b"].
                if (retstring == "\r\nOK\r\n")
                {
                    break;
                }
                else
                {
                    int pos = retstring.IndexOf("\r\n");
                    // A line break at position 0 or no line break at all also ends the loop, so a
                    // reply starting with CRLF yields an empty list.
                    if (pos <= 0)
                    {
                        break;
                    }
                    admstring.Add(retstring.Substring(0, pos));
                    retstring = retstring.Substring(pos + 2);
                }
            }
            return admstring;
        }
        /// <summary>
        /// Queries AT+cmd=DEF and returns the first reply line after the echo is removed, or ""
        /// when the reply has no "\r\nOK\r\n".
        /// </summary>
        private string admdefinq(string cmd)
        {
            string deffirstadm = "";
            uartTxString("AT+" + cmd + "=DEF\r\n");
            string retstring = uartRxLine(new string[2] { "OK", "ERROR" }, 1000);
            if (retstring.IndexOf("AT+" + cmd + "=DEF\r\n") >= 0)
            {
                retstring = retstring.Replace("AT+" + cmd + "=DEF\r\n", "");
            }
            int pos = retstring.IndexOf("\r\nOK\r\n");
            if (pos < 0)
            {
                return deffirstadm;
            }
            else
            {
                // Takes text up to the first CRLF, which is "" if the remaining reply begins with
                // CRLF.
                deffirstadm = retstring.Substring(0, retstring.IndexOf("\r\n"));
                return deffirstadm;
            }
        }

        /// <summary>
        /// Sends AT+cmd=DEF with adm in quotes and succeeds only if the reply contains
        /// "\r\nOK\r\n"; an ERROR reply or an empty one gives false.
        /// </summary>
        private bool admdef(string cmd, string adm)
        {
            uartTxString("AT+" + cmd + "=DEF," + "\"" + adm + "\"" + "\r\n");

            string reci = uartRxLine(new string[2] { "OK", "ERROR" }, 1000);
            if (reci.IndexOf("\r\nOK\r\n") < 0)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Same pattern as admdef, using the ADD sub-command.
        /// </summary>
        private bool admadd(string cmd, string adm)
        {
            uartTxString("AT+" + cmd + "=ADD," + "\"" + adm + "\"" + "\r\n");

            string reci = uartRxLine(new string[2] { "OK", "ERROR" }, 1000);
            if (reci.IndexOf("\r\nOK\r\n") < 0)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Same pattern as admdef, using the DEL sub-command.
        /// </summary>
        private bool admdel(string cmd, string admitm)
        {
            uartTxString("AT+" + cmd + "=DEL," + "\"" + admitm + "\"" + "\r\n");

            string reci = uartRxLine(new string[2] { "OK", "ERROR" }, 1000);
            if (reci.IndexOf("\r\nOK\r\n") < 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns 1 if the device reported entering AT mode, and 2 if it did not but the user
        /// chose to continue. It returns 0xff if entry failed and the user declined, or if the
        /// dialog was closed before the worker set a value. finish_f is captured by the worker
        /// lambda and is read only after ShowDialog returns.
        /// </summary>
        int intoCmdModeCheck()
        {
            int finish_f = 0xff;
            DialogForm stateform = new DialogForm("进入配置模式", "正在尝试进入配置模式（AT指令模式）...", 10000);
            Thread th = new Thread(() =>
            {
                // Each outer pass adds one more "+++", so the tries send "\r\n+++\r\n", then
                // "\r\n++++++\r\n", up to five groups. That is 50 attempts at most, each waiting
                // 150 ms for the reply.
                string bootMode = "\r\n";
                for (int i = 0; i < 5; i++)
                {
                    bootMode += "+++";
                    for (int j = 0; j < 10; j++)
                    {
                        uartTxString(bootMode + "\r\n");
                        String res = uartRxLine(new String[] { "Entry at mode" }, 150);
                        if (res.IndexOf("Entry at mode") >= 0)
                        {
                            finish_f = 1;
                            // Closing the dialog releases ShowDialog on the UI thread so the
                            // caller can read finish_f.
                            stateform.Close();
                            break;
                        }
                    }
                    if (finish_f == 1)
                    {
                        break;
                    }
                }
                if (finish_f == 0xff)
                {
                    if (MessageBox.Show("进入运维模式失败，是否继续执行向导操作？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        finish_f = 2;
                    }
                }

                stateform.Close();
                stateform.Dispose();
            });
            // Runs before the dialog closes; if the worker is still trying, it is stopped, leaving
            // finish_f at 0xff.
            stateform.bfclose_cb = delegate ()
            {
                if (th.IsAlive)
                {
                    th.Abort();
                }
            };
            // The worker must start before ShowDialog, because ShowDialog blocks until the worker
            // or the user closes the form.
            th.Start();
            stateform.ShowDialog();

            return finish_f;
        }
        /// <summary>
        /// TCP setup wizard: each step is a labelled form_switch dialog, and "上一步" jumps back to
        /// the previous label. Answers are kept in zyguidetcp_paras, so a step shown again is
        /// pre-filled with earlier entries.
        /// </summary>
        private void btzyguidetcp_Click(object sender, EventArgs e)
        {
            int finish_f = intoCmdModeCheck();
            // Continues only for codes 1 or 2 from intoCmdModeCheck.
            if (finish_f <= 0 || finish_f == 0xff)
            {
                return; //还未成功进入AT指令模式
            }

            line0:
            form_switch fm = new form_switch("选择运营商APN", "    请问用户使用了哪个运营商的SIM卡！", new string[4] { "取消", "中国移动", "中国联通", "中国电信" });
            string res = fm.ShowDialog();
            // An empty result ends the wizard with nothing sent, the same as cancel.
            if (res == "取消" || res == "")
            {
                return;
            }

            // Maps the chosen carrier to an APN string; any other result leaves the stored APN
            // unchanged.
            if (res == "中国移动") zyguidetcp_paras.APN = "CMNET"; if (res == "中国联通") zyguidetcp_paras.APN = "WONET"; if (res == "中国电信") zyguidetcp_paras.APN = "CTNET";


            line1:
            form_switch fm1 = new form_switch("选择通讯端口", "    用户需要指定用于通讯的数据通道，例如，用户设备使用的是RS485接口的串口与电台相连接，则选择RS485作为通讯数据通道。\r\n    若用户同时使用RS232和RS485与平台相连，则用户需要重复操作此向导两次。", new string[3] { "上一步", "RS232", "RS485" });
            res = fm1.ShowDialog();
            if (res == "")
            {
                return;
            }
            else if (res == "上一步")
            {
                goto line0;
            }

            // cfg_ch is 0 for RS232 and 1 for RS485; zyguid_SetTcpParas derives port and socket
            // numbers from it.
            if (res == "RS232") zyguidetcp_paras.cfg_ch = 0; if (res == "RS485") zyguidetcp_paras.cfg_ch = 1;


            line2:
            form_switch fm2 = new form_switch(
                "串口参数",
                "    下面这些串口参数需要和用户设备保持一致才能保证通讯正常，用户必须查阅自己的设备串口参数后输入！",
                new string[2] { "上一步", "下一步" });

            // Each entry begins with the field label; entries for combo fields list their choices
            // on the following lines, and text fields have only a label.
            string[] para_txt = { "波特率\n115200\n1200\n2400\n4800\n9600\n19200\n38400\n57600\n230400\n", "数据位\n7\n8\n", "停止位\n1\n2\n", "校验位\n无校验\n奇校验\n偶校验\n", "打包长度\n", "打包时间\n" };
            CtlType[] paractl = { CtlType.ctltype_comb,
                CtlType.ctltype_comb,
                CtlType.ctltype_comb,
                CtlType.ctltype_comb,
                CtlType.ctltype_text,
                CtlType.ctltype_text,
            };
            string[] para_val = { zyguidetcp_paras.baud,
                zyguidetcp_paras.databits,
                zyguidetcp_paras.stopbits,
                zyguidetcp_paras.paritybits,
                zyguidetcp_paras.paklen,
                zyguidetcp_paras.paktim};

            // f2_res[0] is the button pressed, and f2_res[1] to f2_res[6] are the six field values
            // in para_txt order.
            string[] f2_res = fm2.ShowDialog(para_txt, paractl, para_val);
            if (f2_res[0] == "")
            {
                return;
            }
            else if (f2_res[0] == "上一步")
            {
                goto line1;
            }

            zyguidetcp_paras.baud = f2_res[1];
            zyguidetcp_paras.databits = f2_res[2];
            zyguidetcp_paras.stopbits = f2_res[3];
            zyguidetcp_paras.paritybits = f2_res[4];
            zyguidetcp_paras.paklen = f2_res[5];
            zyguidetcp_paras.paktim = f2_res[6];

            line3:
            form_switch fm3 = new form_switch("平台设备信息", "    添加泽耀云设备信息。\r\n    用户需要将数据通道与指定的泽耀云设备进行绑定，从而实现云平台与当前数据通道所对应的串口进行数据交换。", new string[2] { "上一步", "下一步" });

            string[] para_txt3 = { "用户名\n", "设备编号\n", "设备密码\n" };
            paractl = new CtlType[] { CtlType.ctltype_text,
                CtlType.ctltype_text,
                CtlType.ctltype_text};

            string[] para_val3 = { zyguidetcp_paras.user_name,
                zyguidetcp_paras.dev_num,
                zyguidetcp_paras.dev_key};

            string[] f3_res = fm3.ShowDialog(para_txt3, paractl, para_val3);
            if (f3_res[0] == "")
            {
                return;
            }
            else if (f3_res[0] == "上一步")
            {
                goto line2;
            }

            zyguidetcp_paras.user_name = f3_res[1];
            zyguidetcp_paras.dev_num = f3_res[2];
            zyguidetcp_paras.dev_key = f3_res[3];

            // This step has no label, so going back from later steps is impossible; its own back
            // button returns to line3.
            form_switch fm4 = new form_switch(
    "打开心跳包",
    "    用户若在云平台打开了心跳包，则此处点击开启按钮，否则点击关闭按钮！",
    new string[3] { "上一步", "开启", "关闭" });

            res = fm4.ShowDialog();
            if (res == "")
            {
                return;
            }
            else if (res == "上一步")
            {
                goto line3;
            }

            // Any answer other than "开启" turns the heartbeat off.
            if (res == "开启") zyguidetcp_paras.heart_en = true; else zyguidetcp_paras.heart_en = false;

            // The AT sequence runs off the UI thread, since each step can wait up to 2000 ms. A
            // negative code means a step got no reply; a positive code means a step replied
            // without OK.
            Thread th = new Thread(delegate ()
            {
                int retcode = zyguid_SetTcpParas(zyguidetcp_paras);
                if (retcode != 0)
                {
                    if (retcode < 0) MessageBox.Show("配置超时，错误代码：" + retcode);
                    if (retcode > 0) MessageBox.Show("配置失败，错误代码：" + retcode);
                }
                else
                {

                    MessageBox.Show("配置完成！");
                }
            });
            th.Start();

        }

        /// <summary>
        /// Sends the TCP configuration in a fixed order and stops at the first failure, leaving
        /// later settings unapplied. It returns -n when step n times out, n when step n replies
        /// without "OK", and 0 when all steps succeed. The port number is cfg_ch+1 and the socket
        /// number is cfg_ch*2+1. For example, RS485 (cfg_ch 1) uses UART2 and socket 3.
        /// </summary>
        private int zyguid_SetTcpParas(zyguidetcp_cfg_paras args)
        {
            uartTxString("AT+UTCHMODE" + (args.cfg_ch + 1) + "=" + "TCPUDP\r\n");
            string retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -1;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 1;
            }

            // Unrecognised parity text leaves the field empty in the AT+UART command.
            string parity = "";
            if (args.paritybits == "无校验") parity = "NONE";
            if (args.paritybits == "奇校验") parity = "ODD";
            if (args.paritybits == "偶校验") parity = "EVEN";
            uartTxString("AT+UART" + (args.cfg_ch + 1) + "=" +
                args.baud + "," +
                args.databits + "," +
                args.stopbits + "," +
                parity + "," +
                args.paklen + "," +
                args.paktim + "\r\n");
            retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -2;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 2;
            }

            // Enables the odd-numbered socket paired with the chosen port: socket 1 for RS232,
            // socket 3 for RS485.
            uartTxString("AT+ETHSOCKEN" + (args.cfg_ch * 2 + 1) + "=ENABLE\r\n");
            retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -3;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 3;
            }

            uartTxString("AT+ETHCH" + (args.cfg_ch * 2 + 1) + "SP=TCP,\"cloud.callatia.com\",8086\r\n");
            retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -4;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 4;
            }

            uartTxString("AT+ETHCH" + (args.cfg_ch * 2 + 1) + "SERM=DISABLE\r\n");
            retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -5;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 5;
            }

            uartTxString("AT+ETHCH" + (args.cfg_ch * 2 + 1) + "CACHT=100\r\n");
            retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -6;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 6;
            }

            // The heartbeat setting sends one of two fixed parameter strings depending on
            // heart_en.
            uartTxString("AT+ETHCH" + (args.cfg_ch * 2 + 1) + (args.heart_en ? "HTP=30,0D0A" : "HTP=0,") + "\r\n");
            retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -7;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 7;
            }

            // Joins user name, device number and key with ':' and sends them as a hex string built
            // by strHandle.ASCIIStringToHexString.
            uartTxString("AT+ETHCH" + (args.cfg_ch * 2 + 1) + "RGP=CONN," +
                strHandle.ASCIIStringToHexString(args.user_name + ":" + args.dev_num + ":" + args.dev_key, false)
                + "\r\n");
            retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -8;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 8;
            }

            uartTxString("AT+ETHCH" + (args.cfg_ch * 2 + 1) + "RETRANS=3\r\n");
            retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -9;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 9;
            }

            uartTxString("AT+ETHCH" + (args.cfg_ch * 2 + 1) + "RECONTM=60\r\n");
            retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -10;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 10;
            }

            uartTxString("AT+ETHCH" + (args.cfg_ch * 2 + 1) + "STC=0\r\n");
            retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -11;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 11;
            }

            // The APN is applied through the network command, with both following quoted fields
            // left empty.
            uartTxString("AT+NETAPN=\"" + args.APN + "\",\"\",\"\",DEFAULT\r\n");
            retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -12;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 12;
            }

            // Puts the device back into working mode after all channel settings are written.
            uartTxString("AT+UTWKMODE=WORK\r\n");
            retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -13;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 13;
            }

            // Disables the even socket of the pair: socket 2 for RS232, socket 4 for RS485. Its
            // failure codes are -3 and 3, the same values as the earlier socket-enable step.
            uartTxString("AT+ETHSOCKEN" + (args.cfg_ch * 2 + 2) + "=DISABLE\r\n");
            retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -3;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 3;
            }

            // Text from environment_check is only shown to the user; the method still returns 0.
            string adjstr = environment_check();
            if (adjstr != "")
            {
                MessageBox.Show(adjstr);
            }
            return 0; //向导完成
        }

        /// <summary>
        /// MQTT setup wizard: same dialog steps as the TCP wizard but with no heartbeat step.
        /// Answers are stored in zyguidemqtt_paras and passed to zyguid_SetMqttParas.
        /// </summary>
        private void btzyguidemqtt_Click(object sender, EventArgs e)
        {
            int finish_f = intoCmdModeCheck();
            if (finish_f <= 0 || finish_f == 0xff)
            {
                return; //还未成功进入AT指令模式
            }

            line0:
            form_switch fm = new form_switch("选择运营商APN", "    请问用户使用了哪个运营商的SIM卡！", new string[4] { "取消", "中国移动", "中国联通", "中国电信" });
            string res = fm.ShowDialog();
            // An empty result and "取消" both end the wizard with nothing sent.
            if (res == "")
            {
                return;
            }
            if (res == "取消")
            {
                return;
            }
            if (res == "中国移动") zyguidemqtt_paras.APN = "CMNET"; if (res == "中国联通") zyguidemqtt_paras.APN = "WONET"; if (res == "中国电信") zyguidemqtt_paras.APN = "CTNET";

            line1:
            form_switch fm1 = new form_switch("选择通讯端口", "    用户需要指定用于通讯的数据通道，例如，用户设备使用的是RS485接口的串口与电台相连接，则选择RS485作为通讯数据通道。\r\n    若用户同时使用RS232和RS485与平台相连，则用户需要重复操作此向导两次。", new string[3] { "上一步", "RS232", "RS485" });
            res = fm1.ShowDialog();
            if (res == "")
            {
                return;
            }
            else if (res == "上一步")
            {
                goto line0;
            }

            if (res == "RS232") zyguidemqtt_paras.cfg_ch = 0; if (res == "RS485") zyguidemqtt_paras.cfg_ch = 1;

            line2:
            form_switch fm2 = new form_switch(
                "串口参数",
                "    下面这些串口参数需要和用户设备保持一致才能保证通讯正常，用户必须查阅自己的设备串口参数后输入！",
                new string[2] { "上一步", "下一步" });

            string[] para_txt = { "波特率\n115200\n1200\n2400\n4800\n9600\n19200\n38400\n57600\n230400\n", "数据位\n7\n8\n", "停止位\n1\n2\n", "校验位\n无校验\n奇校验\n偶校验\n", "打包长度\n", "打包时间\n" };
            CtlType[] paractl = { CtlType.ctltype_comb,
                CtlType.ctltype_comb,
                CtlType.ctltype_comb,
                CtlType.ctltype_comb,
                CtlType.ctltype_text,
                CtlType.ctltype_text,
            };
            string[] para_val = { zyguidemqtt_paras.baud,
                zyguidemqtt_paras.databits,
                zyguidemqtt_paras.stopbits,
                zyguidemqtt_paras.paritybits,
                zyguidemqtt_paras.paklen,
                zyguidemqtt_paras.paktim};

            string[] f2_res = fm2.ShowDialog(para_txt, paractl, para_val);
            if (f2_res[0] == "")
            {
                return;
            }
            if (f2_res[0] == "上一步")
            {
                goto line1;
            }
            zyguidemqtt_paras.baud = f2_res[1];
            zyguidemqtt_paras.databits = f2_res[2];
            zyguidemqtt_paras.stopbits = f2_res[3];
            zyguidemqtt_paras.paritybits = f2_res[4];
            zyguidemqtt_paras.paklen = f2_res[5];
            zyguidemqtt_paras.paktim = f2_res[6];

            // This step has no label, so its back button returns to line2 and no later step jumps
            // back to it.
            form_switch fm3 = new form_switch("平台设备信息", "    添加泽耀云设备信息。\r\n    用户需要将数据通道与指定的泽耀云设备进行绑定，从而实现云平台与当前数据通道所对应的串口进行数据交换。", new string[2] { "上一步", "下一步" });

            string[] para_txt3 = { "用户名\n", "设备编号\n", "设备密码\n" };
            paractl = new CtlType[] { CtlType.ctltype_text,
                CtlType.ctltype_text,
                CtlType.ctltype_text};

            string[] para_val3 = { zyguidemqtt_paras.user_name,
                zyguidemqtt_paras.dev_num,
                zyguidemqtt_paras.dev_key};

            string[] f3_res = fm3.ShowDialog(para_txt3, paractl, para_val3);
            if (f3_res[0] == "")
            {
                return;
            }
            else if (f3_res[0] == "上一步")
            {
                goto line2;
            }

            zyguidemqtt_paras.user_name = f3_res[1];
            zyguidemqtt_paras.dev_num = f3_res[2];
            zyguidemqtt_paras.dev_key = f3_res[3];

            // Runs the configuration off the UI thread and reports the result with the same
            // negative and positive code convention as the TCP wizard.
            Thread th = new Thread(() =>
            {
                int retcode = zyguid_SetMqttParas(zyguidemqtt_paras);
                if (retcode != 0)
                {
                    if (retcode < 0) MessageBox.Show("配置超时，错误代码：" + retcode);
                    if (retcode > 0) MessageBox.Show("配置失败，错误代码：" + retcode);
                }
                else
                {

                    MessageBox.Show("配置完成！");
                }
            });

            th.Start();
        }

    }
}
