// Stand-in for the DevExpress list box and its item templates, written from the add-in's callers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.TableLayout;

namespace DevExpress.Utils.Drawing
{
    public class GraphicsCache
    {
        internal readonly List<Pen> Pens = new List<Pen>();

        internal GraphicsCache(Graphics graphics) { Graphics = graphics; }

        public Graphics Graphics { get; }

        public Pen GetPen(Color color, int width)
        {
            var pen = new Pen(color, width);
            Pens.Add(pen);
            return pen;
        }
    }
}

namespace DevExpress.XtraEditors.TableLayout
{
    public class TableDefinitionLength
    {
        public double Value { get; set; }
    }

    public class TableColumnDefinition { }

    public class TableRowDefinition
    {
        public TableDefinitionLength Length { get; } = new TableDefinitionLength();
    }

    public class TemplatedItemElementAppearance
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
    }

    public class TemplatedItemElementImageOptions
    {
        public TileItemContentAlignment ImageAlignment { get; set; }
        public TileItemImageScaleMode ImageScaleMode { get; set; }
    }

    public class TemplatedItemElement
    {
        public TemplatedItemElementAppearance Appearance { get; } = new TemplatedItemElementAppearance();
        public TemplatedItemElementImageOptions ImageOptions { get; } = new TemplatedItemElementImageOptions();
        public string FieldName { get; set; }
        public string Text { get; set; }
        public TileItemContentAlignment TextAlignment { get; set; }
        public int ColumnIndex { get; set; }
        public int RowIndex { get; set; }
    }

    public class ItemTemplateBase
    {
        public List<TableColumnDefinition> Columns { get; } = new List<TableColumnDefinition>();
        public List<TableRowDefinition> Rows { get; } = new List<TableRowDefinition>();
        public List<TemplatedItemElement> Elements { get; } = new List<TemplatedItemElement>();
        public string Name { get; set; }
    }
}

namespace DevExpress.XtraEditors
{
    public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);

    public class ListBoxDrawItemEventArgs : EventArgs
    {
        private readonly Action defaultDraw;

        internal ListBoxDrawItemEventArgs(GraphicsCache cache, Rectangle bounds, Action defaultDraw)
        {
            Cache = cache;
            Bounds = bounds;
            this.defaultDraw = defaultDraw;
        }

        public Rectangle Bounds { get; }
        public GraphicsCache Cache { get; }
        public bool Handled { get; set; }

        public void DefaultDraw() => defaultDraw();
    }

    /// <summary>
    /// Unlike the DevExpress control, which has its own base control and does not derive from
    /// ListBox, this stub is a WinForms ListBox, so item height, owner drawing and selection follow
    /// ListBox rules and only the first template is drawn, with each row length taken as pixels.
    /// </summary>
    public class ListBoxControl : ListBox, ISupportInitialize
    {
        public ListBoxControl()
        {
            IntegralHeight = false;
            Templates.CollectionChanged += (sender, e) =>
            {
                int height = (int)Templates.Select(t => t.Rows.Sum(r => r.Length.Value)).DefaultIfEmpty().Max();
                DrawMode = Templates.Count > 0 ? DrawMode.OwnerDrawFixed : DrawMode.Normal;
                // ListBox rejects an ItemHeight above 255, so a taller template is cut to 255
                // here; the height also never shrinks when templates are removed.
                ItemHeight = Math.Min(255, Math.Max(ItemHeight, height));
            };
        }

        public ObservableCollection<ItemTemplateBase> Templates { get; } = new ObservableCollection<ItemTemplateBase>();

        public new event ListBoxDrawItemEventHandler DrawItem;

        // A data source sets the selection, which ListBox refuses under SelectionMode.None.
        public override int SelectedIndex
        {
            get => base.SelectedIndex;
            set { if (SelectionMode != SelectionMode.None) base.SelectedIndex = value; }
        }

        public void BeginInit() { }
        public void EndInit() { }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (Templates.Count == 0 || e.Index < 0 || e.Index >= Items.Count)
            {
                base.OnDrawItem(e);
                return;
            }
            var args = new ListBoxDrawItemEventArgs(new GraphicsCache(e.Graphics), e.Bounds, () => DrawTemplate(e, Items[e.Index]));
            DrawItem?.Invoke(this, args);
            if (!args.Handled) args.DefaultDraw();
            args.Cache.Pens.ForEach(p => p.Dispose());
        }

        // Each element draws the item's property named FieldName into its cell.
        private void DrawTemplate(DrawItemEventArgs e, object item)
        {
            e.DrawBackground();
            ItemTemplateBase template = Templates[0];
            int columns = Math.Max(1, template.Columns.Count);
            int width = e.Bounds.Width / columns;
            foreach (TemplatedItemElement element in template.Elements)
            {
                var cell = new Rectangle(e.Bounds.Left + width * Math.Min(element.ColumnIndex, columns - 1), e.Bounds.Top, width, e.Bounds.Height);
                if (template.Rows.Count > 0)
                {
                    int row = Math.Min(element.RowIndex, template.Rows.Count - 1);
                    cell.Y += (int)template.Rows.Take(row).Sum(r => r.Length.Value);
                    cell.Height = (int)template.Rows[row].Length.Value;
                }
                string text = element.Text;
                if (!string.IsNullOrEmpty(element.FieldName))
                {
                    text = Convert.ToString(item.GetType().GetProperty(element.FieldName)?.GetValue(item, null));
                }
                AppearanceObject look = element.Appearance.Normal;
                Color color = look.ForeColor.IsEmpty || (e.State & DrawItemState.Selected) != 0 ? e.ForeColor : look.ForeColor;
                string name = element.TextAlignment.ToString();
                TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix
                    | (name.StartsWith("Top") ? TextFormatFlags.Top : name.StartsWith("Bottom") ? TextFormatFlags.Bottom : TextFormatFlags.VerticalCenter)
                    | (name.EndsWith("Right") ? TextFormatFlags.Right : name.EndsWith("Center") ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
                TextRenderer.DrawText(e.Graphics, text, look.Font ?? Font, cell, color, flags);
            }
        }
    }
}
