/*
 * Drives the main window. A mission generator held in _generator starts as a DefenceGenerator, is
 * rebuilt from the new-mission wizard's answers, and is rendered into the export text box.
 * Settings check boxes and the mission folder path persist immediately to application settings. An
 * optional script-feed download replaces the local scripts file and makes DataManager reload it.
 * MessageLogger gives other code a single static route into this window's log box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AnvilMG.Generators;
using AnvilMG.Models;
using System.Diagnostics;
using System.Windows.Navigation;
using AnvilMG.Properties;
using Forms = System.Windows.Forms;
using System.IO;
using System.Net;
using System.ComponentModel;

namespace AnvilMG
{
    public partial class MainWindow
    {
        private BaseGenerator _generator = new DefenceGenerator();
        private WebClient _wc = new WebClient();

        public MainWindow()
        {
            InitializeComponent();

            // Registers this window as the one log target. A second MainWindow would make the
            // MessageLogger constructor throw.
            new MessageLogger(this);
        }

        public void LogMessage(string message)
        {
            // BeginInvoke queues the append on the text box's dispatcher, so LogMessage can be
            // called from any thread without touching the control directly.
            tbLog.Dispatcher.BeginInvoke((Action) (() =>
            {
                tbLog.Text += String.Format("[{0}] {1}{2}", DateTime.Now.ToShortTimeString(), message, Environment.NewLine);
                tbLog.ScrollToEnd();
            }));
        }

        private DataManager _dm;

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // Settings store flags as integers, where 1 means checked and any other value means
            // unchecked.
            cbExportToFile.IsChecked = Settings.Default.setExportFolder == 1;
            cbSyncOnLoad.IsChecked = Settings.Default.syncScriptsOnLoad == 1;
            tbMissionFolderPath.Text = Settings.Default.setMissionFolder;

            // Objects are loaded before any feed sync starts, because the sync callback calls
            // _dm.ReloadScripts.
            _dm = DataManager.Instance;
            _dm.LoadObjects();

            if (Settings.Default.syncScriptsOnLoad == 1)
                StartScriptFeedUpdate();
        }

        private void miExitClick(object sender, RoutedEventArgs e)
        {
            // Ends the process at once with code 0 rather than closing windows in turn.
            Environment.Exit(0);
        }

        NewMissionWizard _wizNM;
        private void btnBuildMissionClick(object sender, RoutedEventArgs e)
        {
            _wizNM = new NewMissionWizard();
            _wizNM.SetGenerator(_generator);
            // The Finish handler reads its answers from _wizNM, so the field must still hold this
            // wizard when Finish fires.
            _wizNM.GetWizard.Finish += new RoutedEventHandler(NewMissionWizardFinish);

            try
            {
                _wizNM.ShowDialog();
            }
            catch(Exception ex)
            {
                MessageBox.Show("There was an error generating the mission - please try again.  The error was - " + Environment.NewLine + ex.Message);
            }
        }

        private void btnConfigureDefaultsClick(object sender, RoutedEventArgs e)
        {
            tpOptions.IsSelected = true;
            e.Handled = true;
        }

        private void btnGenerateMissionClick(object sender, RoutedEventArgs e)
        {
            tbExportScript.Text = _generator.Generate();
            tpBuild.IsSelected = true;
            e.Handled = true;
        }

        private void miGenerateClick(object sender, RoutedEventArgs e)
        {
            btnGenerateMissionClick(sender, e);
        }

        private void HyperlinkRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        private void ChooseMissionFolder(object sender, RoutedEventArgs e)
        {
            var fb = new System.Windows.Forms.FolderBrowserDialog();
            if (fb.ShowDialog() == Forms.DialogResult.OK)
            {
                tbMissionFolderPath.Text = fb.SelectedPath;
            }
        }

        private void tbMissionFolderPathTextChanged(object sender, TextChangedEventArgs e)
        {
            // Saves on every text change, including when WindowLoaded copies the stored path into
            // the box.
            Settings.Default.setMissionFolder = tbMissionFolderPath.Text;
            Settings.Default.Save();
        }

        private void SettingsCheckboxChanged(object sender, RoutedEventArgs e)
        {
            // Both flags are rewritten whichever box changed, so one handler serves both check
            // boxes.
            Settings.Default.setExportFolder = cbExportToFile.IsChecked.GetValueOrDefault() ? 1 : 0;
            Settings.Default.syncScriptsOnLoad = cbSyncOnLoad.IsChecked.GetValueOrDefault() ? 1 : 0;

            Settings.Default.Save();
        }

        private DataWindow _dw;
        private void btnShowDataManagerClick(object sender, RoutedEventArgs e)
        {
            _dw = new DataWindow();
            _dw.Show();
        }

        private void WindowClosing(object sender, CancelEventArgs e)
        {
            // Only the most recently opened DataWindow is tracked, because each button click
            // replaces _dw.
            if (_dw != null)
                _dw.Close();
        }

        private void NewMissionWizardFinish(object sender, RoutedEventArgs e)
        {
            // Builds a fresh generator for the chosen mission type, discarding any earlier one.
            _generator = GeneratorFactory.Build(_wizNM.MissionType);

            _generator.Name = _wizNM.MissionName;
            _generator.Description = _wizNM.MissionDescription;

            var scripts = _wizNM.RequiredScripts;
            // Scripts that are not local are the ones to offer for download.
            var undownloaded = from o in scripts where o.IsLocal == false select o;

            // Ask to download any scripts that are required
            if (undownloaded.Count() > 0)
                if (Forms.MessageBox.Show("There are scripts included that must be downloaded from http://mission-scripts.example/.  Do you want to download these now?", "Download scripts now?", Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                {
                    // The dialog is modal, so the downloads finish or the dialog closes before the
                    // generator is configured further.
                    var d = new DownloadDialog(undownloaded);
                    d.ShowDialog();
                }

            _generator.RequiredScripts = scripts;

            var intel = new Intel();

            // Zero or negative wizard values leave Intel's own weather defaults in place, and a
            // missing start date leaves MissionStart unchanged.
            if (_wizNM.StartWeather > 0)
                intel.StartWeather = _wizNM.StartWeather;
            if (_wizNM.ForecastWeather > 0)
                intel.ForecastWeather = _wizNM.ForecastWeather;
            if (_wizNM.StartDate != null)
                intel.MissionStart = (DateTime)_wizNM.StartDate;
            _generator.MissionIntel = intel;

            _generator.MapName = _wizNM.MapName;

            var map = DataManager.Instance.GetMap(_generator.MapName);

            // Every addon the chosen map lists is added as a requirement of the mission.
            foreach (var a in map.Addons)
                _generator.RequireAddon(a);

            // Blue groups are built on side WEST and red groups on side EAST.
            foreach (var g in _wizNM.BlueGroups)
                _generator.BuildGroup(g, "WEST");
            foreach (var g in _wizNM.RedGroups)
                _generator.BuildGroup(g, "EAST");
            _generator.GenerateBluforWaypoints = _wizNM.GenerateBluforWaypoints;

            // Renders the configured mission straight into the export box and switches to the
            // build tab.
            btnGenerateMissionClick(sender, e);
        }

        private void btnClearMissionClick(object sender, RoutedEventArgs e)
        {
            // Replaces the current mission with a plain BaseGenerator holding none of the wizard's
            // settings.
            _generator = new BaseGenerator();
        }

        #region Handle Settings Tab Output
        private void StartScriptFeedUpdate()
        {
            // The handler is attached for each request and detached on completion, so repeated
            // updates don't run it more than once per download.
            _wc.DownloadStringCompleted += new DownloadStringCompletedEventHandler(FeedUpdateCompleteHandler);
            _wc.DownloadStringAsync(new Uri(Settings.Default.feedUrl + "feed"));
        }

        private void FeedUpdateCompleteHandler(object sender, DownloadStringCompletedEventArgs e)
        {
            // A new delegate for the same method and target compares equal, so this removes the
            // handler added in StartScriptFeedUpdate.
            _wc.DownloadStringCompleted -= new DownloadStringCompletedEventHandler(FeedUpdateCompleteHandler);
            btnUpdateScripts.IsEnabled = true;
            if (e.Error != null)
            {
                Forms.MessageBox.Show("There was an error getting script values - \r\n" + e.Error.ToString());
                return;
            }

            // Overwrites the scripts file with the downloaded text only after a request that
            // raised no error.
            using (var sw = new StreamWriter("data/scripts.json", false))
            {
                sw.Write(e.Result);
                sw.Close();
            }

            _dm.ReloadScripts();
        }

        private void btnUpdateScriptsClick(object sender, RoutedEventArgs e)
        {
            // Disabling the button blocks a second request until the completion handler enables it
            // again.
            btnUpdateScripts.IsEnabled = false;
            StartScriptFeedUpdate();
        }
        #endregion
    }

    #region Message Logging

    class MessageLogger
    {
        private static MessageLogger _instance;
        MainWindow _frm;

        public MessageLogger(MainWindow frm)
        {
            // Allows only one logger, which Instance then returns to callers that have no
            // reference to the window.
            if(_instance != null)
                throw new InvalidOperationException("Attempted to create a new message logger when one already exists!");
            
            _instance = this;
            _frm = frm;
        }

        public void LogMessage(string message)
        {
            _frm.LogMessage(message);
        }

        internal static MessageLogger Instance
        {
            get{ return _instance; }
        }
    }

    #endregion
}
