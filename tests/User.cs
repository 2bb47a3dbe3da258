/*
 * Runs menu commands in the host as a user would and checks that they finish. Do clicks a menu
 * item, then a 50 ms timer looks for the newest visible modal dialog other than a Progress window.
 * It hands each new dialog the next queued step, and it closes any dialog that opens after the
 * steps run out. Do keeps pumping events until every step has completed, then returns the message
 * texts it collected. The static helpers build steps or act on a save-data form's list by reaching
 * its controls by name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using PrimeWorks;
using Valmebex.Meters.PrimeFlo.UI;
using Valmebex.Utilities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
    /// <summary>
    /// Does a job in the host as a user would: each dialog that the job opens gets the next step, in
    /// the order they open, and the text of each message box is kept.
    /// </summary>
    public class User : IDisposable {
        /// <summary>
        /// The device field has a trailing space: ReceiveData trims it for the Header progress name
        /// but stores it untrimmed in Config.Device.
        /// </summary>
        public static readonly string[] Record1 = { "PF01 ,2026-11-02,10:07:00,00:15:00,LitresPerSecond,Flow,3", "1.5", "2.5", "3.5" };
        public static readonly string[] Record2 = { "PF02 ,2026-11-03,23:40:00,00:30:00,CubicMetresPerHour,Flow,2", "4", "5" };
        public readonly HostForm Host;

        public User() {
            Host = new HostForm(typeof(PrimeFloPlugin).Assembly.Location);
            Host.Show();
        }

        public void Dispose() {
            Host.Close();
            File.Delete("PrimeWorks.cfg");
        }

        public List<string> Do(string menuItem, params Action<Form>[] steps) {
            Queue<Action<Form>> queue = new Queue<Action<Form>>(steps);
            HashSet<Form> seen = new HashSet<Form>();
            List<string> messages = new List<string>();
            int done = 0;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Visible && form.Modal && !(form is Progress));
                // The HashSet lets each dialog take at most one step, so later ticks return early
                // while its posted step is still waiting to run.
                if (dialog == null || !seen.Add(dialog))
                    return;
                // The message-box text is taken from the private msgbox_text field of any dialog
                // that has one.
                FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null)
                    messages.Add((string)text.GetValue(dialog));
                // An extra dialog is closed without counting as a step, so it does not add to
                // done.
                if (queue.Count == 0) {
                    dialog.Close();
                    return;
                }
                // Posted, so that a step which opens a dialog of its own does not stop the ticks.
                Action<Form> step = queue.Dequeue();
                dialog.BeginInvoke((MethodInvoker)delegate {
                    try {
                        step(dialog);
                        // done only goes up when a step returns without throwing. A step that
                        // throws leaves done short of steps.Length, and the assertion below fails.
                        done++;
                    } catch (Exception) {
                        // A step that does not fit the dialog fails the job, and the dialog goes.
                        dialog.Close();
                    }
                });
            };
            timer.Start();
            // The item can be a top-level menu or one of its drop-down items, matched by its text.
            // First throws if no item has that text.
            Host.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(menu => menu.DropDownItems.Cast<ToolStripItem>().Concat(new[] { menu }))
                .First(item => item.Text == menuItem).PerformClick();
            // This waits at most 250 × 20 ms, about 5 s, and pumps events so that the timer ticks
            // and the posted steps run.
            for (int i = 0; i < 250 && done < steps.Length; i++) {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            timer.Dispose();
            Assert.Equal(steps.Length, done);
            return messages;
        }

        public static Action<Form> Press(DialogResult result) {
            return form => form.DialogResult = result;
        }

        public static Action<Form> Type(string text) {
            return form => {
                // Single throws unless the dialog has exactly one TextBox, which fails the step.
                form.Controls.OfType<TextBox>().Single().Text = text;
                form.DialogResult = DialogResult.OK;
            };
        }

        /// <summary>
        /// Resource strings are read from the plugin's Language resources, so tests can compare
        /// against the texts the plugin shows.
        /// </summary>
        public static string Text(string name) {
            return new ResourceManager("Valmebex.Meters.PrimeFlo.UI.Language", typeof(PrimeFloPlugin).Assembly).GetString(name);
        }

        public static ListView Rows(Form saveDataForm) {
            return (ListView)saveDataForm.Controls["listData"];
        }

        public static void Rename(Form saveDataForm, int row) {
            // The double-click lands 2 px inside the row's bounds, so it hits the row and not the
            // list's empty part.
            Rectangle bounds = Rows(saveDataForm).Items[row].Bounds;
            DoubleClick(saveDataForm, bounds.X + 2, bounds.Y + 2);
        }

        /// <summary>As Windows does, and Mono does not, the list gets double-clicks on its empty part too.</summary>
        public static void DoubleClick(Form saveDataForm, int x, int y) {
            typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Rows(saveDataForm), new object[] { new MouseEventArgs(MouseButtons.Left, 2, x, y, 0) });
        }

        public static void Save(Form saveDataForm) {
            ((Button)saveDataForm.Controls["btnSave"]).PerformClick();
        }
    }
}
