/*
 * Builds the modal dialogs of the guides. A form_switch is made with its text and button captions,
 * can be given rows of ComboBoxes or TextBoxes by the array overload of ShowDialog, and then the
 * parameterless ShowDialog lays the buttons out under the lower of text and rows and returns the
 * caption pressed. The array overload calls the parameterless one, so rowsBottom is set before the
 * buttons are placed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace A600_CAT1_04_debugger
{
    /// <summary>
    /// Picks the kind of value row ShowDialog builds: a drop-down list of fixed choices or a free
    /// TextBox.
    /// </summary>
    public enum CtlType
    {
        ctltype_comb,
        ctltype_text,
    }

    /// <summary>
    /// One step of a guide: a text, optional parameter rows and one button per choice. ShowDialog
    /// returns the text of the button pressed, or "" when the form is closed without one.
    /// </summary>
    public class form_switch : Form
    {
        private Label textLabel = new Label();
        private Button[] choiceButtons;
        private int rowsBottom;
        private string pressed = "";

        public form_switch(string title, string text, string[] buttons)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            textLabel.Location = new Point(12, 12);
            // Height is measured with word wrap at the label's 436 px width, so long text grows
            // the label and pushes rows and buttons down.
            textLabel.Size = new Size(436, TextRenderer.MeasureText(text, Font, new Size(436, 0), TextFormatFlags.WordBreak).Height);
            textLabel.Text = text;
            Controls.Add(textLabel);

            choiceButtons = new Button[buttons.Length];
            for (int i = 0; i < buttons.Length; i++)
            {
                choiceButtons[i] = new Button();
                choiceButtons[i].Size = new Size(90, 27);
                choiceButtons[i].Text = buttons[i];
                // Any button closes the dialog with OK; which one was hit is known only from
                // pressed, set by its Click handler.
                choiceButtons[i].DialogResult = DialogResult.OK;
                choiceButtons[i].Click += delegate (object sender, EventArgs e) { pressed = ((Button)sender).Text; };
                Controls.Add(choiceButtons[i]);
            }
        }

        public new string ShowDialog()
        {
            int y = Math.Max(textLabel.Bottom, rowsBottom) + 16;
            for (int i = 0; i < choiceButtons.Length; i++)
            {
                // Buttons are right-aligned in 98 px steps (90 wide plus an 8 px gap): with two
                // buttons x is 264 and 362, so the last one ends at 452.
                choiceButtons[i].Location = new Point(460 - (choiceButtons.Length - i) * 98, y);
            }
            // Leaves 39 px below the buttons' top: their 27 px height plus a 12 px margin.
            ClientSize = new Size(460, y + 39);
            base.ShowDialog();
            return pressed;
        }

        /// <summary>
        /// para_txt[i] is "label\nchoice\nchoice\n" for a ComboBox or "label\n" for a TextBox,
        /// as ctltypes[i] says; values[i] fills the row. Returns {button, value1, value2, ...}.
        /// </summary>
        public string[] ShowDialog(string[] para_txt, CtlType[] ctltypes, string[] values)
        {
            Control[] valueCtls = new Control[para_txt.Length];
            string[] res = new string[para_txt.Length + 1];
            int y = textLabel.Bottom + 12;

            for (int i = 0; i < para_txt.Length; i++)
            {
                // RemoveEmptyEntries drops the empty piece after the trailing \n, so lines[0] is
                // the label and any further lines are the choices.
                string[] lines = para_txt[i].Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                Label name = new Label();
                name.Location = new Point(12, y + 3);
                name.Size = new Size(100, 20);
                name.Text = lines[0];
                if (ctltypes[i] == CtlType.ctltype_comb)
                {
                    ComboBox comb = new ComboBox();
                    comb.DropDownStyle = ComboBoxStyle.DropDownList;
                    for (int j = 1; j < lines.Length; j++)
                    {
                        comb.Items.Add(lines[j]);
                    }
                    // A value that is not one of the choices selects the first choice.
                    comb.SelectedIndex = Math.Max(comb.Items.IndexOf(values[i]), 0);
                    valueCtls[i] = comb;
                }
                else
                {
                    valueCtls[i] = new TextBox();
                    valueCtls[i].Text = values[i];
                }
                valueCtls[i].Location = new Point(120, y);
                valueCtls[i].Width = 300;
                Controls.Add(name);
                Controls.Add(valueCtls[i]);
                y += 30;
            }
            rowsBottom = y;

            // Values are read back even when the form was closed without a button, with res[0]
            // then "".
            res[0] = ShowDialog();
            for (int i = 0; i < valueCtls.Length; i++)
            {
                res[i + 1] = valueCtls[i].Text;
            }
            return res;
        }
    }
}
