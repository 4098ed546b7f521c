// Stands in for the ActiveX controls of the suite controls namespaces (XtremeSuiteControls,
// AxXtremeSuiteControls): the markup list box, the push button and the tab control. It is a plain
// Windows Forms stand-in built on ListBox, Button and owner drawing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace XtremeSuiteControls
{
    public class TabControlItem
    {
        private readonly AxXtremeSuiteControls.AxTabControl owner;
        private string caption;

        internal TabControlItem(AxXtremeSuiteControls.AxTabControl owner, string caption)
        {
            this.owner = owner;
            this.caption = caption;
        }

        public int Index
        {
            get { return owner.IndexOf(this); }
        }

        public string Caption
        {
            get { return caption; }
            set { caption = value; owner.Invalidate(); }
        }
    }
}

namespace AxXtremeSuiteControls
{
    using XtremeSuiteControls;

    public delegate void _DListBoxEvents_MouseUpEventHandler(object sender, _DListBoxEvents_MouseUpEvent e);
    public delegate void _DListBoxEvents_KeyUpEventHandler(object sender, _DListBoxEvents_KeyUpEvent e);
    public delegate void _DTabControlEvents_SelectedChangedEventHandler(object sender, _DTabControlEvents_SelectedChangedEvent e);

    public class _DListBoxEvents_MouseUpEvent
    {
        public short button;
        public short shift;
        public int x;
        public int y;

        public _DListBoxEvents_MouseUpEvent(short button, short shift, int x, int y)
        {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }

    public class _DListBoxEvents_KeyUpEvent
    {
        public short keyCode;
        public short shift;

        public _DListBoxEvents_KeyUpEvent(short keyCode, short shift)
        {
            this.keyCode = keyCode;
            this.shift = shift;
        }
    }

    public class _DTabControlEvents_SelectedChangedEvent
    {
        public TabControlItem item;

        public _DTabControlEvents_SelectedChangedEvent(TabControlItem item)
        {
            this.item = item;
        }
    }

    /// <summary>
    /// A list whose rows are markup strings. Each row shows the thumbnail of its Image element and
    /// two lines of text: the texts of Grid row 0 and those of Grid row 1.
    /// </summary>
    public class AxListBox : Control, ISupportInitialize
    {
        private class Row
        {
            public string Markup;
            public string[] Lines;
            public Image Thumbnail;
        }

        private static readonly Regex Tokens = new Regex("<[^>]*>|[^<]+");
        private static readonly Regex GridRow = new Regex(@"\sGrid\.Row='(\d+)'");
        private static readonly Regex TextAttr = new Regex(@"\sText='([^']*)'");
        private static readonly Regex ImageSource = new Regex(@"<Image\s+Source='([^']*)'");

        private readonly ListBox list = new ListBox();

        public event EventHandler ClickEvent;
        public event _DListBoxEvents_MouseUpEventHandler MouseUpEvent;
        public event _DListBoxEvents_KeyUpEventHandler KeyUpEvent;

        public AxListBox()
        {
            list.Dock = DockStyle.Fill;
            list.IntegralHeight = false;
            list.DrawMode = DrawMode.OwnerDrawFixed;
            list.ItemHeight = 56;
            list.SelectionMode = SelectionMode.MultiExtended;
            list.DrawItem += list_DrawItem;
            list.Click += delegate { if (ClickEvent != null) ClickEvent(this, EventArgs.Empty); };
            list.MouseUp += list_MouseUp;
            list.KeyUp += list_KeyUp;
            Controls.Add(list);
        }

        public void BeginInit() { }
        public void EndInit() { }

        public int ListCount
        {
            get { return list.Items.Count; }
        }

        public void AddItem(string item)
        {
            Row row = new Row();
            Parse(row, item);
            list.Items.Add(row);
        }

        public string get_List(int index)
        {
            return ((Row)list.Items[index]).Markup;
        }

        // The row object stays in place so that its selection is kept.
        public void set_List(int index, string item)
        {
            Parse((Row)list.Items[index], item);
            list.Invalidate(list.GetItemRectangle(index));
        }

        public void RemoveItem(int index)
        {
            Row row = (Row)list.Items[index];
            // Mono's ListBox leaves the selection at the old places; each row keeps its own here.
            List<int> selected = new List<int>();
            foreach (int i in list.SelectedIndices) if (i != index) selected.Add(i > index ? i - 1 : i);
            list.Items.RemoveAt(index);
            list.ClearSelected();
            foreach (int i in selected) list.SetSelected(i, true);
            if (row.Thumbnail != null) row.Thumbnail.Dispose();
        }

        public void Clear()
        {
            while (list.Items.Count > 0) RemoveItem(0);
        }

        public bool get_Selected(int index)
        {
            return list.GetSelected(index);
        }

        public void set_Selected(int index, bool selected)
        {
            list.SetSelected(index, selected);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            list.Focus();
        }

        private static void Parse(Row row, string markup)
        {
            List<string>[] lines = { new List<string>(), new List<string>() };
            int lastRow = 0;
            foreach (Match token in Tokens.Matches(markup))
            {
                string s = token.Value;
                if (s.StartsWith("<"))
                {
                    Match m = GridRow.Match(s);
                    int ownRow = m.Success ? Math.Min(int.Parse(m.Groups[1].Value), 1) : 0;
                    if (m.Success) lastRow = ownRow;
                    m = TextAttr.Match(s);
                    if (s.StartsWith("<TextBlock") && m.Success) lines[ownRow].Add(WebUtility.HtmlDecode(m.Groups[1].Value).Trim());
                }
                else if (s.Trim().Length > 0)
                {
                    lines[lastRow].Add(WebUtility.HtmlDecode(s).Trim());
                }
            }
            row.Markup = markup;
            row.Lines = new string[] { string.Join(" ", lines[0]), string.Join(" ", lines[1]) };

            if (row.Thumbnail != null) row.Thumbnail.Dispose();
            row.Thumbnail = null;
            Match img = ImageSource.Match(markup);
            string path = img.Success ? WebUtility.HtmlDecode(img.Groups[1].Value) : "";
            if (path.StartsWith("file://")) path = path.Substring(7);
            if (path.Length > 0 && File.Exists(path))
            {
                // Read into memory so the file is not locked; the program rewrites it later.
                try
                {
                    row.Thumbnail = Image.FromStream(new MemoryStream(File.ReadAllBytes(path)));
                }
                catch (Exception)
                {
                    // A thumbnail that is still being written shows as blank.
                }
            }
        }

        private void list_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= list.Items.Count) return;
            Row row = (Row)list.Items[e.Index];
            Rectangle r = e.Bounds;
            int textLeft = r.X + 6;
            if (row.Thumbnail != null)
            {
                e.Graphics.DrawImage(row.Thumbnail, r.X + 3, r.Y + 3, 66, r.Height - 6);
                textLeft = r.X + 76;
            }
            Rectangle line1 = new Rectangle(textLeft, r.Y + 6, r.Right - textLeft, r.Height / 2 - 6);
            Rectangle line2 = new Rectangle(textLeft, r.Y + r.Height / 2, r.Right - textLeft, r.Height / 2 - 6);
            TextFormatFlags flags = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
            TextRenderer.DrawText(e.Graphics, row.Lines[0], e.Font, line1, e.ForeColor, flags);
            TextRenderer.DrawText(e.Graphics, row.Lines[1], e.Font, line2, e.ForeColor, flags);
            e.DrawFocusRectangle();
        }

        private static short Shift(Keys modifiers)
        {
            return (short)(((modifiers & Keys.Shift) != 0 ? 1 : 0) | ((modifiers & Keys.Control) != 0 ? 2 : 0) | ((modifiers & Keys.Alt) != 0 ? 4 : 0));
        }

        private void list_MouseUp(object sender, MouseEventArgs e)
        {
            short button = (short)(e.Button == MouseButtons.Left ? 1 : e.Button == MouseButtons.Right ? 2 : e.Button == MouseButtons.Middle ? 4 : 0);
            Point p = PointToClient(list.PointToScreen(e.Location));
            if (MouseUpEvent != null) MouseUpEvent(this, new _DListBoxEvents_MouseUpEvent(button, Shift(Control.ModifierKeys), p.X, p.Y));
        }

        private void list_KeyUp(object sender, KeyEventArgs e)
        {
            if (KeyUpEvent != null) KeyUpEvent(this, new _DListBoxEvents_KeyUpEvent((short)e.KeyCode, Shift(e.Modifiers)));
        }
    }

    public class AxPushButton : Control, ISupportInitialize
    {
        private readonly Button button = new Button();

        public event EventHandler ClickEvent;

        public AxPushButton()
        {
            button.Dock = DockStyle.Fill;
            button.Click += delegate { if (ClickEvent != null) ClickEvent(this, EventArgs.Empty); };
            Controls.Add(button);
        }

        public void BeginInit() { }
        public void EndInit() { }

        public string Caption
        {
            get { return button.Text; }
            set { button.Text = value; }
        }
    }

    /// <summary>
    /// A row of tab headers (24 px) at the top and a bordered body below; the panes shown in the
    /// body are separate controls placed there by the form.
    /// </summary>
    public class AxTabControl : Control, ISupportInitialize
    {
        private const int HeaderHeight = 24;
        private readonly List<TabControlItem> items = new List<TabControlItem>();
        private int selected;

        public event _DTabControlEvents_SelectedChangedEventHandler SelectedChanged;

        public AxTabControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>
        /// hwndChild and image are ignored in this stub, unlike the ActiveX tab control, which
        /// attaches the window given by hwndChild to the new tab and shows the image at that index
        /// on its header.
        /// </summary>
        public TabControlItem InsertItem(int index, string caption, int hwndChild, int image)
        {
            TabControlItem item = new TabControlItem(this, caption);
            items.Insert(Math.Min(index, items.Count), item);
            Invalidate();
            return item;
        }

        public TabControlItem Item(int index)
        {
            return items[index];
        }

        internal int IndexOf(TabControlItem item)
        {
            return items.IndexOf(item);
        }

        public int SelectedItem
        {
            get { return selected; }
            set
            {
                selected = value;
                Invalidate();
                if (value < items.Count && SelectedChanged != null) SelectedChanged(this, new _DTabControlEvents_SelectedChangedEvent(items[value]));
            }
        }

        private Rectangle HeaderBounds(int index)
        {
            int x = 2;
            for (int i = 0; i < index; i++) x += TextRenderer.MeasureText(items[i].Caption, Font).Width + 20;
            return new Rectangle(x, 2, TextRenderer.MeasureText(items[index].Caption, Font).Width + 20, HeaderHeight - 2);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle body = new Rectangle(0, HeaderHeight - 1, Width - 1, Height - HeaderHeight);
            e.Graphics.FillRectangle(SystemBrushes.Window, body);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, body);
            for (int i = 0; i < items.Count; i++)
            {
                Rectangle r = HeaderBounds(i);
                if (i == selected) r = new Rectangle(r.X, r.Y - 2, r.Width, r.Height + 3);
                e.Graphics.FillRectangle(i == selected ? SystemBrushes.Window : SystemBrushes.Control, r);
                e.Graphics.DrawLines(SystemPens.ControlDark, new Point[] { new Point(r.X, r.Bottom - 1), new Point(r.X, r.Y), new Point(r.Right, r.Y), new Point(r.Right, r.Bottom - 1) });
                TextRenderer.DrawText(e.Graphics, items[i].Caption, Font, r, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            for (int i = 0; i < items.Count; i++)
            {
                if (i != selected && HeaderBounds(i).Contains(e.Location)) SelectedItem = i;
            }
        }
    }
}
