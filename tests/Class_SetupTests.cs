/*
 * Checks the setup helpers: emptying a folder, writing and reading config keys, and the exit
 * prompt. The exit test runs a real message loop. A timer looks through the open forms for the
 * prompt's button and clicks it while Exit waits, and the test then records whether the host form
 * is still open.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace mpxxSetup.Tests
{
    public class Class_SetupTests
    {
        [Fact]
        public void DelectDir_EmptiesFolderAndKeepsIt()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            File.WriteAllText(Path.Combine(dir, "a.txt"), "a");
            File.WriteAllText(Path.Combine(dir, "sub", "b.txt"), "b");

            // A true result is expected, with files and subfolders removed but the folder itself
            // kept.
            Assert.True(Class_Setup.DelectDir(dir));
            Assert.True(Directory.Exists(dir));
            Assert.Empty(Directory.GetFileSystemEntries(dir));
            // The folder is empty by now, so a non-recursive delete is enough.
            Directory.Delete(dir);
        }

        [Fact]
        public void DelectDir_MissingFolderThrows()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Assert.Throws<DirectoryNotFoundException>(() => Class_Setup.DelectDir(dir));
        }

        [Fact]
        public void SetConfigValue_AddsThenUpdatesKey()
        {
            // A random key makes the first call an add and the second an update.
            string key = "key" + Guid.NewGuid().ToString("N");
            Assert.True(Class_Setup.SetConfigValue(key, "1"));
            Assert.Equal("1", Class_Setup.GetConfigValue(key));
            Assert.True(Class_Setup.SetConfigValue(key, "2"));
            Assert.Equal("2", Class_Setup.GetConfigValue(key));
        }

        [Fact]
        public void GetConfigValue_UnknownKeyIsEmpty()
        {
            // An unknown key is expected to give an empty string, not null.
            Assert.Equal(string.Empty, Class_Setup.GetConfigValue("key" + Guid.NewGuid().ToString("N")));
        }

        [Theory]
        [InlineData("OK", false)]
        [InlineData("Cancel", true)]
        public void Exit_AnswerDecidesWhetherProgramEnds(string answer, bool formStaysOpen)
        {
            bool stillOpen = false;
            Form form = new Form();
            // Exit does not return until the prompt is answered, so the answer is clicked from a
            // timer that polls every 100 ms.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form open in Application.OpenForms)
                {
                    // The host form is skipped so that only the prompt's buttons are searched.
                    if (open == form) continue;
                    foreach (Control control in open.Controls)
                    {
                        Button button = control as Button;
                        if (button != null && button.Text == answer)
                        {
                            // Stopped before the click so the answer is clicked only once.
                            timer.Stop();
                            button.PerformClick();
                            return;
                        }
                    }
                }
            };
            form.Shown += (sender, e) =>
            {
                timer.Start();
                Class_Setup.Exit();
                stillOpen = !form.IsDisposed && form.Visible;
                // Closing the form ends Application.Run so the assertion can run.
                if (stillOpen) form.Close();
            };
            Application.Run(form);
            Assert.Equal(formStaysOpen, stillOpen);
        }
    }
}
