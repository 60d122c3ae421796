/*
 * Builds a window for choosing source, destination, JPEG quality and subfolder handling, and runs
 * compression through Program.RunCmd when Compress is clicked. The click first saves the chosen
 * quality to the config file that VAR reads. It then passes the two paths, a fresh temp log path
 * and an optional "-sub" flag, and shows that log file's text.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace JPGCompress
{
    class JpgMain : Form
    {
        internal TextBox txtSrc = new TextBox { Width = 400 };
        internal TextBox txtDest = new TextBox { Width = 400 };
        /// <summary>
        /// Starts from the last saved quality, or 75 when no config file exists.
        /// </summary>
        NumericUpDown numQuality = new NumericUpDown { Minimum = 1, Maximum = 100, Value = VAR.Quality };
        CheckBox chkSub = new CheckBox { Text = LO.ResStr("Subfolders") };
        internal Button btnCompress = new Button { Text = LO.ResStr("Compress"), AutoSize = true };
        internal Label lblLog = new Label { AutoSize = true };

        public JpgMain()
        {
            Text = LO.ResStr("Dialog Title");
            AutoSize = true;
            var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true };
            panel.Controls.AddRange(new Control[] { new Label { Text = LO.ResStr("Source") }, txtSrc, new Label { Text = LO.ResStr("Destination") }, txtDest, new Label { Text = LO.ResStr("Quality") }, numQuality, chkSub, btnCompress, lblLog });
            Controls.Add(panel);
            btnCompress.Click += btnCompress_Click;
        }

        void btnCompress_Click(object sender, EventArgs e)
        {
            // Quality is not among RunCmd's arguments, so it is persisted here, before the run, to
            // the file VAR.Quality reads.
            File.WriteAllText(VAR.ConfigPath, numQuality.Value.ToString());
            // GetTempFileName creates an empty file, so the read below succeeds even if nothing is
            // written to it.
            var log = Path.GetTempFileName();
            // When unchecked, an empty string is still passed as the fourth argument rather than
            // being left out.
            Program.RunCmd(new[] { txtSrc.Text, txtDest.Text, log, chkSub.Checked ? "-sub" : "" });
            lblLog.Text = File.ReadAllText(log);
        }
    }
}
