/*
 * Represents a script from the online feed, stored locally as its title plus .sqf in the scripts
 * folder. Download fetches the feed's raw text for the slug asynchronously. The handler then
 * writes the file, records the feed revision as the local one and raises DownloadComplete. IsLocal
 * checks for the file once and reads its revision from the first line, and DeployScript copies the
 * file into a mission folder.
 */
using AnvilMG.Properties;
using System;
using System.ComponentModel;
using System.IO;
using System.Net;

namespace AnvilMG.Models
{
    class Script : BaseMissionModel<Script>
    {

        public static string FileExtension = ".sqf";

        public delegate void DownloadCompleteHandler(Script sender, bool success);

        private string _title;
        private string _slug;
        private int _revision;
        private string _description;

        private int? _localRevision = null;
        /// <summary>
        /// Null until IsLocal first checks the disk or a download succeeds; after that, IsLocal no
        /// longer looks at the file.
        /// </summary>
        private bool? _savedLocal = null;

        public event DownloadCompleteHandler DownloadComplete;

        internal override string ToSQM()
        {
            throw new NotSupportedException("Cannot serialize a Script as text");
        }

        internal void DeployScript(string path)
        {
            // The path is joined by plain concatenation, so it needs a trailing separator, and
            // File.Copy throws if the target already exists.
            System.IO.File.Copy("scripts/" + ScriptFileName(), path + ScriptFileName());
        }

        private string ScriptFileName()
        {
            string name = _title + Script.FileExtension;
            // Path.GetFileName drops any directory part, so a title such as "a/b" gives a
            // different result and is refused, which keeps the file directly inside scripts/.
            if (name != Path.GetFileName(name))
            {
                throw new InvalidOperationException("Script title must be a plain file name: " + _title);
            }
            return name;
        }

        internal void Download()
        {
            WebClient webClient = new WebClient();
            webClient.DownloadStringCompleted += new DownloadStringCompletedEventHandler(HandleFinishedDownload);
            // Returns at once; the result arrives later through HandleFinishedDownload.
            webClient.DownloadStringAsync(new Uri(Settings.Default.feedUrl + "raw/" + _slug));
        }

        private void HandleFinishedDownload(object sender, DownloadStringCompletedEventArgs e)
        {
            // On failure no file is written and the local state stays as it was, but
            // DownloadComplete still fires with false.
            if (e.Error == null)
            {
                using (StreamWriter fid = new StreamWriter("scripts/" + ScriptFileName(), false))
                {
                    fid.Write(e.Result);
                    fid.Close();
                }

                _localRevision = _revision;
                _savedLocal = true;
            }

            if (DownloadComplete != null)
            {
                DownloadComplete(this, e.Error == null);
            }
        }

        private void SetLocalRevision()
        {
            using (StreamReader fid = new StreamReader("scripts/" + ScriptFileName()))
            {
                string line = fid.ReadLine();
                // Expects a first line such as "rev:3", giving 3. A file without a colon or with a
                // non-numeric value throws here, and the file is closed.
                _localRevision = int.Parse(line.Split(':')[1]);
                fid.Close();
            }
        }


        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                // Reading IsLocal here means setting the title checks for the local file and loads
                // its revision right away.
                bool temp = IsLocal;
            }
        }

        public string Slug
        {
            get
            {
                return _slug;
            }
            set
            {
                _slug = value;
            }
        }
        
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        public int Revision
        {
            get
            {
                return _revision;
            }
            set
            {
                _revision = value;
            }
        }

        public int? LocalRevision
        {
            get
            {
                return _localRevision;
            }
            set
            {
                _localRevision = value;
            }
        }
        
        public bool IsLocal
        {
            get
            {
                if (_savedLocal == null)
                {
                    _savedLocal = File.Exists("scripts/" + ScriptFileName());
                    if (_savedLocal == true)
                    {
                        SetLocalRevision();
                    }
                }

                if (_savedLocal == true)
                {
                    return true;
                }
                return false;
            }
            // IsLocal comes from the disk and from downloads, so assignments are ignored.
            set
            {
                // Do nothing
            }
        }
    }
}
