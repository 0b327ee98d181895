// The program's own missing licence-server dialog (opened by 024 LicenceConfig's server button):
// the host and port of the RLM licence server.
using System.Drawing;
using System.Windows.Forms;

namespace Pelreza.LicenseManager64
{
    public class ServerInputForm : Form
    {
        internal readonly TextBox txtHost = new TextBox { Location = new Point(60, 12), Size = new Size(200, 20) };
        internal readonly TextBox txtPort = new TextBox { Location = new Point(60, 40), Size = new Size(80, 20) };

        public ServerInputForm()
        {
            Text = "License Server";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(280, 110);
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(104, 75) };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(185, 75) };
            Controls.AddRange(new Control[] {
                new Label { Text = "Host", Location = new Point(12, 15), AutoSize = true }, txtHost,
                new Label { Text = "Port", Location = new Point(12, 43), AutoSize = true }, txtPort,
                btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}
