using System.IO;
using System.Windows.Forms;
using A600_CAT1_04_debugger;
using Xunit;

public class SerialTests
{
    [Fact]
    public void ManualSendShowsTheReplyInTheReceiveLogAndCounts()
    {
        using (var app = new App())
        {
            app.OpenPort();
            Assert.Equal("关闭串口", app.Text("btOpenPort"));
            app.Ui(() =>
            {
                app.Get<TabControl>("tabLog").SelectedTab = app.Get<TabPage>("manSendtabPage");
                app.Get<TextBox>("manSendBox").Text = "AT+UTVER=?\r\n";
            });
            app.Ui(() => app.Get<Button>("btManSend").PerformClick());
            Assert.True(App.Until(() => app.Text("txtRxLog").Contains("+UTVER:DTU-STUB-V1.0.0\r\n\r\nOK\r\n")));
            Assert.Contains("AT+UTVER=?", app.Text("txtTxLog"));
            Assert.Equal("发送字节数：12", app.Text("labelManSendCnt"));
            Assert.True(App.Until(() => app.Text("labelRcvCnt") != "接收字节数：0"));

            app.Ui(() => app.Get<Button>("btClearRcv").PerformClick());
            Assert.Equal("", app.Text("txtRxLog"));
            Assert.Equal("接收字节数：0", app.Text("labelRcvCnt"));
            app.Ui(() => app.Get<Button>("btClearTxLog").PerformClick());
            Assert.Equal("", app.Text("txtTxLog"));

            app.Ui(() => app.Get<Button>("btOpenPort").PerformClick());
            Assert.False(app.Get<UartControl>("uart").port.IsOpen);
            Assert.Equal("打开串口", app.Text("btOpenPort"));
            app.Post("btManSend_Click");
            Assert.Equal("请先打开串口！", App.Message());
        }
    }

    [Fact]
    public void VersionFactoryResetRestartAndTheConfigModeFlag()
    {
        using (var app = new App())
        {
            app.OpenPort();
            app.Post("VersionToolStripMenuItem_Click");
            Assert.StartsWith("DTU-STUB-V1.0.0", App.Message());

            app.Post("FactoryResetToolStripMenuItem_Click");
            Assert.Equal("恢复出厂设置成功！", App.Message());

            // Restart into data mode: AT commands get no answer there.
            Assert.Contains("OK", app.Query("AT+UTWKMODE=WORK"));
            app.Call("btReset_Click", app.Form, System.EventArgs.Empty);
            App.Until(() => app.Text("txtRxLog").Contains("AT+UTRESET"));
            app.Post("FactoryResetToolStripMenuItem_Click");
            Assert.StartsWith("设备无响应", App.Message());

            // No flag stored yet, then the flag that a query of UTFLGCFG stores.
            app.Post("btIntoCmd_Click");
            Assert.StartsWith("未设置过进入配置模式的标志", App.Message());
            app.Call("saveIntoCmdFlgWhenLoad", new object[] { new[] { "3C2D3E" } });
            Assert.Equal("3C2D3E", File.ReadAllText(Path.Combine(app.Dir, "intocmdflg.ini")));
            app.Call("btClearRcv_Click", app.Form, System.EventArgs.Empty);
            app.Post("btIntoCmd_Click");
            Assert.True(App.Until(() => app.Text("txtRxLog").Contains("Entry at mode")));
            Assert.Contains("+UTWKMODE:WORK", app.Query("AT+UTWKMODE=?"));
        }
    }

    [Fact]
    public void TimedSendRepeatsUntilUnchecked()
    {
        using (var app = new App())
        {
            app.OpenPort();
            app.Ui(() =>
            {
                app.Get<TextBox>("manSendBox").Text = "AT+NETCSQ=?\r\n";
                app.Get<TextBox>("mainSendTimeBox").Text = "200";
                app.Get<CheckBox>("timedSendChkBox").Checked = true;
            });
            Assert.True(App.Until(() => app.Text("labelManSendCnt") == "发送字节数：" + (13 * 3)));
            app.Ui(() => app.Get<CheckBox>("timedSendChkBox").Checked = false);
            string count = app.Text("labelManSendCnt");
            System.Threading.Thread.Sleep(600);
            Assert.Equal(count, app.Text("labelManSendCnt"));
            Assert.Contains("+NETCSQ:25", app.Text("txtRxLog"));

            app.Async(() =>
            {
                app.Get<TextBox>("mainSendTimeBox").Text = "abc";
                app.Get<CheckBox>("timedSendChkBox").Checked = true;
            });
            Assert.Equal("请输入十进制数数", App.Message());

            // Hex that is not hex: one message, and the timer stops.
            app.Ui(() =>
            {
                app.Get<CheckBox>("sendHexChkBox").Checked = true;
                app.Get<TextBox>("manSendBox").Text = "4G";
                app.Get<TextBox>("mainSendTimeBox").Text = "200";
                app.Get<CheckBox>("timedSendChkBox").Checked = true;
            });
            Assert.Equal("要发送的内容含有非HEX字符，每两个HEX字符空一格！", App.Message());
            Assert.Throws<System.TimeoutException>(() => App.Message(DialogResult.OK, 1000));
        }
    }

    [Fact]
    public void HexSendAndTheHexViewsOfTheLogs()
    {
        using (var app = new App())
        {
            app.OpenPort();
            app.Ui(() =>
            {
                app.Get<TabControl>("tabLog").SelectedTab = app.Get<TabPage>("manSendtabPage");
                app.Get<TextBox>("manSendBox").Text = "AT+UTSN=?\r\n";
                app.Get<CheckBox>("sendHexChkBox").Checked = true;
            });
            Assert.Equal("41 54 2B 55 54 53 4E 3D 3F 0D 0A", app.Text("manSendBox"));
            app.Call("RxBoxHEXShowToolStripMenuItem_Click", app.Form, System.EventArgs.Empty);
            app.Ui(() => app.Get<Button>("btManSend").PerformClick());
            Assert.Equal("发送字节数：11", app.Text("labelManSendCnt"));
            // The echo, in hex.
            Assert.True(App.Until(() => app.Text("txtRxLog").StartsWith("41 54 2B 55 54 53 4E 3D 3F 0D 0A ")));
            App.Until(() => app.Text("txtRxLog").Contains("4F 4B 0D 0A"));

            // Double click, "No": the hex in the log back to text.
            app.Post("txtRxLog_DoubleClick", app.Get<TextBox>("txtRxLog"));
            App.Message(DialogResult.No);
            Assert.True(App.Until(() => app.Text("txtRxLog").StartsWith("AT+UTSN=?\r\n+UTSN:")));
            // "Yes": text to hex.
            app.Post("txtRxLog_DoubleClick", app.Get<TextBox>("txtRxLog"));
            App.Message(DialogResult.Yes);
            Assert.True(App.Until(() => app.Text("txtRxLog").StartsWith("41542B5554534E3D3F0D0A")));

            app.Ui(() => app.Get<CheckBox>("sendHexChkBox").Checked = false);
            Assert.Equal("AT+UTSN=?\r\n", app.Text("manSendBox"));
            app.Ui(() =>
            {
                app.Get<CheckBox>("sendHexChkBox").Checked = true;
                app.Get<TextBox>("manSendBox").Text = "4G";
            });
            app.Post("btManSend_Click");
            Assert.Equal("要发送的内容含有非HEX字符，每两个HEX字符空一格！", App.Message());
        }
    }
}
