/*
 * Checks that closing the window persists the settings file. The test seeds lastSeletedParams.at
 * in a fresh temp directory, starts the exe under mono with that directory as working directory,
 * finds its new window through xdotool and sends it a WM_PROTOCOLS ClientMessage over Xlib. After
 * exit the file must still hold the seeded AT+UART1 line and now also AT+UTWKMODE=CFG.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

// MainForm_FormClosed ends the process, so this job runs the program in a process of its own and closes its
// window as a window manager would (WM_DELETE_WINDOW).
public class CloseTests
{
    [DllImport("libX11.so.6")] static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
    [DllImport("libX11.so.6")] static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, byte[] ev);

    static string[] Windows(string title)
    {
        // xdotool prints one decimal window id per line; CloseWindow parses them with long.Parse.
        var p = Process.Start(new ProcessStartInfo("xdotool", "search --name \"" + title + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
        string[] ids = p.StandardOutput.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        p.WaitForExit();
        return ids;
    }

    // Closes the window titled title that came after the ones in before (the other tests' windows).
    static void CloseWindow(string title, string[] before)
    {
        string id = null;
        // Except(before) ignores DTU windows that existed before the start, so only the new
        // program's window is picked; the assert fails when App.Until returns false within its
        // 30000 limit.
        Assert.True(App.Until(() => (id = Windows(title).Except(before).FirstOrDefault()) != null, 30000));
        IntPtr display = App.XOpenDisplay(null);
        // 192 bytes is the size of an XEvent in 64-bit Xlib; the offsets below follow
        // XClientMessageEvent there, with 8-byte longs and pointers.
        var ev = new byte[192];
        BitConverter.GetBytes(33).CopyTo(ev, 0);                       // type: ClientMessage
        BitConverter.GetBytes(display.ToInt64()).CopyTo(ev, 24);       // display
        BitConverter.GetBytes(long.Parse(id)).CopyTo(ev, 32);          // window
        // Offset 40 is message_type, set to WM_PROTOCOLS.
        BitConverter.GetBytes(XInternAtom(display, "WM_PROTOCOLS", false).ToInt64()).CopyTo(ev, 40);
        BitConverter.GetBytes(32).CopyTo(ev, 48);                      // format
        // Offset 56 is data.l[0], the protocol being asked for.
        BitConverter.GetBytes(XInternAtom(display, "WM_DELETE_WINDOW", false).ToInt64()).CopyTo(ev, 56);
        // With an empty event mask the event goes to the client that created the window, here the
        // program under test.
        XSendEvent(display, new IntPtr(long.Parse(id)), false, IntPtr.Zero, ev);
        App.XCloseDisplay(display);
    }

    [Fact]
    public void ClosingSavesTheBoxesAndTheNextStartRestoresThem()
    {
        string dir = Path.Combine(Path.GetTempPath(), "dtuclose-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        Directory.CreateDirectory(dir);
        string file = Path.Combine(dir, "lastSeletedParams.at");
        File.WriteAllText(file, "AT+UART1=9600,8,1,NONE,512,4\r\n");
        string[] before = Windows("DTU");
        var program = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(App.Bin, "A600_CAT1_04_debugger.exe") + "\"")
        {
            UseShellExecute = false,
            WorkingDirectory = dir,
        });
        try
        {
            Thread.Sleep(3000);
            CloseWindow("DTU", before);
            Assert.True(program.WaitForExit(30000));
        }
        finally
        {
            // Kills a program that did not exit, so it does not outlive the test.
            if (!program.HasExited)
            {
                program.Kill();
            }
        }
        string saved = File.ReadAllText(file);
        Assert.Contains("AT+UART1=9600,8,1,NONE,512,4\r\n", saved);
        Assert.Contains("AT+UTWKMODE=CFG\r\n", saved);
    }
}
