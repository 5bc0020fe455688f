// Stand-in for DevExpress.XtraEditors (DevExpress is not served here): the buttons, labels, group and combos of the log window, built on WinForms controls.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum DropDownArrowStyle { Hide }

    public class SimpleButton : Button
    {
    }

    /// <summary>A button whose click shows its drop-down PopupMenu below it.</summary>
    public class DropDownButton : SimpleButton
    {
        /// <summary>
        /// The style is stored but never read, and no arrow is ever drawn, unlike DevExpress, which
        /// draws the arrow unless the style is Hide.
        /// </summary>
        public DropDownArrowStyle DropDownArrowStyle { get; set; }
        public PopupMenu DropDownControl { get; set; }

        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);
            DropDownControl?.ShowPopup(PointToScreen(new Point(0, Height)));
        }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
        }
    }

    /// <summary>A drop-down list whose items show an image of Properties.SmallImages before their text.</summary>
    public class ImageComboBoxEdit : ComboBox
    {
        public ImageComboBoxEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawFixed;
            Properties = new RepositoryItemImageComboBox(this);
        }

        public RepositoryItemImageComboBox Properties { get; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0)
                return;
            ImageComboBoxItem lItem = (ImageComboBoxItem)Items[e.Index];
            int lTaille = e.Bounds.Height;
            if (Properties.SmallImages != null && lItem.ImageIndex >= 0 && lItem.ImageIndex < Properties.SmallImages.Images.Count)
                e.Graphics.DrawImage(Properties.SmallImages.Images[lItem.ImageIndex], e.Bounds.X, e.Bounds.Y, lTaille, lTaille);
            TextRenderer.DrawText(e.Graphics, lItem.Description, e.Font, new Point(e.Bounds.X + lTaille + 2, e.Bounds.Y), e.ForeColor);
        }
    }

    /// <summary>Shows the checked values; a click opens a menu where each item is checked or unchecked.</summary>
    public class CheckedComboBoxEdit : Control
    {
        private readonly ContextMenuStrip pMenu = new ContextMenuStrip();

        public CheckedComboBoxEdit()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
            BackColor = SystemColors.Window;
            // The menu stays open while items are checked.
            pMenu.Closing += (s, e) => e.Cancel = e.CloseReason == ToolStripDropDownCloseReason.ItemClicked;
        }

        public RepositoryItemCheckedComboBoxEdit Properties { get; } = new RepositoryItemCheckedComboBoxEdit();

        /// <summary>
        /// Setting EditValue only changes the shown text and leaves every item's CheckState as it
        /// is, unlike DevExpress, where the items whose values it lists become checked.
        /// </summary>
        public object EditValue
        {
            get { return Text; }
            set { Text = value?.ToString(); Invalidate(); }
        }

        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);
            pMenu.Items.Clear();
            foreach (CheckedListBoxItem lItem in Properties.Items)
            {
                ToolStripMenuItem lMenuItem = new ToolStripMenuItem(lItem.Value.ToString()) { CheckOnClick = true, Checked = lItem.CheckState == CheckState.Checked };
                lMenuItem.CheckedChanged += (s, a) =>
                {
                    lItem.CheckState = lMenuItem.CheckState;
                    EditValue = string.Join(", ", Properties.Items.GetCheckedValues());
                };
                pMenu.Items.Add(lMenuItem);
            }
            pMenu.Show(this, new Point(0, Height));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Sunken);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(3, 0, Width - Height - 3, Height), Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            ControlPaint.DrawComboButton(e.Graphics, Width - Height, 0, Height, Height, Enabled ? ButtonState.Normal : ButtonState.Inactive);
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemImageComboBox : ISupportInitialize
    {
        private readonly ComboBox pOwner;

        public RepositoryItemImageComboBox(ComboBox owner)
        {
            pOwner = owner;
        }

        public ComboBox.ObjectCollection Items => pOwner.Items;
        public DevExpress.Utils.ImageCollection SmallImages { get; set; }
        /// <summary>
        /// LargeImages is never read, so SmallImages are drawn in the list as well, unlike
        /// DevExpress, which uses LargeImages for the drop-down items.
        /// </summary>
        public DevExpress.Utils.ImageCollection LargeImages { get; set; }
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();

        public int DropDownRows
        {
            get { return pOwner.MaxDropDownItems; }
            set { pOwner.MaxDropDownItems = value; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemCheckedComboBoxEdit : ISupportInitialize
    {
        public bool AllowMultiSelect { get; set; }
        /// <summary>
        /// DropDownRows is never read, so the menu lists every item, unlike DevExpress, where it
        /// limits how many rows the drop-down shows at once.
        /// </summary>
        public int DropDownRows { get; set; }
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class CheckedListBoxItemCollection : List<CheckedListBoxItem>
    {
        public List<object> GetCheckedValues()
        {
            return this.Where(i => i.CheckState == CheckState.Checked).Select(i => i.Value).ToList();
        }
    }
}
