/*
 * Tests the licence popup, reading a saved licence file, the update download popup and a resumed
 * download, all against the shared Model. The main window runs on its own thread, so UI work goes
 * through Invoke or BeginInvoke and each result is polled with WaitFor. The licence-file test
 * writes its own encrypted file into the user's application data folder. It then builds fresh
 * LicenseManagers to read that file.
 */
using System.Text.Json;
using DalraTra.Classes;
using DalraTra.Classes.Net;
using DalraTra.Classes.Utils;
using DalraTra.Classes.ValueObjects;
using DalraTra.PopupWindows;

namespace DalraTra.Tests
{
    [Collection("Model")]
    public class MainWindowTests
    {
        private readonly ModelFixture _fixture;

        public MainWindowTests(ModelFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void LicenseMenuActivatesThroughTheModelAndTheRefusalLeavesItUnlicensed()
        {
            var model = _fixture.Model;
            // Counting the popups already open lets the wait below notice the new one even if an
            // earlier one is still open; Last then takes the newest.
            int open = Application.OpenForms.OfType<PopupWindowLicense>().Count();
            // BeginInvoke returns at once, so this thread can poll for the popup instead of
            // waiting for the click handler to return.
            model.window.BeginInvoke((MethodInvoker)(() => ((ToolStripMenuItem)model.window.MainMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "Help")).DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "License").PerformClick()));
            ModelFixture.WaitFor(() => Application.OpenForms.OfType<PopupWindowLicense>().Count() > open, 10);
            var popup = Application.OpenForms.OfType<PopupWindowLicense>().Last();

            model.window.Invoke((MethodInvoker)(() =>
            {
                // The popup's text boxes are taken in Controls order: email first, key second.
                // Single requires exactly one button.
                var fields = popup.Controls.OfType<TextBox>().ToArray();
                fields[0].Text = "trader@example.org";
                fields[1].Text = "NOT-A-KEY";
                popup.Controls.OfType<Button>().Single().PerformClick();
            }));

            // The email is kept though the key was refused, and the identifier length stays other
            // than 36, which these tests treat as not activated.
            Assert.Equal("trader@example.org", model.license.email);
            Assert.NotEqual(36, model.license.identifier.Length);
            Assert.Contains(popup.Controls.OfType<Label>(), l => l.Text == "Licence refused.");
            model.window.Invoke((MethodInvoker)popup.Close);
            // Closing the popup is what precedes the title change, so the title is polled rather
            // than read at once.
            ModelFixture.WaitFor(() => model.window.Text == "DalraTra - Unlicensed", 10);
        }

        [Fact]
        public void SavedLicenceIsReadWithItsKeyAndOneSavedForAnotherFolderIsDropped()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\DalraTra";
            string file = path + "\\License.json";

            // First save records the folder the file is in, so it must be kept. Second records
            // path plus Moved, and a new manager must delete the file.
            Save(file, path);
            var license = new LicenseManager();
            ModelFixture.WaitFor(() => license.initialised, 30);
            Assert.Equal("saved@example.org", license.email);
            // The saved licence is activated again, and the service refuses it.
            Assert.NotEqual(36, license.identifier.Length);
            Assert.True(File.Exists(file));

            Save(file, path + "Moved");
            license = new LicenseManager();
            ModelFixture.WaitFor(() => license.initialised, 30);
            Assert.False(File.Exists(file));
        }

        private static void Save(string file, string path)
        {
            var saved = new ObjLicense { email = "saved@example.org", key = "NOT-A-KEY", path = path };
            // The object is serialised to JSON and encrypted with CryptUtils under the given
            // passphrase. LicenseManager reads it back, as the email assertion shows.
            File.WriteAllText(file, CryptUtils.EncryptText(JsonSerializer.Serialize(saved), "LICENSE_PASSCODE"));
        }

        [Fact]
        public void UpdatePopupDownloadsTheInstallerWhereShowUpdateInstallsFromAndAFailedOneLeavesNone()
        {
            var model = _fixture.Model;
            // _path is joined by plain concatenation, so the installer path holds only if _path
            // ends in a separator.
            string msi = model.updateManager._path + "DalraTra.Setup.msi";
            model.updateVersion = "9.9.9";
            model.updateURL = "https://www.updates.example/dalratra/update/DalraTra.Setup.msi";

            PopupWindowUpdate popup = null;
            Label label = null;
            ProgressBar bar = null;
            // The popup is built on the UI thread, and its label and bar are copied into locals
            // for the test thread to read. Each call replaces all three.
            Action show = () => model.window.Invoke((MethodInvoker)(() =>
            {
                popup = new PopupWindowUpdate();
                label = popup.Controls.OfType<Label>().Single();
                bar = popup.Controls.OfType<ProgressBar>().Single();
                popup.Show();
            }));
            show();
            Assert.Contains(model.version, label.Text);
            Assert.Contains("9.9.9", label.Text);
            // After a finished download the popup disposes itself; by then the bar must read 100
            // and the installer must be non-empty.
            ModelFixture.WaitFor(() => popup.IsDisposed, 30);
            Assert.Equal(100, bar.Value);
            Assert.True(new FileInfo(msi).Length > 0);

            model.updateURL = "https://www.updates.example/dalratra/update/Missing.msi";
            show();
            // A missing file keeps the popup open with a failure message and no installer left
            // behind, so the test closes it.
            ModelFixture.WaitFor(() => label.Text.StartsWith("Download failed"), 30);
            Assert.False(File.Exists(msi));
            model.window.Invoke((MethodInvoker)popup.Close);
        }

        [Fact]
        public async Task DownloadRetriedAfterItsLastByteKeepsOneCopyOfTheFile()
        {
            // The retry asks for the bytes after the whole file, and the server sends all of it again.
            string url = "https://www.updates.example/dalratra/update/DalraTra.Setup.msi", once = ModelFixture.Home + "/once.msi", retried = ModelFixture.Home + "/retried.msi";
            // A download that runs once gives the reference length for the retried one.
            await new FileDownloader().DownloadFileAsync(url, once);
            var downloader = new FileDownloader();
            bool failed = false;
            // Throws once, on the first 100 percent report, so the transfer fails after its last
            // byte and must be retried. The failed flag stops the retry's own 100 percent report
            // from throwing again.
            downloader.DownloadProgressChanged += (s, e) => { if (e.ProgressPercentage == 100 && !failed) { failed = true; throw new IOException("connection lost"); } };
            await downloader.DownloadFileAsync(url, retried);

            Assert.True(failed);
            // Equal lengths show the retried bytes replaced the first attempt's rather than being
            // appended to them.
            Assert.Equal(new FileInfo(once).Length, new FileInfo(retried).Length);
        }
    }
}
