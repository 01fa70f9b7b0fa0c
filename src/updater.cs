using System;

namespace A600_CAT1_04_debugger
{
    public class updater
    {
        public Action<string> Dbg_cb;
        public Action<int, int> progress_cb;

        public updater(Func<byte[], int, int, int> txBytes, Func<string[], int, byte[]> rxBytesLine,
            string fileName, string version, string code)
        {
            throw new NotImplementedException();
        }

        public bool serach_Device() { throw new NotImplementedException(); }
        public void update_start() { throw new NotImplementedException(); }
        public void update_stop() { throw new NotImplementedException(); }
    }
}
