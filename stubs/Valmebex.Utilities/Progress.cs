// Stand-in for Valmebex.Utilities.Progress: a modal dialog that starts its worker thread once it is
// shown and shows a header, a footer and a bar.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Valmebex.Utilities {
    public class Progress : Form {
        readonly Thread thread;
        Label labelHeader;
        Label labelFooter;
        ProgressBar progressBar;

        public Progress(Thread thread) {
            this.thread = thread;
            InitializeComponent();
        }

        public string HeaderText {
            get { return labelHeader.Text; }
            set { labelHeader.Text = value; }
        }

        public string FooterText {
            get { return labelFooter.Text; }
            set { labelFooter.Text = value; }
        }

        public int Max {
            get { return progressBar.Maximum; }
            set { progressBar.Maximum = value; }
        }

        public int Value {
            get { return progressBar.Value; }
            set { progressBar.Value = value; }
        }

        protected override void OnShown(EventArgs e) {
            base.OnShown(e);
            thread.Start();
        }

        private void InitializeComponent() {
            labelHeader = new Label();
            labelFooter = new Label();
            progressBar = new ProgressBar();
            labelHeader.SetBounds(12, 12, 296, 20);
            progressBar.SetBounds(12, 36, 296, 20);
            labelFooter.SetBounds(12, 60, 296, 20);
            Controls.AddRange(new Control[] { labelHeader, progressBar, labelFooter });
            ClientSize = new Size(320, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
