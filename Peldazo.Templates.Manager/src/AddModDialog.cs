/*
 * A small fixed-size dialog whose FileName and Title properties read and write its two text boxes
 * directly, so a caller can prefill them, show the form modally and read them back after OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Peldazo.Templates.Manager
{
    /// <summary>
    /// Asks for the file name and title of a mod; used by Add Mod and Copy Mod.
    /// </summary>
    public class AddModDialog : Form
    {
        private readonly TextBox fileNameBox = new TextBox { Location = new Point(80, 12), Width = 200 };
        private readonly TextBox titleBox = new TextBox { Location = new Point(80, 40), Width = 200 };

        public AddModDialog()
        {
            // Giving each button a DialogResult lets a click end a modal ShowDialog call with that
            // result, so no click handlers are needed.
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(124, 72) };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(205, 72) };
            Controls.AddRange(new Control[] {
                new Label { Text = "File name", Location = new Point(12, 15), AutoSize = true }, fileNameBox,
                new Label { Text = "Title", Location = new Point(12, 43), AutoSize = true }, titleBox,
                okButton, cancelButton });
            // Enter acts as OK and Escape as Cancel.
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new Size(292, 107);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Add Mod";
        }

        /// <summary>
        /// Nothing is trimmed or checked here, so an empty box gives an empty string.
        /// </summary>
        public string FileName
        {
            get { return fileNameBox.Text; }
            set { fileNameBox.Text = value; }
        }

        public string Title
        {
            get { return titleBox.Text; }
            set { titleBox.Text = value; }
        }
    }
}
