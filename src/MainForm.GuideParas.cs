/*
 * Holds the saved answers of the cloud MQTT and TCP guides and drives the MQTT guide's last step
 * over the serial port. zyguid_SetMqttParas sends ten AT commands in a fixed order, each through
 * uartTxString and then uartRxLine, and stops at the first one not answered with OK, so no later
 * setting is sent after a failure. When all are accepted it calls environment_check, which asks
 * for the signal quality and may show advice before the guide reports success. The form also swaps
 * in an accessibility object whose state is rebuilt from the live form on every read.
 */
using System;
using System.Windows.Forms;

namespace A600_CAT1_04_debugger
{
    public partial class MainForm : Form
    {
        // 参数表中查询和设置指令等待应答的时间(ms)
        const int inq_wait_time = 1000;
        const int set_wait_time = 1000;

        // 云平台MQTT向导的参数，再次进入向导时用来填充各步骤
        public class zyguidemqtt_cfg_paras
        {
            /// <summary>
            /// These defaults fill the guide steps on a first visit; the baud, bit and packet
            /// fields are copied as text into AT+UART, so they must hold the bare numbers.
            /// </summary>
            public string APN = "CMNET";
            public int cfg_ch = 0;
            public string baud = "115200";
            public string databits = "8";
            public string stopbits = "1";
            /// <summary>
            /// Holds the text of the guide's parity choice; zyguid_SetMqttParas maps the three
            /// choice texts to NONE, ODD and EVEN.
            /// </summary>
            public string paritybits = "无校验";
            public string paklen = "1024";
            public string paktim = "4";
            public string user_name = "";
            public string dev_num = "";
            public string dev_key = "";
        }

        // 云平台TCP向导的参数：MQTT向导的参数加上心跳包开关
        public class zyguidetcp_cfg_paras : zyguidemqtt_cfg_paras
        {
            public bool heart_en = false;
        }

        // Mono's ControlAccessibleObject keeps every state it has once seen (Focusable, Focused), so the
        // worker of LoadAllParasTripItem_Click, which waits for None while the wait dialog disables the
        // form, could wait for ever. The form's states are worked out afresh at each read instead.
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new FormAccessibleObject(this);
        }

        class FormAccessibleObject : Control.ControlAccessibleObject
        {
            public FormAccessibleObject(Control owner) : base(owner)
            {
            }

            public override AccessibleStates State
            {
                get
                {
                    // Starts from None and adds only what holds right now; when the wait dialog
                    // disables the form, CanFocus turns false and, with the form unfocused, the
                    // state falls back to None.
                    AccessibleStates state = AccessibleStates.None;
                    if (Owner.Focused) state |= AccessibleStates.Focused;
                    if (Owner.CanFocus) state |= AccessibleStates.Focusable;
                    if (!Owner.Visible) state |= AccessibleStates.Invisible;
                    return state;
                }
            }
        }

        public class Aliyunguidemqtt_cfg_paras
        {
        }

        public class OneNetguidemqtt_cfg_paras
        {
        }

        private int zyguid_SetMqttParas(zyguidemqtt_cfg_paras args)
        {
            // 通道号为 cfg_ch + 1，RS232(cfg_ch 0)对应UART1和MQTT通道1，RS485(cfg_ch 1)对应UART2和MQTT通道2。
            // 与zyguid_SetTcpParas相同：读取返回null时返回负的步骤号，应答中没有"OK"时返回正的步骤号。
            uartTxString("AT+UTCHMODE" + (args.cfg_ch + 1) + "=" + "MQTT\r\n");
            // Waits up to 2000 ms for a line holding OK or ERROR, and null means nothing came in
            // time; every step repeats this, so the number returned names the step that broke,
            // e.g. an ERROR to AT+UART2 with cfg_ch 1 returns 2 and a timeout there returns -2.
            string retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -1;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 1;
            }

            string parity = "";
            if (args.paritybits == "无校验") parity = "NONE";
            if (args.paritybits == "奇校验") parity = "ODD";
            if (args.paritybits == "偶校验") parity = "EVEN";
            // For cfg_ch 0 with the defaults this sends AT+UART1=115200,8,1,NONE,1024,4.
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

            uartTxString("AT+MQTTMODE" + (args.cfg_ch + 1) + "=NORMAL\r\n");
            retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -3;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 3;
            }

            uartTxString("AT+MQTTHOST" + (args.cfg_ch + 1) + "=\"cloud.callatia.com\",1883\r\n");
            retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -4;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 4;
            }

            uartTxString("AT+MQTTUSER" + (args.cfg_ch + 1) + "=\"" + args.user_name + "\"\r\n");
            retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -5;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 5;
            }

            uartTxString("AT+MQTTPWD" + (args.cfg_ch + 1) + "=\"" + args.dev_key + "\"\r\n");
            retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -6;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 6;
            }

            uartTxString("AT+MQTTCLIENTID" + (args.cfg_ch + 1) + "=\"" + args.dev_num + "\"\r\n");
            retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -7;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 7;
            }

            // The port choice is one device-wide command, not numbered by channel: MQ232 for
            // cfg_ch 0 and MQ485 for any other value.
            uartTxString("AT+UTZYPORT=" + (args.cfg_ch == 0 ? "MQ232" : "MQ485") + "\r\n");
            retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -8;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 8;
            }

            uartTxString("AT+NETAPN=\"" + args.APN + "\",\"\",\"\",DEFAULT\r\n");
            retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -9;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 9;
            }

            uartTxString("AT+UTWKMODE=WORK\r\n");
            retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 2000);
            if (retstr == null)
            {
                return -10;
            }
            else if (retstr.IndexOf("OK") < 0)
            {
                return 10;
            }

            // The signal check only advises: the message box blocks until it is dismissed, but the
            // guide still returns 0 whatever the signal.
            string adjstr = environment_check();
            if (adjstr != "")
            {
                MessageBox.Show(adjstr);
            }
            return 0; //向导完成
        }

        /// <summary>
        /// 查询信号质量(NETCSQ)。没有可用信号(99，或低于10)时返回一段建议，否则返回""。
        /// </summary>
        private string environment_check()
        {
            uartTxString("AT+NETCSQ=?\r\n");
            // Waits up to 20000 ms, ten times as long as the setting steps.
            string retstr = uartRxLine(new string[2] { "OK", "ERROR" }, 20000);
            int pos = retstr.IndexOf("+NETCSQ:");
            if (pos < 0)
            {
                return "";
            }

            // Skips the 8 characters of "+NETCSQ:" and keeps the rest of that line; e.g. "+NETCSQ:
            // 7\r\nOK" gives " 7", which is trimmed and parsed to 7, below 10, so the advice is
            // returned, while 99 is caught by its own test; a missing tag or a number that does
            // not parse returns "", the same as a good signal.
            string csqstr = retstr.Substring(pos + 8);
            if (csqstr.IndexOf("\r\n") >= 0)
            {
                csqstr = csqstr.Substring(0, csqstr.IndexOf("\r\n"));
            }

            int csq;
            if (!int.TryParse(csqstr.Trim(), out csq))
            {
                return "";
            }

            if (csq == 99 || csq < 10)
            {
                return "当前信号质量为" + csq + "，信号太弱，设备可能无法连接平台。\r\n请检查天线是否接好、SIM卡是否插好并已开通数据业务，或将设备移到信号较好的位置。";
            }
            return "";
        }
    }
}
