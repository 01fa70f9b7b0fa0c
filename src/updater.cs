using System;
using System.IO;
using System.Text;

namespace A600_CAT1_04_debugger
{
    /*
     * Local update through the device's bootloader (after AT+UTUPDATE=LOCA).
     *
     * Frame, host -> bootloader:
     *   0xA5 0x5A | cmd (1 byte) | len (2 bytes, little-endian) | payload (len bytes) | sum (2 bytes, little-endian)
     *   sum: the low 16 bits of the sum of the bytes from cmd to the end of the payload.
     *   cmd 0x01 search: the 12-character code, then the version (UTF-8).
     *   cmd 0x02 block:  the block number (2 bytes, little-endian, from 0), then up to 1024 bytes of the file.
     *   cmd 0x03 end:    the block count (2 bytes, little-endian).
     *   cmd 0x04 abort:  no payload.
     *
     * Answers, bootloader -> host, one text line each:
     *   "BOOT:READY\r\n"    search accepted.
     *   "BOOT:REFUSED\r\n"  search refused (another version); the bootloader leaves.
     *   "BOOT:ACK,<n>\r\n"  block n stored (a repeat of the last stored block is acknowledged again).
     *   "BOOT:NAK,<n>\r\n"  frame refused (checksum, order or count); n is the block it expects next.
     *   "BOOT:DONE\r\n"     end accepted, the image is taken; the bootloader leaves.
     *   "BOOT:STOPPED\r\n"  abort; the bootloader leaves.
     */
    public class updater
    {
        private const int blockSize = 1024;
        private const int retries = 3;

        public Action<string> Dbg_cb;
        public Action<int, int> progress_cb;

        private Func<byte[], int, int, int> txBytes;
        private Func<string[], int, byte[]> rxBytesLine;
        private byte[] image;
        private string version;
        private string code;
        private volatile bool stop;

        public updater(Func<byte[], int, int, int> txBytes, Func<string[], int, byte[]> rxBytesLine,
            string fileName, string version, string code)
        {
            this.txBytes = txBytes;
            this.rxBytesLine = rxBytesLine;
            this.image = File.ReadAllBytes(fileName);
            this.version = version;
            this.code = code;
        }

        public bool search_Device()
        {
            Dbg_cb("正在查找设备...\r\n");

            // The first search may reach the device before its bootloader runs, so it is sent again;
            // rxBytesLine passes over the lines without "BOOT:" (the OK of AT+UTUPDATE=LOCA).
            for (int i = 0; i < 5; i++)
            {
                string rsp = request(0x01, Encoding.UTF8.GetBytes(code + version), 1000);

                if (rsp.IndexOf("BOOT:READY\r\n") >= 0)
                {
                    Dbg_cb("找到设备，开始升级。\r\n");
                    return true;
                }

                if (rsp.IndexOf("BOOT:REFUSED\r\n") >= 0)
                {
                    Dbg_cb("设备拒绝该版本：" + version + "\r\n");
                    return false;
                }
            }

            Dbg_cb("未找到设备。\r\n");
            return false;
        }

        public void update_start()
        {
            int count = (image.Length + blockSize - 1) / blockSize;

            Dbg_cb("文件大小：" + image.Length + " 字节，共 " + count + " 块。\r\n");

            for (int n = 0; n < count; n++)
            {
                if (stop)
                {
                    abort("升级已停止。\r\n");
                    return;
                }

                byte[] payload = new byte[2 + Math.Min(blockSize, image.Length - n * blockSize)];

                payload[0] = (byte)n;
                payload[1] = (byte)(n >> 8);
                Array.Copy(image, n * blockSize, payload, 2, payload.Length - 2);

                if (!send(0x02, payload, "BOOT:ACK," + n + "\r\n"))
                {
                    abort("第 " + (n + 1) + " 块发送失败，升级失败。\r\n");
                    return;
                }

                progress_cb(count, n + 1);
            }

            if (!send(0x03, new byte[] { (byte)count, (byte)(count >> 8) }, "BOOT:DONE\r\n"))
            {
                abort("设备未确认结束，升级失败。\r\n");
                return;
            }

            Dbg_cb("升级完成。\r\n");
        }

        public void update_stop()
        {
            stop = true;
        }

        /// <summary>
        /// Sends the frame, up to 1 + retries times, until the answer holds the line expected.
        /// </summary>
        private bool send(byte cmd, byte[] payload, string expected)
        {
            for (int i = 0; i <= retries; i++)
            {
                if (i > 0)
                {
                    Dbg_cb("设备拒绝或无应答，第 " + i + " 次重发。\r\n");
                }

                if (request(cmd, payload, 3000).IndexOf(expected) >= 0)
                {
                    return true;
                }
            }

            return false;
        }

        private void abort(string reason)
        {
            request(0x04, new byte[0], 1000);
            Dbg_cb(reason);
        }

        /// <summary>
        /// Sends one frame and returns the answer up to the first bootloader line, "" when none came.
        /// </summary>
        private string request(byte cmd, byte[] payload, int timeout)
        {
            byte[] frame = new byte[payload.Length + 7];
            int sum = 0;

            frame[0] = 0xA5;
            frame[1] = 0x5A;
            frame[2] = cmd;
            frame[3] = (byte)payload.Length;
            frame[4] = (byte)(payload.Length >> 8);
            Array.Copy(payload, 0, frame, 5, payload.Length);

            for (int i = 2; i < frame.Length - 2; i++)
            {
                sum += frame[i];
            }

            frame[frame.Length - 2] = (byte)sum;
            frame[frame.Length - 1] = (byte)(sum >> 8);

            txBytes(frame, 0, frame.Length);

            return Encoding.ASCII.GetString(rxBytesLine(new string[] { "BOOT:" }, timeout));
        }
    }
}
