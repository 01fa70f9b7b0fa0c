/*
 * Walks the TCP and MQTT setup guides step by step with the port open, answering each form_switch
 * window by its title and button, then queries the device through the program's own port to check
 * each setting the guide wrote, or that a cancel wrote none.
 */
using System.Linq;
using System.Text;
using Xunit;

public class GuideTests
{
    [Fact]
    public void TcpGuideWithAStepBackSetsTheChannel()
    {
        using (var app = new App())
        {
            app.OpenPort();
            app.Post("btzyguidetcp_Click");
            App.Step("选择运营商APN", "中国联通");
            // Going back reopens the APN step, so the later choice is the one kept: NETAPN ends as
            // CTNET.
            App.Step("选择通讯端口", "上一步");
            App.Step("选择运营商APN", "中国电信");
            App.Step("选择通讯端口", "RS485");
            // Values fill the step's boxes in order; the last two, 512 and 10, reappear at the end
            // of the UART2 reply.
            App.Step("串口参数", "下一步", "9600", "8", "1", "偶校验", "512", "10");
            App.Step("平台设备信息", "下一步", "user", "dev01", "key01");
            App.Step("打开心跳包", "开启");
            Assert.Equal("配置完成！", App.Message());

            Assert.Contains("+UTCHMODE2:TCPUDP", app.Query("AT+UTCHMODE2=?"));
            Assert.Contains("+UART2:9600,8,1,EVEN,512,10", app.Query("AT+UART2=?"));
            Assert.Contains("+ETHSOCKEN3:ENABLE", app.Query("AT+ETHSOCKEN3=?"));
            Assert.Contains("+ETHSOCKEN4:DISABLE", app.Query("AT+ETHSOCKEN4=?"));
            Assert.Contains("+ETHCH3SP:TCP,\"cloud.callatia.com\",8086", app.Query("AT+ETHCH3SP=?"));
            Assert.Contains("+ETHCH3HTP:30,0D0A", app.Query("AT+ETHCH3HTP=?"));
            // Expected registration payload: the three entries joined by colons, each byte as two
            // uppercase hex digits, so 'u' gives 75.
            string hex = string.Concat(Encoding.ASCII.GetBytes("user:dev01:key01").Select(b => b.ToString("X2")));
            Assert.Contains("+ETHCH3RGP:CONN," + hex, app.Query("AT+ETHCH3RGP=?"));
            Assert.Contains("+NETAPN:\"CTNET\"", app.Query("AT+NETAPN=?"));
            Assert.Contains("+UTWKMODE:WORK", app.Query("AT+UTWKMODE=?"));
        }
    }

    [Fact]
    public void GuideCancelledAtTheFirstStepSetsNothing()
    {
        using (var app = new App())
        {
            app.OpenPort();
            app.Post("btzyguidemqtt_Click");
            App.Step("选择运营商APN", "取消");
            // Gives any command the handler might send time to reach the log before checking that
            // none did.
            System.Threading.Thread.Sleep(500);
            Assert.DoesNotContain("AT+UTCHMODE", app.Text("txtTxLog"));
            Assert.Contains("+UTCHMODE1:NONE", app.Query("AT+UTCHMODE1=?"));
        }
    }

    [Fact]
    public void MqttGuideSetsTheChannelAndAdvisesOnNoSignal()
    {
        // The device process is started reporting a NETCSQ of 99, so the guide warns of weak
        // signal before its final message.
        using (var app = new App("--set NETCSQ=99"))
        {
            app.OpenPort();
            app.Post("btzyguidemqtt_Click");
            App.Step("选择运营商APN", "中国移动");
            App.Step("选择通讯端口", "RS232");
            App.Step("串口参数", "下一步", "115200", "8", "1", "无校验", "1024", "4");
            App.Step("平台设备信息", "下一步", "mquser", "mqdev", "mqkey");
            Assert.Contains("信号太弱", App.Message());
            Assert.Equal("配置完成！", App.Message());

            Assert.Contains("+UTCHMODE1:MQTT", app.Query("AT+UTCHMODE1=?"));
            Assert.Contains("+UART1:115200,8,1,NONE,1024,4", app.Query("AT+UART1=?"));
            Assert.Contains("+MQTTMODE1:NORMAL", app.Query("AT+MQTTMODE1=?"));
            // Host and port were asked in no step, so they come from the guide.
            Assert.Contains("+MQTTHOST1:\"cloud.callatia.com\",1883", app.Query("AT+MQTTHOST1=?"));
            Assert.Contains("+MQTTUSER1:\"mquser\"", app.Query("AT+MQTTUSER1=?"));
            Assert.Contains("+MQTTPWD1:\"mqkey\"", app.Query("AT+MQTTPWD1=?"));
            Assert.Contains("+MQTTCLIENTID1:\"mqdev\"", app.Query("AT+MQTTCLIENTID1=?"));
            Assert.Contains("+UTZYPORT:MQ232", app.Query("AT+UTZYPORT=?"));
            Assert.Contains("+NETAPN:\"CMNET\"", app.Query("AT+NETAPN=?"));
            Assert.Contains("+UTWKMODE:WORK", app.Query("AT+UTWKMODE=?"));
        }
    }
}
