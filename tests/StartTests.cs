using System.Linq;
using System.Windows.Forms;
using A600_CAT1_04_debugger;
using Xunit;

public class StartTests
{
    [Fact]
    public void MainWindowOpensWithEveryTabAndBox()
    {
        using (var app = new App(null))
        {
            var tabs = app.Get<TabControl>("tabParaBoxes");
            string[] names = null;
            app.Ui(() => names = tabs.TabPages.Cast<TabPage>().Select(t => t.Name).ToArray());
            Assert.Equal(new[] { "UT_Paras", "UART_Paras", "NET_Paras", "ETH_Paras", "MQTT_Paras", "SMS_Paras", "updatetabPage", "guidePage" }, names);
            foreach (var box in new[] { "g_cmdBoxUT", "g_cmdBoxUART", "g_cmdBoxNET", "g_cmdBoxETH", "g_cmdBoxMQTT", "g_cmdBoxSMS" })
            {
                Assert.IsType<Panel>(app.Get<AT_Cmd>(box).Parent);
            }
            Assert.Contains("AT+UTWKMODE=CFG\r\n", app.Get<AT_Cmd>("g_cmdBoxUT").AllParasSave());
            Assert.Contains("AT+MQTTUSER1=\"\"\r\n", app.Get<AT_Cmd>("g_cmdBoxMQTT").AllParasSave());
        }
    }
}
