/*
 * Shows a fixed-size modal help box whose read-only, scrollable text lists what to check when the
 * DTU gives no answer: serial settings, cabling, AT command mode and the AT password. Its one
 * button closes it with OK and is also the CancelButton, so Escape closes it too.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace A600_CAT1_04_debugger
{
    /// <summary>
    /// What to check when the DTU does not answer.
    /// </summary>
    public class helpDTUNoRspTripItemForm : Form
    {
        public helpDTUNoRspTripItemForm()
        {
            Button close = new Button();
            TextBox help = new TextBox();

            Text = "设备无响应怎么办？";
            ClientSize = new Size(520, 340);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            close.Location = new Point(433, 303);
            close.Text = "关闭";
            close.DialogResult = DialogResult.OK;
            CancelButton = close;
            help.Location = new Point(12, 12);
            help.Size = new Size(496, 280);
            // ReadOnly keeps the text selectable for copying but not editable.
            help.Multiline = true;
            help.ReadOnly = true;
            help.ScrollBars = ScrollBars.Vertical;
            // Lines are broken with \r\n because a multiline TextBox starts a new line on that
            // pair.
            help.Text =
                "设备没有应答时，请依次检查以下几项：\r\n\r\n" +
                "1、串口设置\r\n" +
                "端口号要选对，并点击“打开串口”；波特率、数据位、停止位和校验位必须与DTU当前的串口参数一致。\r\n\r\n" +
                "2、连接线缆\r\n" +
                "RS232请检查收发线（TXD、RXD）和地线（GND）是否接对；RS485请检查A、B两线是否接反。同时确认DTU已经上电。\r\n\r\n" +
                "3、AT指令模式\r\n" +
                "DTU只有在AT指令模式（配置模式）下才应答AT指令。请点击“进入配置模式”按钮（它发送菜单“编辑-自定义进入配置模式标志”中设置的标志），或者发送“+++”，收到“Entry at mode”后再操作。\r\n\r\n" +
                "4、AT指令密码\r\n" +
                "DTU启用了AT指令密码时，请先在菜单“设备-AT指令密码”中输入正确的密码，再查询或设置参数。";
            Controls.Add(close);
            Controls.Add(help);
        }
    }
}
