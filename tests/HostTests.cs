/*
 * Checks how the plug-in fits into the host. It covers the items the plug-in adds to the host menu
 * and the port chosen on its property page. That port is written to the config file and used by
 * readbacks both in the same session and in a new one. The last test covers the plug-in's answer
 * to Exec.
 */
using System.Linq;
using System.Windows.Forms;
using PrimeFloDevice;
using PrimeWorks.CommonLib;
using PrimeWorks.PlugIn;
using Valmebex.Meters.PrimeFlo;
using Valmebex.Meters.PrimeFlo.UI;
using Xunit;

namespace Tests {
    public class HostTests {
        [Fact]
        public void PlugInPutsItsItemsInTheHostMenu() {
            using (User user = new User()) {
                // HostForm adds Properties... after every plug-in menu, so item 0 is the first
                // plug-in's own menu.
                ToolStripMenuItem menu = (ToolStripMenuItem)user.Host.MainMenuStrip.Items[0];
                Assert.Equal(new[] { "Readback...", "Clear..." }, menu.DropDownItems.Cast<ToolStripItem>().Select(item => item.Text));
            }
        }

        [Fact]
        public void PropertiesStoreThePortAndApplyItAtOnceAndAtTheNextStart() {
            using (User user = new User())
            using (new Logger("COM7", new[] { User.Record1 })) {
                user.Do("Properties...", dialog => {
                    // Find searches all child controls when its second argument is true, and
                    // Single fails the test unless exactly one control has that name.
                    ComboBox ports = (ComboBox)dialog.Controls.Find("comboBox1", true).Single();
                    ports.Items.Add("COM7");
                    ports.SelectedItem = "COM7";
                    // Setting DialogResult closes the modal dialog with OK, and on OK HostForm
                    // hands every property page back to its plug-in through ApplyProperties.
                    dialog.DialogResult = DialogResult.OK;
                });
                // ConfigFile reads the key PrimeFlo/CommPort; the default 1 would come back if
                // nothing had been stored, so 7 shows the choice was saved.
                Assert.Equal(7, new ConfigFile().GetInteger("PrimeFlo", "CommPort", 1));
                int rows = 0;
                user.Do("Readback...", form => { rows = User.Rows(form).Items.Count; form.Close(); });
                Assert.Equal(1, rows);
                using (User later = new User()) {
                    // Count plus one turns this run's single row into 2, so the next assertion
                    // fails if the callback never ran and rows still held the earlier 1.
                    later.Do("Readback...", form => { rows = User.Rows(form).Items.Count + 1; form.Close(); });
                }
                Assert.Equal(2, rows);
            }
        }

        [Fact]
        public void ExecHandsOutAConfigForItsOwnFamilyOnly() {
            PrimeFloPlugin plugIn = new PrimeFloPlugin();
            PlugCmd command = new PlugCmd("getloggerconfig", "PrimeFlo");
            Assert.True(plugIn.Exec(command));
            Assert.IsType<PrimeFloConfig>(command.ArgOut);
            // Exec answers false both for another family and for another command on the same
            // family.
            Assert.False(plugIn.Exec(new PlugCmd("getloggerconfig", "OtherFlo")));
            Assert.False(plugIn.Exec(new PlugCmd("getdata", "PrimeFlo")));
        }
    }
}
