// Stand-in of Silverlight's System.Windows.Controls: the controls that the views hold, with their
// values and events; none of them draws or lays out anything.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public bool IsEnabled { get; set; } = true;
    }

    [ContentProperty("Content")]
    public class UserControl : Control
    {
        private UIElement content;

        protected internal UIElement Content
        {
            get => content;
            set
            {
                if (content is FrameworkElement old)
                {
                    old.Parent = null;
                }
                content = value;
                Adopt(value);
            }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren => Enumerable.Repeat(content, 1).OfType<FrameworkElement>();
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        /// <summary>
        /// Only OnClick raises Click here; Silverlight raises it from mouse or key input on the
        /// button.
        /// </summary>
        internal void OnClick() => Click?.Invoke(this, new RoutedEventArgs());
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class TextBox : Control
    {
        public string Text { get; set; } = "";
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    /// <summary>Plays nothing: Play ends the media at once, through the dispatcher.</summary>
    public class MediaElement : FrameworkElement
    {
        public double Volume { get; set; } = 0.5;
        public event RoutedEventHandler MediaEnded;
        public event EventHandler<ExceptionRoutedEventArgs> MediaFailed;

        /// <summary>
        /// SetSource ignores the stream, so MediaFailed is never raised here; Silverlight's
        /// MediaElement reads the stream and raises MediaOpened or MediaFailed.
        /// </summary>
        public void SetSource(Stream stream) { }

        public void Play() => Deployment.Current.Dispatcher.BeginInvoke(() => MediaEnded?.Invoke(this, new RoutedEventArgs()));
    }

    public class UIElementCollection : Collection<UIElement>
    {
        private readonly FrameworkElement owner;

        internal UIElementCollection(FrameworkElement owner) { this.owner = owner; }

        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            owner.Adopt(item);
        }

        protected override void RemoveItem(int index)
        {
            if (this[index] is FrameworkElement element)
            {
                element.Parent = null;
            }
            base.RemoveItem(index);
        }
    }

    [ContentProperty("Children")]
    public class Panel : FrameworkElement
    {
        public Panel() { Children = new UIElementCollection(this); }

        public UIElementCollection Children { get; }

        internal override IEnumerable<FrameworkElement> LogicalChildren => Children.OfType<FrameworkElement>();
    }

    public class Grid : Panel { }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty(typeof(double));
        public static readonly DependencyProperty TopProperty = new DependencyProperty(typeof(double));
    }

    public class DataGrid : Control
    {
        public bool AutoGenerateColumns { get; set; } = true;
        public Collection<DataGridColumn> Columns { get; } = new Collection<DataGridColumn>();
        /// <summary>
        /// Setting ItemsSource builds no rows or columns here even with AutoGenerateColumns true;
        /// Silverlight's DataGrid then generates a column for each public property of the items.
        /// </summary>
        public IEnumerable ItemsSource { get; set; }
    }

    public class DataGridColumn : DependencyObject
    {
        public object Header { get; set; }
    }

    public class DataGridTextColumn : DataGridColumn
    {
        public Binding Binding { get; set; }
    }
}

namespace System.Windows.Data
{
    public class Binding
    {
        public Binding(string path) { Path = new PropertyPath(path); }
        public PropertyPath Path { get; set; }
    }

    public class PropertyPath
    {
        public PropertyPath(string path) { Path = path; }
        public string Path { get; }
    }
}
