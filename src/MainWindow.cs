/*
 * Hosts every application view as a tab inside one main form. The constructor hides the form and
 * shows a loading window until the shared model singleton raises OnInitComplete.
 * OnModelInitialised then closes the loading window, checks for an update or a license, and opens
 * the Start tab. Each Show method creates its view lazily, stores it on the model, and embeds it
 * as a borderless child form in a new tab page, unless TabExists finds that tab already open. Tab
 * headers are owner-drawn with a close circle, and the MouseDown handler removes a tab page when
 * that circle is clicked.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DalraTra
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Singleton model shared with the views; it holds the view instances, settings, license
        /// and update state, so views survive their tabs being closed.
        /// </summary>
        Classes.Model.Model _model = Classes.Model.Model.GetInstance();
        /// <summary>
        /// Non-null only from construction until OnModelInitialised first runs; OnModelInitialised
        /// uses it as a run-once guard.
        /// </summary>
        Views.Loading _loadingWindow;
        PopupWindows.PopupWindowLicense _licenseWindow;

        /// <summary>
        /// InitializeComponent must run first, because it creates mainTabControl, which the
        /// owner-draw setup at the end of the constructor changes.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            // Replaces the title set by InitializeComponent; OnModelInitialised later overwrites
            // it with the license status.
            this.Text = "DalraTra";
            // Gives the model a back-reference to this form so other code can reach it.
            _model.window = this;
            Application.ApplicationExit += new EventHandler(this.OnApplicationExiting);
            // The form stays hidden behind the loading window until the model raises this event.
            _model.OnInitComplete += new Classes.Model.Model.eventRaiser(OnModelInitialised);

            this.Visible = false;

            _loadingWindow = new Views.Loading();
            _loadingWindow.Show();

            //The TABCONTROL NOW HAS THE ABILITY TO SHOW A CLOSE BUTTON ON EACH TAB
            this.mainTabControl.DrawMode = TabDrawMode.OwnerDrawFixed;
            // The horizontal padding of 30 widens each header, leaving room for the close circle
            // drawn 16 pixels inside the tab's right edge.
            this.mainTabControl.Padding = new Point(30, 3);
            // With OwnerDrawFixed the control no longer paints its tab headers, so this handler
            // must draw them.
            this.mainTabControl.DrawItem += new DrawItemEventHandler(mainTabControl_DrawItem);
            this.mainTabControl.MouseDown += new MouseEventHandler(mainTabControl_MouseDown);
        }

        /// <summary>
        /// Runs when the model finishes initialising. It swaps the loading window for the maximised
        /// main form, chooses the title from the update and license state, and then opens the Start
        /// tab.
        /// </summary>
        internal void OnModelInitialised()
        {
            // A second raise of the event finds _loadingWindow already null and returns, so the
            // Start tab is never added twice.
            if (_loadingWindow == null) return;

            _model.OnInitComplete -= OnModelInitialised;
            // A configured but missing data folder is created here; a null setting is skipped. The
            // folder menu handlers depend on this folder existing.
            if (_model.settings.dataFolder != null && !Directory.Exists(_model.settings.dataFolder)) Directory.CreateDirectory(_model.settings.dataFolder);
            _loadingWindow.Close();
            _loadingWindow = null;


            this.Visible = true;
            // The designer starts the form minimised, so it is maximised here once it is made
            // visible.
            WindowState = FormWindowState.Maximized;

            // A pending update takes priority: the license dialog is skipped, and the title keeps
            // the plain value set in the constructor.
            if (_model.updateManager.updateRequired)
            {
                _model.updateManager.ShowUpdate();
            } else if (_model.license.identifier.Length != 36)
            {
                // An identifier is treated as licensed only when its length is exactly 36; any
                // other length, including empty, opens the license dialog.
                _licenseWindow = new PopupWindows.PopupWindowLicense();

                // ShowDialog blocks until the dialog closes, so the check below sees any
                // identifier entered in it.
                _licenseWindow.ShowDialog();
                _licenseWindow = null;

                if (_model.license.identifier.Length != 36)
                {
                    this.Text = "DalraTra - Unlicensed Trial";
                } else
                {
                    this.Text = "DalraTra - Licensed to " + _model.license.email;
                }
            } else
            {
                this.Text = "DalraTra - Licensed to " + _model.license.email;
            }

            //show the start screen
            this._model.startScreen = new Views.StartScreen();
            // The Start page gets only its Text, with no Name, so TabExists("Start") matches it
            // through Text.
            TabPage startTab = new TabPage("Start");
            _model.startScreen.Dock = DockStyle.Fill;
            // A Form must stop being top-level before it can be added as a child control; WinForms
            // rejects adding a top-level control.
            _model.startScreen.TopLevel = false;
            _model.startScreen.FormBorderStyle = FormBorderStyle.None;
            startTab.Controls.Add(_model.startScreen);
            _model.startScreen.Show();
            this.mainTabControl.TabPages.Add(startTab);
            this.mainTabControl.SelectedTab = startTab;

            // The AI Trading tab is added after Start and selected by ShowNNTrading, so licensed
            // users land on it.
            if (_model.license.Aitrading)
            {
                ShowNNTrading();
            }
        }

        internal void OnApplicationExiting(object sender, EventArgs e)
        {
        }

        private void MainWindow_ResizeEnd(object sender, EventArgs e)
        {
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowPreferences();
        }

        /// <summary>
        /// Linear scan that matches either a page's Name or its Text. Pages created here set only
        /// Text, through the TabPage constructor. On an empty tab collection it returns false.
        /// </summary>
        private bool TabExists(string name)
        {
            bool retVal = false;

            for (int t = 0; t < mainTabControl.TabPages.Count; t++)
            {
                if (mainTabControl.TabPages[t].Name == name || mainTabControl.TabPages[t].Text == name)
                {
                    retVal = true;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// If the tab is already open, nothing happens, not even selecting it. A closed tab reopens
        /// with the same view instance kept on the model.
        /// </summary>
        public void ShowTester()
        {
            if (_model.viewTester == null)
            {
                _model.viewTester = new Views.Tester();
            }

            if (!TabExists("Tester"))
            {
                // The view is docked and made borderless and non-top-level before being placed in
                // the page. The page is added to the control and then selected.
                TabPage testerTab = new TabPage("Tester");
                _model.viewTester.Dock = DockStyle.Fill;
                _model.viewTester.TopLevel = false;
                _model.viewTester.FormBorderStyle = FormBorderStyle.None;
                testerTab.Controls.Add(_model.viewTester);
                _model.viewTester.Show();
                this.mainTabControl.TabPages.Add(testerTab);
                this.mainTabControl.SelectedTab = testerTab;
            }
        }

        /// <summary>
        /// Same lazy-create-then-embed pattern as ShowTester, under the header "NN Training".
        /// </summary>
        public void ShowNNTraining()
        {
            if (_model.viewNNTraining == null)
            {
                _model.viewNNTraining = new Views.NeuralNetworkTraining();
            }

            if (!TabExists("NN Training"))
            {
                TabPage nnTab = new TabPage("NN Training");
                _model.viewNNTraining.Dock = DockStyle.Fill;
                _model.viewNNTraining.TopLevel = false;
                _model.viewNNTraining.FormBorderStyle = FormBorderStyle.None;
                nnTab.Controls.Add(_model.viewNNTraining);
                _model.viewNNTraining.Show();
                this.mainTabControl.TabPages.Add(nnTab);
                this.mainTabControl.SelectedTab = nnTab;
            }
        }

        /// <summary>
        /// Reached from the menu item labelled Preferences, and named by the message in
        /// ShowMT4Tester.
        /// </summary>
        public void ShowPreferences()
        {
            if (_model.viewSettings == null)
            {
                _model.viewSettings = new Views.Settings();
            }

            if (!TabExists("Preferences"))
            {
                TabPage preferencesTab = new TabPage("Preferences");
                _model.viewSettings.Dock = DockStyle.Fill;
                _model.viewSettings.TopLevel = false;
                _model.viewSettings.FormBorderStyle = FormBorderStyle.None;
                preferencesTab.Controls.Add(_model.viewSettings);
                _model.viewSettings.Show();
                this.mainTabControl.TabPages.Add(preferencesTab);
                this.mainTabControl.SelectedTab = preferencesTab;
            }

        }

        private void historyManagerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowHistory();
        }

        /// <summary>
        /// Same pattern, under the header "History".
        /// </summary>
        public void ShowHistory()
        {
            if (_model.viewHistory == null)
            {
                _model.viewHistory = new Views.History();
            }


            if (!TabExists("History"))
            {
                TabPage historyTab = new TabPage("History");
                _model.viewHistory.Dock = DockStyle.Fill;
                _model.viewHistory.TopLevel = false;
                _model.viewHistory.FormBorderStyle = FormBorderStyle.None;
                historyTab.Controls.Add(_model.viewHistory);
                _model.viewHistory.Show();
                this.mainTabControl.TabPages.Add(historyTab);
                this.mainTabControl.SelectedTab = historyTab;
            }
        }

        /// <summary>
        /// Called from the AI Trading menu item and, for licensed users, at the end of
        /// OnModelInitialised.
        /// </summary>
        public void ShowNNTrading()
        {
            if (_model.viewNNTrading == null)
            {
                _model.viewNNTrading = new Views.NeuralNetworkTrading();
            }

            if (!TabExists("AI Trading"))
            {
                TabPage aiTradingTab = new TabPage("AI Trading");
                _model.viewNNTrading.Dock = DockStyle.Fill;
                _model.viewNNTrading.TopLevel = false;
                _model.viewNNTrading.FormBorderStyle = FormBorderStyle.None;
                aiTradingTab.Controls.Add(_model.viewNNTrading);
                _model.viewNNTrading.Show();
                this.mainTabControl.TabPages.Add(aiTradingTab);
                this.mainTabControl.SelectedTab = aiTradingTab;
            }
        }

        private void mT4StrategyTesterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowMT4Tester();
        }

        public void ShowMT4Tester()
        {
            // Without an MT4 path no view or tab is created; a path of only spaces passes this
            // check.
            if (_model.settings.mt4Path == null || _model.settings.mt4Path == "")
            {
                MessageBox.Show("Please select a path for MT4 in View->Preferences.");
                return;
            }

            if (_model.viewMT4Tester == null)
            {
                _model.viewMT4Tester = new Views.MT4Tester();
            } else
            {
                // A disposed form cannot be shown again, so it is replaced with a fresh instance
                // before being embedded.
                if (_model.viewMT4Tester.IsDisposed)
                {
                    _model.viewMT4Tester = new Views.MT4Tester();
                }
            }

            // The header is "Optimiser", which matches the menu text "MT4 Optimiser" only in part;
            // TabExists compares whole strings.
            if (!TabExists("Optimiser"))
            {
                TabPage optimiserTab = new TabPage("Optimiser");
                _model.viewMT4Tester.Dock = DockStyle.Fill;
                _model.viewMT4Tester.TopLevel = false;
                _model.viewMT4Tester.FormBorderStyle = FormBorderStyle.None;
                optimiserTab.Controls.Add(_model.viewMT4Tester);
                _model.viewMT4Tester.Show();
                this.mainTabControl.TabPages.Add(optimiserTab);
                this.mainTabControl.SelectedTab = optimiserTab;
            }
        }

        private void licenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same modal flow as at startup, but a missing license here gives the title
            // "Unlicensed" instead of "Unlicensed Trial".
            _licenseWindow = new PopupWindows.PopupWindowLicense();

            _licenseWindow.ShowDialog();
            _licenseWindow = null;

            if (_model.license.identifier.Length != 36)
            {
                this.Text = "DalraTra - Unlicensed";
            } else
            {
                this.Text = "DalraTra - Licensed to " + _model.license.email;
            }
        }

        /// <summary>
        /// Sets the model's exit flag while leaving e.Cancel unchanged, so the close proceeds.
        /// </summary>
        private void MainWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            _model.exit = true;
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The flag is set before Application.Exit closes the forms, which raises FormClosing
            // and sets it again.
            _model.exit = true;
            Application.Exit();
        }

        private void mT4ReportsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowMT4Reports();
        }

        /// <summary>
        /// Unlike ShowMT4Tester, this needs no MT4 path; a disposed instance is replaced in the
        /// same way.
        /// </summary>
        public void ShowMT4Reports()
        {
            if (_model.viewMT4Reports == null)
            {
                _model.viewMT4Reports = new Views.MT4Reports();
            }
            else
            {
                if (_model.viewMT4Reports.IsDisposed)
                {
                    _model.viewMT4Reports = new Views.MT4Reports();
                }
            }

            if (!TabExists("Reports"))
            {
                TabPage reportsTab = new TabPage("Reports");
                _model.viewMT4Reports.Dock = DockStyle.Fill;
                _model.viewMT4Reports.TopLevel = false;
                _model.viewMT4Reports.FormBorderStyle = FormBorderStyle.None;
                reportsTab.Controls.Add(_model.viewMT4Reports);
                _model.viewMT4Reports.Show();
                this.mainTabControl.TabPages.Add(reportsTab);
                this.mainTabControl.SelectedTab = reportsTab;
            }
        }

        private void helpToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            string url = "https://www.vendor.example/dalratra-software/dalratra-help/";


            // Explorer opens the URL in the default browser; Mono cannot shell-execute a URL itself.
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo
            {
                FileName = "explorer.exe",
                Arguments = url,
                UseShellExecute = true
            };
            // Launches explorer.exe with the help address as its argument.
            System.Diagnostics.Process.Start(startInfo);
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PopupWindows.PopupWindowAbout aboutDialog = new PopupWindows.PopupWindowAbout();
            // Modal, so the main window stays blocked until the About dialog closes.
            aboutDialog.ShowDialog();
        }

        private void newStrategyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenStrategy(false);
        }

        private void openStrategyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenStrategy(true);
        }

        public void OpenStrategy(bool open)
        {
            MessageBox.Show("Functionality in development, will be available soon.");
        }

        private void openDataFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string dataDir;
            // The subfolder is appended with a backslash separator; if it does not exist, the
            // click does nothing.
            dataDir = _model.settings.dataFolder + "\\shared";

            if (Directory.Exists(dataDir))
            {
                System.Diagnostics.Process dataFilesFolder;
                dataFilesFolder = new System.Diagnostics.Process();
                // The path is wrapped in quotes so that a folder containing spaces reaches
                // explorer.exe as one argument.
                dataFilesFolder.StartInfo = new System.Diagnostics.ProcessStartInfo("explorer.exe", "\"" + dataDir + "\"");
                dataFilesFolder.Start();
            }
        }

        private void openThreadsFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string threadsDir;
            // Same as the data folder handler, but for the threads subfolder.
            threadsDir = _model.settings.dataFolder + "\\threads";

            if (Directory.Exists(threadsDir))
            {
                System.Diagnostics.Process threadsFolder;
                threadsFolder = new System.Diagnostics.Process();
                threadsFolder.StartInfo = new System.Diagnostics.ProcessStartInfo("explorer.exe", "\"" + threadsDir + "\"");
                threadsFolder.Start();
            }
        }

        private void openReportsFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string reportsDir;
            // Same as the data folder handler, but for the reports subfolder.
            reportsDir = _model.settings.dataFolder + "\\reports";

            if (Directory.Exists(reportsDir))
            {
                System.Diagnostics.Process reportsFolder;
                reportsFolder = new System.Diagnostics.Process();
                reportsFolder.StartInfo = new System.Diagnostics.ProcessStartInfo("explorer.exe", "\"" + reportsDir + "\"");
                reportsFolder.Start();
            }
        }

        private void customEAToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string url = "https://www.vendor.example/products/custom-ea/";

            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo
            {
                FileName = url,
                UseShellExecute = true
            };
            System.Diagnostics.Process.Start(startInfo);
        }

        private void minervaProToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string url = "https://www.vendor.example/products/minerva-pro-strategy-builder/";

            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo
            {
                FileName = url,
                UseShellExecute = true
            };
            System.Diagnostics.Process.Start(startInfo);
        }

        private void getDalraTraToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string url = "https://www.vendor.example/products/minerva-pro-strategy-builder/";

            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo
            {
                FileName = url,
                UseShellExecute = true
            };
            System.Diagnostics.Process.Start(startInfo);
        }

        /// <summary>
        /// Paints one tab header: the background, a gray outline, a gray close circle with a white
        /// x, and the centred title. For a tab whose GetTabRect has Right 220 and Top 2, the circle
        /// is 12 pixels wide at (204, 6) and the x is drawn at (205, 4).
        /// </summary>
        private void mainTabControl_DrawItem(object sender, DrawItemEventArgs e)
        {
            var tabControl = sender as TabControl;
            var tabPage = tabControl.TabPages[e.Index];
            var tabBounds = tabControl.GetTabRect(e.Index);

            // The selected tab gets a white fill; the others use the control's BackColor. Both get
            // the same gray outline.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                using (var brush = new SolidBrush(Color.White))
                    e.Graphics.FillRectangle(brush, e.Bounds);

                using (var pen = new Pen(Color.Gray))
                {
                    tabBounds.Offset(0, 0);

                    e.Graphics.DrawRectangle(pen, tabBounds);
                }
            }
            else
            {
                using (var brush = new SolidBrush(tabControl.BackColor))
                    e.Graphics.FillRectangle(brush, e.Bounds);
                using (var pen = new Pen(Color.Gray))
                {
                    tabBounds.Offset(0, 0);
                    e.Graphics.DrawRectangle(pen, tabBounds);
                }
            }

            using (var brush = new SolidBrush(Color.Gray))
                e.Graphics.FillEllipse(brush, tabBounds.Right - 16, tabBounds.Top + 4, 12, 12);
            using (var pen = new Pen(Color.DarkGray))
                e.Graphics.DrawEllipse(pen, tabBounds.Right - 16, tabBounds.Top + 4, 12, 12);
            using (var font = new Font("Arial", 9))
                e.Graphics.DrawString("x", font, Brushes.White, tabBounds.Right - 15, tabBounds.Top + 2);

            // The title is centred in the whole tab rectangle; the padding of 30 keeps the text
            // clear of the circle on the right.
            var tabHeader = tabControl.TabPages[e.Index].Text;
            var format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            using (var font = new Font("Arial", 10))
                e.Graphics.DrawString(tabHeader, font, Brushes.Black, tabBounds, format);
            format.Dispose();
        }

        /// <summary>
        /// Removes the tab whose close box contains the click. Clicks anywhere else fall through to
        /// normal tab selection.
        /// </summary>
        private void mainTabControl_MouseDown(object sender, MouseEventArgs e)
        {
            var tabControl = sender as TabControl;

            for (int i = 0; i < tabControl.TabPages.Count; i++)
            {
                var tabRect = tabControl.GetTabRect(i);

                if (tabRect.Contains(e.Location))
                {

                    // The hit box sits inside the drawn circle. For Right 220 and Top 2, it
                    // accepts X strictly between 205 and 215 and Y strictly between 6 and 16. The
                    // mouse button is not checked.
                    if (e.Location.X > tabRect.Right - 15 && e.Location.X < tabRect.Right - 5 && e.Location.Y > tabRect.Top + 4 && e.Location.Y < tabRect.Top + 14)
                    {
                        // RemoveAt takes the page out without disposing the hosted view, so a
                        // later Show call re-adds that same instance. The loop breaks because
                        // indices shift after a removal.
                        tabControl.TabPages.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        private void aITradingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowNNTrading();
        }

        /// <summary>
        /// This is the Click handler the designer attaches to the AI Trading menu item.
        /// </summary>
        private void aITradingToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            ShowNNTrading();
        }
    }
}
