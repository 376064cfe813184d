/*
 * The three boxes are filled from the open job's info when the form is created. Clicking OK copies
 * their text into the public fields, which the caller reads once the dialog returns OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BraleVel.Dialogs
{
    /// <summary>
    /// Asks for the number, name and description of the job to create on the platform, filled
    /// from the open job.
    /// </summary>
    public class CreateJobForm : Form
    {
        public string jobNumber;
        public string jobName;
        public string jobDescription;
        /// <summary>
        /// These initializers read the job info at construction, before the constructor body runs.
        /// </summary>
        private readonly TextBox txtNumber = new TextBox { Width = 260, Text = Autodesk.Fabrication.Job.Info.Number };
        private readonly TextBox txtName = new TextBox { Width = 260, Text = Autodesk.Fabrication.Job.Info.Name };
        private readonly TextBox txtDescription = new TextBox { Width = 260, Text = Autodesk.Fabrication.Job.Info.Description };

        public CreateJobForm()
        {
            Text = "Create Job";
            ClientSize = new Size(380, 150);
            StartPosition = FormStartPosition.CenterParent;
            // Because the buttons set DialogResult, clicking either one closes a modal form with
            // that result.
            Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // The fields are set only here, so after Cancel or closing the window they stay null.
            btnOk.Click += (sender, e) =>
            {
                jobNumber = txtNumber.Text;
                jobName = txtName.Text;
                jobDescription = txtDescription.Text;
            };
            // Enter presses OK and Esc presses Cancel.
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            // With two columns, controls fill row by row in the order they are added: each label,
            // then its box, then OK and Cancel on the last row.
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            table.Controls.Add(new Label { Text = "Number", AutoSize = true });
            table.Controls.Add(txtNumber);
            table.Controls.Add(new Label { Text = "Name", AutoSize = true });
            table.Controls.Add(txtName);
            table.Controls.Add(new Label { Text = "Description", AutoSize = true });
            table.Controls.Add(txtDescription);
            table.Controls.Add(btnOk);
            table.Controls.Add(btnCancel);
            Controls.Add(table);
        }
    }
}
