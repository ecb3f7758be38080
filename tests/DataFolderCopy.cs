using System;
using System.IO;

namespace MissionGenerator.Tests
{
    /// <summary>
    /// Keeps a copy of data/ and puts it back on Dispose, so a test may write the shipped files.
    /// </summary>
    internal sealed class DataFolderCopy : IDisposable
    {
        private readonly string _copy = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        internal DataFolderCopy()
        {
            Directory.CreateDirectory(_copy);
            foreach (var file in Directory.GetFiles("data"))
            {
                File.Copy(file, Path.Combine(_copy, Path.GetFileName(file)));
            }
        }

        public void Dispose()
        {
            foreach (var file in Directory.GetFiles(_copy))
            {
                File.Copy(file, Path.Combine("data", Path.GetFileName(file)), true);
            }
            Directory.Delete(_copy, true);
            AnvilMG.DataManager.Instance.LoadObjects();
        }
    }
}
