// Stands in for the commercial FlexCell grid control (FlexCell.Grid), drawn with a Windows Forms DataGridView.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FlexCell
{
    /// <summary>
    /// Row and column numbers count the fixed rows and column 0, as FlexCell does. The first
    /// FixedRows rows are header rows that do not scroll. Cells hold text; check-box cells hold
    /// "1" or "0", and combo-box cells are picked with the shared ComboBox(0).
    /// </summary>
    public class Grid : Control
    {
        public delegate void ClickEventHandler(object sender, EventArgs e);
        public delegate void EnterRowEventHandler(object sender, EnterRowEventArgs e);
        public delegate void ComboClickEventHandler(object sender, ComboClickEventArgs e);
        public delegate void ComboDropDownEventHandler(object sender, ComboDropDownEventArgs e);

        public class EnterRowEventArgs : EventArgs
        {
            public EnterRowEventArgs(int row) { Row = row; }
            public int Row { get; private set; }
        }

        public class ComboClickEventArgs : EventArgs
        {
        }

        public class ComboDropDownEventArgs : EventArgs
        {
            public ComboDropDownEventArgs(int row, int col) { Row = row; Col = col; }
            public int Row { get; private set; }
            public int Col { get; private set; }
        }

        public new event ClickEventHandler Click;
        public event EnterRowEventHandler EnterRow;
        public event ComboClickEventHandler ComboClick;
        public event ComboDropDownEventHandler ComboDropDown;

        internal readonly DataGridView view = new DataGridView();
        internal readonly Dictionary<Point, CellTypeEnum> cellTypes = new Dictionary<Point, CellTypeEnum>();
        internal readonly List<Rectangle> merges = new List<Rectangle>();
        private readonly ComboBox combo;
        private readonly DataGridViewCellStyle fixedStyle = new DataGridViewCellStyle();
        private int fixedRows = 1;
        private int frozenRows;

        public Grid()
        {
            view.Dock = DockStyle.Fill;
            view.ColumnHeadersVisible = false;
            view.RowHeadersVisible = false;
            view.AllowUserToAddRows = false;
            view.AllowUserToDeleteRows = false;
            // Cells are never edited in place; ReadOnly only records what Locked forbids.
            view.EditMode = DataGridViewEditMode.EditProgrammatically;
            fixedStyle.BackColor = fixedStyle.SelectionBackColor = SystemColors.Control;
            fixedStyle.SelectionForeColor = SystemColors.ControlText;
            fixedStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            view.CellPainting += PaintCell;
            view.CellClick += ClickCell;
            view.RowEnter += delegate(object sender, DataGridViewCellEventArgs e)
            {
                if (EnterRow != null) EnterRow(this, new EnterRowEventArgs(e.RowIndex));
            };
            combo = new ComboBox(this);
            Controls.Add(view);
            // A new grid already has rows, so header cells can be written before Rows is set.
            Cols = 5;
            Rows = 10;
        }

        public int Rows
        {
            get { return view.RowCount; }
            set { view.RowCount = value; FixRows(); }
        }

        public int Cols
        {
            get { return view.ColumnCount; }
            set { view.ColumnCount = value; }
        }

        public int FixedRows
        {
            get { return fixedRows; }
            set { fixedRows = value; FixRows(); }
        }

        /// <summary>Rows from the top, fixed ones included, that stay in place when the grid scrolls.</summary>
        public int FrozenRows
        {
            get { return frozenRows; }
            set { frozenRows = value; FixRows(); }
        }

        public int TopRow
        {
            get { return view.FirstDisplayedScrollingRowIndex; }
            set { if (value < view.RowCount) view.FirstDisplayedScrollingRowIndex = value; }
        }

        public Color BackColor2
        {
            get { return view.AlternatingRowsDefaultCellStyle.BackColor; }
            set { view.AlternatingRowsDefaultCellStyle.BackColor = value; }
        }

        public BorderStyleEnum BorderStyle
        {
            get { return (BorderStyleEnum)view.BorderStyle; }
            set { view.BorderStyle = (System.Windows.Forms.BorderStyle)value; }
        }

        public bool MultiSelect
        {
            get { return view.MultiSelect; }
            set { view.MultiSelect = value; }
        }

        /// <summary>Locks every cell: check boxes do not toggle and combos do not open.</summary>
        public bool Locked
        {
            get { return view.ReadOnly; }
            set { view.ReadOnly = value; }
        }

        public bool LockButton { get; set; }
        public bool DisplayFocusRect { get; set; }
        /// <summary>While false, the cells are not drawn; Refresh draws them again.</summary>
        public bool AutoRedraw { get; set; } = true;
        public Bitmap CheckedImage { get; set; }
        public Bitmap UncheckedImage { get; set; }
        public ImageCollection Images { get; } = new ImageCollection();

        public Cell ActiveCell
        {
            get { return new Cell(this, view.CurrentCell.RowIndex, view.CurrentCell.ColumnIndex); }
        }

        public Cell Cell(int row, int col)
        {
            return new Cell(this, row, col);
        }

        public Column Column(int col)
        {
            return new Column(view.Columns[col]);
        }

        public Row Row(int row)
        {
            return new Row(view.Rows[row]);
        }

        public Range Range(int row1, int col1, int row2, int col2)
        {
            return new Range(this, row1, col1, row2, col2);
        }

        /// <summary>The one combo shared by every combo-box cell, whatever the index.</summary>
        public ComboBox ComboBox(int index)
        {
            return combo;
        }

        internal CellTypeEnum TypeOf(int row, int col)
        {
            CellTypeEnum type = CellTypeEnum.TextBox;
            if (row >= fixedRows && !cellTypes.TryGetValue(new Point(col, row), out type) && view.Columns[col].Tag != null)
                type = (CellTypeEnum)view.Columns[col].Tag;
            return type;
        }

        internal void OnComboClick()
        {
            if (ComboClick != null) ComboClick(this, new ComboClickEventArgs());
        }

        internal void OnComboDropDown(int row, int col)
        {
            if (ComboDropDown != null) ComboDropDown(this, new ComboDropDownEventArgs(row, col));
        }

        private void FixRows()
        {
            for (int i = 0; i < view.RowCount && i < Math.Max(fixedRows, frozenRows); i++)
            {
                view.Rows[i].Frozen = true;
                if (i < fixedRows) view.Rows[i].DefaultCellStyle = fixedStyle;
            }
        }

        private void ClickCell(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            Cell cell = Cell(e.RowIndex, e.ColumnIndex);
            bool locked = view[e.ColumnIndex, e.RowIndex].ReadOnly;
            if (!locked && cell.CellType == CellTypeEnum.CheckBox)
                cell.Text = cell.Text == "1" ? "0" : "1";
            else if (!locked && cell.CellType == CellTypeEnum.ComboBox)
                combo.Open(cell, view.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false));
            if (Click != null) Click(this, EventArgs.Empty);
        }

        /// <summary>
        /// Draws merged ranges as one cell with the first text found in them, check boxes with
        /// CheckedImage and UncheckedImage, a button on combo cells and the image set on a cell.
        /// </summary>
        private void PaintCell(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.Handled = true;
            if (!AutoRedraw || e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            Rectangle bounds = e.CellBounds;
            Rectangle merge = merges.Find(m => m.Contains(e.ColumnIndex, e.RowIndex));
            if (!merge.IsEmpty)
            {
                for (int c = merge.Left; c < merge.Right; c++)
                    if (c != e.ColumnIndex && view.Columns[c].Visible)
                    {
                        bounds.Width += view.Columns[c].Width;
                        if (c < e.ColumnIndex) bounds.X -= view.Columns[c].Width;
                    }
                for (int r = merge.Top; r < merge.Bottom; r++)
                    if (r != e.RowIndex && view.Rows[r].Visible)
                    {
                        bounds.Height += view.Rows[r].Height;
                        if (r < e.RowIndex) bounds.Y -= view.Rows[r].Height;
                    }
                e.Graphics.SetClip(e.CellBounds);
                using (Brush back = new SolidBrush(e.CellStyle.BackColor))
                    e.Graphics.FillRectangle(back, bounds);
                using (Pen line = new Pen(view.GridColor))
                    e.Graphics.DrawRectangle(line, bounds.X - 1, bounds.Y - 1, bounds.Width, bounds.Height);
                string text = "";
                for (int r = merge.Top; r < merge.Bottom && text == ""; r++)
                    for (int c = merge.Left; c < merge.Right && text == ""; c++)
                        text = Cell(r, c).Text;
                TextRenderer.DrawText(e.Graphics, text, e.CellStyle.Font, bounds, e.CellStyle.ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                e.Graphics.ResetClip();
                return;
            }
            CellTypeEnum type = TypeOf(e.RowIndex, e.ColumnIndex);
            DataGridViewPaintParts parts = DataGridViewPaintParts.All;
            if (!DisplayFocusRect) parts &= ~DataGridViewPaintParts.Focus;
            if (type == CellTypeEnum.CheckBox) parts &= ~DataGridViewPaintParts.ContentForeground;
            e.Paint(e.ClipBounds, parts);
            bool check = Convert.ToString(e.Value) == "1";
            Image image = type == CellTypeEnum.CheckBox ? (check ? CheckedImage : UncheckedImage) : Images[view[e.ColumnIndex, e.RowIndex].Tag as string];
            if (image != null)
                e.Graphics.DrawImage(image, bounds.X + (bounds.Width - image.Width) / 2, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
            else if (type == CellTypeEnum.CheckBox)
                ControlPaint.DrawCheckBox(e.Graphics, bounds.X + (bounds.Width - 13) / 2, bounds.Y + (bounds.Height - 13) / 2, 13, 13, check ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
            if (type == CellTypeEnum.ComboBox)
                ControlPaint.DrawComboButton(e.Graphics, bounds.Right - 18, bounds.Y + 1, 17, bounds.Height - 3, ButtonState.Flat);
        }
    }
}
