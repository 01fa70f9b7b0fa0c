using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace A600_CAT1_04_debugger
{
    /// <summary>
    /// The serial link. It fills the port setting combos, opens and closes the port with btOpen and,
    /// while the port is open, reads in a thread of its own (DataReceived never fires under Mono).
    /// What comes in is shown in rcvBox, counted through g_rcv_cb and kept for RxLine/RxBytesLine
    /// until they return it or the next send drops it.
    /// </summary>
    public class UartControl
    {
        /// <summary>
        /// Control updates from any thread. Other threads go through BeginInvoke and never wait for
        /// the UI thread, which may itself be waiting in RxLine.
        /// </summary>
        public class ControlUpdate
        {
            public void UpdateText(Control control, string text)
            {
                Run(control, () => control.Text = text);
            }

            public void AppendText(TextBox textBox, string text)
            {
                Run(textBox, () => textBox.AppendText(text));
            }

            public void ProgressUpdate(ProgressBar progressBar, int max, int value)
            {
                Run(progressBar, () =>
                {
                    progressBar.Maximum = max;
                    progressBar.Value = value;
                });
            }

            private static void Run(Control control, MethodInvoker action)
            {
                if (control.InvokeRequired)
                {
                    control.BeginInvoke(action);
                }
                else
                {
                    action();
                }
            }
        }

        public Action<byte[], int> g_rcv_cb;
        public TextBox txBox;
        public TextBox rcvBox;
        public SerialPort port = new SerialPort();
        public bool rcvHexShow;

        private ComboBox combCom;
        private ComboBox combBaud;
        private ComboBox combData;
        private ComboBox combStop;
        private ComboBox combParity;
        private Button btOpen;
        private ControlUpdate update = new ControlUpdate();
        // What came since the last send and no RxLine has returned yet; also the lock for it.
        private List<byte> rcvData = new List<byte>();
        private Thread rcvThread;
        private volatile bool rcvRun;

        public UartControl(ComboBox com, ComboBox baud, ComboBox data, ComboBox stop, ComboBox parity, Button btOpen)
        {
            combCom = com;
            combBaud = baud;
            combData = data;
            combStop = stop;
            combParity = parity;
            this.btOpen = btOpen;

            // The port box also takes a typed path, such as the stand-in DTU's /tmp/dtu0.
            com.DropDownStyle = ComboBoxStyle.DropDown;
            com.Items.AddRange(SerialPort.GetPortNames());
            if (com.Items.Count > 0)
            {
                com.SelectedIndex = 0;
            }
            baud.Items.AddRange(new object[] { "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200", "230400", "460800" });
            baud.SelectedItem = "115200";
            data.Items.AddRange(new object[] { "7", "8" });
            data.SelectedItem = "8";
            stop.Items.AddRange(new object[] { "1", "2" });
            stop.SelectedItem = "1";
            parity.Items.AddRange(new object[] { "NONE", "ODD", "EVEN" });
            parity.SelectedItem = "NONE";

            btOpen.Text = "打开串口";
            btOpen.Click += btOpen_Click;
        }

        private void btOpen_Click(object sender, EventArgs e)
        {
            if (port.IsOpen)
            {
                rcvRun = false;
                rcvThread.Join();
                port.Close();
                btOpen.Text = "打开串口";
                return;
            }

            try
            {
                port.PortName = combCom.Text;
                port.BaudRate = Convert.ToInt32(combBaud.Text);
                port.DataBits = Convert.ToInt32(combData.Text);
                port.StopBits = (StopBits)Convert.ToInt32(combStop.Text);
                port.Parity = (Parity)Enum.Parse(typeof(Parity), combParity.Text, true);
                port.Open();
            }
            catch (Exception ex)
            {
                MessageBox.Show("串口打开失败：" + ex.Message);
                return;
            }

            rcvRun = true;
            rcvThread = new Thread(rcvLoop);
            rcvThread.IsBackground = true;
            rcvThread.Start();
            btOpen.Text = "关闭串口";
        }

        private void rcvLoop()
        {
            byte[] buf = new byte[4096];
            // The decoder keeps a character that is split between two reads.
            Decoder decoder = Encoding.Default.GetDecoder();

            while (rcvRun)
            {
                int cnt;
                // Polled, so that a close stops it within 10 ms: under Mono a Read with a timeout
                // fails at once, again and again, after the other end of a pty has hung up.
                try
                {
                    cnt = Math.Min(port.BytesToRead, buf.Length);
                    if (cnt > 0)
                    {
                        cnt = port.Read(buf, 0, cnt);
                    }
                }
                catch (Exception)
                {
                    // The device is gone; the port stays open until the user closes it.
                    return;
                }
                if (cnt == 0)
                {
                    Thread.Sleep(10);
                    continue;
                }

                byte[] bytes = new byte[cnt];
                Array.Copy(buf, bytes, cnt);
                lock (rcvData)
                {
                    rcvData.AddRange(bytes);
                    Monitor.PulseAll(rcvData);
                }

                char[] chars = new char[decoder.GetCharCount(bytes, 0, cnt)];
                decoder.GetChars(bytes, 0, cnt, chars, 0);
                update.AppendText(rcvBox, rcvHexShow ? BitConverter.ToString(bytes).Replace("-", " ") + " " : new string(chars));
                g_rcv_cb?.Invoke(bytes, cnt);
            }
        }

        /// <summary>
        /// Sends and returns the count sent, 0 while the port is closed. Unread data is dropped
        /// first, so the next RxLine sees the reply to this send.
        /// </summary>
        public int TxBytes(byte[] bytes, int offset, int count)
        {
            if (!port.IsOpen)
            {
                return 0;
            }

            lock (rcvData)
            {
                rcvData.Clear();
            }
            port.Write(bytes, offset, count);
            return count;
        }

        public int TxString(string text)
        {
            byte[] bytes = Encoding.Default.GetBytes(text);
            return TxBytes(bytes, 0, bytes.Length);
        }

        public string RxLine(string[] endflg, int timeout)
        {
            return Encoding.Default.GetString(RxBytesLine(endflg, timeout));
        }

        /// <summary>
        /// Waits up to timeout ms for a complete line (ending "\r\n") that holds one of endflg and
        /// returns what came up to the end of that line; on the timeout, all that came (maybe
        /// nothing). What is returned is consumed.
        /// </summary>
        public byte[] RxBytesLine(string[] endflg, int timeout)
        {
            int end = Environment.TickCount + timeout;

            lock (rcvData)
            {
                int len = flagLineEnd(endflg);
                int left = end - Environment.TickCount;
                while (len < 0 && left > 0)
                {
                    Monitor.Wait(rcvData, left);
                    len = flagLineEnd(endflg);
                    left = end - Environment.TickCount;
                }
                if (len < 0)
                {
                    len = rcvData.Count;
                }

                byte[] res = rcvData.GetRange(0, len).ToArray();
                rcvData.RemoveRange(0, len);
                return res;
            }
        }

        /// <summary>
        /// The length of rcvData up to the end of its first complete line that holds a flag, or -1.
        /// </summary>
        private int flagLineEnd(string[] endflg)
        {
            byte[] data = rcvData.ToArray();
            int start = 0;

            for (int i = 1; i < data.Length; i++)
            {
                if (data[i - 1] == '\r' && data[i] == '\n')
                {
                    string line = Encoding.Default.GetString(data, start, i + 1 - start);
                    foreach (string flg in endflg)
                    {
                        if (line.IndexOf(flg, StringComparison.Ordinal) >= 0)
                        {
                            return i + 1;
                        }
                    }
                    start = i + 1;
                }
            }
            return -1;
        }

        public void rcvDataDelete()
        {
            lock (rcvData)
            {
                rcvData.Clear();
            }
            update.UpdateText(rcvBox, "");
        }
    }
}
