/*
 * Checks for a newer installer in the background and can later launch it. The constructor starts a
 * thread that downloads a version string and compares it with the model's version. If they differ,
 * the thread stores the new version and installer address in the model and flags updateRequired.
 * Callers wait for initialised, then may call ShowUpdate, which shows the update dialog and, if
 * the installer file is under _path, starts msiexec on it and closes the main window.
 */
using DalraTra.Classes.Utils;
using DalraTra.PopupWindows;
using System.Diagnostics;
using System.Net;

namespace DalraTra.Classes
{
    public class UpdateManager
    {
        Model.Model _model = Model.Model.GetInstance();
        Thread? _thread;
        /// <summary>
        /// ShowUpdate looks for the installer in this folder, and this class only reads from it.
        /// </summary>
        internal string _path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\DalraTra\\Update\\";
        bool _initialised = false;
        bool _updateRequired = false;
        public bool initialised
        {
            get { return _initialised; }
        }

        public bool updateRequired
        {
            get { return _updateRequired; }
        }

        public UpdateManager()
        {
            _thread = new Thread(() => Load());
            _thread.Start();
        }

        private void Load()
        {
            bool update = false;
            string version = "";

            string versionUrl = "https://www.updates.example/dalratra/update/version_msi.txt";
            using (WebClient wc = new WebClient())
            {
                byte[]? dataArray = null;
                bool success = false;

                try
                {
                    dataArray = wc.DownloadData(versionUrl);
                    success = true;
                }
                catch (WebException ex)
                {
                    // A failed download is logged and leaves update false, so no update is
                    // offered.
                    ErrorLog.LogError(ex.Message, "UpdateManager::Load Error", "Update HTTP Error");
                }

                if (success)
                {
                    version = BinaryUtils.BytesToString(dataArray);
                    // Any non-empty text that differs from _model.version counts, with no
                    // ordering, so a remote version lower than the local one still triggers an
                    // update.
                    if (version != null && version.Length > 0 && version != _model.version)
                    {
                        update = true;
                    }
                }
            }

            if(update)
            {
                _model.updateVersion = version;
                _model.updateURL = "https://www.updates.example/dalratra/update/DalraTra.Setup.msi";
                _updateRequired = true;
            }

            // Set after the update fields, so a caller that sees initialised true can read
            // updateRequired.
            _initialised = true;
        }

        public void ShowUpdate()
        {
            new PopupWindowUpdate().ShowDialog();
            // If exit was requested while the dialog was open, the install is skipped.
            if (!_model.exit)
            {
                string pathToMsi = _path + "DalraTra.Setup.msi";

                if (File.Exists(pathToMsi))
                {
                    Thread.Sleep(5000);
                    Process process = new Process();
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.FileName = "C:\\Windows\\System32\\msiexec.exe";
                    startInfo.Arguments = "/i \"" + pathToMsi + "\"";
                    process.StartInfo = startInfo;
                    process.Start();
                    Thread.Sleep(250);
                    // Setting exit before closing the window also stops loops that watch
                    // _model.exit, such as the result-processing workers.
                    _model.exit = true;
                    _model.window.Close();
                }
            }
        }
    }
}
