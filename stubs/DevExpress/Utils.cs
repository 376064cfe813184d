// Stand-in for the DevExpress appearance and table-panel types, written from the add-in's callers.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum WordWrap { Default, Wrap, NoWrap }

    public class AppearanceObject
    {
        private Font font;
        private Color foreColor, backColor;
        internal Action Changed;

        public AppearanceObject() { TextOptions = new TextOptions(this); }

        public Font Font { get => font; set { font = value; Raise(); } }
        public Color ForeColor { get => foreColor; set { foreColor = value; Raise(); } }
        public Color BackColor { get => backColor; set { backColor = value; Raise(); } }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; }

        internal void Raise() => Changed?.Invoke();

        internal void ApplyTo(Control control)
        {
            if (font != null) control.Font = font;
            if (!foreColor.IsEmpty) control.ForeColor = foreColor;
            if (!backColor.IsEmpty) control.BackColor = backColor;
        }
    }

    /// <summary>
    /// This stub reads none of these flags: a font or colour that is set is applied whatever its
    /// Use flag says, unlike DevExpress, where the value takes effect only while the flag is on.
    /// </summary>
    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        private readonly AppearanceObject owner;
        private HorzAlignment h;
        private VertAlignment v;

        internal TextOptions(AppearanceObject owner) { this.owner = owner; }

        public HorzAlignment HAlignment { get => h; set { h = value; owner.Raise(); } }
        public VertAlignment VAlignment { get => v; set { v = value; owner.Raise(); } }
        /// <summary>
        /// WordWrap is only stored in this stub, unlike DevExpress, which wraps text by it.
        /// </summary>
        public WordWrap WordWrap { get; set; }

        // ContentAlignment is one bit per cell: 1, 2, 4 for the top row, times 16 per row down.
        internal ContentAlignment ToContentAlignment() =>
            (ContentAlignment)((1 << (h == HorzAlignment.Center ? 1 : h == HorzAlignment.Far ? 2 : 0))
                << (4 * (v == VertAlignment.Center ? 1 : v == VertAlignment.Bottom ? 2 : 0)));
    }
}

namespace DevExpress.Utils.Layout
{
    public enum TablePanelEntityStyle { Absolute, Relative }

    public class TablePanelEntity
    {
        internal TablePanelEntity(TablePanelEntityStyle style, float size)
        {
            SizeType = style == TablePanelEntityStyle.Relative ? SizeType.Percent : SizeType.Absolute;
            Size = size;
        }

        internal SizeType SizeType { get; }
        internal float Size { get; }
    }

    public class TablePanelColumn : TablePanelEntity
    {
        public TablePanelColumn(TablePanelEntityStyle style, float width) : base(style, width) { }
    }

    public class TablePanelRow : TablePanelEntity
    {
        public TablePanelRow(TablePanelEntityStyle style, float height) : base(style, height) { }
    }

    public class TablePanelEntityCollection<T> where T : TablePanelEntity
    {
        private readonly Action<T> add;

        internal TablePanelEntityCollection(Action<T> add) { this.add = add; }

        public void AddRange(T[] items) => Array.ForEach(items, add);
    }

    public class TablePanel : TableLayoutPanel, ISupportInitialize
    {
        public TablePanel()
        {
            Columns = new TablePanelEntityCollection<TablePanelColumn>(c =>
            {
                ColumnStyles.Add(new ColumnStyle(c.SizeType, c.Size));
                ColumnCount = ColumnStyles.Count;
            });
            Rows = new TablePanelEntityCollection<TablePanelRow>(r =>
            {
                RowStyles.Add(new RowStyle(r.SizeType, r.Size));
                RowCount = RowStyles.Count;
            });
        }

        public TablePanelEntityCollection<TablePanelColumn> Columns { get; }
        public TablePanelEntityCollection<TablePanelRow> Rows { get; }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
