// Stand-in for DevExpress.XtraEditors.Controls (DevExpress is not served here): combo items and editor buttons.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>
    /// The stub's enum offers only Combo, while the DevExpress ButtonPredefines enum has many more
    /// button kinds.
    /// </summary>
    public enum ButtonPredefines { Combo }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; }
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(string description) : this(description, -1)
        {
        }

        public ImageComboBoxItem(string description, int imageIndex)
        {
            Description = description;
            ImageIndex = imageIndex;
        }

        public string Description { get; }
        public int ImageIndex { get; }

        public override string ToString() => Description;
    }

    public class CheckedListBoxItem
    {
        public CheckedListBoxItem(object value)
        {
            Value = value;
        }

        public object Value { get; }
        public CheckState CheckState { get; set; }

        public override string ToString() => Value?.ToString();
    }
}
