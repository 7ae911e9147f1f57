// Stand-in for Silverlight for Windows Phone's System.Windows core: the application object, the
// element tree with its inherited DataContext, dependency properties and MessageBox. Headless:
// nothing is laid out or drawn; the host prints the tree as text.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Threading;

namespace System.Windows
{
    public class DependencyProperty
    {
        internal string Name;
        internal object DefaultValue;

        /// <summary>
        /// Registration here ignores the property type and owner type and records only the name and
        /// default value; Silverlight keeps all of them with the property.
        /// </summary>
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty { Name = name, DefaultValue = typeMetadata == null ? null : typeMetadata.DefaultValue };
        }
    }

    public class PropertyMetadata
    {
        internal object DefaultValue;
        public PropertyMetadata(object defaultValue) { DefaultValue = defaultValue; }
    }

    public class PropertyPath
    {
        /// <summary>
        /// The path argument is dropped in this stub, unlike Silverlight's PropertyPath, which
        /// stores it as its Path.
        /// </summary>
        public PropertyPath(object parameter) { }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();
        internal readonly List<BindingExpression> Bindings = new List<BindingExpression>();
        internal event Action<string> ValueChanged;

        public Dispatcher Dispatcher { get { return Deployment.Current.Dispatcher; } }

        public object GetValue(DependencyProperty dp)
        {
            object value;
            return values.TryGetValue(dp, out value) ? value : dp.DefaultValue;
        }

        /// <summary>
        /// The value is stored without any type check, unlike Silverlight, which rejects a value
        /// that does not fit the property's type.
        /// </summary>
        public void SetValue(DependencyProperty dp, object value)
        {
            values[dp] = value;
            if (ValueChanged != null) ValueChanged(dp.Name);
        }

        internal void SetBinding(string property, Binding binding)
        {
            var expression = new BindingExpression(this, property, binding);
            Bindings.Add(expression);
            expression.Update();
        }

        /// <summary>Takes a child element written inside this one in XAML.</summary>
        internal virtual void AddChild(object child)
        {
            throw new NotSupportedException(GetType().Name + " takes no XAML children");
        }
    }

    public enum Visibility { Visible, Collapsed }

    public class RoutedEventArgs : EventArgs { }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
        public Projection Projection { get; set; }
        public event EventHandler<GestureEventArgs> Tap;
        public event KeyEventHandler KeyDown;

        /// <summary>The tap bubbles from this element up through its parents, up to an open context menu.</summary>
        internal void RaiseTap()
        {
            var e = new GestureEventArgs();
            for (var element = this as FrameworkElement; element != null && !e.Handled; element = element is Microsoft.Phone.Controls.ContextMenu ? null : element.Parent)
                if (element.Tap != null) element.Tap(element, e);
        }

        internal void RaiseKeyDown(Key key)
        {
            if (KeyDown != null) KeyDown(this, new KeyEventArgs { Key = key });
        }
    }

    /// <summary>An element of the logical tree: its parent and children, name and DataContext.</summary>
    public class FrameworkElement : UIElement
    {
        internal readonly List<FrameworkElement> Kids = new List<FrameworkElement>();
        internal readonly Dictionary<string, object> NameScope = new Dictionary<string, object>();
        private object dataContext;
        private bool hasDataContext;

        public FrameworkElement() { Height = double.NaN; }

        public string Name { get; set; }
        public double Height { get; set; }
        public FrameworkElement Parent { get; private set; }
        public event RoutedEventHandler Loaded;

        public object DataContext
        {
            get { return hasDataContext ? dataContext : Parent == null ? null : Parent.DataContext; }
            set { dataContext = value; hasDataContext = true; Refresh(); }
        }

        public object FindName(string name)
        {
            object found;
            return NameScope.TryGetValue(name, out found) ? found : null;
        }

        internal void AddLogical(FrameworkElement child)
        {
            if (child == null) return;
            child.Parent = this;
            Kids.Add(child);
            child.Refresh();
        }

        internal void RemoveLogical(FrameworkElement child)
        {
            if (child != null && Kids.Remove(child)) child.Parent = null;
        }

        /// <summary>Puts a new child in the place of the old one; returns the new one.</summary>
        internal T ReplaceLogical<T>(T oldChild, T newChild)
        {
            RemoveLogical(oldChild as FrameworkElement);
            AddLogical(newChild as FrameworkElement);
            return newChild;
        }

        /// <summary>Evaluates the bindings of this element and of the children that inherit its DataContext.</summary>
        internal void Refresh()
        {
            foreach (BindingExpression binding in Bindings.ToArray()) binding.Update();
            foreach (FrameworkElement kid in Kids.ToArray()) if (!kid.hasDataContext) kid.Refresh();
        }

        internal void RaiseLoaded()
        {
            if (Loaded != null) Loaded(this, new RoutedEventArgs());
        }

        internal IEnumerable<FrameworkElement> Descendants()
        {
            foreach (FrameworkElement kid in Kids.ToArray())
            {
                yield return kid;
                foreach (FrameworkElement d in kid.Descendants()) yield return d;
            }
        }
    }

    public struct Size
    {
        /// <summary>
        /// Negative sizes are accepted here; Silverlight's Size constructor throws on a negative
        /// width or height.
        /// </summary>
        public Size(double width, double height) : this() { Width = width; Height = height; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public class ResourceDictionary : Dictionary<object, object> { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs { }

    public class Application
    {
        public Application()
        {
            Current = this;
            IO.IsolatedStorage.IsolatedStorageSettings.Reset();
            // The theme resources that the phone puts into every application's resources.
            Resources = new ResourceDictionary
            {
                { "PhoneChromeBrush", new SolidColorBrush(Color.FromArgb(0xFF, 0x1F, 0x1F, 0x1F)) },
                { "PhoneAccentBrush", new SolidColorBrush(Color.FromArgb(0xFF, 0x1B, 0xA1, 0xE2)) },
                { "PhoneDisabledBrush", new SolidColorBrush(Color.FromArgb(0x66, 0xFF, 0xFF, 0xFF)) },
            };
            ApplicationLifetimeObjects = new List<object>();
            Host = new SilverlightHost();
        }

        public static Application Current { get; private set; }
        public ResourceDictionary Resources { get; private set; }
        public IList ApplicationLifetimeObjects { get; private set; }
        public SilverlightHost Host { get; private set; }
        public UIElement RootVisual { get; set; }
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }

        /// <summary>A content file that ships beside the application's assembly.</summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string path = Path.Combine(Path.GetDirectoryName(Current.GetType().Assembly.Location), uriResource.OriginalString.TrimStart('/'));
            return File.Exists(path) ? new StreamResourceInfo(File.OpenRead(path)) : null;
        }
    }

    public class Deployment
    {
        private static readonly Deployment current = new Deployment();
        private readonly Dispatcher dispatcher = new Dispatcher();
        public static Deployment Current { get { return current; } }
        public Dispatcher Dispatcher { get { return dispatcher; } }
    }

    public enum MessageBoxButton { OK, OKCancel }
    public enum MessageBoxResult { OK, Cancel }

    /// <summary>Prints the message; an OK/Cancel question is answered by the host's next input line.</summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine("[MessageBox] " + (caption == "" ? "" : caption + ": ") + messageBoxText);
            if (button == MessageBoxButton.OK) return MessageBoxResult.OK;
            string answer = Console.ReadLine();
            Console.WriteLine("> " + answer);
            return answer != null && answer.Trim() == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream) { Stream = stream; }
        public Stream Stream { get; private set; }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public SilverlightHost() { Settings = new Settings(); }
        public Settings Settings { get; private set; }
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public enum Key { None, Enter }

    public class KeyEventArgs : EventArgs
    {
        public Key Key { get; set; }
    }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);
}

namespace System.Windows.Threading
{
    /// <summary>
    /// One global UI lock stands for the UI thread: BeginInvoke runs the action at once under it, and
    /// the host holds it while it handles a line of input.
    /// </summary>
    public class Dispatcher
    {
        internal static readonly object UiLock = new object();
        /// <summary>Work started in the background that comes back through the dispatcher.</summary>
        internal static int Pending;

        /// <summary>
        /// The action runs synchronously on the calling thread and nothing is returned, whereas
        /// Silverlight queues it to the UI thread and returns a DispatcherOperation.
        /// </summary>
        public void BeginInvoke(Action a)
        {
            lock (UiLock) a();
        }
    }

    public class DispatcherTimer
    {
        internal static int Running, Ticks;
        private System.Threading.Timer timer;

        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;

        public void Start()
        {
            if (timer != null) return;
            Running++;
            // Ticks arrive on a thread-pool thread holding the UI lock, not on a real UI thread as
            // in Silverlight.
            timer = new System.Threading.Timer(_ =>
            {
                lock (Dispatcher.UiLock)
                {
                    if (timer == null) return;
                    Ticks++;
                    if (Tick != null) Tick(this, EventArgs.Empty);
                }
            }, null, Interval, Interval);
        }

        public void Stop()
        {
            if (timer == null) return;
            Running--;
            timer.Dispose();
            timer = null;
        }
    }
}
