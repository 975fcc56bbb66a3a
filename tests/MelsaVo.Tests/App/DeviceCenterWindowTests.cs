using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Tiers;
using Xunit;

namespace MelsaVo.Tests.App
{
    public class DeviceCenterWindowTests
    {
        [Fact]
        public void WindowBuildsACardAndASessionForTheStoredDeviceList()
        {
            // The second line has an unknown kind code and empty fields. The single-card assert
            // below relies on it yielding no card.
            string listPath = Path.Combine(TestAppData.Use(), "MelsaVo", "window-test-devices.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(listPath));
            File.WriteAllLines(listPath, new[] { "1\tBench meter\t/tmp/none\t9600\t8\tEven\t1\t\t0", "9\tunknown kind\t\t\t\t\t\t\t" });

            using (var window = new DeviceCenterWindow(listPath))
            {
                // Show, layout and DoEvents run before the checks so that the card has a real
                // size.
                window.Show();
                window.PerformLayout();
                Application.DoEvents();

                var card = Assert.Single(Descendants(window).OfType<DeviceSessionCard>());
                var session = Assert.IsType<DeviceSession>(card.Tag);
                Assert.Equal("Bench meter", session.Configuration.Name);
                Assert.Equal(MelsaVo.DeviceCenter.DeviceKind.MeterSimulator, session.Configuration.Kind);
                Assert.True(card.Width > 0 && card.Height > 0);
                window.Close();
            }
        }

        /// <summary>
        /// Walks the tree depth-first, each parent before its children. Cards can sit inside
        /// panels, so reading only the window's own Controls would miss them.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (var grandchild in Descendants(child))
                {
                    yield return grandchild;
                }
            }
        }
    }
}
