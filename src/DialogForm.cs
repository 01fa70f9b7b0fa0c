/*
 * Shows either an input dialog, where the OK button copies the typed text into outText, or a
 * status dialog whose two labels can be updated and whose timer closes it the given number of
 * milliseconds after it appears. Close and Dispose are hidden with new, so only calls made through
 * a DialogForm reference go through RunWhenShown, which marshals them to the form's thread. A
 * request made before the form is shown is only recorded, and OnShown then closes the form at once
 * instead of starting the timer. bfclose_cb runs after every close, whatever caused it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace A600_CAT1_04_debugger
{
    /// <summary>
    /// An input dialog (outText is the entered text once confirmed, else "") or a status dialog
    /// (the labels title and stateText) that closes itself a given time after it shows.
    /// </summary>
    public class DialogForm : Form
    {
        /// <summary>
        /// Only a click on OK writes this, so Cancel, Escape or the close box leave it empty.
        /// </summary>
        public string outText = "";
        public Label title = new Label();
        public Label stateText = new Label();
        public Action bfclose_cb;

        private Timer closeTimer;
        private readonly object showLock = new object();
        /// <summary>
        /// shown is written under showLock, and RunWhenShown checks it under the same lock to
        /// decide whether to act now or leave the close to OnShown.
        /// </summary>
        private bool shown;
        private bool closeAsked;

        public DialogForm(string title, string prompt, string text)
        {
            Label promptLabel = new Label();
            TextBox input = new TextBox();
            Button ok = new Button();
            Button cancel = new Button();

            InitForm(title, 125);
            promptLabel.Location = new Point(12, 12);
            promptLabel.Size = new Size(336, 36);
            promptLabel.Text = prompt;
            input.Location = new Point(12, 52);
            input.Width = 336;
            input.Text = text;
            ok.Location = new Point(192, 88);
            ok.Text = "确定";
            ok.DialogResult = DialogResult.OK;
            ok.Click += delegate { outText = input.Text; };
            cancel.Location = new Point(273, 88);
            cancel.Text = "取消";
            cancel.DialogResult = DialogResult.Cancel;
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { promptLabel, input, ok, cancel });
        }

        public DialogForm(string title, string instruction, int ms)
        {
            InitForm(title, 100);
            this.title.Location = new Point(12, 12);
            this.title.Size = new Size(336, 24);
            this.title.Font = new Font(Font, FontStyle.Bold);
            this.title.Text = title;
            stateText.Location = new Point(12, 44);
            stateText.Size = new Size(336, 44);
            stateText.Text = instruction;
            Controls.Add(this.title);
            Controls.Add(stateText);

            // The timer starts in OnShown rather than here, so ms counts from display. It ticks on
            // the UI thread, where Close can run directly.
            closeTimer = new Timer();
            closeTimer.Interval = ms;
            closeTimer.Tick += delegate
            {
                // Stopping first keeps the one-shot timer from ticking again while the form
                // closes.
                closeTimer.Stop();
                Close();
            };
        }

        public DialogForm(int ms) : this("请稍候", "正在读取参数，请稍候...", ms)
        {
        }

        private void InitForm(string caption, int height)
        {
            Text = caption;
            ClientSize = new Size(360, height);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            lock (showLock)
            {
                shown = true;
            }
            // A close requested before display is carried out here, and the timer is never
            // started.
            if (closeAsked)
            {
                base.Close();
            }
            else if (closeTimer != null)
            {
                closeTimer.Start();
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (bfclose_cb != null)
            {
                bfclose_cb();
            }
        }

        // intoCmdModeCheck closes and disposes the dialog from its worker thread, while ShowDialog
        // runs on the UI thread, and possibly before the dialog has shown.
        public new void Close()
        {
            RunWhenShown(delegate
            {
                // The Visible check skips the close when the form has already closed, for example
                // through the timer or the user.
                if (Visible)
                {
                    base.Close();
                }
            });
        }

        public new void Dispose()
        {
            RunWhenShown(base.Dispose);
        }

        // Runs act on the dialog's own thread once it has shown. Before that the dialog is only
        // marked, and OnShown closes it as soon as it shows.
        private void RunWhenShown(MethodInvoker act)
        {
            lock (showLock)
            {
                closeAsked = true;
                if (!shown)
                {
                    return;
                }
            }
            // Invoke blocks the calling worker until the UI thread has run act.
            if (InvokeRequired)
            {
                Invoke(act);
            }
            else
            {
                act();
            }
        }
    }
}
