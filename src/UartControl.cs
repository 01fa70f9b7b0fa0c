using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace A600_CAT1_04_debugger
{
    public class UartControl
    {
        public class ControlUpdate
        {
            public void UpdateText(Control control, string text) { throw new NotImplementedException(); }
            public void AppendText(TextBox textBox, string text) { throw new NotImplementedException(); }
            public void ProgressUpdate(ProgressBar progressBar, int max, int value) { throw new NotImplementedException(); }
        }

        public Action<byte[], int> g_rcv_cb;
        public TextBox txBox;
        public TextBox rcvBox;
        public SerialPort port = new SerialPort();

        public UartControl(ComboBox com, ComboBox baud, ComboBox data, ComboBox stop, ComboBox parity, Button btOpen) { }

        public int TxBytes(byte[] bytes, int offset, int count) { throw new NotImplementedException(); }
        public int TxString(string text) { throw new NotImplementedException(); }
        public string RxLine(string[] endflg, int timeout) { throw new NotImplementedException(); }
        public byte[] RxBytesLine(string[] endflg, int timeout) { throw new NotImplementedException(); }
        public void rcvDataDelete() { throw new NotImplementedException(); }
    }
}
