using DevExpress.Utils.MVVM;
using DevExpress.XtraEditors;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BraleVel.Modules
{
    /// <summary>
    /// Base of every module: a title line above the content, and the MVVM context that creates
    /// the module's view model.
    /// </summary>
    public class BaseModule : XtraUserControl
    {
        protected MVVMContext mvvmContext;
        protected LabelControl lblTitle;

        public BaseModule(Type viewModelType)
        {
            mvvmContext = new MVVMContext { ViewModelType = viewModelType };
            lblTitle = new LabelControl { Location = new Point(8, 8), AutoSize = true };
            lblTitle.Appearance.Font = new Font("Tahoma", 18F, FontStyle.Bold);
            Controls.Add(lblTitle);
        }

        public T GetViewModel<T>()
        {
            return mvvmContext.GetViewModel<T>();
        }

        /// <summary>
        /// Called each time the module is shown: loads the view model and binds the controls.
        /// </summary>
        public virtual void InitViewModel()
        {
        }

        /// <summary>
        /// A top-down panel under the title for the modules that lay their controls out in code.
        /// </summary>
        protected FlowLayoutPanel AddContent()
        {
            FlowLayoutPanel content = new FlowLayoutPanel { Location = new Point(8, 48), Size = new Size(Width - 16, Height - 56), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            Controls.Add(content);
            return content;
        }

        /// <summary>
        /// Adds a caption and an empty value label to the panel and returns the value label.
        /// </summary>
        protected LabelControl AddField(Control parent, string caption)
        {
            FlowLayoutPanel line = new FlowLayoutPanel { AutoSize = true };
            LabelControl value = new LabelControl { AutoSize = true };
            value.Appearance.Font = new Font("Tahoma", 11.25F, FontStyle.Bold);
            line.Controls.Add(new LabelControl { Text = caption, Width = 260 });
            line.Controls.Add(value);
            parent.Controls.Add(line);
            return value;
        }

        /// <summary>
        /// Adds a caption and a list that shows each item as format gives it, and returns the list.
        /// </summary>
        protected ListBoxControl AddList<T>(Control parent, string caption, int height, Func<T, string> format)
        {
            ListBoxControl list = new ListBoxControl { Width = 900, Height = height, FormattingEnabled = true };
            list.Format += (sender, e) => e.Value = format((T)e.ListItem);
            parent.Controls.Add(new LabelControl { Text = caption, AutoSize = true });
            parent.Controls.Add(list);
            return list;
        }
    }
}
