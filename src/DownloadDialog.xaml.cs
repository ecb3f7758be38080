/*
 * Shows a progress dialog that starts a download for each given script when the window loads. It
 * advances a progress bar as each script reports completion, success or failure alike, and closes
 * itself once every script has reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using AnvilMG.Models;

namespace AnvilMG
{
    public partial class DownloadDialog
    {
        private IEnumerable<Script> _scripts;

        internal DownloadDialog(IEnumerable<Script> scripts)
        {
            InitializeComponent();
            this._scripts = scripts;
            // The bar counts finished scripts, so its maximum is the script count. With three
            // scripts, the third report raises Value to 3 and the window closes.
            this.pbDownloads.Maximum = this._scripts.Count();
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            foreach (var s in this._scripts)
            {
                s.DownloadComplete += new Script.DownloadCompleteHandler(this.handleDownload);
                s.Download();
            }
        }

        internal void handleDownload(Script sender, bool success)
        {
            if (success)
                this.lblStatus.Content = "Downloaded " + sender.Title;
            else
                this.lblStatus.Content = "Failed to download " + sender.Title;

            pbDownloads.Value += 1;

            if (this.pbDownloads.Value == this.pbDownloads.Maximum)
                this.Close();
        }
    }
}
