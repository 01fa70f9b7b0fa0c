/*
 * Holds the main window's control fields and the device-session state (serial link, AT password,
 * per-tab command sets, counters, update and guide settings), and handles three menu commands.
 * Changing the AT password opens a dialog and stores the entered text. The factory-reset command
 * sends AT+UTCFGSV over the serial link on a worker thread, waits for a reply line, and reports
 * success or failure in a message box. The hex-display toggle flips its menu check mark and copies
 * the new state into both the local flag and the serial control.
 */
using System;
using System.ComponentModel;
using System.IO.Ports;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.XSSF.UserModel;
using NPOI.XWPF.UserModel;

namespace A600_CAT1_04_debugger
{
    public partial class MainForm:Form
    {
        /// <summary>
        /// Constant text carrying the model and firmware label; it is not referenced in the
        /// handlers here.
        /// </summary>
        private const string version0 = "A600-CAT1(04)-V1.0.0";
        private IContainer components;

        private ToolStripMenuItem 端口设置ToolStripMenuItem;

        private MenuStrip menuStrip1;

        private ToolStripMenuItem SaveAllParasAsFileTripItem;

        private ToolStripMenuItem SaveAllCheckedAsFileTripItem;

        private TabControl tabParaBoxes;

        private TabPage UT_Paras;

        private TabPage UART_Paras;

        private ToolStripMenuItem LoadAllParasTripItem;

        private GroupBox transmitBox;

        private Button btOpenPort;

        private ComboBox combParity;

        private Label labelParity;

        private ComboBox combStop;

        private Label labelStop;

        private ComboBox combData;

        private ComboBox combBaud;

        private Label labelBaud;

        private ComboBox combCom;

        private Label labelData;

        private Label labelComNum;

        private TabControl tabLog;

        private TabPage txLogtabPage;

        private TextBox txtTxLog;

        private TabPage rxLogtabPage;

        private TextBox txtRxLog;

        private TabPage NET_Paras;

        private TabPage ETH_Paras;

        private TabPage MQTT_Paras;

        private ToolStripMenuItem LoadParasFromFileTripItem;

        private Button btSearchParas;
        private Button btSetParas;
        private Panel panelUT;
        private CheckBox UT_SelectAll;
        private Panel panelUART;
        private CheckBox UART_SelectAll;
        private Panel panelNET;
        private CheckBox NET_SelectAll;
        private Panel panelETH;
        private CheckBox ETH_SelectAll;
        private Panel panelMQTT;
        private CheckBox MQTT_SelectAll;
        private Button btUARTParaShow;
        private Button btUTParaShow;
        private Button btNETParaShow;
        private Button btETHParaShow;
        private Button btMQTTParaShow;
        private ToolStripMenuItem 帮助ToolStripMenuItem;
        private ToolStripMenuItem helpDTUNoRspTripItem;
        private ToolStripMenuItem 关于ToolStripMenuItem;
        private ToolStripMenuItem FormTopMost;
        private Button btReset;
        private Button btIntoCmd;
        private Button UT_unSelectAll;
        private Button UART_unSelectAll;
        private Button NET_unSelectAll;
        private Button ETH_unSelectAll;
        private Button MQTT_unSelectAll;
        private ToolStripMenuItem 设备ToolStripMenuItem;
        private ToolStripMenuItem IntoCmdSetStrip;
        private string nowATPwd;
        private ToolStripMenuItem NowATPwdToolStripMenuItem;
        private LinkLabel linkLabelSite;
        private LinkLabel linkLabelShop;
        /// <summary>
        /// Serial-port wrapper; the reset handler's uartTxString and uartRxLine calls and the
        /// rcvHexShow flag set by the hex toggle all go through this shared link.
        /// </summary>
        private UartControl uart;
        AT_Cmd.at_cmd_info[] at_info;

        /// <summary>
        /// One AT_Cmd set per parameter tab (UT, UART, NET, ETH, MQTT, SMS), matching the tab pages
        /// and panels declared above.
        /// </summary>
        AT_Cmd g_cmdBoxUT;
        AT_Cmd g_cmdBoxUART;
        AT_Cmd g_cmdBoxNET;
        AT_Cmd g_cmdBoxETH;
        AT_Cmd g_cmdBoxMQTT;
        AT_Cmd g_cmdBoxSMS;

        paraCfgForm paraShowform;
        App_string strHandle;

        TabPage manSendtabPage;
        CheckBox sendHexChkBox;
        Button btManSend;
        TextBox manSendBox;
        Label labelManSendCnt;

        /// <summary>
        /// Mirrors RxBoxHEXShowToolStripMenuItem.Checked; the hex toggle handler assigns both
        /// together so the two stay equal.
        /// </summary>
        bool rxlogstate;
        string lastSelectedParamsfile;
        Label labelRcvCnt;
        int rcvCnt;
        private Label labelVersion;
        UartControl.ControlUpdate update;

        private Button btClearSendCnt;
        private Button btClearRcv;
        private Button btClearSendBox;
        private ToolStripMenuItem FactoryResetToolStripMenuItem;
        private ToolStripMenuItem RxBoxHEXShowToolStripMenuItem;
        private TextBox mainSendTimeBox;
        private CheckBox timedSendChkBox;
        private Button btClearTxLog;

        DialogForm admstateform;
        bool mouseDown;
        int winPx;
        int winPy;
        int mousePx;
        int mousePy;
        private TabPage SMS_Paras;
        private Button SMS_unSelectAll;
        private Button btSMSParaShow;
        private Panel panelSMS;
        private CheckBox SMS_SelectAll;
        private TabPage updatetabPage;
        private ProgressBar progressUpdate;
        private ProgressBar progressBar1;
        private TextBox txtUpdateState;
        private Label labelUpdateFile;
        private Button btSelectUpdateFile;
        private TextBox tBoxUpdateFile;
        private Button btUpdateStart;
        private Label labelUpdateBFB;
        private Label labelUpdateURL;
        private Button btHTTPUpdate;
        private TextBox txtUpdateURL;
        private Button btClearUpdateState;
        private Button btUpdateStop;
        private ToolStripMenuItem SaveNetToolStripMenuItem;
        private ToolStripMenuItem SaveCheckedNetToolStripMenuItem;

        int manSendCnt;
        /// <summary>
        /// Fully qualified because both System.Threading and System.Timers are imported and each
        /// defines a Timer type, so a bare Timer would be ambiguous.
        /// </summary>
        System.Timers.Timer mainSendTimer;
        updater device_update;
        private TabPage guidePage;
        private Button btzyMqttguide;
        private Button btzyTcpguide;
        private Panel panelGuide;
        private Button btOneNetguide;
        private Button btAliyunguide;
        zyguidetcp_cfg_paras zyguidetcp_paras;
        zyguidemqtt_cfg_paras zyguidemqtt_paras;
        Aliyunguidemqtt_cfg_paras aliyunguide_paras;
        OneNetguidemqtt_cfg_paras oneNetguide_paras;

        private void NowATPwdToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The entry box is prefilled with "123456". nowATPwd takes outText only when the
            // dialog is confirmed.
            DialogForm dialog = new DialogForm("AT指令密码修改", "请输入当前设备的AT指令密码：", "123456");
            if (dialog.ShowDialog() == DialogResult.OK)
                nowATPwd = dialog.outText;
        }

        private void FactoryResetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The reply wait blocks for up to the 5000 timeout, so it runs on a new thread rather
            // than the UI thread. The thread is created with default settings, so it is a
            // foreground thread and keeps the process alive until the wait ends.
            Thread thread= new Thread(new ThreadStart(() =>
            {
                uartTxString("AT+UTCFGSV\r\n");
                // Accepts the first line holding either OK or ERROR; a null result is treated as
                // no reply at all.
                string str = uartRxLine(new string[] {"OK","ERROR" }, 5000);
                // Null or any line without OK counts as failure. For example, an ERROR reply gives
                // IndexOf("OK") of -1, so the failure message appears.
                if (str ==null || str.IndexOf("OK") < 0)
                {
                    MessageBox.Show("设备无响应，请先确保设备处于AT指令模式，且需要设备打开远程配置升级检测开关。");
                }

                // This test is the exact complement of the one above, so each run shows exactly
                // one of the two messages.
                if (str != null && str.IndexOf("OK") >= 0)
                {
                    MessageBox.Show("恢复出厂设置成功！");
                }
                return;

            }));
            thread.Start();
        }

        private void RxBoxHEXShowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The check mark is flipped here in code. Pressing the item again inverts it back, so
            // repeated clicks alternate between hex and plain display.
            RxBoxHEXShowToolStripMenuItem.Checked = !RxBoxHEXShowToolStripMenuItem.Checked;
            rxlogstate = RxBoxHEXShowToolStripMenuItem.Checked;
            // Pushes the same state into the serial control. For example, going from unchecked to
            // checked sets Checked, rxlogstate and rcvHexShow all to true.
            uart.rcvHexShow = rxlogstate;
        }
    }
}
