// A replacement for Eto.Forms, written from the Export OBJ plug-in's calls: not the real Eto. Each control
// hands on to a System.Windows.Forms control (run by Mono off Windows) and only the members that the
// plug-in calls are here. The layout is done here: each control measures the size it asks for, its
// container places it, and a dialog sizes itself to its content.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using sd = System.Drawing;
using swf = System.Windows.Forms;

namespace Eto.Forms
{
    public enum Orientation { Horizontal, Vertical }

    public enum TextAlignment { Left, Center, Right }

    public enum VerticalAlignment { Top, Center, Bottom }

    /// <summary>
    /// A list that tells its owner of each item added.
    /// </summary>
    public class ItemCollection<T> : Collection<T>
    {
        readonly Action<T> m_added;

        internal ItemCollection(Action<T> added)
        {
            m_added = added;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            m_added(item);
        }
    }

    public abstract class Control
    {
        int m_width = -1;

        protected Control(swf.Control native)
        {
            NativeControl = native;
        }

        /// <summary>
        /// The Windows Forms control that this control hands on to.
        /// </summary>
        public swf.Control NativeControl { get; }

        public bool Enabled
        {
            get { return NativeControl.Enabled; }
            set { NativeControl.Enabled = value; }
        }

        public int Width
        {
            get { return NativeControl.Width; }
            set { NativeControl.Width = m_width = value; }
        }

        /// <summary>
        /// The size the control asks for: the size it measures, with the width it was given.
        /// </summary>
        internal sd.Size PreferredSize
        {
            get
            {
                var size = Measure();
                return m_width < 0 ? size : new sd.Size(m_width, size.Height);
            }
        }

        // Mono's preferred sizes are its defaults: a control asks for its size, a text control for its text's.
        protected virtual sd.Size Measure() => NativeControl.Size;

        internal static sd.Size TextSize(swf.Control native, sd.Size frame) => swf.TextRenderer.MeasureText(native.Text, native.Font) + frame;

        /// <summary>
        /// Places the control in its container.
        /// </summary>
        internal virtual void Arrange(sd.Rectangle bounds)
        {
            NativeControl.Bounds = bounds;
        }
    }

    public abstract class TextControl : Control
    {
        readonly sd.Size m_frame;

        protected TextControl(swf.Control native, sd.Size frame) : base(native)
        {
            m_frame = frame;
        }

        protected override sd.Size Measure() => TextSize(NativeControl, m_frame);

        public string Text
        {
            get { return NativeControl.Text; }
            set { NativeControl.Text = value; }
        }
    }

    public class Label : TextControl
    {
        TextAlignment m_text_alignment;
        VerticalAlignment m_vertical_alignment;

        public Label() : base(new swf.Label(), new sd.Size(4, 4))
        {
        }

        public TextAlignment TextAlignment
        {
            get { return m_text_alignment; }
            set { m_text_alignment = value; Align(); }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return m_vertical_alignment; }
            set { m_vertical_alignment = value; Align(); }
        }

        // ContentAlignment gives each place a bit: three across a row, each row four bits above the one before.
        void Align() => ((swf.Label)NativeControl).TextAlign = (sd.ContentAlignment)(1 << ((int)m_text_alignment + 4 * (int)m_vertical_alignment));
    }

    public class Button : TextControl
    {
        public Button() : base(new swf.Button(), new sd.Size(20, 10))
        {
            NativeControl.Click += (sender, e) => Click?.Invoke(this, e);
        }

        public event EventHandler<EventArgs> Click;

        protected override sd.Size Measure()
        {
            var size = base.Measure();
            return new sd.Size(Math.Max(80, size.Width), size.Height);
        }
    }

    public class CheckBox : TextControl
    {
        // the box and the space beside it
        internal static readonly sd.Size CheckFrame = new sd.Size(24, 8);

        public CheckBox() : base(new swf.CheckBox(), CheckFrame)
        {
            ((swf.CheckBox)NativeControl).CheckedChanged += (sender, e) => CheckedChanged?.Invoke(this, e);
        }

        public bool? Checked
        {
            get { return ((swf.CheckBox)NativeControl).Checked; }
            set { ((swf.CheckBox)NativeControl).Checked = value == true; }
        }

        public event EventHandler<EventArgs> CheckedChanged;
    }

    public class RadioButtonList : Control
    {
        public RadioButtonList() : base(new swf.Panel())
        {
            Items = new ItemCollection<string>(text =>
            {
                var button = new swf.RadioButton { Text = text };
                button.CheckedChanged += (sender, e) =>
                {
                    if (button.Checked) SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
                };
                NativeControl.Controls.Add(button);
            });
        }

        public ItemCollection<string> Items { get; }

        public Orientation Orientation { get; set; }

        public int SelectedIndex
        {
            get { return Buttons.FindIndex(button => button.Checked); }
            set { Buttons.ForEach(button => button.Checked = Buttons.IndexOf(button) == value); }
        }

        public event EventHandler<EventArgs> SelectedIndexChanged;

        List<swf.RadioButton> Buttons => NativeControl.Controls.Cast<swf.RadioButton>().ToList();

        protected override sd.Size Measure() => Place(false);

        internal override void Arrange(sd.Rectangle bounds)
        {
            base.Arrange(bounds);
            Place(true);
        }

        // Stacks the buttons down or across; returns the size they take.
        sd.Size Place(bool arrange)
        {
            var size = sd.Size.Empty;
            foreach (var button in Buttons)
            {
                var preferred = TextSize(button, CheckBox.CheckFrame);
                var at = Orientation == Orientation.Vertical ? new sd.Point(0, size.Height) : new sd.Point(size.Width, 0);
                if (arrange) button.Bounds = new sd.Rectangle(at, preferred);
                size = Orientation == Orientation.Vertical
                    ? new sd.Size(Math.Max(size.Width, preferred.Width), size.Height + preferred.Height)
                    : new sd.Size(size.Width + preferred.Width, Math.Max(size.Height, preferred.Height));
            }
            return size;
        }
    }

    public class NumericStepper : Control
    {
        public NumericStepper() : base(new swf.NumericUpDown { Minimum = decimal.MinValue, Maximum = decimal.MaxValue })
        {
        }

        swf.NumericUpDown Native => (swf.NumericUpDown)NativeControl;

        /// <summary>
        /// The value, kept within MinValue and MaxValue.
        /// </summary>
        public double Value
        {
            get { return (double)Native.Value; }
            set { Native.Value = Math.Max(Native.Minimum, Math.Min(Native.Maximum, (decimal)value)); }
        }

        public double MinValue
        {
            get { return (double)Native.Minimum; }
            set { Native.Minimum = (decimal)value; }
        }

        public double MaxValue
        {
            get { return (double)Native.Maximum; }
            set { Native.Maximum = (decimal)value; }
        }

        public double Increment
        {
            get { return (double)Native.Increment; }
            set { Native.Increment = (decimal)value; }
        }
    }

    public class Panel : Control
    {
        Control m_content;

        public Panel() : this(new swf.Panel())
        {
        }

        protected Panel(swf.Control native) : base(native)
        {
        }

        public Control Content
        {
            get { return m_content; }
            set
            {
                m_content = value;
                NativeControl.Controls.Clear();
                NativeControl.Controls.Add(value.NativeControl);
            }
        }

        // The content's size and the frame around it (a group box's border and title, a tab page's padding).
        protected override sd.Size Measure() => (m_content?.PreferredSize ?? sd.Size.Empty) + NativeControl.Size - NativeControl.DisplayRectangle.Size;

        internal override void Arrange(sd.Rectangle bounds)
        {
            base.Arrange(bounds);
            m_content?.Arrange(NativeControl.DisplayRectangle);
        }
    }

    public class GroupBox : Panel
    {
        public GroupBox() : base(new swf.GroupBox())
        {
        }

        public string Text
        {
            get { return NativeControl.Text; }
            set { NativeControl.Text = value; }
        }
    }

    public class TabPage : Panel
    {
        public TabPage() : base(new swf.TabPage())
        {
        }

        public string Text
        {
            get { return NativeControl.Text; }
            set { NativeControl.Text = value; }
        }
    }

    public class TabControl : Control
    {
        public TabControl() : base(new swf.TabControl())
        {
            Pages = new ItemCollection<TabPage>(page => NativeControl.Controls.Add(page.NativeControl));
        }

        public ItemCollection<TabPage> Pages { get; }

        // The largest page and the tabs around it: every page's controls are seen.
        protected override sd.Size Measure()
        {
            GC.KeepAlive(NativeControl.Handle); // Mono leaves the tabs out of DisplayRectangle until there is a handle
            var largest = Pages.Select(page => page.PreferredSize).Aggregate(sd.Size.Empty,
                (a, b) => new sd.Size(Math.Max(a.Width, b.Width), Math.Max(a.Height, b.Height)));
            return largest + NativeControl.Size - NativeControl.DisplayRectangle.Size;
        }

        internal override void Arrange(sd.Rectangle bounds)
        {
            base.Arrange(bounds);
            foreach (var page in Pages)
                page.Arrange(NativeControl.DisplayRectangle);
        }
    }

    public class TableCell
    {
        public TableCell(Control control)
        {
            Control = control;
        }

        public Control Control { get; }

        public static implicit operator TableCell(Control control) => new TableCell(control);
    }

    public class TableRow
    {
        public TableRow(params TableCell[] cells)
        {
            Cells = cells.ToList();
        }

        public List<TableCell> Cells { get; }

        public static implicit operator TableRow(Control control) => new TableRow(control);
    }

    /// <summary>
    /// A grid of rows and cells. Each control fills its cell; a null row or cell is space that takes the slack,
    /// and where there is none the last row or column takes it.
    /// </summary>
    public class TableLayout : Control
    {
        public TableLayout() : base(new swf.Panel())
        {
        }

        public Eto.Drawing.Padding Padding { get; set; }

        public Eto.Drawing.Size Spacing { get; set; }

        public Collection<TableRow> Rows { get; } = new Collection<TableRow>();

        int Columns => Rows.Select(row => row?.Cells.Count ?? 0).DefaultIfEmpty(0).Max();

        bool IsCell(int row, int column) => Rows[row] != null && column < Rows[row].Cells.Count;

        Control Cell(int row, int column) => IsCell(row, column) ? Rows[row].Cells[column]?.Control : null;

        // The widths of the columns and the heights of the rows that the controls ask for.
        void Sizes(out int[] widths, out int[] heights)
        {
            widths = new int[Columns];
            heights = new int[Rows.Count];
            for (int row = 0; row < Rows.Count; row++)
                for (int column = 0; column < widths.Length; column++)
                {
                    var size = Cell(row, column)?.PreferredSize ?? sd.Size.Empty;
                    widths[column] = Math.Max(widths[column], size.Width);
                    heights[row] = Math.Max(heights[row], size.Height);
                }
        }

        static int Total(int[] sizes, int spacing) => sizes.Sum() + spacing * Math.Max(0, sizes.Length - 1);

        // The size of the grid with its spacing and padding.
        sd.Size Extent(int[] widths, int[] heights) => new sd.Size(Total(widths, Spacing.Width) + Padding.Left + Padding.Right,
            Total(heights, Spacing.Height) + Padding.Top + Padding.Bottom);

        protected override sd.Size Measure()
        {
            Sizes(out var widths, out var heights);
            return Extent(widths, heights);
        }

        // Gives the slack to the sizes that scale, or to the last where none does.
        static void Spread(int[] sizes, Func<int, bool> scales, int slack)
        {
            if (slack <= 0 || sizes.Length == 0) return;
            var scaled = Enumerable.Range(0, sizes.Length).Where(scales).DefaultIfEmpty(sizes.Length - 1).ToList();
            foreach (var i in scaled)
                sizes[i] += slack / scaled.Count;
        }

        internal override void Arrange(sd.Rectangle bounds)
        {
            base.Arrange(bounds);
            Sizes(out var widths, out var heights);
            var measured = Extent(widths, heights);
            Spread(widths, column => Enumerable.Range(0, Rows.Count).Any(row => IsCell(row, column) && Cell(row, column) == null), bounds.Width - measured.Width);
            Spread(heights, row => Rows[row] == null, bounds.Height - measured.Height);
            int y = Padding.Top;
            for (int row = 0; row < Rows.Count; row++)
            {
                int x = Padding.Left;
                for (int column = 0; column < widths.Length; column++)
                {
                    var control = Cell(row, column);
                    if (control != null)
                    {
                        if (control.NativeControl.Parent != NativeControl) NativeControl.Controls.Add(control.NativeControl);
                        control.Arrange(new sd.Rectangle(x, y, widths[column], heights[row]));
                    }
                    x += widths[column] + Spacing.Width;
                }
                y += heights[row] + Spacing.Height;
            }
        }
    }

    public class Window : Panel
    {
        public Window() : base(new swf.Form { StartPosition = swf.FormStartPosition.CenterScreen, MaximizeBox = false, MinimizeBox = false, ShowInTaskbar = false })
        {
        }

        protected swf.Form Form => (swf.Form)NativeControl;

        public string Title
        {
            get { return Form.Text; }
            set { Form.Text = value; }
        }

        public bool Resizable
        {
            get { return Form.FormBorderStyle == swf.FormBorderStyle.Sizable; }
            set { Form.FormBorderStyle = value ? swf.FormBorderStyle.Sizable : swf.FormBorderStyle.FixedDialog; }
        }
    }

    public class Dialog : Window
    {
        Button m_default_button;
        Button m_abort_button;

        /// <summary>
        /// The button that Enter clicks.
        /// </summary>
        public Button DefaultButton
        {
            get { return m_default_button; }
            set { m_default_button = value; Form.AcceptButton = (swf.IButtonControl)value?.NativeControl; }
        }

        /// <summary>
        /// The button that Escape clicks.
        /// </summary>
        public Button AbortButton
        {
            get { return m_abort_button; }
            set { m_abort_button = value; Form.CancelButton = (swf.IButtonControl)value?.NativeControl; }
        }

        /// <summary>
        /// Sizes the dialog to its content and shows it until it is closed.
        /// </summary>
        protected void ShowDialog(Control owner)
        {
            var size = Content.PreferredSize;
            Form.ClientSize = size;
            Content.Arrange(new sd.Rectangle(sd.Point.Empty, size));
            Form.ShowDialog(owner?.NativeControl);
        }
    }

    public class Dialog<T> : Dialog
    {
        public T Result { get; set; }

        public T ShowModal(Control owner)
        {
            ShowDialog(owner);
            return Result;
        }

        public void Close(T result)
        {
            Result = result;
            Form.Close();
        }
    }
}
