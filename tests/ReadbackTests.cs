/*
 * Runs readback and clear against a Logger on COM1 that answers the logger protocol. The tests
 * check the rows listed and the message shown for each kind of failure. They also check which
 * commands the logger receives and what those commands do to its records.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PrimeFloDevice;
using Xunit;

namespace Tests {
    public class ReadbackTests {
        [Fact]
        public void ReadbackListsEachRecordNamedAfterItsDevice() {
            using (User user = new User())
            using (new Logger("COM1", new[] { User.Record1, User.Record1, User.Record2 })) {
                string[][] rows = null;
                user.Do("Readback...", form => {
                    rows = User.Rows(form).Items.Cast<ListViewItem>()
                        .Select(row => row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(cell => cell.Text).ToArray()).ToArray();
                    form.Close();
                });
                // Each row is named by its device and then the record's place among all records
                // read, counted across devices: the two PF01 records are 1 and 2, and PF02, third,
                // is 3.
                Assert.Equal(new[] { "PF01 1", "PF01 2", "PF02 3" }, rows.Select(row => row[0]));
                Assert.Equal(new[] { "23:40:00", "Flow", "00:30:00" }, rows[2].Skip(2));
            }
        }

        [Fact]
        public void ReadbackFailuresAreToldToTheUser() {
            using (User user = new User()) {
                // No Logger runs yet, so COM1's link does not exist, and the one message shown
                // carries the srPortBeingUsed text.
                Assert.Contains(User.Text("srPortBeingUsed"), user.Do("Readback...", User.Press(DialogResult.OK)).Single());
                // Only the header and the first value of the record are kept.
                using (Logger logger = new Logger("COM1", new[] { User.Record2.Take(2).ToArray() })) {
                    logger.Silent = true;
                    // A silent logger leaves W unanswered, so PrimeFlo.Command times out after
                    // 2000 ms and returns false, which is reported as srConnectError.
                    Assert.Contains(User.Text("srConnectError"), user.Do("Readback...", User.Press(DialogResult.OK)).Single());
                    logger.Silent = false;
                    // The record's header promises two values, and only one comes.
                    Assert.StartsWith("PF02 ", user.Do("Readback...", User.Press(DialogResult.OK)).Single());
                    logger.Records.Clear();
                    // With no records the logger answers D with 0, the record loop never runs,
                    // ReadbackFinished gets an empty list, and the one message is exactly
                    // srNoData.
                    Assert.Equal(User.Text("srNoData"), user.Do("Readback...", User.Press(DialogResult.OK)).Single());
                }
            }
        }

        [Fact]
        public void ClearAsksThenEmptiesTheLogger() {
            using (User user = new User())
            using (Logger logger = new Logger("COM1", new[] { User.Record1 })) {
                user.Do("Clear...", User.Press(DialogResult.No));
                // Answering No sends nothing at all, not even the wake-up.
                Assert.Empty(logger.Received);
                // Index 1 is the message shown after the question is answered Yes.
                Assert.Equal(User.Text("srDataCleared"), user.Do("Clear...", User.Press(DialogResult.Yes), User.Press(DialogResult.OK))[1]);
                // Received is filled by the Logger's reader thread, and E gets no answer that
                // could be waited on, so the test pauses before checking it.
                Thread.Sleep(300);
                Assert.Equal(new[] { "W", "C", "E" }, logger.Received);
                // C in slave mode empties the Logger's Records.
                Assert.Empty(logger.Records);
                logger.Silent = true;
                // With the logger silent again, the wake-up goes unanswered and the clear is
                // reported as srConnectError.
                Assert.Contains(User.Text("srConnectError"), user.Do("Clear...", User.Press(DialogResult.Yes), User.Press(DialogResult.OK))[1]);
            }
        }
    }
}
