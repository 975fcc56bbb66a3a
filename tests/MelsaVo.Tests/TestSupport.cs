using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using MelsaVo.Core.Models;
using MelsaVo.Core.Services;

namespace MelsaVo.Tests
{
    /// <summary>
    /// A serial line as a user wires one here: a socat pair of pseudo-terminals, one end for the
    /// code under test and one for the peer.
    /// </summary>
    internal sealed class SocatPair : IDisposable
    {
        private readonly Process _socat;

        internal SocatPair()
        {
            string stem = Path.Combine(Path.GetTempPath(), "melsavo-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            PortA = stem + "-a";
            PortB = stem + "-b";
            _socat = Process.Start(new ProcessStartInfo("socat",
                "pty,raw,echo=0,link=" + PortA + " pty,raw,echo=0,link=" + PortB)
            {
                UseShellExecute = false
            });
            var deadline = DateTime.UtcNow.AddSeconds(5);
            while (!(File.Exists(PortA) && File.Exists(PortB)) && DateTime.UtcNow < deadline)
                Thread.Sleep(20);
        }

        internal string PortA { get; }
        internal string PortB { get; }

        /// <summary>
        /// An open ExternalDeviceManager on end B, standing for the peer device.
        /// </summary>
        internal ExternalDeviceManager OpenPeer()
        {
            var peer = new ExternalDeviceManager("peer");
            if (!peer.Open(new SerialPortConfig { PortName = PortB }))
                throw new InvalidOperationException("Cannot open " + PortB);
            return peer;
        }

        public void Dispose()
        {
            try { _socat.Kill(); _socat.WaitForExit(2000); } catch { }
            // Killed socat cannot remove its links itself.
            File.Delete(PortA);
            File.Delete(PortB);
        }
    }

    /// <summary>
    /// Points %AppData% at a folder of the test run's own, so templates written by tests never
    /// touch a user's files.
    /// </summary>
    internal static class TestAppData
    {
        internal static readonly string Root = Path.Combine(Path.GetTempPath(), "melsavo-appdata-" + Process.GetCurrentProcess().Id);

        static TestAppData()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Root);
        }

        internal static string Use()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }
    }
}
