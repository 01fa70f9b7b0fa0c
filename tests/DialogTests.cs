/*
 * Drives MainForm's password, flag, help and top-most handlers with no device process, answering
 * each dialog the handler opens and checking the stored field, the flag file or the form; each
 * Post waits until the previous handler has returned.
 */
using System.IO;
using System.Windows.Forms;
using A600_CAT1_04_debugger;
using Xunit;

public class DialogTests
{
    [Fact]
    public void PasswordFlagHelpAndTopMost()
    {
        using (var app = new App(null))
        {
            app.Post("NowATPwdToolStripMenuItem_Click");
            App.Input("888888");
            Assert.Equal("888888", app.Get<string>("nowATPwd"));
            app.Post("NowATPwdToolStripMenuItem_Click");
            // A null answer cancels the dialog, so the earlier password stays.
            App.Input(null);
            Assert.Equal("888888", app.Get<string>("nowATPwd"));

            string flag = Path.Combine(app.Dir, "intocmdflg.ini");
            app.Post("IntoCmdSetStrip_Click");
            App.Input("3C2D3G");
            Assert.Equal("格式错误！", App.Message());
            app.Post("IntoCmdSetStrip_Click");
            App.Input(new string('A', 34));
            Assert.Equal("超出最大长度！", App.Message());
            // Both refusals, bad format and 34 characters, leave the flag file empty; 32
            // characters are then written as given.
            Assert.Equal("", File.ReadAllText(flag));
            app.Post("IntoCmdSetStrip_Click");
            App.Input(new string('A', 32));
            Assert.Equal(new string('A', 32), File.ReadAllText(flag));
            app.Post("IntoCmdSetStrip_Click");
            App.Input("3C2D3E");
            Assert.Equal("3C2D3E", File.ReadAllText(flag));

            app.Post("helpDTUNoRspTripItem_Click");
            var help = App.WaitForm<helpDTUNoRspTripItemForm>();
            Assert.Contains("AT指令密码", App.Find<TextBox>(help, t => true).Text);
            App.Click(help, "关闭");
            App.WaitGone(help);

            // Called directly and in turn, so each click flips TopMost.
            app.Call("FormTopMost_Click", app.Form, System.EventArgs.Empty);
            Assert.True(app.Form.TopMost);
            app.Call("FormTopMost_Click", app.Form, System.EventArgs.Empty);
            Assert.False(app.Form.TopMost);
        }
    }
}
