// Stand-in for the DevExpress WinForms editors, written from the add-in's callers; they derive from the WinForms ones.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        /// <summary>
        /// This is only stored in this stub, unlike DevExpress, which skins the control by its own
        /// look-and-feel settings when this is false.
        /// </summary>
        public bool UseDefaultLookAndFeel { get; set; } = true;
    }
}

namespace DevExpress.XtraEditors
{
    public enum ImageAlignToText
    {
        None, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom,
        TopLeft, TopCenter, TopRight, BottomLeft, BottomCenter, BottomRight
    }

    public enum LabelAutoSizeMode { None, Default, Horizontal, Vertical }

    public enum TileItemContentAlignment
    {
        Default, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight,
        BottomLeft, BottomCenter, BottomRight, Manual
    }

    public enum TileItemImageScaleMode { Default, NoScale, Stretch, ZoomInside, ZoomOutside, Squeeze }

    public class XtraUserControl : UserControl
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            Appearance.Changed = () =>
            {
                Appearance.ApplyTo(this);
                TextAlign = Appearance.TextOptions.ToContentAlignment();
            };
            ImageOptions = new LabelControlImageOptions(this);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// AutoSizeMode and ImageAlignToText are only stored in this stub, unlike DevExpress, which
        /// sizes the label and places its image by them.
        /// </summary>
        public LabelAutoSizeMode AutoSizeMode { get; set; }
        public ImageAlignToText ImageAlignToText { get; set; }
        public LabelControlImageOptions ImageOptions { get; }
    }

    public class LabelControlImageOptions
    {
        private readonly Label label;

        internal LabelControlImageOptions(Label label) { this.label = label; }

        public ContentAlignment Alignment { get => label.ImageAlign; set => label.ImageAlign = value; }
        public Image Image { get => label.Image; set => label.Image = value; }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public GroupControl()
        {
            Appearance.Changed = () => Appearance.ApplyTo(this);
            AppearanceCaption.Changed = () => AppearanceCaption.ApplyTo(this);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();

        // The caption font is the group's Font; the controls inside keep the body font.
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (AppearanceCaption.Font != null && e.Control.Font.Equals(Font)) e.Control.Font = Appearance.Font ?? DefaultFont;
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class SimpleButton : Button
    {
        public SimpleButton() { ImageOptions = new SimpleButtonImageOptions(this); }

        public SimpleButtonImageOptions ImageOptions { get; }
    }

    public class SimpleButtonImageOptions
    {
        private readonly Button button;
        private ImageAlignToText alignment;

        internal SimpleButtonImageOptions(Button button) { this.button = button; }

        public Image Image { get => button.Image; set => button.Image = value; }

        public ImageAlignToText ImageToTextAlignment
        {
            get => alignment;
            set
            {
                alignment = value;
                string name = value.ToString();
                // Only the side is kept, so LeftTop and LeftBottom match LeftCenter, whereas
                // DevExpress also aligns the image along that side.
                button.TextImageRelation = name.StartsWith("Top") ? TextImageRelation.ImageAboveText
                    : name.StartsWith("Bottom") ? TextImageRelation.TextAboveImage
                    : name.StartsWith("Left") ? TextImageRelation.ImageBeforeText
                    : name.StartsWith("Right") ? TextImageRelation.TextBeforeImage
                    : TextImageRelation.Overlay;
            }
        }
    }
}
