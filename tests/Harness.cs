// Test harness: runs the program's MainForm on a UI thread of its own, against the stand-in DTU
// (stubs/dtu.py) on a pty, in a fresh working folder, and answers the dialogs it opens.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using A600_CAT1_04_debugger;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class App : IDisposable
{
    public static readonly string Bin = Path.GetDirectoryName(typeof(App).Assembly.Location);
    public static readonly string Root = FindRoot();
    static Thread uiThread;
    static Form uiHost;

    public MainForm Form;
    public string Dir;
    public string PortPath;
    Process dtu;

    static string FindRoot()
    {
        string d = Bin;
        while (!File.Exists(Path.Combine(d, "stubs", "dtu.py")))
        {
            d = Path.GetDirectoryName(d.TrimEnd('/'));
        }
        return d;
    }

    [System.Runtime.InteropServices.DllImport("libX11.so.6")] internal static extern IntPtr XOpenDisplay(string name);
    [System.Runtime.InteropServices.DllImport("libX11.so.6")] internal static extern int XCloseDisplay(IntPtr display);

    // One UI thread for the whole run: Mono's Windows Forms keeps to the thread that started it.
    static void StartUi()
    {
        if (uiThread != null)
        {
            return;
        }
        // Mono's Windows Forms opens the display once and for all; under load a first connection can be refused.
        Until(() =>
        {
            IntPtr display = XOpenDisplay(null);
            if (display == IntPtr.Zero)
            {
                return false;
            }
            XCloseDisplay(display);
            return true;
        }, 10000);
        uiThread = new Thread(() =>
        {
            uiHost = new Form { ShowInTaskbar = false, Opacity = 0 };
            uiHost.CreateControl();
            var handle = uiHost.Handle;
            Application.Run();
        });
        uiThread.IsBackground = true;
        uiThread.Start();
        while (uiHost == null || !uiHost.IsHandleCreated)
        {
            Thread.Sleep(10);
        }
    }

    /// <summary>Starts the stand-in DTU (unless dtuArgs is null) and the main window, in a new working folder.</summary>
    public App(string dtuArgs = "", Action<string> prepare = null)
    {
        StartUi();
        Dir = Path.Combine(Path.GetTempPath(), "dtutest-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        Directory.CreateDirectory(Dir);
        Environment.CurrentDirectory = Dir;
        if (prepare != null)
        {
            prepare(Dir);
        }
        if (dtuArgs != null)
        {
            PortPath = Path.Combine(Dir, "dtu");
            dtu = Process.Start(new ProcessStartInfo("python3",
                "\"" + Path.Combine(Root, "stubs", "dtu.py") + "\" --link " + PortPath + " " + dtuArgs)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = Dir,
            });
            dtu.StandardOutput.ReadLine();
        }
        Ui(() =>
        {
            Form = new MainForm();
            // MainForm_FormClosed ends the process; the tests close the window without it.
            Form.FormClosed -= (FormClosedEventHandler)Delegate.CreateDelegate(typeof(FormClosedEventHandler), Form, "MainForm_FormClosed");
            Form.Show();
        });
    }

    public void Ui(Action a)
    {
        uiHost.Invoke(a);
    }

    /// <summary>Runs on the UI thread without waiting (for what opens a modal dialog).</summary>
    public void Async(Action a)
    {
        uiHost.BeginInvoke(a);
    }

    /// <summary>Runs a handler of MainForm on the UI thread without waiting (it may open a modal dialog).</summary>
    public void Post(string method, object sender = null)
    {
        // A handler posted while the last one is still in a closing dialog's loop would run inside it.
        Until(() => posted == 0, 20000);
        Interlocked.Increment(ref posted);
        uiHost.BeginInvoke((Action)(() =>
        {
            try
            {
                Call(method, sender ?? Form, EventArgs.Empty);
            }
            finally
            {
                Interlocked.Decrement(ref posted);
            }
        }));
    }

    static int posted;

    /// <summary>The Text of a control of MainForm, read on the UI thread.</summary>
    public string Text(string control)
    {
        string text = null;
        Ui(() => text = Get<Control>(control).Text);
        return text;
    }

    /// <summary>Calls a private method of MainForm on the UI thread and returns its result.</summary>
    public object Call(string method, params object[] args)
    {
        MethodInfo m = typeof(MainForm).GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
        object res = null;
        if (uiHost.InvokeRequired)
        {
            Until(() => posted == 0, 20000);
        }
        Ui(() => { res = m.Invoke(m.IsStatic ? null : Form, args); });
        return res;
    }

    public T Get<T>(string field)
    {
        return (T)typeof(MainForm).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);
    }

    /// <summary>Sends a command through the program's own port, as the handlers do, and returns the reply.</summary>
    public string Query(string cmd, int timeout = 3000)
    {
        Call("uartTxString", cmd + "\r\n");
        return (string)Call("uartRxLine", new string[] { "OK", "ERROR" }, timeout);
    }

    public void OpenPort()
    {
        Ui(() =>
        {
            Get<ComboBox>("combCom").Text = PortPath;
            Get<Button>("btOpenPort").PerformClick();
        });
        Assert.True(Get<UartControl>("uart").port.IsOpen);
    }

    /// <summary>Waits for an open window that matches.</summary>
    public static Form WaitForm(Func<Form, bool> match, int timeout = 20000)
    {
        var sw = Stopwatch.StartNew();
        while (sw.ElapsedMilliseconds < timeout)
        {
            Form f = null;
            try
            {
                f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && match(x));
            }
            catch (InvalidOperationException)
            {
            }
            if (f != null)
            {
                return f;
            }
            Thread.Sleep(50);
        }
        throw new TimeoutException("no such window; open: " + string.Join(", ",
            Application.OpenForms.Cast<Form>().Select(x => x.GetType().Name + (x.Visible ? "" : "(hidden)") + " " + x.Text)));
    }

    public static T WaitForm<T>(int timeout = 20000) where T : Form
    {
        return (T)WaitForm(f => f is T, timeout);
    }

    /// <summary>Waits for a message box, answers it and returns its text.</summary>
    public static string Message(DialogResult answer = DialogResult.OK, int timeout = 20000)
    {
        Form mb = WaitForm(f => f.GetType().Name == "MessageBoxForm", timeout);
        string text = (string)mb.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(mb);
        // Mono's message box buttons carry no DialogResult: they are told apart by their text.
        Click(mb, b => b.Text == answer.ToString());
        WaitGone(mb);
        return text;
    }

    /// <summary>Answers Mono's open or save file dialog with a path.</summary>
    public static void FileDialog(string path)
    {
        Form f = WaitForm(x => x.GetType().Namespace == "System.Windows.Forms" && Find<ComboBox>(x, c => c.DropDownStyle == ComboBoxStyle.DropDown) != null);
        f.Invoke((Action)(() =>
        {
            Find<ComboBox>(f, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            Find<Button>(f, b => b.Text.Replace("&", "") == "Save" || b.Text.Replace("&", "") == "Open").PerformClick();
        }));
        WaitGone(f);
    }

    /// <summary>Answers the next input dialog (DialogForm) with text, or cancels it when text is null.</summary>
    public static void Input(string text)
    {
        var d = WaitForm<DialogForm>();
        d.Invoke((Action)(() =>
        {
            if (text != null)
            {
                Find<TextBox>(d, t => true).Text = text;
            }
            Find<Button>(d, b => b.Text == (text == null ? "取消" : "确定")).PerformClick();
        }));
        WaitGone(d);
    }

    /// <summary>Answers a guide step (form_switch titled title): fills its rows in order, then presses button.</summary>
    public static void Step(string title, string button, params string[] values)
    {
        var f = WaitForm(x => x is form_switch && x.Text == title);
        f.Invoke((Action)(() =>
        {
            var boxes = f.Controls.Cast<Control>().Where(c => c is TextBox || c is ComboBox).ToList();
            for (int i = 0; i < values.Length; i++)
            {
                boxes[i].Text = values[i];
            }
        }));
        Click(f, button);
        WaitGone(f);
    }

    /// <summary>Clicks the first button of a window that matches, on that window's thread.</summary>
    public static void Click(Form f, Func<Button, bool> match)
    {
        f.Invoke((Action)(() => Find<Button>(f, match).PerformClick()));
    }

    public static void Click(Form f, string buttonText)
    {
        Click(f, b => b.Text == buttonText);
    }

    public static T Find<T>(Control parent, Func<T, bool> match) where T : Control
    {
        foreach (Control c in parent.Controls)
        {
            if (c is T && match((T)c))
            {
                return (T)c;
            }
            T found = Find(c, match);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public static void WaitGone(Form f, int timeout = 20000)
    {
        var sw = Stopwatch.StartNew();
        while (f.Visible && !f.IsDisposed && sw.ElapsedMilliseconds < timeout)
        {
            Thread.Sleep(20);
        }
        Assert.False(f.Visible && !f.IsDisposed, "window still open: " + f.Text);
    }

    /// <summary>Polls until cond holds or the timeout passes.</summary>
    public static bool Until(Func<bool> cond, int timeout = 10000)
    {
        var sw = Stopwatch.StartNew();
        while (!cond())
        {
            if (sw.ElapsedMilliseconds > timeout)
            {
                return false;
            }
            Thread.Sleep(50);
        }
        return true;
    }

    public void Dispose()
    {
        // Dialogs left open by a failed test are closed on their own threads.
        foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x != uiHost && x != Form).ToList())
        {
            f.BeginInvoke((Action)(() => f.Close()));
        }
        Until(() => Application.OpenForms.Cast<Form>().All(x => x == uiHost || x == Form || !x.Visible), 5000);
        Ui(() =>
        {
            // Closed as the user closes it, so that the reading thread has stopped before the form goes.
            if (Get<UartControl>("uart").port.IsOpen)
            {
                Get<Button>("btOpenPort").PerformClick();
            }
            Form.Dispose();
        });
        if (dtu != null && !dtu.HasExited)
        {
            dtu.Kill();
            dtu.WaitForExit();
        }
    }
}
