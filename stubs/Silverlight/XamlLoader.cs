// Stand-in of Silverlight's XAML parser: builds a view, embedded in its assembly, onto its component.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private const string Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly string[] PresentationNamespaces =
            { "System.Windows.Controls", "System.Windows", "System.Windows.Media", "System.Windows.Media.Animation" };

        /// <summary>Loads "/Assembly;component/path" onto the component, which gets its own name scope.</summary>
        internal static void Load(object component, Uri resourceLocator)
        {
            string location = resourceLocator.OriginalString.TrimStart('/');
            int separator = location.IndexOf(";component/", StringComparison.Ordinal);
            string assemblyName = location.Substring(0, separator);
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == assemblyName);
            XElement root;
            using (Stream stream = assembly.GetManifestResourceStream(location.Substring(separator + ";component/".Length)))
            {
                root = XElement.Load(stream);
            }
            var names = new Dictionary<string, object>();
            if (component is FrameworkElement element)
            {
                element.NameScope = names;
            }
            Build(component, root, component, names);
        }

        private static void Build(object target, XElement markup, object component, Dictionary<string, object> names)
        {
            foreach (XAttribute attribute in markup.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string name = attribute.Name.LocalName;
                int dot = name.IndexOf('.');
                if (attribute.Name.Namespace == Xaml)
                {
                    if (name == "Name")
                    {
                        names[attribute.Value] = target;
                        if (target is FrameworkElement element)
                        {
                            element.Name = attribute.Value;
                        }
                    }
                }
                else if (dot > 0)
                {
                    // An attached property, such as Canvas.Left.
                    Type owner = TypeOf(XName.Get(name.Substring(0, dot), Presentation));
                    var property = (DependencyProperty)owner.GetField(name.Substring(dot + 1) + "Property").GetValue(null);
                    ((DependencyObject)target).SetValue(property, Convert(attribute.Value, property.PropertyType));
                }
                else if (target.GetType().GetEvent(name) is EventInfo handled)
                {
                    handled.AddEventHandler(target, Delegate.CreateDelegate(handled.EventHandlerType, component, attribute.Value));
                }
                else
                {
                    PropertyInfo property = target.GetType().GetProperty(name, Members);
                    property.SetValue(target, Convert(attribute.Value, property.PropertyType));
                }
            }
            // Only element children are read: text inside an element, as in <Button>OK</Button>,
            // is dropped, where Silverlight's parser would set it as the content.
            foreach (XElement child in markup.Elements())
            {
                string name = child.Name.LocalName;
                int dot = name.IndexOf('.');
                if (dot > 0)
                {
                    // A property element, such as UserControl.Resources.
                    foreach (XElement item in child.Elements())
                    {
                        Add(target, name.Substring(dot + 1), item, component, names);
                    }
                }
                else
                {
                    Add(target, target.GetType().GetCustomAttribute<ContentPropertyAttribute>().Name, child, component, names);
                }
            }
        }

        private static void Add(object target, string propertyName, XElement markup, object component, Dictionary<string, object> names)
        {
            object value = Activator.CreateInstance(TypeOf(markup.Name));
            Build(value, markup, component, names);
            PropertyInfo property = target.GetType().GetProperty(propertyName, Members);
            switch (property.GetValue(target))
            {
                case IDictionary dictionary:
                    dictionary.Add((string)markup.Attribute(XName.Get("Key", Xaml)) ?? (string)markup.Attribute(XName.Get("Name", Xaml)), value);
                    break;
                case IList list:
                    list.Add(value);
                    break;
                default:
                    property.SetValue(target, value);
                    break;
            }
        }

        /// <summary>The default namespace is Silverlight's; a prefix names "clr-namespace:NS;assembly=A".</summary>
        private static Type TypeOf(XName name)
        {
            if (name.NamespaceName == Presentation)
            {
                // Only the four listed namespaces of this assembly are searched, so a
                // default-namespace element such as Rectangle from System.Windows.Shapes is not
                // found and First throws, where Silverlight maps it.
                return PresentationNamespaces.Select(space => typeof(XamlLoader).Assembly.GetType(space + "." + name.LocalName)).First(t => t != null);
            }
            string space = name.NamespaceName.Substring("clr-namespace:".Length).Split(';')[0];
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(space + "." + name.LocalName)).First(t => t != null);
        }

        private static object Convert(string value, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, value);
            }
            if (type == typeof(ImageSource))
            {
                return new BitmapImage(new Uri(value, UriKind.RelativeOrAbsolute));
            }
            if (type == typeof(Binding))
            {
                return new Binding(value.Substring("{Binding".Length).TrimEnd('}').Trim());
            }
            // Markup extensions other than {Binding}, such as {StaticResource}, are not resolved
            // here: their text is converted as it stands.
            return type == typeof(object) ? value : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
