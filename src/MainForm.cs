/*
 * Lets the user pick a project file and runs msbuild's Publish target on it as a Release
 * single-file build, showing msbuild's standard output. Browse fills the path box from a file
 * dialog, and Publish reads that box, starts msbuild and copies the captured output into the
 * multiline box. All of this runs on the UI thread, so the window stops responding until msbuild
 * exits.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

namespace SingleFilePublishGUI
{
    public class MainForm : Form
    {
        private TextBox projectFilePathTextBox = new TextBox();
        private TextBox outputTextBox = new TextBox();
        private Button browseButton = new Button();
        private Button publishButton = new Button();

        public MainForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            // TextBox pro cestu k projektovému souboru
            projectFilePathTextBox.Location = new System.Drawing.Point(12, 12);
            projectFilePathTextBox.Size = new System.Drawing.Size(200, 20);
            this.Controls.Add(projectFilePathTextBox);

            // TextBox pro výstup
            outputTextBox.Location = new System.Drawing.Point(12, 40);
            outputTextBox.Size = new System.Drawing.Size(200, 200);
            outputTextBox.Multiline = true;
            this.Controls.Add(outputTextBox);

            // Button pro procházení
            browseButton.Location = new System.Drawing.Point(218, 10);
            browseButton.Size = new System.Drawing.Size(75, 23);
            browseButton.Text = "Browse";
            browseButton.Click += new EventHandler(browseButton_Click);
            this.Controls.Add(browseButton);

            // Button pro publikaci
            publishButton.Location = new System.Drawing.Point(218, 39);
            publishButton.Size = new System.Drawing.Size(75, 23);
            publishButton.Text = "Publish";
            publishButton.Click += new EventHandler(publishButton_Click);
            this.Controls.Add(publishButton);
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "Projektové soubory (*.csproj)|*.csproj|Všechny soubory (*.*)|*.*";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                projectFilePathTextBox.Text = openFileDialog.FileName;
            }
            // Runs whether or not a file was chosen.
            openFileDialog.Dispose();
        }

        private void publishButton_Click(object sender, EventArgs e)
        {
            string projectPath = projectFilePathTextBox.Text;

            // An empty, whitespace-only or nonexistent path stops here, before any process is
            // created.
            if (string.IsNullOrWhiteSpace(projectPath) || !File.Exists(projectPath))
            {
                MessageBox.Show("Zadejte platnou cestu k projektovému souboru.", "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Process process = new Process()
            {
                StartInfo = new ProcessStartInfo()
                {
                    FileName = "msbuild",
                    Arguments = $"/t:Publish /p:Configuration=Release /p:PublishSingleFile=true \"{projectPath}\"",
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                }
            };

            try
            {
                process.Start();
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                // Start throws this when msbuild cannot be found or launched, so nothing is
                // published.
                MessageBox.Show(ex.Message, "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Output is read to the end before waiting, so a full pipe cannot stall msbuild.
            string result = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            process.Dispose();

            outputTextBox.Text = result;
            // Appears whatever msbuild's exit code was, so failures show only in the output text.
            MessageBox.Show("Proces dokončen.", "Dokončeno", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
