using DalraTra.Classes.Net;

namespace DalraTra.PopupWindows
{
    /// <summary>
    /// Names the installed and the new version and downloads the new installer to the path
    /// UpdateManager.ShowUpdate installs from; it closes itself when the download is complete.
    /// </summary>
    public class PopupWindowUpdate : Form
    {
        private Label lblVersion;
        private ProgressBar progressBar;
        private FileDownloader _fDownloader = new FileDownloader();
        private Classes.Model.Model _model = Classes.Model.Model.GetInstance();

        public PopupWindowUpdate()
        {
            InitializeComponent();
            lblVersion.Text = "Version " + _model.version + " is installed. Downloading version " + _model.updateVersion + "...";
        }

        private void PopupWindowUpdate_Shown(object sender, EventArgs e)
        {
            Directory.CreateDirectory(_model.updateManager._path);
            _fDownloader.DownloadProgressChanged += OnDownloadProgressChanged;
            _fDownloader.DownloadCompleted += OnDownloadCompleted;
            _fDownloader.DownloadFailed += OnDownloadFailed;
            _fDownloader.DownloadFileAsync(_model.updateURL, _model.updateManager._path + "DalraTra.Setup.msi");
        }

        private void OnDownloadProgressChanged(object? sender, FileDownloaderDownloadProgressChangedEventArgs e)
        {
            progressBar.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
        }

        private void OnDownloadCompleted(object? sender, EventArgs e)
        {
            Close();
        }

        private void OnDownloadFailed(object? sender, FileDownloaderDownloadFailedEventArgs e)
        {
            lblVersion.Text = "Download failed: " + e.Message;
        }

        private void InitializeComponent()
        {
            lblVersion = new Label();
            progressBar = new ProgressBar();
            SuspendLayout();
            // 
            // lblVersion
            // 
            lblVersion.Location = new Point(12, 12);
            lblVersion.Size = new Size(376, 40);
            // 
            // progressBar
            // 
            progressBar.Location = new Point(12, 55);
            progressBar.Size = new Size(376, 23);
            // 
            // PopupWindowUpdate
            // 
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(400, 90);
            Controls.Add(lblVersion);
            Controls.Add(progressBar);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Update";
            Shown += new EventHandler(PopupWindowUpdate_Shown);
            ResumeLayout(false);
        }
    }
}
