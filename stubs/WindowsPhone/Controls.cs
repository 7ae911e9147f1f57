// Stand-in for System.Windows.Controls (+ .Primitives) of Silverlight for Windows Phone: the
// controls that the app's XAML and code use, headless. An items control makes one container per
// item from its ItemTemplate, with the item as DataContext, and follows INotifyCollectionChanged.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public Control() { IsEnabled = true; }
        public bool IsEnabled { get; set; }
        /// <summary>
        /// Returns true without moving focus, unlike Silverlight, where Focus reports whether the
        /// control actually received focus.
        /// </summary>
        public bool Focus() { return true; }
    }

    public class ContentControl : Control
    {
        private object content;

        public object Content
        {
            get { return content; }
            set { content = ReplaceLogical(content, value); }
        }

        internal override void AddChild(object child) { Content = child; }
    }

    public class UserControl : ContentControl { }

    public class UIElementCollection : Collection<UIElement>
    {
        private readonly FrameworkElement owner;
        internal UIElementCollection(FrameworkElement owner) { this.owner = owner; }

        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            owner.AddLogical((FrameworkElement)item);
        }

        protected override void RemoveItem(int index)
        {
            owner.RemoveLogical((FrameworkElement)this[index]);
            base.RemoveItem(index);
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel() { Children = new UIElementCollection(this); }
        public UIElementCollection Children { get; private set; }
        public Brush Background { get; set; }
        internal override void AddChild(object child) { Children.Add((UIElement)child); }
    }

    public class Grid : Panel { }
    public class StackPanel : Panel { }

    public class Border : FrameworkElement
    {
        private UIElement child;
        public Brush Background { get; set; }

        public UIElement Child
        {
            get { return child; }
            set { child = ReplaceLogical(child, value); }
        }

        internal override void AddChild(object value) { Child = (UIElement)value; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
        public Brush Foreground { get; set; }
    }

    public class TextBox : Control
    {
        public TextBox() { Text = ""; }
        public string Text { get; set; }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void RaiseClick()
        {
            if (Click != null) Click(this, new RoutedEventArgs());
        }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class ItemContainerGenerator
    {
        internal readonly List<KeyValuePair<object, FrameworkElement>> Containers = new List<KeyValuePair<object, FrameworkElement>>();

        public DependencyObject ContainerFromItem(object item)
        {
            return Containers.Where(c => Equals(c.Key, item)).Select(c => c.Value).FirstOrDefault();
        }
    }

    public class ItemsControl : Control
    {
        private IEnumerable itemsSource;

        public ItemsControl()
        {
            Items = new List<object>();
            ItemContainerGenerator = new ItemContainerGenerator();
        }

        public List<object> Items { get; private set; }
        public ItemContainerGenerator ItemContainerGenerator { get; private set; }
        public DataTemplate ItemTemplate { get; set; }

        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                if (itemsSource is INotifyCollectionChanged) ((INotifyCollectionChanged)itemsSource).CollectionChanged -= OnCollectionChanged;
                itemsSource = value;
                if (itemsSource is INotifyCollectionChanged) ((INotifyCollectionChanged)itemsSource).CollectionChanged += OnCollectionChanged;
                OnCollectionChanged(this, null);
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Items.Clear();
            if (itemsSource != null) Items.AddRange(itemsSource.Cast<object>());
            Regenerate();
        }

        internal override void AddChild(object child)
        {
            // Items are added even while ItemsSource is set, and the next source change discards
            // them; Silverlight throws when Items is changed while ItemsSource is in use.
            Items.Add(child);
            Regenerate();
        }

        /// <summary>Builds the containers anew: an element item is its own container.</summary>
        internal virtual void Regenerate()
        {
            foreach (var old in ItemContainerGenerator.Containers) RemoveLogical(old.Value);
            ItemContainerGenerator.Containers.Clear();
            foreach (object item in Items)
            {
                var container = item as FrameworkElement;
                if (container == null)
                {
                    // A non-element item gets a plain ContentControl as its container, even in a
                    // ListBox, unlike Silverlight, where a ListBox wraps each item in a
                    // ListBoxItem.
                    var presenter = new ContentControl { DataContext = item };
                    presenter.Content = ItemTemplate != null ? ItemTemplate.LoadContent() : new TextBlock { Text = Convert.ToString(item) };
                    container = presenter;
                }
                ItemContainerGenerator.Containers.Add(new KeyValuePair<object, FrameworkElement>(item, container));
                AddLogical(container);
            }
        }
    }

    public class ListBox : Primitives.Selector { }
    public class ListBoxItem : ContentControl { }

    /// <summary>Plays nothing: SetSource takes the stream's bytes and Play says that it plays them.</summary>
    public class MediaElement : FrameworkElement
    {
        private byte[] source;
        /// <summary>
        /// AutoPlay is stored but ignored: nothing plays until Play is called, unlike Silverlight,
        /// where AutoPlay starts playback once the source opens.
        /// </summary>
        public bool AutoPlay { get; set; }
        public double Volume { get; set; }

        /// <summary>Reads the stream from where it stands, as the phone does.</summary>
        public void SetSource(Stream stream)
        {
            var buffer = new MemoryStream();
            byte[] chunk = new byte[4096];
            int n;
            while ((n = stream.Read(chunk, 0, chunk.Length)) > 0) buffer.Write(chunk, 0, n);
            source = buffer.ToArray();
        }

        public void Play()
        {
            Console.WriteLine(source.Length == 0 ? "[MediaElement] media failed: no data" : "[MediaElement] playing " + source.Length + " bytes");
        }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class Selector : ItemsControl
    {
        public Selector() { SelectedIndex = -1; }
        /// <summary>
        /// Setting SelectedIndex raises no SelectionChanged event, unlike Silverlight's Selector.
        /// </summary>
        public int SelectedIndex { get; set; }
        public object SelectedItem { get { return SelectedIndex >= 0 && SelectedIndex < Items.Count ? Items[SelectedIndex] : null; } }
    }

    /// <summary>Open popups are listed, so that the host can show them and reach their elements.</summary>
    public class Popup : FrameworkElement
    {
        internal static readonly List<Popup> Open = new List<Popup>();
        private UIElement child;
        private bool isOpen;

        public UIElement Child
        {
            get { return child; }
            set { child = ReplaceLogical(child, value); }
        }

        public bool IsOpen
        {
            get { return isOpen; }
            set
            {
                isOpen = value;
                Open.Remove(this);
                if (value) Open.Add(this);
            }
        }
    }
}
