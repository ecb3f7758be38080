using System;
using System.Globalization;
using System.Threading;

namespace MissionGenerator.Tests
{
    /// <summary>
    /// Runs the enclosed code under the named culture and puts the old one back on Dispose.
    /// </summary>
    internal sealed class CultureScope : IDisposable
    {
        private readonly CultureInfo _old = Thread.CurrentThread.CurrentCulture;

        internal CultureScope(string name)
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _old;
        }
    }
}
