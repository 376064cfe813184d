// Stand-in for the DevExpress splash-screen manager and wait form, written from the add-in's callers.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraSplashScreen
{
    public interface IOverlaySplashScreenHandle { }

    public class WaitForm : Form
    {
        public virtual void SetDescription(string description) { }
        public virtual void SetCaption(string caption) { }
    }

    public class SplashScreenManager
    {
        private static Form form;

        public static SplashScreenManager Default { get; } = new SplashScreenManager();

        public static void ShowForm(Form parentForm, Type formType, bool useFadeIn, bool useFadeOut) =>
            ShowForm(parentForm, formType, useFadeIn, useFadeOut, false);

        /// <summary>
        /// The fade flags are ignored and the form runs on the calling thread in this stub, unlike
        /// DevExpress, which fades it and runs it on its own thread.
        /// </summary>
        public static void ShowForm(Form parentForm, Type formType, bool useFadeIn, bool useFadeOut, bool throwExceptionIfAlreadyOpened)
        {
            if (form != null)
            {
                if (throwExceptionIfAlreadyOpened) throw new InvalidOperationException("A splash form is already shown.");
                return;
            }
            form = (Form)Activator.CreateInstance(formType);
            form.StartPosition = FormStartPosition.CenterScreen;
            if (parentForm != null && parentForm.Visible)
            {
                Rectangle r = parentForm.Bounds;
                form.StartPosition = FormStartPosition.Manual;
                form.Location = new Point(r.Left + (r.Width - form.Width) / 2, r.Top + (r.Height - form.Height) / 2);
                form.Show(parentForm);
            }
            else form.Show();
            form.Refresh();
        }

        public static void CloseForm(bool throwExceptionIfAlreadyClosed)
        {
            Form shown = form;
            form = null;
            if (shown != null) Run(shown, shown.Close);
            else if (throwExceptionIfAlreadyClosed) throw new InvalidOperationException("No splash form is shown.");
        }

        public void SetWaitFormDescription(string description)
        {
            if (form is WaitForm wait) Run(wait, () => { wait.SetDescription(description); wait.Refresh(); });
        }

        /// <summary>
        /// Here a small label is centred on the owner, unlike DevExpress, which covers the owner
        /// with a translucent overlay.
        /// </summary>
        public static IOverlaySplashScreenHandle ShowOverlayForm(Control owner)
        {
            var overlay = new Overlay { Text = "Loading...", AutoSize = true, BackColor = Color.White, BorderStyle = BorderStyle.FixedSingle, Padding = new Padding(12) };
            if (owner != null) Run(owner, () =>
            {
                owner.Controls.Add(overlay);
                Size size = overlay.PreferredSize;
                overlay.Location = new Point((owner.ClientSize.Width - size.Width) / 2, (owner.ClientSize.Height - size.Height) / 2);
                overlay.BringToFront();
                overlay.Refresh();
            });
            return overlay;
        }

        public static void CloseOverlayForm(IOverlaySplashScreenHandle handle)
        {
            if (handle is Overlay overlay) Run(overlay, overlay.Dispose);
        }

        private static void Run(Control control, Action action)
        {
            if (control.InvokeRequired) control.Invoke(action);
            else action();
        }

        private class Overlay : Label, IOverlaySplashScreenHandle { }
    }
}
