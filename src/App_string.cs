using System;

namespace A600_CAT1_04_debugger
{
    public class App_string
    {
        public bool DetectHex(string text, bool spaced) { throw new NotImplementedException(); }
        public byte[] HexStringToBytes(string text, bool spaced) { throw new NotImplementedException(); }
        public string ASCIIStringToHexString(string text, bool spaced) { throw new NotImplementedException(); }
        public string HexStringToASCIIString(string text, bool spaced) { throw new NotImplementedException(); }
    }
}
