// Stand-in of Silverlight's System.Windows: the element tree (Parent, Loaded, names), property values
// and the application object. No layout and no drawing.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

namespace System.Windows
{
    public struct Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public enum Visibility { Visible, Collapsed }

    public class DependencyProperty
    {
        internal readonly Type PropertyType;
        internal readonly object DefaultValue;

        internal DependencyProperty(Type propertyType)
        {
            PropertyType = propertyType;
            // Defaults are only the type's zero value or null; Silverlight takes a property's
            // default from the metadata it is registered with.
            DefaultValue = propertyType.IsValueType ? Activator.CreateInstance(propertyType) : null;
        }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        /// <summary>
        /// Any value is stored, with no type check or change callback; Silverlight's SetValue
        /// throws on a value of the wrong type.
        /// </summary>
        public void SetValue(DependencyProperty dp, object value) { values[dp] = value; }

        public object GetValue(DependencyProperty dp) => values.TryGetValue(dp, out object value) ? value : dp.DefaultValue;
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs { }

    public class ExceptionRoutedEventArgs : RoutedEventArgs { }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseEventHandler MouseMove;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;

        internal void OnMouseLeftButtonDown(MouseButtonEventArgs e) => MouseLeftButtonDown?.Invoke(this, e);
    }

    public class ResourceDictionary : Dictionary<object, object> { }

    public class FrameworkElement : UIElement
    {
        /// <summary>The x:Name scope of the view whose root this element is.</summary>
        internal Dictionary<string, object> NameScope;

        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public string Name { get; set; }
        public DependencyObject Parent { get; internal set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        public event RoutedEventHandler Loaded;

        /// <summary>Looks the name up in the scope of the view that holds this element.</summary>
        public object FindName(string name)
        {
            FrameworkElement element = this;
            while (element.NameScope == null && element.Parent is FrameworkElement parent)
            {
                element = parent;
            }
            return element.NameScope != null && element.NameScope.TryGetValue(name, out object found) ? found : null;
        }

        internal virtual IEnumerable<FrameworkElement> LogicalChildren => Enumerable.Empty<FrameworkElement>();

        internal bool IsInTree => this == Application.Current?.RootVisual || (Parent as FrameworkElement)?.IsInTree == true;

        /// <summary>Makes this element the child's parent; a child entering the shown tree is Loaded.</summary>
        internal void Adopt(UIElement child)
        {
            if (child is FrameworkElement element)
            {
                element.Parent = this;
                if (IsInTree)
                {
                    element.RaiseLoaded();
                }
            }
        }

        internal void RaiseLoaded()
        {
            // Loaded is raised synchronously, inside the call that adds the element or sets
            // RootVisual; Silverlight raises it asynchronously, after the element joins the tree.
            Loaded?.Invoke(this, new RoutedEventArgs());
            foreach (FrameworkElement child in LogicalChildren.ToList())
            {
                child.RaiseLoaded();
            }
        }
    }

    public class StartupEventArgs : EventArgs { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex) { ExceptionObject = ex; }
        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        private UIElement rootVisual;

        public Application() { Current = this; }

        public static Application Current { get; private set; }
        public SilverlightHost Host { get; } = new SilverlightHost();
        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public UIElement RootVisual
        {
            get => rootVisual;
            set
            {
                rootVisual = value;
                (value as FrameworkElement)?.RaiseLoaded();
            }
        }

        public static void LoadComponent(object component, Uri resourceLocator) => XamlLoader.Load(component, resourceLocator);

        internal void OnStartup() => Startup?.Invoke(this, new StartupEventArgs());

        internal void OnExit() => Exit?.Invoke(this, EventArgs.Empty);

        /// <summary>Tells the app of an exception its code threw; true when the app handled it.</summary>
        internal bool OnUnhandledException(Exception exception)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(exception);
            UnhandledException?.Invoke(this, args);
            return args.Handled;
        }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();
        public Dispatcher Dispatcher { get; internal set; } = new Dispatcher();
    }

    public static class MessageBox
    {
        /// <summary>
        /// Prints the text and returns at once; Silverlight's MessageBox.Show blocks on a modal
        /// dialog and returns a MessageBoxResult.
        /// </summary>
        public static void Show(string messageBoxText) => Console.WriteLine(messageBoxText);
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
        /// <summary>The address the app is served from; the host sets it.</summary>
        public Uri Source { get; internal set; }
    }

    public class Settings
    {
        public int MaxFrameRate { get; set; } = 60;
    }
}

namespace System.Windows.Markup
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}
