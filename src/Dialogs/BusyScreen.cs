using DevExpress.XtraSplashScreen;
using System.Drawing;
using System.Windows.Forms;

namespace BraleVel.Dialogs
{
    /// <summary>
    /// The wait form shown while a long job runs, with a line that tells its current step.
    /// </summary>
    public class BusyScreen : WaitForm
    {
        private readonly Label lblDescription = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Text = "Please wait..." };

        public BusyScreen()
        {
            Text = "Please wait";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ClientSize = new Size(360, 90);
            ShowInTaskbar = false;
            Controls.Add(lblDescription);
        }

        public override void SetDescription(string description)
        {
            lblDescription.Text = description;
        }
    }
}
