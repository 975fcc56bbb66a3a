using System;
using System.Windows.Forms;
using App.Tiers;

namespace App
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before the first window is created, or WinForms throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new DeviceCenterWindow(DeviceCenterWindow.GetDeviceListPath()));
        }
    }
}
