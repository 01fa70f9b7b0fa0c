using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using A600_CAT1_04_debugger;
using Xunit;

public class ParamTests
{
    static CheckBox Row(AT_Cmd box, string description)
    {
        return box.Controls.OfType<CheckBox>().First(c => c.Text == description);
    }

    // The k-th input of a row: each parameter is a caption label followed by its input.
    static Control Input(AT_Cmd box, string description, int k)
    {
        var all = box.Controls.Cast<Control>().ToList();
        return all[all.IndexOf(Row(box, description)) + 2 + 2 * k];
    }

    static void Tab(App app, string page)
    {
        app.Ui(() => app.Get<TabControl>("tabParaBoxes").SelectedTab = app.Get<TabPage>(page));
    }

    [Fact]
    public void QueryAndSetTheCheckedParametersOfTheTab()
    {
        using (var app = new App())
        {
            var box = app.Get<AT_Cmd>("g_cmdBoxUART");
            Tab(app, "UART_Paras");
            app.Post("btSearchParas_Click");
            Assert.Equal("请先打开串口！", App.Message());
            app.OpenPort();

            app.Ui(() => app.Get<CheckBox>("UART_SelectAll").Checked = true);
            Assert.True(box.Controls.OfType<CheckBox>().Where(c => c.Visible).All(c => c.Checked));
            app.Ui(() => app.Get<Button>("UART_unSelectAll").PerformClick());
            Assert.True(box.Controls.OfType<CheckBox>().All(c => !c.Checked));

            app.Ui(() =>
            {
                Row(box, "查询设置232串口参数").Checked = true;
                Input(box, "查询设置232串口参数", 0).Text = "9600";
                Input(box, "查询设置232串口参数", 3).Text = "EVEN";
                Input(box, "查询设置232串口参数", 4).Text = "512";
                app.Get<Button>("btSetParas").PerformClick();
            });
            Assert.Contains("+UART1:9600,8,1,EVEN,512,4", app.Query("AT+UART1=?"));
            Assert.Contains("AT+UART1=9600,8,1,EVEN,512,4\r\n", app.Text("txtTxLog"));
            Assert.DoesNotContain("AT+UART2=", app.Text("txtTxLog"));

            Assert.Contains("OK", app.Query("AT+UART1=115200,7,2,ODD,100,5"));
            app.Ui(() => app.Get<Button>("btSearchParas").PerformClick());
            Assert.Equal("115200", Input(box, "查询设置232串口参数", 0).Text);
            Assert.Equal("7", Input(box, "查询设置232串口参数", 1).Text);
            Assert.Equal("ODD", Input(box, "查询设置232串口参数", 3).Text);
            Assert.Equal("100", Input(box, "查询设置232串口参数", 4).Text);
        }
    }

    [Fact]
    public void ThePasswordIsCarriedAndARefusedSetIsMarked()
    {
        using (var app = new App("--set UTPAT=ENABLE,ENABLE,\"888888\""))
        {
            var box = app.Get<AT_Cmd>("g_cmdBoxNET");
            Tab(app, "NET_Paras");
            app.OpenPort();
            app.Ui(() =>
            {
                Row(box, "查询设置APN信息").Checked = true;
                Input(box, "查询设置APN信息", 0).Text = "MYAPN";
                app.Get<Button>("btSetParas").PerformClick();
            });
            Assert.NotEqual(Row(box, "查询设置APN信息").ForeColor, Row(box, "查询信号质量").ForeColor);
            Assert.Contains("+NETAPN:\"CMNET\"", app.Query("AT+NETAPN=888888,?"));

            app.Post("NowATPwdToolStripMenuItem_Click");
            App.Input("888888");
            app.Ui(() => app.Get<Button>("btSetParas").PerformClick());
            Assert.Contains("AT+NETAPN=888888,\"MYAPN\",\"\",\"\",DEFAULT\r\n", app.Text("txtTxLog"));
            Assert.Contains("+NETAPN:\"MYAPN\",\"\",\"\",DEFAULT", app.Query("AT+NETAPN=888888,?"));
        }
    }

    [Fact]
    public void ReadAllParametersWithTheWaitDialog()
    {
        using (var app = new App("--set NETCSQ=17 UTFLGCFG=2B2A2B"))
        {
            app.OpenPort();
            app.Post("LoadAllParasTripItem_Click");
            Assert.NotNull(App.WaitForm<DialogForm>());
            Assert.Equal("读取参数成功！", App.Message(DialogResult.OK, 60000));
            Assert.Equal("17", Input(app.Get<AT_Cmd>("g_cmdBoxNET"), "查询信号质量", 0).Text);
            Assert.Equal("DTU-STUB-V1.0.0", Input(app.Get<AT_Cmd>("g_cmdBoxUT"), "查询电台版本号", 0).Text);
            // The config-mode flag is stored by the inquiry of UTFLGCFG.
            Assert.Equal("2B2A2B", File.ReadAllText(Path.Combine(app.Dir, "intocmdflg.ini")));
        }
    }

    [Fact]
    public void SaveAndLoadParameterFiles()
    {
        using (var app = new App(null))
        {
            var mqtt = app.Get<AT_Cmd>("g_cmdBoxMQTT");
            string all = Path.Combine(app.Dir, "all.at"), sel = Path.Combine(app.Dir, "sel.at");
            app.Ui(() =>
            {
                Input(mqtt, "查询设置232通道MQTT用户名", 0).Text = "用户A";
                Row(mqtt, "查询设置232通道MQTT密码").Checked = true;
            });
            app.Post("SaveAllParasAsFileTripItem_Click");
            App.FileDialog(all);
            Assert.True(App.Until(() => File.Exists(all)));
            string text = File.ReadAllText(all);
            Assert.StartsWith("AT+UTWKMODE=CFG\r\nAT+UTCHMODE1=NONE\r\n", text);
            Assert.Contains("AT+MQTTUSER1=\"用户A\"\r\n", text);
            Assert.EndsWith("AT+MQTT2PUB3=\"\",0,FALSE\r\n", text);
            Assert.DoesNotContain("AT+UTVER=", text);
            Assert.DoesNotContain("AT+SMSMODE=", text);

            app.Post("SaveAllCheckedAsFileTripItem_Click");
            App.FileDialog(sel);
            Assert.True(App.Until(() => File.Exists(sel)));
            Assert.Equal("AT+MQTTPWD1=\"\"\r\n", File.ReadAllText(sel));

            // Load: the file's values go into the boxes.
            File.WriteAllText(sel, "AT+UART2=4800,7,2,ODD,64,8\r\nAT+MQTTHOST1=\"mq.example\",1883\r\n");
            app.Post("LoadParasFromFileTripItem_Click");
            App.FileDialog(sel);
            var uart = app.Get<AT_Cmd>("g_cmdBoxUART");
            Assert.True(App.Until(() => Input(mqtt, "查询设置232通道的MQTT服务器参数", 1).Text == "1883"));
            Assert.Equal("4800", Input(uart, "查询设置485串口参数", 0).Text);
            Assert.Equal("mq.example", Input(mqtt, "查询设置232通道的MQTT服务器参数", 0).Text);

            File.WriteAllText(sel, "AT+UART2=4800,7\r\n");
            app.Post("LoadParasFromFileTripItem_Click");
            App.FileDialog(sel);
            Assert.Equal("文件格式错误！", App.Message());
            File.WriteAllText(sel, "hello\r\n");
            app.Post("LoadParasFromFileTripItem_Click");
            App.FileDialog(sel);
            Assert.Equal("文件格式错误！", App.Message());
        }
    }

    [Fact]
    public void SaveNetFilesWithADeviceId()
    {
        using (var app = new App(null))
        {
            string jat = Path.Combine(app.Dir, "all.jat");
            app.Post("SaveNetToolStripMenuItem_Click");
            App.Input("");
            System.Threading.Thread.Sleep(1000);
            Assert.False(Application.OpenForms.Cast<Form>().Any(f => f.Visible && f.GetType().Namespace == "System.Windows.Forms"));

            app.Post("SaveNetToolStripMenuItem_Click");
            App.Input("DEV01");
            App.FileDialog(jat);
            Assert.True(App.Until(() => File.Exists(jat)));
            string text = File.ReadAllText(jat);
            var frames = Regex.Matches(text, "\\{\"deviceId\":\"DEV01\",\"dataType\":\"devCfg\",\"packindex\":(\\d+),\"packLen\":(\\d+),\"datas\":\\{\".*?\"\\},\\}");
            Assert.True(frames.Count > 1);
            Assert.Equal(text.Length, frames.Cast<Match>().Sum(m => m.Length));
            for (int i = 0; i < frames.Count; i++)
            {
                Assert.Equal(i.ToString(), frames[i].Groups[1].Value);
                Assert.Equal(frames[i].Length.ToString(), frames[i].Groups[2].Value);
                Assert.True(frames[i].Length <= 1024);
            }
            Assert.Contains("\"UTWKMODE\":\"CFG\",\"UTCHMODE1\":\"NONE\"", text);
            Assert.Contains("\"UTPAT\":\"ENABLE,DISABLE,\\\"123456\\\"\"", text);

            string sel = Path.Combine(app.Dir, "sel.jat");
            app.Ui(() => Row(app.Get<AT_Cmd>("g_cmdBoxUT"), "查询设置电台运行模式").Checked = true);
            app.Post("SaveCheckedNetToolStripMenuItem_Click");
            App.Input("DEV02");
            App.FileDialog(sel);
            Assert.True(App.Until(() => File.Exists(sel)));
            Assert.StartsWith("{\"deviceId\":\"DEV02\",\"dataType\":\"devCfg\",\"packindex\":0,\"packLen\":", File.ReadAllText(sel));
            Assert.EndsWith(",\"datas\":{\"UTWKMODE\":\"CFG\",\"\"},}", File.ReadAllText(sel));
        }
    }

    [Fact]
    public void ShowAndHideTheParametersOfATab()
    {
        using (var app = new App(null))
        {
            var box = app.Get<AT_Cmd>("g_cmdBoxUT");
            Assert.False(Row(box, "查询设置AT指令相关参数").Visible);
            app.Ui(() => app.Get<Button>("btUTParaShow").PerformClick());
            var form = App.WaitForm<paraCfgForm>();
            form.Invoke((Action)(() => App.Find<CheckBox>(form, c => c.Text == "查询设置AT指令相关参数").Checked = true));
            Assert.True(Row(box, "查询设置AT指令相关参数").Visible);
            form.Invoke((Action)(() => App.Find<CheckBox>(form, c => c.Text == "查询设置电台运行模式").Checked = false));
            Assert.False(Row(box, "查询设置电台运行模式").Visible);
            form.Invoke((Action)(() => form.Close()));
            Assert.False(form.IsDisposed);
            app.Ui(() => app.Get<Button>("btUTParaShow").PerformClick());
            Assert.Same(form, App.WaitForm<paraCfgForm>());
        }
    }
}
