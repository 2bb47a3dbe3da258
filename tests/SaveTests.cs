/*
 * Checks how read-back records become sites in the host database, with one site and one logging
 * function per row. Each row is saved under the name it was renamed to, or else under its default
 * name. The function's values are keyed from the record's start. Empty or illegal names are
 * refused and the form stays open, and rows already saved are recognised on a later readback.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using PrimeFloDevice;
using PrimeWorks.CommonData;
using PrimeWorks.DataBaseLibrary;
using Xunit;

namespace Tests {
    public class SaveTests {
        [Fact]
        public void SaveKeepsEachReadingAsASiteWithItsFlowFunction() {
            using (User user = new User())
            using (new Logger("COM1", new[] { User.Record1, User.Record2 })) {
                user.Do("Readback...", form => {
                    User.DoubleClick(form, 5, User.Rows(form).ClientSize.Height - 5);
                    User.Rename(form, 0);
                    User.Save(form);
                }, User.Type("North Main"));
                DataBase db = (DataBase)user.Host.GetAppInfo().Database;
                // LookUpFamilySites keeps insertion order and matches on the config's Family,
                // PrimeFlo here; the row that was not renamed keeps its default name.
                Assert.Equal(new[] { "North Main", "PF02 2" }, db.Manager.LookUpFamilySites("PrimeFlo").Cast<PWObject>().Select(site => site.Name));
                // Functions are listed in save order, so index 0 belongs to the renamed first
                // record.
                LoggingFunction flow = db.LoggingFunctions[0];
                Assert.Equal(new[] { "North Main", "Flow" }, new[] { flow.SiteName, flow.Name });
                Assert.Equal(new DateTime(2026, 11, 2, 10, 15, 0), flow.LoggedData.Keys[0]);
                Assert.Equal(new[] { 1.5, 2.5, 3.5 }, flow.LoggedData.Values);
                Assert.Equal(new DateTime(2026, 11, 4, 0, 0, 0), db.LoggingFunctions[1].LoggedData.Keys[0]);
            }
        }

        [Fact]
        public void SaveRefusesEmptyAndIllegalNames() {
            using (User user = new User())
            using (new Logger("COM1", new[] { User.Record1 })) {
                bool open = false;
                var messages = user.Do("Readback...", form => {
                    // The first save is tried with an empty name and the second with North/Main,
                    // whose slash IsLegalPWObjectName rejects; each refusal's message is dismissed
                    // with OK.
                    User.Rename(form, 0);
                    User.Save(form);
                    User.Rename(form, 0);
                    User.Save(form);
                    // Read before Close, to show that a refused save leaves the form open.
                    open = form.Visible;
                    form.Close();
                }, User.Type(""), User.Press(DialogResult.OK), User.Type("North/Main"), User.Press(DialogResult.OK));
                Assert.Equal(new[] { User.Text("srEmptySiteName"), User.Text("srIllegalChars") }, messages);
                Assert.True(open);
                // Neither refused save reached the database.
                Assert.Empty(((DataBase)user.Host.GetAppInfo().Database).LoggingFunctions);
            }
        }

        [Fact]
        public void SecondReadbackMarksDuplicatesAndAsksBeforeSavingThem() {
            using (User user = new User())
            using (Logger logger = new Logger("COM1", new[] { User.Record1 })) {
                DataBase db = (DataBase)user.Host.GetAppInfo().Database;
                // The first readback saves Record1 as North Main, and the Logger keeps that record
                // because no clear is sent.
                user.Do("Readback...", form => { User.Rename(form, 0); User.Save(form); }, User.Type("North Main"));
                logger.Records.Add(User.Record2);
                string[] names = null;
                user.Do("Readback...", form => {
                    names = User.Rows(form).Items.Cast<ListViewItem>().Select(row => row.Text).ToArray();
                    // Answering No keeps the already saved record out, so only PF02 1 joins North
                    // Main.
                    User.Save(form);
                }, User.Press(DialogResult.No));
                // The saved record is listed under its saved name, and the new record is numbered
                // 1 here, against 2 when both records are new.
                Assert.Equal(new[] { "North Main", "PF02 1" }, names);
                Assert.Equal(new[] { "North Main", "PF02 1" }, db.LoggingFunctions.Select(function => function.SiteName));
                // Answering Yes saves both rows again with one function each, taking the count
                // from 2 to 4.
                user.Do("Readback...", User.Save, User.Press(DialogResult.Yes));
                Assert.Equal(4, db.LoggingFunctions.Count);
            }
        }
    }
}
