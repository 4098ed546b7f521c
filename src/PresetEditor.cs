/*
 * Dialog that reads Preset.ini beside the exe once, in the constructor, and keeps its lines in
 * mLines; a missing file makes the constructor throw. Each line with at least five '|' fields adds
 * its fifth field to the preset list. Choosing a preset copies its first four fields into the
 * format rows, and Save writes the rows back into that line and rewrites the whole file.
 * FindPreset, matching on cboPreset's text, ties both steps to the same line.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace FreeYouTubeToMp3Downloader
{
    /// <summary>
    /// Shows the presets of Preset.ini (format|bitrate|sample rate|channels|name) by name and
    /// saves a change to the chosen one back to its line.
    /// </summary>
    public class PresetEditor : Form
    {
        public ComboBox cboPreset;
        private ComboBox cboFormat;
        private ComboBox cboBitrate;
        private ComboBox cboSampleRate;
        private ComboBox cboChannels;
        private string mFile = Path.Combine(Application.StartupPath, "Preset.ini");
        /// <summary>
        /// Held from opening until Save, so changes made to the file in the meantime are
        /// overwritten.
        /// </summary>
        private string[] mLines;

        public PresetEditor()
        {
            mLines = File.ReadAllLines(mFile);
            cboPreset = AddRow("Preset:", 0, ComboBoxStyle.DropDownList, new string[0]);
            foreach (string line in mLines)
            {
                string[] fields = line.Split('|');
                // Shorter lines, such as blank ones, are not listed but stay in mLines, so Save
                // writes them back unchanged.
                if (fields.Length > 4)
                    cboPreset.Items.Add(fields[4]);
            }
            cboFormat = AddRow("Format:", 1, ComboBoxStyle.DropDownList, new string[] { "MP3", "AAC", "WMA", "OGG", "WAV", "ALAC", "FLAC" });
            // DropDown lets the user type a bitrate or sample rate that is not listed. Format and
            // Channels accept only listed values.
            cboBitrate = AddRow("Bitrate:", 2, ComboBoxStyle.DropDown, new string[] { "VBR", "Lossless", "64 kBit/s", "96 kBit/s", "128 kBit/s", "160 kBit/s", "192 kBit/s", "256 kBit/s", "320 kBit/s" });
            cboSampleRate = AddRow("Sample rate:", 3, ComboBoxStyle.DropDown, new string[] { "22050 Hz", "32000 Hz", "44100 Hz", "48000 Hz" });
            cboChannels = AddRow("Channels:", 4, ComboBoxStyle.DropDownList, new string[] { "Mono", "Stereo", "Joint Stereo" });
            cboPreset.SelectedIndexChanged += new EventHandler(cboPreset_SelectedIndexChanged);

            Button btnSave = new Button();
            btnSave.Text = "Save";
            btnSave.SetBounds(159, 152, 75, 23);
            btnSave.Click += new EventHandler(btnSave_Click);
            Button btnClose = new Button();
            btnClose.Text = "Close";
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.SetBounds(240, 152, 75, 23);
            Controls.AddRange(new Control[] { btnSave, btnClose });

            Text = "Edit Preset";
            ClientSize = new Size(327, 187);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            CancelButton = btnClose;
        }

        private ComboBox AddRow(string caption, int row, ComboBoxStyle style, string[] items)
        {
            Label lbl = new Label();
            lbl.Text = caption;
            lbl.SetBounds(12, 15 + row * 28, 80, 20);
            ComboBox cbo = new ComboBox();
            cbo.DropDownStyle = style;
            cbo.Items.AddRange(items);
            cbo.SetBounds(95, 12 + row * 28, 220, 21);
            Controls.Add(lbl);
            Controls.Add(cbo);
            return cbo;
        }

        /// <summary>
        /// Returns the first line whose fifth field equals the preset text, so with duplicate names
        /// only the first line is edited. When none matches, index ends at mLines.Length and null
        /// is returned.
        /// </summary>
        private string[] FindPreset(out int index)
        {
            for (index = 0; index < mLines.Length; index++)
            {
                string[] fields = mLines[index].Split('|');
                if (fields.Length > 4 && fields[4] == cboPreset.Text)
                    return fields;
            }
            return null;
        }

        private void cboPreset_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index;
            string[] fields = FindPreset(out index);
            if (fields != null)
            {
                // Format and Channels show the stored value only when it equals one of their list
                // entries exactly.
                cboFormat.SelectedItem = fields[0];
                cboBitrate.Text = fields[1];
                cboSampleRate.Text = fields[2];
                cboChannels.SelectedItem = fields[3];
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            int index;
            string[] fields = FindPreset(out index);
            if (fields != null)
            {
                fields[0] = cboFormat.Text;
                fields[1] = cboBitrate.Text;
                fields[2] = cboSampleRate.Text;
                fields[3] = cboChannels.Text;
                // Fields after the fifth are kept because the split array is reused. For example,
                // "MP3|192 kBit/s|44100 Hz|Stereo|Music" with bitrate set to 320 kBit/s becomes
                // "MP3|320 kBit/s|44100 Hz|Stereo|Music".
                mLines[index] = string.Join("|", fields);
                File.WriteAllLines(mFile, mLines);
            }
        }
    }
}
