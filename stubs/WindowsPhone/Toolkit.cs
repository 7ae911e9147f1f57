// Stand-in for the Silverlight for Windows Phone Toolkit's controls (Microsoft.Phone.Controls):
// ListPicker, PhoneTextBox, ContextMenu with its MenuItems, and LongListSelector with its group view.
// Headless: the host shows and taps their parts.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Microsoft.Phone.Controls
{
    /// <summary>Like the toolkit's, it selects its first item when it has items and nothing is selected.</summary>
    public class ListPicker : Selector
    {
        internal override void Regenerate()
        {
            base.Regenerate();
            if (SelectedIndex < 0 && Items.Count > 0) SelectedIndex = 0;
        }
    }

    public class ListPickerItem : ContentControl { }

    public class PhoneTextBox : TextBox
    {
        public event EventHandler ActionIconTapped;

        internal void RaiseActionIconTapped()
        {
            if (ActionIconTapped != null) ActionIconTapped(this, EventArgs.Empty);
        }
    }

    /// <summary>A closed menu: its items inherit the DataContext of the element it is attached to.</summary>
    public class ContextMenu : ItemsControl { }

    public class MenuItem : ContentControl
    {
        public object Header { get; set; }
    }

    public static class ContextMenuService
    {
        public static void SetContextMenu(DependencyObject element, ContextMenu value)
        {
            ((FrameworkElement)element).AddLogical(value);
        }
    }

    public class GroupViewOpenedEventArgs : EventArgs
    {
        internal GroupViewOpenedEventArgs(ItemsControl itemsControl) { ItemsControl = itemsControl; }
        public ItemsControl ItemsControl { get; private set; }
    }

    public class GroupViewClosingEventArgs : CancelEventArgs
    {
        internal GroupViewClosingEventArgs(ItemsControl itemsControl, object selectedGroup)
        {
            ItemsControl = itemsControl;
            SelectedGroup = selectedGroup;
        }

        public ItemsControl ItemsControl { get; private set; }
        public object SelectedGroup { get; private set; }
    }

    /// <summary>
    /// A grouped list: a container per group header and per item. Tapping a header opens the group
    /// view, an items control of all groups; tapping a group there, or the back key, closes it.
    /// </summary>
    public class LongListSelector : Control
    {
        private IEnumerable itemsSource;
        private PhoneApplicationPage page;

        public DataTemplate GroupHeaderTemplate { get; set; }
        public DataTemplate GroupItemTemplate { get; set; }
        public DataTemplate ItemTemplate { get; set; }
        public event EventHandler<GroupViewOpenedEventArgs> GroupViewOpened;
        public event EventHandler<GroupViewClosingEventArgs> GroupViewClosing;

        /// <summary>The group shown first, the one the list is scrolled to.</summary>
        internal object FirstGroup { get; private set; }
        internal ItemsControl GroupView { get; private set; }

        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                itemsSource = value;
                foreach (FrameworkElement kid in Kids.ToArray()) RemoveLogical(kid);
                if (value == null) return;
                foreach (IEnumerable group in value)
                {
                    Container(GroupHeaderTemplate, group).Tap += (s, e) => OpenGroupView();
                    foreach (object item in group) Container(ItemTemplate, item);
                }
            }
        }

        private FrameworkElement Container(DataTemplate template, object item)
        {
            var container = new ContentControl { DataContext = item };
            container.Content = template.LoadContent();
            AddLogical(container);
            return container;
        }

        private void OpenGroupView()
        {
            GroupView = new ItemsControl { ItemTemplate = GroupItemTemplate };
            AddLogical(GroupView);
            GroupView.ItemsSource = itemsSource;
            foreach (object group in GroupView.Items)
            {
                object selected = group;
                ((UIElement)GroupView.ItemContainerGenerator.ContainerFromItem(group)).Tap += (s, e) => CloseGroupView(selected);
            }
            for (FrameworkElement e = this; page == null; e = e.Parent) page = e as PhoneApplicationPage;
            page.BackKeyPress += Page_BackKeyPress;
            if (GroupViewOpened != null) GroupViewOpened(this, new GroupViewOpenedEventArgs(GroupView));
        }

        private void Page_BackKeyPress(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            CloseGroupView(null);
        }

        private void CloseGroupView(object selectedGroup)
        {
            var e = new GroupViewClosingEventArgs(GroupView, selectedGroup);
            if (GroupViewClosing != null) GroupViewClosing(this, e);
            if (e.Cancel) return;
            if (selectedGroup != null) ScrollToGroup(selectedGroup);
            CloseGroupView();
        }

        public void ScrollToGroup(object group)
        {
            FirstGroup = group;
        }

        public void CloseGroupView()
        {
            if (GroupView == null) return;
            page.BackKeyPress -= Page_BackKeyPress;
            RemoveLogical(GroupView);
            GroupView = null;
        }
    }
}
