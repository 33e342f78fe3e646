// Stands in for the cell, column, row, range and combo parts of the commercial FlexCell grid control.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FlexCell
{
    public enum CellTypeEnum { TextBox, CheckBox, ComboBox }

    // The values are those of DataGridViewContentAlignment and System.Windows.Forms.BorderStyle.
    public enum AlignmentEnum { CenterCenter = 32 }

    public enum BorderStyleEnum { None = 0, FixedSingle = 1 }

    public class Cell
    {
        private readonly Grid grid;

        internal Cell(Grid grid, int row, int col)
        {
            this.grid = grid;
            Row = row;
            Col = col;
        }

        public int Row { get; private set; }
        public int Col { get; private set; }

        private DataGridViewCell View
        {
            get { return grid.view[Col, Row]; }
        }

        /// <summary>Empty for a cell never written; check-box cells hold "1" or "0".</summary>
        public string Text
        {
            get { return Convert.ToString(View.Value); }
            set { View.Value = value; }
        }

        /// <summary>Overrides the column's cell type for this cell.</summary>
        public CellTypeEnum CellType
        {
            get { return grid.TypeOf(Row, Col); }
            set { grid.cellTypes[new Point(Col, Row)] = value; }
        }

        public Color ForeColor
        {
            get { return View.Style.ForeColor; }
            set { View.Style.ForeColor = value; }
        }

        public bool FontBold
        {
            get { return View.Style.Font != null && View.Style.Font.Bold; }
            set { View.Style.Font = new Font(grid.Font, value ? FontStyle.Bold : FontStyle.Regular); }
        }

        /// <summary>The text read as a number, 0 when it is none.</summary>
        public int IntegerValue
        {
            get { int value; int.TryParse(Text, out value); return value; }
        }

        /// <summary>The key in Grid.Images of the image drawn in the cell, or null.</summary>
        public string ImageKey
        {
            get { return View.Tag as string; }
        }

        public void SetImage(string key)
        {
            View.Tag = key;
            grid.view.InvalidateCell(Col, Row);
        }
    }

    public class Column
    {
        private readonly DataGridViewColumn column;

        internal Column(DataGridViewColumn column)
        {
            this.column = column;
        }

        /// <summary>The type of the column's cells below the fixed rows.</summary>
        public CellTypeEnum CellType
        {
            get { return column.Tag == null ? CellTypeEnum.TextBox : (CellTypeEnum)column.Tag; }
            set { column.Tag = value; }
        }

        public bool Locked
        {
            get { return column.ReadOnly; }
            set { column.ReadOnly = value; }
        }

        public int Width
        {
            get { return column.Width; }
            set { column.Width = value; }
        }

        public bool Visible
        {
            get { return column.Visible; }
            set { column.Visible = value; }
        }

        public void AutoFit()
        {
            column.DataGridView.AutoResizeColumn(column.Index, DataGridViewAutoSizeColumnMode.AllCells);
        }
    }

    public class Row
    {
        private readonly DataGridViewRow row;

        internal Row(DataGridViewRow row)
        {
            this.row = row;
        }

        public bool Visible
        {
            get { return row.Visible; }
            set { row.Visible = value; }
        }
    }

    public class Range
    {
        private readonly Grid grid;
        private readonly Rectangle area;

        internal Range(Grid grid, int row1, int col1, int row2, int col2)
        {
            this.grid = grid;
            area = Rectangle.FromLTRB(col1, row1, col2 + 1, row2 + 1);
        }

        private IEnumerable<DataGridViewCell> Cells()
        {
            for (int row = area.Top; row < area.Bottom; row++)
                for (int col = area.Left; col < area.Right; col++)
                    yield return grid.view[col, row];
        }

        public AlignmentEnum Alignment
        {
            set { foreach (DataGridViewCell cell in Cells()) cell.Style.Alignment = (DataGridViewContentAlignment)value; }
        }

        public Color BackColor
        {
            set { foreach (DataGridViewCell cell in Cells()) cell.Style.BackColor = value; }
        }

        /// <summary>Draws the range as one cell showing the first text found in it, by rows.</summary>
        public void Merge()
        {
            grid.merges.Add(area);
            grid.view.Invalidate();
        }
    }

    /// <summary>
    /// The combo shown over a combo-box cell when it is clicked. Its items are cleared and the
    /// grid raises ComboDropDown for the handler to fill them; picking an item sets the cell's
    /// text and raises ComboClick.
    /// </summary>
    public class ComboBox
    {
        private readonly Grid grid;
        private readonly System.Windows.Forms.ComboBox box = new System.Windows.Forms.ComboBox();
        private Cell cell;

        internal ComboBox(Grid grid)
        {
            this.grid = grid;
            box.Visible = false;
            box.AutoCompleteSource = AutoCompleteSource.ListItems;
            box.SelectionChangeCommitted += delegate
            {
                cell.Text = box.Text;
                grid.OnComboClick();
            };
            box.DropDownClosed += delegate { box.Visible = false; };
            grid.view.Controls.Add(box);
        }

        public bool AutoComplete
        {
            get { return box.AutoCompleteMode != AutoCompleteMode.None; }
            set { box.AutoCompleteMode = value ? AutoCompleteMode.Append : AutoCompleteMode.None; }
        }

        /// <summary>A locked combo only takes items from its list.</summary>
        public bool Locked
        {
            get { return box.DropDownStyle == ComboBoxStyle.DropDownList; }
            set { box.DropDownStyle = value ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }

        public Font DropDownFont
        {
            get { return box.Font; }
            set { box.Font = value; }
        }

        public int SelectedIndex
        {
            get { return box.SelectedIndex; }
            set { box.SelectedIndex = value; }
        }

        public int DropDownWidth
        {
            get { return box.DropDownWidth; }
            set { box.DropDownWidth = value; }
        }

        public System.Windows.Forms.ComboBox.ObjectCollection Items
        {
            get { return box.Items; }
        }

        internal void Open(Cell cell, Rectangle bounds)
        {
            this.cell = cell;
            box.Items.Clear();
            grid.OnComboDropDown(cell.Row, cell.Col);
            box.Location = bounds.Location;
            box.Width = bounds.Width;
            box.SelectedIndex = box.Items.IndexOf(cell.Text);
            box.Visible = true;
            box.Focus();
            box.DroppedDown = true;
        }
    }

    public class ImageCollection
    {
        private readonly Dictionary<string, Image> images = new Dictionary<string, Image>();

        public void Add(Image image, string key)
        {
            images[key] = image;
        }

        internal Image this[string key]
        {
            get { Image image; return key != null && images.TryGetValue(key, out image) ? image : null; }
        }
    }
}
