// Stand-in for Valmebex.Utilities.TextInput: a modal dialog that asks for one line of text.
using System.Drawing;
using System.Windows.Forms;

namespace Valmebex.Utilities {
    public class TextInput : Form {
        TextBox textInput;

        public TextInput(string text) {
            InitializeComponent();
            textInput.Text = text;
        }

        public string InputText {
            get { return textInput.Text; }
        }

        private void InitializeComponent() {
            textInput = new TextBox();
            Button buttonOK = new Button();
            Button buttonCancel = new Button();
            textInput.SetBounds(12, 12, 256, 20);
            buttonOK.SetBounds(112, 40, 75, 24);
            buttonCancel.SetBounds(193, 40, 75, 24);
            buttonOK.Text = "OK";
            buttonCancel.Text = "Cancel";
            buttonOK.DialogResult = DialogResult.OK;
            buttonCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { textInput, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(280, 76);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
