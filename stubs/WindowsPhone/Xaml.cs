// Stand-in for the Silverlight XAML parser behind Application.LoadComponent, and for one-way data
// binding (System.Windows.Data). It reads the XAML that the app embeds and builds the element tree:
// element names map to types through their xmlns, x:Name is found by FindName, an attribute that
// names an event wires the component's method, other attributes are converted from text, and
// {Binding Path, Converter={StaticResource Key}}, {StaticResource Key}, property elements and
// DataTemplates are understood. Nothing more is.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace System.Windows
{
    internal class XamlLoader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly XNamespace Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private static readonly string[] PresentationNamespaces =
        {
            "System.Windows", "System.Windows.Controls", "System.Windows.Controls.Primitives",
            "System.Windows.Media", "System.Windows.Media.Imaging", "System.Windows.Media.Animation",
        };

        private readonly object component;
        private readonly Dictionary<string, object> names;

        private XamlLoader(object component, Dictionary<string, object> names)
        {
            this.component = component;
            this.names = names;
        }

        /// <summary>Applies "/Assembly;component/Path.xaml" to an object that already exists.</summary>
        internal static void Load(object component, Uri uri)
        {
            string path = uri.OriginalString;
            path = path.Substring(path.IndexOf(";component/", StringComparison.Ordinal) + ";component/".Length);
            var element = component as FrameworkElement;
            new XamlLoader(component, element != null ? element.NameScope : new Dictionary<string, object>())
                .Apply(component, ReadXaml(component.GetType().Assembly, path));
        }

        internal static XElement ReadXaml(Assembly assembly, string path)
        {
            using (var stream = assembly.GetManifestResourceStream(path.TrimStart('/')))
            {
                return stream == null ? null : XElement.Load(stream);
            }
        }

        internal static FrameworkElement LoadTemplate(XElement element, object component)
        {
            var scope = new Dictionary<string, object>();
            return (FrameworkElement)new XamlLoader(component, scope).Create(element);
        }

        private object Create(XElement element)
        {
            if (element.Name.LocalName == "DataTemplate")
                return new DataTemplate(element.Elements().Single(), component);
            object created = Activator.CreateInstance(ResolveType(element.Name));
            Apply(created, element);
            return created;
        }

        private Type ResolveType(XName name)
        {
            IEnumerable<string> namespaces = name.Namespace == Presentation
                ? PresentationNamespaces
                : new[] { name.NamespaceName.Substring("clr-namespace:".Length).Split(';')[0] };
            Assembly[] assemblies = { typeof(XamlLoader).Assembly, component.GetType().Assembly };
            Type type = namespaces.SelectMany(ns => assemblies.Select(a => a.GetType(ns + "." + name.LocalName))).FirstOrDefault(t => t != null);
            if (type == null) throw new InvalidOperationException("XAML type not found: " + name);
            return type;
        }

        private void Apply(object target, XElement element)
        {
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name == X + "Name")
                {
                    if (target is FrameworkElement) ((FrameworkElement)target).Name = attribute.Value;
                    names[attribute.Value] = target;
                }
                else if (attribute.Name.Namespace != X)
                {
                    SetMember(target, attribute.Name.LocalName, attribute.Value);
                }
            }

            foreach (XElement child in element.Elements())
            {
                string local = child.Name.LocalName;
                int dot = local.IndexOf('.');
                if (dot < 0)
                {
                    ((DependencyObject)target).AddChild(Create(child));
                    continue;
                }
                Type owner = ResolveType(child.Name.Namespace + local.Substring(0, dot));
                string propertyName = local.Substring(dot + 1);
                PropertyInfo property = owner.IsInstanceOfType(target) ? owner.GetProperty(propertyName) : null;
                foreach (XElement valueElement in child.Elements())
                {
                    object value = Create(valueElement);
                    object current = property != null ? property.GetValue(target) : null;
                    if (property == null)
                        owner.GetMethod("Set" + propertyName).Invoke(null, new[] { target, value });
                    else if (current is IDictionary)
                        ((IDictionary)current)[(string)valueElement.Attribute(X + "Key")] = value;
                    else if (current is IList && property.GetSetMethod() == null)
                        ((IList)current).Add(value);
                    else
                        property.SetValue(target, value);
                }
            }
        }

        private void SetMember(object target, string name, string text)
        {
            EventInfo ev = target.GetType().GetEvent(name);
            if (ev != null)
            {
                MethodInfo handler = component.GetType().GetMethod(text, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                ev.AddEventHandler(target, Delegate.CreateDelegate(ev.EventHandlerType, component, handler));
            }
            else if (text.StartsWith("{Binding", StringComparison.Ordinal))
            {
                ((DependencyObject)target).SetBinding(name, ParseBinding(text));
            }
            else
            {
                PropertyInfo property = target.GetType().GetProperty(name);
                property.SetValue(target, text.StartsWith("{StaticResource", StringComparison.Ordinal) ? StaticResource(text) : ConvertTo(text, property.PropertyType));
            }
        }

        private static Binding ParseBinding(string text)
        {
            var binding = new Binding();
            foreach (string part in text.Substring("{Binding".Length, text.Length - "{Binding".Length - 1).Split(','))
            {
                string[] pair = part.Split(new[] { '=' }, 2);
                if (pair.Length == 1) binding.Path = pair[0].Trim();
                else if (pair[0].Trim() == "Path") binding.Path = pair[1].Trim();
                else if (pair[0].Trim() == "Converter") binding.Converter = (IValueConverter)StaticResource(pair[1].Trim());
            }
            return binding;
        }

        private static object StaticResource(string text)
        {
            string key = text.Substring("{StaticResource".Length, text.Length - "{StaticResource".Length - 1).Trim();
            return Application.Current.Resources[key];
        }

        /// <summary>Converts XAML text or a bound value to the type of the property it is set on.</summary>
        internal static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type == typeof(string)) return value.ToString();
            string text = value as string;
            if (text == null) return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(Uri)) return new Uri(text, UriKind.RelativeOrAbsolute);
            if (type == typeof(ImageSource)) return new BitmapImage(new Uri(text, UriKind.RelativeOrAbsolute));
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Only the single child element is kept as raw XAML, and each LoadContent call parses it into
    /// a fresh tree with a new name scope.
    /// </summary>
    public class DataTemplate
    {
        private readonly XElement content;
        private readonly object component;

        internal DataTemplate(XElement content, object component)
        {
            this.content = content;
            this.component = component;
        }

        public DependencyObject LoadContent()
        {
            return XamlLoader.LoadTemplate(content, component);
        }
    }

    /// <summary>A binding on one property of its target, evaluated again when its source changes.</summary>
    internal class BindingExpression
    {
        private readonly DependencyObject target;
        private readonly string property;
        private readonly Binding binding;
        private object source;

        internal BindingExpression(DependencyObject target, string property, Binding binding)
        {
            this.target = target;
            this.property = property;
            this.binding = binding;
        }

        internal void Update()
        {
            var element = target as FrameworkElement;
            // Only an explicit Source or the inherited DataContext is used as the source; there is
            // no ElementName or RelativeSource as in Silverlight.
            object current = binding.Source ?? (element == null ? null : element.DataContext);
            if (current != source) Watch(current);
            if (current == null) return;

            object value = current;
            // The path is read as one property name on the source; dotted or indexed paths that
            // Silverlight would follow simply find no property here and leave the target
            // unchanged.
            if (!string.IsNullOrEmpty(binding.Path) && binding.Path != ".")
            {
                PropertyInfo sourceProperty = current.GetType().GetProperty(binding.Path);
                if (sourceProperty == null) return;
                value = sourceProperty.GetValue(current);
            }
            PropertyInfo targetProperty = target.GetType().GetProperty(property);
            // The converter parameter is always null here, since the parser reads no
            // ConverterParameter.
            if (binding.Converter != null)
                value = binding.Converter.Convert(value, targetProperty.PropertyType, null, CultureInfo.CurrentCulture);
            targetProperty.SetValue(target, XamlLoader.ConvertTo(value, targetProperty.PropertyType));
        }

        private void Watch(object next)
        {
            if (source is INotifyPropertyChanged) ((INotifyPropertyChanged)source).PropertyChanged -= OnPropertyChanged;
            if (source is DependencyObject) ((DependencyObject)source).ValueChanged -= OnValueChanged;
            source = next;
            if (source is INotifyPropertyChanged) ((INotifyPropertyChanged)source).PropertyChanged += OnPropertyChanged;
            if (source is DependencyObject) ((DependencyObject)source).ValueChanged += OnValueChanged;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnValueChanged(e.PropertyName);
        }

        private void OnValueChanged(string name)
        {
            if (string.IsNullOrEmpty(name) || name == binding.Path) Update();
        }
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    /// <summary>
    /// Bindings here are one-way only and the only settings are Path, Source and Converter;
    /// Silverlight's Binding also has Mode, ElementName and others, and its Path is a PropertyPath,
    /// not a string.
    /// </summary>
    public class Binding
    {
        public Binding() { }
        public Binding(string path) { Path = path; }
        public string Path { get; set; }
        public object Source { get; set; }
        public IValueConverter Converter { get; set; }
    }

    public static class BindingOperations
    {
        /// <summary>
        /// Nothing is returned here, while Silverlight's BindingOperations.SetBinding returns the
        /// new binding expression.
        /// </summary>
        public static void SetBinding(DependencyObject target, DependencyProperty dp, Binding binding)
        {
            target.SetBinding(dp.Name, binding);
        }
    }
}
