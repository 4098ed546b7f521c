// Stands in for the ActiveX controls of the command bars namespaces (XtremeCommandBars,
// AxXtremeCommandBars): the ribbon, its system menu and the status bar. It is a plain Windows
// Forms stand-in that draws the ribbon itself and uses a ContextMenuStrip and a StatusStrip.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace XtremeCommandBars
{
    public enum XTPControlType { xtpControlButton, xtpControlLabel }
    public enum XTPToolBarFlags { xtpFlagStretched }
    public enum XTPKeyboardCuesShow { xtpKeyboardCuesShowWindowsDefault }
    public enum XTPToolTipStyle { xtpToolTipOffice2007 }
    public enum XTPToolTipIcon { xtpToolTipIconNone }

    public class CommandBarGalleryItems { }

    public interface CommandBarsGlobalSettings
    {
        string Office2007Images { get; set; }
    }

    public class CommandBarsGlobalSettingsClass : CommandBarsGlobalSettings
    {
        public string Office2007Images { get; set; }
    }

    public class CommandBarControl
    {
        private string caption;
        internal XTPControlType Type;
        internal Control Owner;

        public int Id { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public string Caption
        {
            get { return caption; }
            set { caption = value; if (Owner != null) Owner.Invalidate(); }
        }

        public void SetIconSize(int cx, int cy) { }
    }

    public class CommandBarControls
    {
        internal readonly List<CommandBarControl> Items = new List<CommandBarControl>();
        internal Control Owner;

        /// <summary>
        /// temporary and beginGroup are ignored, so no separator is drawn before a control. The
        /// library starts a new group with a separator when beginGroup is true.
        /// </summary>
        public CommandBarControl Add(XTPControlType type, int id, string caption, bool temporary, bool beginGroup)
        {
            CommandBarControl control = new CommandBarControl();
            control.Type = type;
            control.Id = id;
            control.Caption = caption;
            control.Owner = Owner;
            Items.Add(control);
            if (Owner != null) Owner.Invalidate();
            return control;
        }
    }

    public class CommandBar
    {
        public CommandBarControls Controls { get; } = new CommandBarControls();
    }

    public class CommandBarPopup : CommandBarControl
    {
        public int IconId { get; set; }
        public CommandBar CommandBar { get; } = new CommandBar();
    }

    public class RibbonGroup
    {
        private string caption;
        internal readonly CommandBarControls Controls = new CommandBarControls();

        internal RibbonGroup(Control owner)
        {
            Controls.Owner = owner;
        }

        public int Id { get; set; }

        public string Caption
        {
            get { return caption; }
            set { caption = value; Controls.Owner.Invalidate(); }
        }

        public CommandBarControl Add(XTPControlType type, int id, string caption, bool temporary, bool beginGroup)
        {
            return Controls.Add(type, id, caption, temporary, beginGroup);
        }
    }

    public class RibbonGroups
    {
        internal readonly List<RibbonGroup> Items = new List<RibbonGroup>();
        private readonly Control owner;

        internal RibbonGroups(Control owner)
        {
            this.owner = owner;
        }

        public RibbonGroup AddGroup(string caption, int id)
        {
            RibbonGroup group = new RibbonGroup(owner);
            group.Caption = caption;
            group.Id = id;
            Items.Add(group);
            return group;
        }
    }

    public class RibbonTab
    {
        private string caption;
        private readonly RibbonBar bar;

        internal RibbonTab(RibbonBar bar)
        {
            this.bar = bar;
            Groups = new RibbonGroups(bar.Owner);
        }

        public int Id { get; set; }

        public string Caption
        {
            get { return caption; }
            set { caption = value; bar.Owner.Invalidate(); }
        }

        public int Index
        {
            get { return bar.Tabs.IndexOf(this); }
        }

        public RibbonGroups Groups { get; }
    }

    public class RibbonBar : CommandBar
    {
        internal readonly Control Owner;
        internal readonly List<RibbonTab> Tabs = new List<RibbonTab>();
        internal CommandBarPopup SystemButton;
        private RibbonTab selectedTab;

        internal RibbonBar(Control owner)
        {
            Owner = owner;
        }

        public RibbonTab InsertTab(int index, string caption)
        {
            RibbonTab tab = new RibbonTab(this);
            tab.Caption = caption;
            Tabs.Insert(Math.Min(index, Tabs.Count), tab);
            if (selectedTab == null) selectedTab = tab;
            Owner.Invalidate();
            return tab;
        }

        public RibbonTab SelectedTab
        {
            get { return selectedTab; }
            set { selectedTab = value; Owner.Invalidate(); }
        }

        public CommandBarPopup AddSystemButton()
        {
            SystemButton = new CommandBarPopup();
            SystemButton.Caption = "File";
            SystemButton.Owner = Owner;
            Owner.Invalidate();
            return SystemButton;
        }

        /// <summary>
        /// Both do nothing here. In the library, EnableDocking docks the ribbon to the form and
        /// EnableFrameTheme draws the form's frame in the ribbon's theme. Here the control stays
        /// where the form places it, and the frame keeps its usual look.
        /// </summary>
        public void EnableDocking(XTPToolBarFlags flags) { }
        public void EnableFrameTheme() { }
    }

    /// <summary>
    /// The status bar, a StatusStrip docked at the bottom of the form that holds the command bars.
    /// </summary>
    public class StatusBar
    {
        private readonly StatusStrip strip = new StatusStrip();
        private readonly Control owner;

        internal StatusBar(Control owner)
        {
            this.owner = owner;
            strip.Visible = false;
            owner.ParentChanged += delegate { Attach(); };
        }

        public bool Visible
        {
            get { return strip.Visible; }
            set { strip.Visible = value; Attach(); }
        }

        private void Attach()
        {
            if (owner.Parent != null && strip.Parent != owner.Parent) owner.Parent.Controls.Add(strip);
        }

        public void AddPane(int id)
        {
            ToolStripStatusLabel pane = new ToolStripStatusLabel();
            if (id == 0) pane.Spring = true;
            else if (id == 59137) pane.Text = "CAPS";
            else if (id == 59138) pane.Text = "NUM";
            else if (id == 59139) pane.Text = "SCRL";
            strip.Items.Add(pane);
        }
    }

    public class CommandBarsOptions
    {
        public XTPKeyboardCuesShow KeyboardCuesShow { get; set; }
        public bool UseDisabledIcons { get; set; }
        public void SetIconSize(bool large, int cx, int cy) { }
    }

    public class ToolTipContext
    {
        public XTPToolTipStyle Style { get; set; }
        public int MaxTipWidth { get; set; }
        public void ShowTitleAndDescription(bool show, XTPToolTipIcon icon) { }
        public void SetMargin(int l, int t, int r, int b) { }
    }

    public class PaintManager
    {
        public void RefreshMetrics() { }
    }

    public class ImageManagerIcons { }
}

namespace AxXtremeCommandBars
{
    using XtremeCommandBars;

    public delegate void _DCommandBarsEvents_ExecuteEventHandler(object sender, _DCommandBarsEvents_ExecuteEvent e);

    public class _DCommandBarsEvents_ExecuteEvent : EventArgs
    {
        public CommandBarControl control;

        public _DCommandBarsEvents_ExecuteEvent(CommandBarControl control)
        {
            this.control = control;
        }
    }

    /// <summary>
    /// Draws the ribbon: a row of tab headers after the system button, and below it the groups
    /// of the selected tab, each a box with its buttons and its caption at the bottom. Clicks
    /// raise Execute; choosing a tab raises it with a control whose Id is 9604.
    /// </summary>
    public class AxCommandBars : Control, ISupportInitialize
    {
        private const int HeaderHeight = 26;
        private const int TabSelectedId = 9604;
        private RibbonBar ribbon;
        private readonly ContextMenuStrip systemMenu = new ContextMenuStrip();

        public event _DCommandBarsEvents_ExecuteEventHandler Execute;

        public AxCommandBars()
        {
            StatusBar = new StatusBar(this);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public void BeginInit() { }
        public void EndInit() { }

        public CommandBar ActiveMenuBar { get { return ribbon; } }
        public StatusBar StatusBar { get; }
        public CommandBarsOptions Options { get; } = new CommandBarsOptions();
        public ToolTipContext ToolTipContext { get; } = new ToolTipContext();
        public PaintManager PaintManager { get; } = new PaintManager();
        public ImageManagerIcons Icons { get; set; }

        public RibbonBar AddRibbonBar(string name)
        {
            ribbon = new RibbonBar(this);
            Invalidate();
            return ribbon;
        }

        public void EnableCustomization(bool enable) { }
        /// <summary>
        /// Reads nothing here, whereas the library restores the bars' saved layout from the given
        /// profile; the ribbon always appears as the code builds it.
        /// </summary>
        public void LoadCommandBars(string profile, string app, string key) { }
        public void RecalcLayout() { Invalidate(); }

        private static int TextWidth(string text, Font font)
        {
            return TextRenderer.MeasureText(text ?? "", font).Width;
        }

        /// <summary>
        /// Lays the ribbon out; paints it when g is given, and returns the system button, tab or
        /// control found at pt.
        /// </summary>
        private object Walk(Graphics g, Point pt)
        {
            object hit = null;
            if (ribbon == null) return null;
            TextFormatFlags center = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak;
            Rectangle body = new Rectangle(0, HeaderHeight - 1, Width - 1, Height - HeaderHeight);
            if (g != null)
            {
                g.FillRectangle(SystemBrushes.Window, body);
                g.DrawRectangle(SystemPens.ControlDark, body);
            }
            int x = 2;
            if (ribbon.SystemButton != null)
            {
                Rectangle r = new Rectangle(x, 2, TextWidth(ribbon.SystemButton.Caption, Font) + 24, HeaderHeight - 5);
                if (g != null)
                {
                    g.FillRectangle(SystemBrushes.Highlight, r);
                    TextRenderer.DrawText(g, ribbon.SystemButton.Caption, Font, r, SystemColors.HighlightText, center);
                }
                if (r.Contains(pt)) hit = ribbon.SystemButton;
                x = r.Right + 4;
            }
            foreach (RibbonTab tab in ribbon.Tabs)
            {
                Rectangle r = new Rectangle(x, 2, TextWidth(tab.Caption, Font) + 24, HeaderHeight - 2);
                if (g != null)
                {
                    bool selected = tab == ribbon.SelectedTab;
                    g.FillRectangle(selected ? SystemBrushes.Window : SystemBrushes.Control, r.X, r.Y, r.Width, r.Height + (selected ? 1 : 0));
                    g.DrawLines(SystemPens.ControlDark, new Point[] { new Point(r.X, r.Bottom - 1), new Point(r.X, r.Y), new Point(r.Right, r.Y), new Point(r.Right, r.Bottom - 1) });
                    TextRenderer.DrawText(g, tab.Caption, Font, r, ForeColor, center);
                }
                if (r.Contains(pt)) hit = tab;
                x = r.Right + 2;
            }
            if (ribbon.SelectedTab == null) return hit;

            x = 4;
            int top = HeaderHeight + 3, height = Height - HeaderHeight - 7, captionHeight = Font.Height + 6;
            foreach (RibbonGroup group in ribbon.SelectedTab.Groups.Items)
            {
                int width = 8;
                foreach (CommandBarControl c in group.Controls.Items) width += (c.Width > 0 ? c.Width : 64) + 4;
                width = Math.Max(width, TextWidth(group.Caption, Font) + 12);
                Rectangle box = new Rectangle(x, top, width, height);
                if (g != null)
                {
                    g.FillRectangle(SystemBrushes.Control, box);
                    g.DrawRectangle(SystemPens.ControlDark, box);
                    Rectangle caption = new Rectangle(box.X, box.Bottom - captionHeight, box.Width, captionHeight);
                    TextRenderer.DrawText(g, group.Caption, Font, caption, SystemColors.ControlDarkDark, center);
                }
                int cx = box.X + 6;
                foreach (CommandBarControl c in group.Controls.Items)
                {
                    int cw = c.Width > 0 ? c.Width : 64;
                    Rectangle r = new Rectangle(cx, top + 4, cw, Math.Min(c.Height > 0 ? c.Height : 65, height - captionHeight - 6));
                    // A label control only takes up width here and is neither drawn nor hit by a
                    // click, while the library shows a label's caption.
                    if (c.Type == XTPControlType.xtpControlButton)
                    {
                        // There are no icons, so the button shows its own caption or else its
                        // group's.
                        if (g != null)
                        {
                            ControlPaint.DrawButton(g, r, ButtonState.Normal);
                            string text = string.IsNullOrEmpty(c.Caption) ? group.Caption : c.Caption;
                            TextRenderer.DrawText(g, text, Font, r, ForeColor, center);
                        }
                        if (r.Contains(pt)) hit = c;
                    }
                    cx += cw + 4;
                }
                x = box.Right + 4;
            }
            return hit;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Walk(e.Graphics, new Point(-1, -1));
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button != MouseButtons.Left) return;
            object hit = Walk(null, e.Location);
            if (hit == ribbon.SystemButton && hit != null)
            {
                ShowSystemMenu();
            }
            else if (hit is RibbonTab)
            {
                ribbon.SelectedTab = (RibbonTab)hit;
                CommandBarControl control = new CommandBarControl();
                control.Id = TabSelectedId;
                OnExecute(control);
            }
            else if (hit is CommandBarControl)
            {
                OnExecute((CommandBarControl)hit);
            }
        }

        private void ShowSystemMenu()
        {
            // Rebuilt each time so that captions changed since are shown.
            systemMenu.Items.Clear();
            foreach (CommandBarControl c in ribbon.SystemButton.CommandBar.Controls.Items)
            {
                CommandBarControl item = c;
                systemMenu.Items.Add(item.Caption, null, delegate { OnExecute(item); });
            }
            systemMenu.Show(this, new Point(2, HeaderHeight - 2));
        }

        private void OnExecute(CommandBarControl control)
        {
            if (Execute != null) Execute(this, new _DCommandBarsEvents_ExecuteEvent(control));
        }
    }

    public class AxImageManager : Control, ISupportInitialize
    {
        public ImageManagerIcons Icons { get; } = new ImageManagerIcons();

        public void BeginInit() { }
        public void EndInit() { }
    }
}
