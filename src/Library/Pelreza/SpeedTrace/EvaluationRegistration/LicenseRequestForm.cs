// The program's own missing licence request form (opened by 024 LicenceConfig's "Request License"
// button; 021 sets the product it asks for). The maker's registration service is not here: the form
// names the product to ask a licence for and closes.
using System.Drawing;
using System.Windows.Forms;

namespace Pelreza.SpeedTrace.EvaluationRegistration
{
    public class LicenseRequestForm : Form
    {
        /// <summary>The product and version that a licence is requested for.</summary>
        public static string EvaluationProduct { get; set; }

        public LicenseRequestForm()
        {
            Text = "Request License";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 110);
            Controls.Add(new Label { Text = "Product: " + EvaluationProduct, Location = new Point(12, 15), Size = new Size(336, 40) });
            Button btnClose = new Button { Text = "Close", DialogResult = DialogResult.Cancel, Location = new Point(273, 75) };
            Controls.Add(btnClose);
            CancelButton = btnClose;
        }
    }
}
