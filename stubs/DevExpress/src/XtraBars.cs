// Stand-in for DevExpress.XtraBars (DevExpress is not served here): bar items, their manager and the popup menu, built on a WinForms ContextMenuStrip.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarLinkUserDefines { PaintStyle }
    public enum BarItemPaintStyle { Standard }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }

    public class BarItem : Component
    {
        public string Caption { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        internal BarManager Manager { get; set; }

        /// <summary>Does what a click on a link of the item does and raises the manager's ItemClick.</summary>
        public void PerformClick()
        {
            // Only the manager's ItemClick is raised, because this stub's BarItem has no ItemClick
            // event of its own, unlike DevExpress, which has one.
            OnClick();
            Manager?.OnItemClick(this);
        }

        protected virtual void OnClick() { }
    }

    public class BarButtonItem : BarItem
    {
        public bool AllowRightClickInMenu { get; set; }
    }

    /// <summary>
    /// This stub has no Checked state, and a click leaves the item unchanged, unlike DevExpress,
    /// where clicking a BarCheckItem toggles its Checked.
    /// </summary>
    public class BarCheckItem : BarItem
    {
    }

    public class BarToggleSwitchItem : BarItem
    {
        public bool AllowRightClickInMenu { get; set; }
        public bool Checked { get; set; }

        protected override void OnClick()
        {
            Checked = !Checked;
        }
    }

    /// <summary>The manager's items: each added item reports its clicks to the manager.</summary>
    public class BarItems : Collection<BarItem>
    {
        private readonly BarManager pManager;

        public BarItems(BarManager manager)
        {
            pManager = manager;
        }

        public void AddRange(BarItem[] items)
        {
            foreach (BarItem lItem in items)
                Add(lItem);
        }

        protected override void InsertItem(int index, BarItem item)
        {
            item.Manager = pManager;
            base.InsertItem(index, item);
        }
    }

    public class BarManager : Component, ISupportInitialize
    {
        public BarManager(IContainer container)
        {
            container?.Add(this);
            Items = new BarItems(this);
        }

        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public Control Form { get; set; }
        public BarItems Items { get; }
        public int MaxItemId { get; set; }

        public event ItemClickEventHandler ItemClick;

        internal void OnItemClick(BarItem item)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(item));
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class BarDockControl : Control
    {
        public BarManager Manager { get; set; }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
        {
            Item = item;
        }

        /// <summary>
        /// userDefine and paintStyle are ignored here, unlike DevExpress, where they set the link's
        /// paint style.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle) : this(item)
        {
        }

        public BarItem Item { get; }
    }

    /// <summary>A menu of the linked items, shown as a ContextMenuStrip; clicking an entry clicks its item.</summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        private readonly ContextMenuStrip pMenu = new ContextMenuStrip();

        public PopupMenu(IContainer container)
        {
            container?.Add(this);
        }

        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
        public BarManager Manager { get; set; }
        public string Name { get; set; }

        public void ShowPopup(Point position)
        {
            pMenu.Items.Clear();
            foreach (LinkPersistInfo lLink in LinksPersistInfo)
            {
                BarItem lItem = lLink.Item;
                ToolStripMenuItem lMenuItem = new ToolStripMenuItem(lItem.Caption) { Checked = (lItem as BarToggleSwitchItem)?.Checked ?? false };
                lMenuItem.Click += (s, e) => lItem.PerformClick();
                pMenu.Items.Add(lMenuItem);
            }
            pMenu.Show(position);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
