using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using A600_CAT1_04_debugger;
using Xunit;

// The rules and error paths that the jobs rest on.
public class RuleTests
{
    [Fact]
    public void HexTextRules()
    {
        var s = new App_string();
        Assert.True(s.DetectHex("41 42", true));
        Assert.True(s.DetectHex("41 42 ", true));
        Assert.False(s.DetectHex("4142", true));
        Assert.False(s.DetectHex("41 4", true));
        Assert.True(s.DetectHex("3c2D3E", false));
        Assert.False(s.DetectHex("3C2D3", false));
        Assert.False(s.DetectHex("3C2D3G", false));
        Assert.Equal(new byte[] { 0x3C, 0x2D, 0x3E }, s.HexStringToBytes("3C2D3E", false));
        Assert.Equal(new byte[] { 0x41, 0x0D }, s.HexStringToBytes("41 0D", true));
        Assert.Equal("41 0D 0A", s.ASCIIStringToHexString("A\r\n", true));
        Assert.Equal("410D0A", s.ASCIIStringToHexString("A\r\n", false));
        Assert.Equal("A\r\n", s.HexStringToASCIIString("41 0D 0A ", false));
        Assert.Equal("41 4", s.HexStringToASCIIString("41 4", true));
    }

    [Fact]
    public void RxLineWaitsForAFlagLineAndKeepsWhatFollows()
    {
        using (var app = new App())
        {
            Assert.Equal("", (string)app.Call("uartRxLine", new[] { "OK" }, 100));
            app.OpenPort();
            Assert.Equal("", (string)app.Call("uartRxLine", new[] { "OK" }, 200));
            app.Call("uartTxString", "AT+UTVER=?\r\n");
            Assert.Equal("AT+UTVER=?\r\n+UTVER:DTU-STUB-V1.0.0\r\n", (string)app.Call("uartRxLine", new[] { "UTVER:" }, 2000));
            Assert.Equal("\r\nOK\r\n", (string)app.Call("uartRxLine", new[] { "OK" }, 2000));
            // A timeout gives all that came; a send drops what was left unread.
            app.Call("uartTxString", "AT+UTSN=?\r\n");
            Assert.StartsWith("AT+UTSN=?\r\n+UTSN:", (string)app.Call("uartRxLine", new[] { "NOPE" }, 500));
            app.Call("uartTxString", "AT+UTIMEI=?\r\n");
            System.Threading.Thread.Sleep(300);
            app.Call("uartTxString", "AT+UTIMSI=?\r\n");
            Assert.StartsWith("AT+UTIMSI=?\r\n+UTIMSI:", (string)app.Call("uartRxLine", new[] { "OK", "ERROR" }, 2000));
            Assert.Contains("\r\nERROR\r\n", app.Query("AT+NOSUCH=?"));
        }
    }

    [Fact]
    public void ParameterFileLinesAreMatchedToTheirBox()
    {
        using (var app = new App(null))
        {
            var net = app.Get<AT_Cmd>("g_cmdBoxNET");
            string res = null;
            app.Ui(() => res = net.ParaLoadToBox("AT+NETAPN=\"a,b\",\"\",\"x\",PAP\r\n"));
            Assert.Equal("OK", res);
            Assert.Contains("AT+NETAPN=\"a,b\",\"\",\"x\",PAP\r\n", net.AllParasSave());
            app.Ui(() => res = net.ParaLoadToBox("AT+NETAPN=\"a\",PAP\r\n"));
            Assert.Equal("formetERR", res);
            app.Ui(() => res = net.ParaLoadToBox("AT+NETAPN\r\n"));
            Assert.Equal("formetERR", res);
            app.Ui(() => res = net.ParaLoadToBox("AT+UART1=9600,8,1,NONE,1024,4\r\n"));
            Assert.NotEqual("OK", res);
            Assert.NotEqual("formetERR", res);
            // Inquiry-only parameters are not in parameter files.
            app.Ui(() => res = net.ParaLoadToBox("AT+NETCSQ=20\r\n"));
            Assert.NotEqual("OK", res);
        }
    }

    [Fact]
    public void ARefusedBlockIsSentAgainThenTheUpdateFails()
    {
        string file = Path.GetTempFileName();
        File.WriteAllBytes(file, new byte[2500]);
        var frames = new List<byte[]>();
        var answers = new Queue<string>(new[] { "BOOT:READY", "BOOT:ACK,0", "BOOT:NAK,1", "BOOT:ACK,1", "BOOT:NAK,2", "BOOT:NAK,2", "BOOT:NAK,2", "", "BOOT:STOPPED" });
        var log = new StringBuilder();
        var progress = new List<int>();
        var up = new updater((b, o, c) => { frames.Add(b.Skip(o).Take(c).ToArray()); return c; },
            (flags, timeout) => Encoding.ASCII.GetBytes(answers.Dequeue() + "\r\n"), file, "V1", "123456789012");
        up.Dbg_cb = s => log.Append(s);
        up.progress_cb = (max, n) => progress.Add(n * 100 / max);

        Assert.True(up.search_Device());
        Assert.Equal(Encoding.UTF8.GetBytes("123456789012V1"), frames[0].Skip(5).Take(14).ToArray());
        up.update_start();
        Assert.Equal(new[] { 33, 66 }, progress);
        // Block 1 twice, block 2 four times, then the abort.
        Assert.Equal(new byte[] { 0x02, 0x02, 0x02, 0x02, 0x02, 0x02, 0x02, 0x04 }, frames.Skip(1).Select(f => f[2]).ToArray());
        Assert.Equal(frames[2], frames[3]);
        Assert.Contains("升级失败", log.ToString());
    }

    [Fact]
    public void SignalAdviceOnlyBelowAUsableSignal()
    {
        foreach (var csq in new[] { "9", "10" })
        {
            using (var app = new App("--set NETCSQ=" + csq))
            {
                app.OpenPort();
                string advice = (string)app.Call("environment_check");
                Assert.Equal(csq == "9", advice.Contains("信号太弱"));
            }
        }
    }

    [Fact]
    public void AGuideEndsWhenConfigModeFailsAndTheUserDeclinesOrAStepIsClosed()
    {
        using (var app = new App())
        {
            // Port closed: "+++" gets no answer, so each of the five forms is sent 10 times first.
            app.Post("btzyguidetcp_Click");
            Assert.StartsWith("进入运维模式失败", App.Message(DialogResult.No, 30000));
            string forms = string.Concat(Enumerable.Range(1, 5).SelectMany(n => Enumerable.Repeat("\r\n" + string.Concat(Enumerable.Repeat("+++", n)) + "\r\n", 10)));
            Assert.Equal(forms, app.Text("txtTxLog"));
            System.Threading.Thread.Sleep(1000);
            Assert.False(Application.OpenForms.Cast<Form>().Any(f => f is form_switch && f.Visible));

            // The stand-in answers the first form: the check stops there.
            app.OpenPort();
            app.Post("btzyguidetcp_Click");
            App.Step("选择运营商APN", "中国移动");
            Assert.Equal(forms + "\r\n+++\r\n", app.Text("txtTxLog"));
            var step = App.WaitForm(f => f is form_switch && f.Text == "选择通讯端口");
            step.Invoke((Action)(() => step.Close()));
            System.Threading.Thread.Sleep(500);
            Assert.False(Application.OpenForms.Cast<Form>().Any(f => f is form_switch && f.Visible));
            Assert.DoesNotContain("AT+UTCHMODE", app.Text("txtTxLog"));
        }
    }
}
