/*
 * Drives MainForm through its buttons and checks the results, treating control 0 as the project
 * path box, 1 as the output box, 2 as Browse and 3 as Publish. Each test shows the form and clicks
 * through Click, whose timer answers the modal box or file dialog that the click opens, then reads
 * the form's controls.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SingleFilePublishGUI.Tests
{
    public class MainFormTests
    {
        // Shows a MainForm, answers the first box or dialog that the click opens, and returns that box's title.
        static string Click(MainForm form, int button, Action<Form> answer)
        {
            string title = null;
            // The Windows Forms timer ticks on the UI thread inside the modal box's message loop,
            // so the callback runs while PerformClick is still blocked.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form);
                if (box == null) return;
                // Stopped before answering so a later tick cannot answer a second box.
                timer.Stop();
                title = box.Text;
                answer(box);
            };
            timer.Start();
            ((Button)form.Controls[button]).PerformClick();
            timer.Dispose();
            // Stays null when the click opens no box.
            return title;
        }

        static string TempProject(string text)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csproj");
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void BrowsePutsChosenProjectIntoPathBox()
        {
            string path = TempProject("<Project />");
            using (var form = new MainForm())
            {
                form.Show();
                Click(form, 2, dialog =>
                {
                    var controls = dialog.Controls.Cast<Control>();
                    // The dialog's editable file-name combo box takes the path, then Open accepts
                    // it.
                    controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                    controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
                });
                Assert.Equal(path, form.Controls[0].Text);
            }
        }

        [Fact]
        public void PublishShowsMsbuildOutput()
        {
            // The Publish target echoes Configuration and PublishSingleFile, so the output proves
            // the form asks msbuild for a Release, single-file build.
            string path = TempProject("<Project><Target Name=\"Publish\"><Message Importance=\"high\" Text=\"Built $(Configuration) single=$(PublishSingleFile)\" /></Target></Project>");
            using (var form = new MainForm())
            {
                form.Show();
                form.Controls[0].Text = path;
                Assert.Equal("Dokončeno", Click(form, 3, box => box.Close()));
                Assert.Contains("Built Release single=true", form.Controls[1].Text);
            }
        }

        [Fact]
        public void PublishReportsEmptyPathAndMissingMsbuild()
        {
            string path = Environment.GetEnvironmentVariable("PATH");
            using (var form = new MainForm())
            {
                form.Show();
                Assert.Equal("Chyba", Click(form, 3, box => box.Close()));
                Assert.Equal("", form.Controls[1].Text);

                form.Controls[0].Text = TempProject("<Project />");
                // PATH then holds only the temp folder, so msbuild cannot be found; finally
                // restores it because the variable is process-wide.
                Environment.SetEnvironmentVariable("PATH", Path.GetTempPath());
                try { Assert.Equal("Chyba", Click(form, 3, box => box.Close())); }
                finally { Environment.SetEnvironmentVariable("PATH", path); }
            }
        }
    }
}
