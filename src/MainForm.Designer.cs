namespace A600_CAT1_04_debugger
{
    partial class MainForm
    {
        private System.Windows.Forms.ToolStripMenuItem 文件ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 编辑ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem VersionToolStripMenuItem;

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.文件ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveAllParasAsFileTripItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveAllCheckedAsFileTripItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveNetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveCheckedNetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LoadParasFromFileTripItem = new System.Windows.Forms.ToolStripMenuItem();
            this.编辑ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.IntoCmdSetStrip = new System.Windows.Forms.ToolStripMenuItem();
            this.设备ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LoadAllParasTripItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NowATPwdToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.VersionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FactoryResetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.端口设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RxBoxHEXShowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FormTopMost = new System.Windows.Forms.ToolStripMenuItem();
            this.帮助ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpDTUNoRspTripItem = new System.Windows.Forms.ToolStripMenuItem();
            this.关于ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabParaBoxes = new System.Windows.Forms.TabControl();
            this.UT_Paras = new System.Windows.Forms.TabPage();
            this.panelUT = new System.Windows.Forms.Panel();
            this.UT_SelectAll = new System.Windows.Forms.CheckBox();
            this.UT_unSelectAll = new System.Windows.Forms.Button();
            this.btUTParaShow = new System.Windows.Forms.Button();
            this.UART_Paras = new System.Windows.Forms.TabPage();
            this.panelUART = new System.Windows.Forms.Panel();
            this.UART_SelectAll = new System.Windows.Forms.CheckBox();
            this.UART_unSelectAll = new System.Windows.Forms.Button();
            this.btUARTParaShow = new System.Windows.Forms.Button();
            this.NET_Paras = new System.Windows.Forms.TabPage();
            this.panelNET = new System.Windows.Forms.Panel();
            this.NET_SelectAll = new System.Windows.Forms.CheckBox();
            this.NET_unSelectAll = new System.Windows.Forms.Button();
            this.btNETParaShow = new System.Windows.Forms.Button();
            this.ETH_Paras = new System.Windows.Forms.TabPage();
            this.panelETH = new System.Windows.Forms.Panel();
            this.ETH_SelectAll = new System.Windows.Forms.CheckBox();
            this.ETH_unSelectAll = new System.Windows.Forms.Button();
            this.btETHParaShow = new System.Windows.Forms.Button();
            this.MQTT_Paras = new System.Windows.Forms.TabPage();
            this.panelMQTT = new System.Windows.Forms.Panel();
            this.MQTT_SelectAll = new System.Windows.Forms.CheckBox();
            this.MQTT_unSelectAll = new System.Windows.Forms.Button();
            this.btMQTTParaShow = new System.Windows.Forms.Button();
            this.SMS_Paras = new System.Windows.Forms.TabPage();
            this.panelSMS = new System.Windows.Forms.Panel();
            this.SMS_SelectAll = new System.Windows.Forms.CheckBox();
            this.SMS_unSelectAll = new System.Windows.Forms.Button();
            this.btSMSParaShow = new System.Windows.Forms.Button();
            this.updatetabPage = new System.Windows.Forms.TabPage();
            this.labelUpdateFile = new System.Windows.Forms.Label();
            this.tBoxUpdateFile = new System.Windows.Forms.TextBox();
            this.btSelectUpdateFile = new System.Windows.Forms.Button();
            this.btUpdateStart = new System.Windows.Forms.Button();
            this.btUpdateStop = new System.Windows.Forms.Button();
            this.progressUpdate = new System.Windows.Forms.ProgressBar();
            this.labelUpdateBFB = new System.Windows.Forms.Label();
            this.labelUpdateURL = new System.Windows.Forms.Label();
            this.txtUpdateURL = new System.Windows.Forms.TextBox();
            this.btHTTPUpdate = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.txtUpdateState = new System.Windows.Forms.TextBox();
            this.btClearUpdateState = new System.Windows.Forms.Button();
            this.guidePage = new System.Windows.Forms.TabPage();
            this.panelGuide = new System.Windows.Forms.Panel();
            this.btzyTcpguide = new System.Windows.Forms.Button();
            this.btzyMqttguide = new System.Windows.Forms.Button();
            this.transmitBox = new System.Windows.Forms.GroupBox();
            this.labelComNum = new System.Windows.Forms.Label();
            this.combCom = new System.Windows.Forms.ComboBox();
            this.labelBaud = new System.Windows.Forms.Label();
            this.combBaud = new System.Windows.Forms.ComboBox();
            this.labelData = new System.Windows.Forms.Label();
            this.combData = new System.Windows.Forms.ComboBox();
            this.labelStop = new System.Windows.Forms.Label();
            this.combStop = new System.Windows.Forms.ComboBox();
            this.labelParity = new System.Windows.Forms.Label();
            this.combParity = new System.Windows.Forms.ComboBox();
            this.btOpenPort = new System.Windows.Forms.Button();
            this.btSearchParas = new System.Windows.Forms.Button();
            this.btSetParas = new System.Windows.Forms.Button();
            this.btReset = new System.Windows.Forms.Button();
            this.btIntoCmd = new System.Windows.Forms.Button();
            this.tabLog = new System.Windows.Forms.TabControl();
            this.txLogtabPage = new System.Windows.Forms.TabPage();
            this.txtTxLog = new System.Windows.Forms.TextBox();
            this.rxLogtabPage = new System.Windows.Forms.TabPage();
            this.txtRxLog = new System.Windows.Forms.TextBox();
            this.manSendtabPage = new System.Windows.Forms.TabPage();
            this.manSendBox = new System.Windows.Forms.TextBox();
            this.sendHexChkBox = new System.Windows.Forms.CheckBox();
            this.btManSend = new System.Windows.Forms.Button();
            this.labelManSendCnt = new System.Windows.Forms.Label();
            this.timedSendChkBox = new System.Windows.Forms.CheckBox();
            this.mainSendTimeBox = new System.Windows.Forms.TextBox();
            this.btClearSendCnt = new System.Windows.Forms.Button();
            this.btClearSendBox = new System.Windows.Forms.Button();
            this.labelRcvCnt = new System.Windows.Forms.Label();
            this.btClearRcv = new System.Windows.Forms.Button();
            this.btClearTxLog = new System.Windows.Forms.Button();
            this.labelVersion = new System.Windows.Forms.Label();
            this.linkLabelSite = new System.Windows.Forms.LinkLabel();
            this.linkLabelShop = new System.Windows.Forms.LinkLabel();
            this.menuStrip1.SuspendLayout();
            this.tabParaBoxes.SuspendLayout();
            this.tabLog.SuspendLayout();
            this.transmitBox.SuspendLayout();
            this.SuspendLayout();
            //
            // menuStrip1
            //
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.文件ToolStripMenuItem,
            this.编辑ToolStripMenuItem,
            this.设备ToolStripMenuItem,
            this.端口设置ToolStripMenuItem,
            this.帮助ToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1100, 25);
            this.menuStrip1.Text = "menuStrip1";
            //
            // 文件ToolStripMenuItem
            //
            this.文件ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SaveAllParasAsFileTripItem,
            this.SaveAllCheckedAsFileTripItem,
            this.SaveNetToolStripMenuItem,
            this.SaveCheckedNetToolStripMenuItem,
            this.LoadParasFromFileTripItem});
            this.文件ToolStripMenuItem.Name = "文件ToolStripMenuItem";
            this.文件ToolStripMenuItem.Text = "文件";
            this.SaveAllParasAsFileTripItem.Name = "SaveAllParasAsFileTripItem";
            this.SaveAllParasAsFileTripItem.Text = "保存全部参数到文件";
            this.SaveAllParasAsFileTripItem.Click += new System.EventHandler(this.SaveAllParasAsFileTripItem_Click);
            this.SaveAllCheckedAsFileTripItem.Name = "SaveAllCheckedAsFileTripItem";
            this.SaveAllCheckedAsFileTripItem.Text = "保存选中参数到文件";
            this.SaveAllCheckedAsFileTripItem.Click += new System.EventHandler(this.SaveAllCheckedAsFileTripItem_Click);
            this.SaveNetToolStripMenuItem.Name = "SaveNetToolStripMenuItem";
            this.SaveNetToolStripMenuItem.Text = "保存全部参数为远程配置文件";
            this.SaveNetToolStripMenuItem.Click += new System.EventHandler(this.SaveNetToolStripMenuItem_Click);
            this.SaveCheckedNetToolStripMenuItem.Name = "SaveCheckedNetToolStripMenuItem";
            this.SaveCheckedNetToolStripMenuItem.Text = "保存选中参数为远程配置文件";
            this.SaveCheckedNetToolStripMenuItem.Click += new System.EventHandler(this.SaveCheckedNetToolStripMenuItem_Click);
            this.LoadParasFromFileTripItem.Name = "LoadParasFromFileTripItem";
            this.LoadParasFromFileTripItem.Text = "从文件载入参数";
            this.LoadParasFromFileTripItem.Click += new System.EventHandler(this.LoadParasFromFileTripItem_Click);
            //
            // 编辑ToolStripMenuItem
            //
            this.编辑ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.IntoCmdSetStrip});
            this.编辑ToolStripMenuItem.Name = "编辑ToolStripMenuItem";
            this.编辑ToolStripMenuItem.Text = "编辑";
            this.IntoCmdSetStrip.Name = "IntoCmdSetStrip";
            this.IntoCmdSetStrip.Text = "自定义进入配置模式标志";
            this.IntoCmdSetStrip.Click += new System.EventHandler(this.IntoCmdSetStrip_Click);
            //
            // 设备ToolStripMenuItem
            //
            this.设备ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.LoadAllParasTripItem,
            this.NowATPwdToolStripMenuItem,
            this.VersionToolStripMenuItem,
            this.FactoryResetToolStripMenuItem});
            this.设备ToolStripMenuItem.Name = "设备ToolStripMenuItem";
            this.设备ToolStripMenuItem.Text = "设备";
            this.LoadAllParasTripItem.Name = "LoadAllParasTripItem";
            this.LoadAllParasTripItem.Text = "读取设备全部参数";
            this.LoadAllParasTripItem.Click += new System.EventHandler(this.LoadAllParasTripItem_Click);
            this.NowATPwdToolStripMenuItem.Name = "NowATPwdToolStripMenuItem";
            this.NowATPwdToolStripMenuItem.Text = "AT指令密码";
            this.NowATPwdToolStripMenuItem.Click += new System.EventHandler(this.NowATPwdToolStripMenuItem_Click);
            this.VersionToolStripMenuItem.Name = "VersionToolStripMenuItem";
            this.VersionToolStripMenuItem.Text = "设备版本号";
            this.VersionToolStripMenuItem.Click += new System.EventHandler(this.VersionToolStripMenuItem_Click);
            this.FactoryResetToolStripMenuItem.Name = "FactoryResetToolStripMenuItem";
            this.FactoryResetToolStripMenuItem.Text = "恢复出厂设置";
            this.FactoryResetToolStripMenuItem.Click += new System.EventHandler(this.FactoryResetToolStripMenuItem_Click);
            //
            // 端口设置ToolStripMenuItem
            //
            this.端口设置ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RxBoxHEXShowToolStripMenuItem,
            this.FormTopMost});
            this.端口设置ToolStripMenuItem.Name = "端口设置ToolStripMenuItem";
            this.端口设置ToolStripMenuItem.Text = "端口设置";
            this.RxBoxHEXShowToolStripMenuItem.Name = "RxBoxHEXShowToolStripMenuItem";
            this.RxBoxHEXShowToolStripMenuItem.Text = "接收区HEX显示";
            this.RxBoxHEXShowToolStripMenuItem.Click += new System.EventHandler(this.RxBoxHEXShowToolStripMenuItem_Click);
            this.FormTopMost.Name = "FormTopMost";
            this.FormTopMost.Text = "窗口置顶";
            this.FormTopMost.Click += new System.EventHandler(this.FormTopMost_Click);
            //
            // 帮助ToolStripMenuItem
            //
            this.帮助ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpDTUNoRspTripItem,
            this.关于ToolStripMenuItem});
            this.帮助ToolStripMenuItem.Name = "帮助ToolStripMenuItem";
            this.帮助ToolStripMenuItem.Text = "帮助";
            this.helpDTUNoRspTripItem.Name = "helpDTUNoRspTripItem";
            this.helpDTUNoRspTripItem.Text = "设备无响应怎么办？";
            this.helpDTUNoRspTripItem.Click += new System.EventHandler(this.helpDTUNoRspTripItem_Click);
            this.关于ToolStripMenuItem.Name = "关于ToolStripMenuItem";
            this.关于ToolStripMenuItem.Text = "关于 " + version0;
            //
            // tabParaBoxes
            //
            this.tabParaBoxes.Controls.Add(this.UT_Paras);
            this.tabParaBoxes.Controls.Add(this.UART_Paras);
            this.tabParaBoxes.Controls.Add(this.NET_Paras);
            this.tabParaBoxes.Controls.Add(this.ETH_Paras);
            this.tabParaBoxes.Controls.Add(this.MQTT_Paras);
            this.tabParaBoxes.Controls.Add(this.SMS_Paras);
            this.tabParaBoxes.Controls.Add(this.updatetabPage);
            this.tabParaBoxes.Controls.Add(this.guidePage);
            this.tabParaBoxes.Location = new System.Drawing.Point(5, 30);
            this.tabParaBoxes.Name = "tabParaBoxes";
            this.tabParaBoxes.SelectedIndex = 0;
            this.tabParaBoxes.Size = new System.Drawing.Size(650, 640);
            this.tabParaBoxes.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tabParaBoxes_KeyUp);
            this.InitParaTab(this.UT_Paras, "UT_Paras", "通用参数", this.panelUT, "panelUT", this.UT_SelectAll, "UT_SelectAll", this.UT_unSelectAll, "UT_unSelectAll", this.btUTParaShow, "btUTParaShow");
            this.InitParaTab(this.UART_Paras, "UART_Paras", "串口参数", this.panelUART, "panelUART", this.UART_SelectAll, "UART_SelectAll", this.UART_unSelectAll, "UART_unSelectAll", this.btUARTParaShow, "btUARTParaShow");
            this.InitParaTab(this.NET_Paras, "NET_Paras", "网络", this.panelNET, "panelNET", this.NET_SelectAll, "NET_SelectAll", this.NET_unSelectAll, "NET_unSelectAll", this.btNETParaShow, "btNETParaShow");
            this.InitParaTab(this.ETH_Paras, "ETH_Paras", "TCP/UDP", this.panelETH, "panelETH", this.ETH_SelectAll, "ETH_SelectAll", this.ETH_unSelectAll, "ETH_unSelectAll", this.btETHParaShow, "btETHParaShow");
            this.InitParaTab(this.MQTT_Paras, "MQTT_Paras", "MQTT", this.panelMQTT, "panelMQTT", this.MQTT_SelectAll, "MQTT_SelectAll", this.MQTT_unSelectAll, "MQTT_unSelectAll", this.btMQTTParaShow, "btMQTTParaShow");
            this.InitParaTab(this.SMS_Paras, "SMS_Paras", "短信", this.panelSMS, "panelSMS", this.SMS_SelectAll, "SMS_SelectAll", this.SMS_unSelectAll, "SMS_unSelectAll", this.btSMSParaShow, "btSMSParaShow");
            //
            // updatetabPage
            //
            this.updatetabPage.Controls.Add(this.labelUpdateFile);
            this.updatetabPage.Controls.Add(this.tBoxUpdateFile);
            this.updatetabPage.Controls.Add(this.btSelectUpdateFile);
            this.updatetabPage.Controls.Add(this.btUpdateStart);
            this.updatetabPage.Controls.Add(this.btUpdateStop);
            this.updatetabPage.Controls.Add(this.progressUpdate);
            this.updatetabPage.Controls.Add(this.labelUpdateBFB);
            this.updatetabPage.Controls.Add(this.labelUpdateURL);
            this.updatetabPage.Controls.Add(this.txtUpdateURL);
            this.updatetabPage.Controls.Add(this.btHTTPUpdate);
            this.updatetabPage.Controls.Add(this.progressBar1);
            this.updatetabPage.Controls.Add(this.txtUpdateState);
            this.updatetabPage.Controls.Add(this.btClearUpdateState);
            this.updatetabPage.Name = "updatetabPage";
            this.updatetabPage.Text = "固件升级";
            this.labelUpdateFile.Location = new System.Drawing.Point(10, 15);
            this.labelUpdateFile.Name = "labelUpdateFile";
            this.labelUpdateFile.Size = new System.Drawing.Size(90, 20);
            this.labelUpdateFile.Text = "本地升级文件：";
            this.tBoxUpdateFile.Location = new System.Drawing.Point(100, 12);
            this.tBoxUpdateFile.Name = "tBoxUpdateFile";
            this.tBoxUpdateFile.Size = new System.Drawing.Size(420, 21);
            this.btSelectUpdateFile.Location = new System.Drawing.Point(530, 10);
            this.btSelectUpdateFile.Name = "btSelectUpdateFile";
            this.btSelectUpdateFile.Size = new System.Drawing.Size(100, 25);
            this.btSelectUpdateFile.Text = "选择文件";
            this.btSelectUpdateFile.Click += new System.EventHandler(this.btSelectUpdateFile_Click);
            this.btUpdateStart.Location = new System.Drawing.Point(100, 45);
            this.btUpdateStart.Name = "btUpdateStart";
            this.btUpdateStart.Size = new System.Drawing.Size(100, 25);
            this.btUpdateStart.Text = "开始升级";
            this.btUpdateStart.Click += new System.EventHandler(this.btUpdateStart_Click);
            this.btUpdateStop.Location = new System.Drawing.Point(210, 45);
            this.btUpdateStop.Name = "btUpdateStop";
            this.btUpdateStop.Size = new System.Drawing.Size(100, 25);
            this.btUpdateStop.Text = "停止升级";
            this.btUpdateStop.Click += new System.EventHandler(this.btUpdateStop_Click);
            this.progressUpdate.Location = new System.Drawing.Point(100, 80);
            this.progressUpdate.Name = "progressUpdate";
            this.progressUpdate.Size = new System.Drawing.Size(420, 20);
            this.labelUpdateBFB.Location = new System.Drawing.Point(530, 82);
            this.labelUpdateBFB.Name = "labelUpdateBFB";
            this.labelUpdateBFB.Size = new System.Drawing.Size(60, 20);
            this.labelUpdateBFB.Text = "0%";
            this.labelUpdateURL.Location = new System.Drawing.Point(10, 120);
            this.labelUpdateURL.Name = "labelUpdateURL";
            this.labelUpdateURL.Size = new System.Drawing.Size(90, 20);
            this.labelUpdateURL.Text = "HTTP升级链接：";
            this.txtUpdateURL.Location = new System.Drawing.Point(100, 117);
            this.txtUpdateURL.Name = "txtUpdateURL";
            this.txtUpdateURL.Size = new System.Drawing.Size(420, 21);
            this.btHTTPUpdate.Location = new System.Drawing.Point(530, 115);
            this.btHTTPUpdate.Name = "btHTTPUpdate";
            this.btHTTPUpdate.Size = new System.Drawing.Size(100, 25);
            this.btHTTPUpdate.Text = "HTTP升级";
            this.btHTTPUpdate.Click += new System.EventHandler(this.btHTTPUpdate_Click);
            this.progressBar1.Location = new System.Drawing.Point(100, 150);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(420, 10);
            this.txtUpdateState.Location = new System.Drawing.Point(10, 175);
            this.txtUpdateState.Multiline = true;
            this.txtUpdateState.Name = "txtUpdateState";
            this.txtUpdateState.ReadOnly = true;
            this.txtUpdateState.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtUpdateState.Size = new System.Drawing.Size(620, 385);
            this.btClearUpdateState.Location = new System.Drawing.Point(530, 570);
            this.btClearUpdateState.Name = "btClearUpdateState";
            this.btClearUpdateState.Size = new System.Drawing.Size(100, 25);
            this.btClearUpdateState.Text = "清空日志";
            this.btClearUpdateState.Click += new System.EventHandler(this.btClearUpdateState_Click);
            //
            // guidePage
            //
            this.guidePage.Controls.Add(this.panelGuide);
            this.guidePage.Name = "guidePage";
            this.guidePage.Text = "配置向导";
            this.panelGuide.Controls.Add(this.btzyTcpguide);
            this.panelGuide.Controls.Add(this.btzyMqttguide);
            this.panelGuide.Location = new System.Drawing.Point(10, 10);
            this.panelGuide.Name = "panelGuide";
            this.panelGuide.Size = new System.Drawing.Size(620, 200);
            this.btzyTcpguide.Location = new System.Drawing.Point(20, 20);
            this.btzyTcpguide.Name = "btzyTcpguide";
            this.btzyTcpguide.Size = new System.Drawing.Size(250, 40);
            this.btzyTcpguide.Text = "云平台TCP透传配置向导";
            this.btzyTcpguide.Click += new System.EventHandler(this.btzyguidetcp_Click);
            this.btzyMqttguide.Location = new System.Drawing.Point(20, 80);
            this.btzyMqttguide.Name = "btzyMqttguide";
            this.btzyMqttguide.Size = new System.Drawing.Size(250, 40);
            this.btzyMqttguide.Text = "云平台MQTT配置向导";
            this.btzyMqttguide.Click += new System.EventHandler(this.btzyguidemqtt_Click);
            //
            // transmitBox
            //
            this.transmitBox.Controls.Add(this.labelComNum);
            this.transmitBox.Controls.Add(this.combCom);
            this.transmitBox.Controls.Add(this.labelBaud);
            this.transmitBox.Controls.Add(this.combBaud);
            this.transmitBox.Controls.Add(this.labelData);
            this.transmitBox.Controls.Add(this.combData);
            this.transmitBox.Controls.Add(this.labelStop);
            this.transmitBox.Controls.Add(this.combStop);
            this.transmitBox.Controls.Add(this.labelParity);
            this.transmitBox.Controls.Add(this.combParity);
            this.transmitBox.Controls.Add(this.btOpenPort);
            this.transmitBox.Location = new System.Drawing.Point(665, 30);
            this.transmitBox.Name = "transmitBox";
            this.transmitBox.Size = new System.Drawing.Size(425, 120);
            this.transmitBox.Text = "串口设置";
            this.InitPortRow(this.labelComNum, "labelComNum", "端口号", this.combCom, "combCom", 10, 20);
            this.InitPortRow(this.labelBaud, "labelBaud", "波特率", this.combBaud, "combBaud", 215, 20);
            this.InitPortRow(this.labelData, "labelData", "数据位", this.combData, "combData", 10, 52);
            this.InitPortRow(this.labelStop, "labelStop", "停止位", this.combStop, "combStop", 215, 52);
            this.InitPortRow(this.labelParity, "labelParity", "校验位", this.combParity, "combParity", 10, 84);
            this.btOpenPort.Location = new System.Drawing.Point(265, 82);
            this.btOpenPort.Name = "btOpenPort";
            this.btOpenPort.Size = new System.Drawing.Size(145, 27);
            this.btOpenPort.Text = "打开串口";
            //
            // btSearchParas, btSetParas, btReset, btIntoCmd
            //
            this.InitButton(this.btSearchParas, "btSearchParas", "查询选中参数", 665, 158, new System.EventHandler(this.btSearchParas_Click));
            this.InitButton(this.btSetParas, "btSetParas", "设置选中参数", 772, 158, new System.EventHandler(this.btSetParas_Click));
            this.InitButton(this.btReset, "btReset", "重启设备", 879, 158, new System.EventHandler(this.btReset_Click));
            this.InitButton(this.btIntoCmd, "btIntoCmd", "进入配置模式", 986, 158, new System.EventHandler(this.btIntoCmd_Click));
            //
            // tabLog
            //
            this.tabLog.Controls.Add(this.txLogtabPage);
            this.tabLog.Controls.Add(this.rxLogtabPage);
            this.tabLog.Controls.Add(this.manSendtabPage);
            this.tabLog.Location = new System.Drawing.Point(665, 195);
            this.tabLog.Name = "tabLog";
            this.tabLog.SelectedIndex = 1;
            this.tabLog.Size = new System.Drawing.Size(425, 410);
            this.txLogtabPage.Controls.Add(this.txtTxLog);
            this.txLogtabPage.Name = "txLogtabPage";
            this.txLogtabPage.Text = "发送区";
            this.txtTxLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtTxLog.Multiline = true;
            this.txtTxLog.Name = "txtTxLog";
            this.txtTxLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.rxLogtabPage.Controls.Add(this.txtRxLog);
            this.rxLogtabPage.Name = "rxLogtabPage";
            this.rxLogtabPage.Text = "接收区";
            this.txtRxLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtRxLog.Multiline = true;
            this.txtRxLog.Name = "txtRxLog";
            this.txtRxLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtRxLog.DoubleClick += new System.EventHandler(this.txtRxLog_DoubleClick);
            //
            // manSendtabPage
            //
            this.manSendtabPage.Controls.Add(this.manSendBox);
            this.manSendtabPage.Controls.Add(this.sendHexChkBox);
            this.manSendtabPage.Controls.Add(this.btManSend);
            this.manSendtabPage.Controls.Add(this.labelManSendCnt);
            this.manSendtabPage.Controls.Add(this.timedSendChkBox);
            this.manSendtabPage.Controls.Add(this.mainSendTimeBox);
            this.manSendtabPage.Controls.Add(this.btClearSendCnt);
            this.manSendtabPage.Controls.Add(this.btClearSendBox);
            this.manSendtabPage.Name = "manSendtabPage";
            this.manSendtabPage.Text = "手动发送";
            this.manSendBox.Location = new System.Drawing.Point(5, 5);
            this.manSendBox.Multiline = true;
            this.manSendBox.Name = "manSendBox";
            this.manSendBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.manSendBox.Size = new System.Drawing.Size(405, 250);
            this.manSendBox.TextChanged += new System.EventHandler(this.manSendBox_TextChanged);
            this.sendHexChkBox.Location = new System.Drawing.Point(5, 265);
            this.sendHexChkBox.Name = "sendHexChkBox";
            this.sendHexChkBox.Size = new System.Drawing.Size(90, 22);
            this.sendHexChkBox.Text = "HEX发送";
            this.sendHexChkBox.CheckedChanged += new System.EventHandler(this.sendHexChkBox_CheckedChanged);
            this.timedSendChkBox.Location = new System.Drawing.Point(100, 265);
            this.timedSendChkBox.Name = "timedSendChkBox";
            this.timedSendChkBox.Size = new System.Drawing.Size(110, 22);
            this.timedSendChkBox.Text = "定时发送(ms)";
            this.timedSendChkBox.CheckedChanged += new System.EventHandler(this.timedSendChkBox_CheckedChanged);
            this.mainSendTimeBox.Location = new System.Drawing.Point(215, 265);
            this.mainSendTimeBox.Name = "mainSendTimeBox";
            this.mainSendTimeBox.Size = new System.Drawing.Size(70, 21);
            this.mainSendTimeBox.Text = "1000";
            this.btManSend.Location = new System.Drawing.Point(310, 262);
            this.btManSend.Name = "btManSend";
            this.btManSend.Size = new System.Drawing.Size(100, 27);
            this.btManSend.Text = "发送";
            this.btManSend.Click += new System.EventHandler(this.btManSend_Click);
            this.labelManSendCnt.Location = new System.Drawing.Point(5, 300);
            this.labelManSendCnt.Name = "labelManSendCnt";
            this.labelManSendCnt.Size = new System.Drawing.Size(190, 20);
            this.labelManSendCnt.Text = "发送字节数：0";
            this.btClearSendCnt.Location = new System.Drawing.Point(200, 297);
            this.btClearSendCnt.Name = "btClearSendCnt";
            this.btClearSendCnt.Size = new System.Drawing.Size(100, 27);
            this.btClearSendCnt.Text = "清空计数";
            this.btClearSendCnt.Click += new System.EventHandler(this.btClearSendCnt_Click);
            this.btClearSendBox.Location = new System.Drawing.Point(310, 297);
            this.btClearSendBox.Name = "btClearSendBox";
            this.btClearSendBox.Size = new System.Drawing.Size(100, 27);
            this.btClearSendBox.Text = "清空发送框";
            this.btClearSendBox.Click += new System.EventHandler(this.btClearSendBox_Click);
            //
            // labelRcvCnt, btClearRcv, btClearTxLog, labelVersion, linkLabelSite, linkLabelShop
            //
            this.labelRcvCnt.Location = new System.Drawing.Point(665, 612);
            this.labelRcvCnt.Name = "labelRcvCnt";
            this.labelRcvCnt.Size = new System.Drawing.Size(200, 20);
            this.labelRcvCnt.Text = "接收字节数：0";
            this.InitButton(this.btClearRcv, "btClearRcv", "清空接收区", 879, 608, new System.EventHandler(this.btClearRcv_Click));
            this.InitButton(this.btClearTxLog, "btClearTxLog", "清空发送区", 986, 608, new System.EventHandler(this.btClearTxLog_Click));
            this.labelVersion.Location = new System.Drawing.Point(665, 645);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(200, 20);
            this.labelVersion.Text = "软件版本：" + version0;
            this.linkLabelSite.Location = new System.Drawing.Point(879, 645);
            this.linkLabelSite.Name = "linkLabelSite";
            this.linkLabelSite.Size = new System.Drawing.Size(100, 20);
            this.linkLabelSite.Text = "官方网站";
            this.linkLabelSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelSite_LinkClicked);
            this.linkLabelShop.Location = new System.Drawing.Point(986, 645);
            this.linkLabelShop.Name = "linkLabelShop";
            this.linkLabelShop.Size = new System.Drawing.Size(100, 20);
            this.linkLabelShop.Text = "官方商城";
            this.linkLabelShop.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelShop_LinkClicked);
            //
            // MainForm
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1100, 675);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.tabParaBoxes);
            this.Controls.Add(this.transmitBox);
            this.Controls.Add(this.btSearchParas);
            this.Controls.Add(this.btSetParas);
            this.Controls.Add(this.btReset);
            this.Controls.Add(this.btIntoCmd);
            this.Controls.Add(this.tabLog);
            this.Controls.Add(this.labelRcvCnt);
            this.Controls.Add(this.btClearRcv);
            this.Controls.Add(this.btClearTxLog);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.linkLabelSite);
            this.Controls.Add(this.linkLabelShop);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = "4G DTU 配置工具";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseUp);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseMove);
            this.menuStrip1.ResumeLayout(false);
            this.tabParaBoxes.ResumeLayout(false);
            this.tabLog.ResumeLayout(false);
            this.transmitBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        // A parameter tab: the scrolling panel that takes the AT_Cmd box, and below it the select-all
        // check box, the unselect button and the show button.
        private void InitParaTab(System.Windows.Forms.TabPage tab, string tabName, string text,
            System.Windows.Forms.Panel panel, string panelName, System.Windows.Forms.CheckBox selectAll, string selectAllName,
            System.Windows.Forms.Button unSelectAll, string unSelectAllName, System.Windows.Forms.Button paraShow, string paraShowName)
        {
            tab.Name = tabName;
            tab.Text = text;
            tab.Controls.Add(panel);
            tab.Controls.Add(selectAll);
            tab.Controls.Add(unSelectAll);
            tab.Controls.Add(paraShow);
            panel.AutoScroll = true;
            panel.Location = new System.Drawing.Point(3, 3);
            panel.Name = panelName;
            panel.Size = new System.Drawing.Size(636, 565);
            selectAll.Location = new System.Drawing.Point(10, 578);
            selectAll.Name = selectAllName;
            selectAll.Size = new System.Drawing.Size(80, 22);
            selectAll.Text = "全选";
            unSelectAll.Location = new System.Drawing.Point(100, 575);
            unSelectAll.Name = unSelectAllName;
            unSelectAll.Size = new System.Drawing.Size(100, 27);
            unSelectAll.Text = "全不选";
            paraShow.Location = new System.Drawing.Point(510, 575);
            paraShow.Name = paraShowName;
            paraShow.Size = new System.Drawing.Size(120, 27);
            paraShow.Text = "显示/隐藏参数";
            paraShow.Click += new System.EventHandler(this.btParaShow_Click);
        }

        private void InitPortRow(System.Windows.Forms.Label label, string labelName, string text,
            System.Windows.Forms.ComboBox comb, string combName, int x, int y)
        {
            label.Location = new System.Drawing.Point(x, y + 3);
            label.Name = labelName;
            label.Size = new System.Drawing.Size(50, 20);
            label.Text = text;
            comb.Location = new System.Drawing.Point(x + 55, y);
            comb.Name = combName;
            comb.Size = new System.Drawing.Size(140, 21);
        }

        private void InitButton(System.Windows.Forms.Button button, string name, string text, int x, int y, System.EventHandler click)
        {
            button.Location = new System.Drawing.Point(x, y);
            button.Name = name;
            button.Size = new System.Drawing.Size(104, 30);
            button.Text = text;
            button.Click += click;
        }
    }
}
