/*
 * Lists the distinct service type names of the open job's items in a checked list, every name
 * checked at first. It keeps services in step with the boxes, so the caller can read which types
 * to synchronize after the dialog closes.
 */
using BraleVel.Models;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BraleVel.Dialogs
{
    /// <summary>
    /// The open job's service types as a checked list, all checked at first; services holds the
    /// choice however the dialog is closed.
    /// </summary>
    public class ServiceTypesForm : Form
    {
        public List<Services> services = new List<Services>();
        private readonly CheckedListBox lstServiceTypes = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly Button btnOk = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };

        public ServiceTypesForm()
        {
            Text = "Service Types to Synchronize";
            ClientSize = new Size(320, 260);
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = btnOk;
            // Items without a service type are skipped, and Distinct keeps one entry per name.
            foreach (string name in Autodesk.Fabrication.Job.Items.Where(x => x.ServiceType != null).Select(x => x.ServiceType.Name).Distinct())
            {
                services.Add(new Services { Name = name, IsSelected = true });
                lstServiceTypes.Items.Add(name, true);
            }
            // services and the list are filled in the same order, so e.Index names the same entry
            // in both. ItemCheck fires before the box changes, hence NewValue rather than the
            // current state.
            lstServiceTypes.ItemCheck += (sender, e) => services[e.Index].IsSelected = e.NewValue == CheckState.Checked;
            Controls.Add(lstServiceTypes);
            Controls.Add(btnOk);
        }
    }
}
