// Stand-in for StedySoft SenseSDK, the phone UI library the screens are built from: plain
// Windows Forms controls with the members the program calls. A list stacks its items and
// scrolls; a "more" item opens its children in a window of their own.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using StedySoft.SenseSDK.DrawingCE;

namespace StedySoft.SenseSDK.DrawingCE
{
    public static class SenseColors
    {
        public static Color Panel_Large = Color.Black;
        public static Color Panel_Small = Color.DimGray;
        public static Color Panel_Small_Disabled = Color.DarkGray;
        public static Color List_Background = Color.FromArgb(239, 235, 239);
    }
}

namespace StedySoft.SenseSDK.DrawingCE.SenseAPIs
{
    public static class SenseFont
    {
        public static class Panel
        {
            public static Font PrimaryFont = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold);
            public static Font SecondaryFont = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Regular);
        }
    }
}

namespace StedySoft.SenseSDK
{
    public enum ItemStatus
    {
        Off,
        On
    }

    public enum SenseMessageBoxButtons
    {
        OK,
        OKCancel,
        YesNo,
        YesNoCancel
    }

    public static class SenseMessageBox
    {
        public static DialogResult Show(string text, string caption, SenseMessageBoxButtons buttons)
        {
            MessageBoxButtons b = buttons == SenseMessageBoxButtons.OKCancel ? MessageBoxButtons.OKCancel
                : buttons == SenseMessageBoxButtons.YesNo ? MessageBoxButtons.YesNo
                : buttons == SenseMessageBoxButtons.YesNoCancel ? MessageBoxButtons.YesNoCancel
                : MessageBoxButtons.OK;
            return MessageBox.Show(text, caption, b);
        }
    }

    /// <summary>The phone's on-screen keyboard: a desktop has a real one, so this does nothing.</summary>
    public static class SIP
    {
        public static void Enable(IntPtr handle)
        {
        }
    }

    public class SenseHeaderControl : Control
    {
        public SenseHeaderControl()
        {
            ForeColor = Color.White;
            Font = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Brush b = new SolidBrush(ForeColor))
                e.Graphics.DrawString(Text, Font, b, 4, (Height - Font.Height) / 2);
        }
    }

    public class SenseTextboxControl : TextBox
    {
    }

    public class SenseCheckboxControl : CheckBox
    {
        public delegate void StatusEventHandler(object Sender, ItemStatus Status);
        public event StatusEventHandler OnStatusChanged;

        public ItemStatus Status
        {
            get { return Checked ? ItemStatus.On : ItemStatus.Off; }
            set { Checked = value == ItemStatus.On; }
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            if (OnStatusChanged != null) OnStatusChanged(this, Status);
        }
    }

    public class SenseComboControl : Control
    {
        public class Item
        {
            public string Text;
            public object Value;

            public Item(string text, object value)
            {
                Text = text;
                Value = value;
            }

            public override string ToString()
            {
                return Text;
            }
        }

        public class ItemCollection : Collection<Item>
        {
            private readonly ComboBox box;

            internal ItemCollection(ComboBox box)
            {
                this.box = box;
            }

            protected override void InsertItem(int index, Item item)
            {
                base.InsertItem(index, item);
                box.Items.Insert(index, item);
            }

            protected override void ClearItems()
            {
                base.ClearItems();
                box.Items.Clear();
            }
        }

        public delegate void SelectedIndexChangedEventHandler(object Sender, int Index);
        public event SelectedIndexChangedEventHandler OnSelectedIndexChanged;

        private readonly ComboBox box = new ComboBox();

        public ItemCollection Items { get; private set; }
        public int MaxDropdowns { get { return box.MaxDropDownItems; } set { box.MaxDropDownItems = value; } }

        public SenseComboControl()
        {
            box.DropDownStyle = ComboBoxStyle.DropDownList;
            box.Dock = DockStyle.Fill;
            box.SelectedIndexChanged += delegate
            {
                if (OnSelectedIndexChanged != null) OnSelectedIndexChanged(this, box.SelectedIndex);
            };
            Controls.Add(box);
            Items = new ItemCollection(box);
        }

        /// <summary>An index the items do not hold (the list not filled yet) leaves the selection.</summary>
        public int SelectedIndex
        {
            get { return box.SelectedIndex; }
            set { if (value < Items.Count) box.SelectedIndex = value; }
        }

        public object SelectedValue
        {
            get { return box.SelectedIndex < 0 ? null : Items[box.SelectedIndex].Value; }
            set
            {
                for (int i = 0; i < Items.Count; i++)
                    if (Equals(Items[i].Value, value)) { box.SelectedIndex = i; return; }
            }
        }
    }

    /// <summary>A row of a SenseListControl: primary text over secondary text, clicked as a whole.</summary>
    public class SensePanelItem : Control
    {
        public delegate void ClickEventHandler(object Sender);
        public new event ClickEventHandler OnClick;

        private string primaryText;
        private string secondaryText;

        public bool ButtonAnimation { get; set; }
        public bool ShowSeparator { get; set; }
        public string PrimaryText { get { return primaryText; } set { primaryText = value; Invalidate(); } }
        public string SecondaryText { get { return secondaryText; } set { secondaryText = value; Invalidate(); } }

        public SensePanelItem()
        {
            BackColor = SenseColors.List_Background;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public SensePanelItem(string name) : this()
        {
            Name = name;
        }

        protected override Size DefaultSize
        {
            get { return new Size(240, 40); }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (Enabled) Clicked();
        }

        protected virtual void Clicked()
        {
            if (OnClick != null) OnClick(this);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Font primary = DrawingCE.SenseAPIs.SenseFont.Panel.PrimaryFont;
            Font secondary = DrawingCE.SenseAPIs.SenseFont.Panel.SecondaryFont;
            Color fore = Enabled ? SenseColors.Panel_Large : SenseColors.Panel_Small_Disabled;
            int textHeight = primary.Height + (string.IsNullOrEmpty(secondaryText) ? 0 : secondary.Height);
            int y = (Height - textHeight) / 2;
            using (Brush b = new SolidBrush(fore))
            using (StringFormat f = new StringFormat(StringFormatFlags.NoWrap) { Trimming = StringTrimming.EllipsisCharacter })
                g.DrawString(primaryText, primary, b, new RectangleF(8, y, Width - 8 - RightWidth, primary.Height + 2), f);
            if (!string.IsNullOrEmpty(secondaryText))
                using (Brush b = new SolidBrush(Enabled ? SenseColors.Panel_Small : SenseColors.Panel_Small_Disabled))
                    g.DrawString(secondaryText, secondary, b, new RectangleF(8, y + primary.Height, Width - 16, Height - y - primary.Height));
            PaintRight(g, fore);
            if (ShowSeparator)
                using (Pen p = new Pen(SenseColors.Panel_Small))
                    g.DrawLine(p, 0, Height - 1, Width, Height - 1);
        }

        /// <summary>The room the item's right end takes, which its text leaves free.</summary>
        protected virtual int RightWidth
        {
            get { return 8; }
        }

        /// <summary>Draws what the item shows at its right end.</summary>
        protected virtual void PaintRight(Graphics g, Color fore)
        {
        }
    }

    public class SensePanelOnOffItem : SensePanelItem
    {
        public delegate void StatusEventHandler(object Sender, ItemStatus Status);
        public event StatusEventHandler OnStatusChanged;

        private ItemStatus status;

        public SensePanelOnOffItem()
        {
            ShowSeparator = true;
        }

        /// <summary>A change, from code or a click, raises OnStatusChanged.</summary>
        public ItemStatus Status
        {
            get { return status; }
            set
            {
                if (status == value) return;
                status = value;
                Invalidate();
                if (OnStatusChanged != null) OnStatusChanged(this, status);
            }
        }

        protected override void Clicked()
        {
            Status = status == ItemStatus.On ? ItemStatus.Off : ItemStatus.On;
            base.Clicked();
        }

        protected override int RightWidth
        {
            get { return 56; }
        }

        protected override void PaintRight(Graphics g, Color fore)
        {
            Rectangle r = new Rectangle(Width - 52, (Height - 20) / 2, 44, 20);
            Color fill = !Enabled ? SenseColors.Panel_Small_Disabled : status == ItemStatus.On ? Color.SeaGreen : Color.Gray;
            using (Brush b = new SolidBrush(fill))
                g.FillRectangle(b, r);
            using (StringFormat f = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                g.DrawString(status == ItemStatus.On ? "ON" : "OFF", DrawingCE.SenseAPIs.SenseFont.Panel.SecondaryFont, Brushes.White, r, f);
        }
    }

    /// <summary>An item that, clicked, opens its Children in a list window with a Back menu.</summary>
    public class SensePanelMoreItem : SensePanelItem
    {
        public List<SensePanelItem> Children { get; private set; }
        public bool ProcessEntireButton { get; set; }

        public SensePanelMoreItem(string name) : base(name)
        {
            Children = new List<SensePanelItem>();
            ShowSeparator = true;
        }

        protected override void Clicked()
        {
            base.Clicked();
            using (Form form = new Form())
            {
                SenseListControl list = new SenseListControl();
                list.Dock = DockStyle.Fill;
                SenseHeaderControl header = new SenseHeaderControl();
                header.BackColor = SystemColors.HotTrack;
                header.Dock = DockStyle.Top;
                header.Height = 26;
                header.Text = PrimaryText;
                form.Controls.Add(list);
                form.Controls.Add(header);
                form.Text = PrimaryText;
                Form owner = FindForm();
                form.ClientSize = owner != null ? owner.ClientSize : new Size(240, 294);
                form.StartPosition = FormStartPosition.Manual;
                form.Location = owner != null ? owner.Location : Point.Empty;
                form.Menu = new MainMenu();
                form.Menu.MenuItems.Add("Back", delegate { form.Close(); });
                list.BeginUpdate();
                foreach (SensePanelItem child in Children)
                    list.AddItem(child);
                list.EndUpdate();
                form.ShowDialog();
                list.Clear();
            }
        }

        protected override void PaintRight(Graphics g, Color fore)
        {
            using (Brush b = new SolidBrush(fore))
                g.DrawString(">", DrawingCE.SenseAPIs.SenseFont.Panel.PrimaryFont, b, Width - 20, (Height - Font.Height) / 2);
        }
    }

    public class SensePanelDividerItem : SensePanelItem
    {
        public SensePanelDividerItem(string name, string text) : base(name)
        {
            PrimaryText = text;
            Height = 24;
            BackColor = Color.Silver;
            Enabled = false;
        }
    }

    /// <summary>A labelled edit field.</summary>
    public class SensePanelTextboxItem : SensePanelItem
    {
        private readonly TextBox box = new TextBox();

        public string LabelText { get { return PrimaryText; } set { PrimaryText = value; } }

        public SensePanelTextboxItem()
        {
            Height = 56;
            box.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            box.SetBounds(8, Height - box.Height - 4, Width - 16, box.Height);
            Controls.Add(box);
        }

        public SensePanelTextboxItem(string name) : this()
        {
            Name = name;
        }

        public override string Text
        {
            get { return box.Text; }
            set { box.Text = value; }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            box.ReadOnly = !Enabled;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Brush b = new SolidBrush(Enabled ? SenseColors.Panel_Large : SenseColors.Panel_Small_Disabled))
                e.Graphics.DrawString(LabelText, DrawingCE.SenseAPIs.SenseFont.Panel.SecondaryFont, b, 8, 4);
        }
    }

    /// <summary>A labelled choice list; its items carry a value each.</summary>
    public class SensePanelComboItem : SensePanelItem
    {
        public class Item : SenseComboControl.Item
        {
            public Item(string text, object value) : base(text, value)
            {
            }
        }

        public delegate void SelectedIndexChangedEventHandler(object Sender, int Index);
        public event SelectedIndexChangedEventHandler OnSelectedIndexChanged;

        private readonly SenseComboControl combo = new SenseComboControl();

        public string LabelText { get { return PrimaryText; } set { PrimaryText = value; } }
        public SenseComboControl.ItemCollection Items { get { return combo.Items; } }
        public object SelectedValue { get { return combo.SelectedValue; } set { combo.SelectedValue = value; } }

        public SensePanelComboItem(string name) : base(name)
        {
            ShowSeparator = true;
            combo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            combo.SetBounds(Width - 108, (Height - 24) / 2, 100, 24);
            combo.OnSelectedIndexChanged += delegate (object sender, int index)
            {
                if (OnSelectedIndexChanged != null) OnSelectedIndexChanged(this, index);
            };
            Controls.Add(combo);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            combo.Enabled = Enabled;
        }
    }

    public class SensePanelButtonItem : SensePanelItem
    {
        private readonly Button button = new Button();

        public string LabelText { get { return PrimaryText; } set { PrimaryText = value; } }

        public SensePanelButtonItem(string name) : base(name)
        {
            ShowSeparator = true;
            button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            button.SetBounds(Width - 80, (Height - 26) / 2, 72, 26);
            button.Click += delegate { Clicked(); };
            Controls.Add(button);
        }

        public override string Text
        {
            get { return button.Text; }
            set { button.Text = value; }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            button.Enabled = Enabled;
        }
    }

    /// <summary>A vertical list of items that scrolls.</summary>
    public class SenseListControl : Panel
    {
        private readonly List<SensePanelItem> items = new List<SensePanelItem>();

        public SensePanelItem FocusedItem { get; set; }
        public bool IsSecondaryScrollType { get; set; }
        public int MinimumMovement { get; set; }
        public bool ShowScrollIndicator { get; set; }
        public float Springback { get; set; }
        public int ThreadSleep { get; set; }
        public int TopIndex { get; set; }
        public float Velocity { get; set; }

        public SenseListControl()
        {
            AutoScroll = true;
            BackColor = SenseColors.List_Background;
        }

        public SensePanelItem this[int index]
        {
            get { return items[index]; }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public void BeginUpdate()
        {
            SuspendLayout();
        }

        public void EndUpdate()
        {
            ResumeLayout(true);
        }

        public void AddItem(SensePanelItem item)
        {
            items.Add(item);
            Controls.Add(item);
            PerformLayout();
        }

        public void Clear()
        {
            items.Clear();
            Controls.Clear();
        }

        public void ScrollIntoView(SensePanelItem item)
        {
            ScrollControlIntoView(item);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            int y = AutoScrollPosition.Y;
            int total = 0;
            foreach (SensePanelItem item in items)
                total += item.Height;
            // Leaves room for the vertical scroll bar, so the items never need a horizontal one.
            int width = Width - (total > Height ? SystemInformation.VerticalScrollBarWidth : 0);
            foreach (SensePanelItem item in items)
            {
                item.SetBounds(0, y, width, item.Height);
                y += item.Height;
            }
            base.OnLayout(levent);
        }
    }
}
