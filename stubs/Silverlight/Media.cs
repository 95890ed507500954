// Stand-in of Silverlight's media, input, threading and browser namespaces: frames, images and
// storyboards that show nothing, mouse and key events, the dispatcher, and the page's script.
using System.Collections.Concurrent;
using System.Threading;

namespace System.Windows.Media
{
    public static class CompositionTarget
    {
        /// <summary>Raised by the host once a frame.</summary>
        public static event EventHandler Rendering;

        internal static void OnRendering() => Rendering?.Invoke(null, EventArgs.Empty);

        internal static void Reset() => Rendering = null;
    }

    public abstract class ImageSource : DependencyObject { }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }
        public Uri UriSource { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    /// <summary>Begin starts nothing visible.</summary>
    public class Storyboard : DependencyObject
    {
        public void Begin() { }
    }
}

namespace System.Windows.Input
{
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public class MouseEventArgs : RoutedEventArgs
    {
        private readonly Point position;

        internal MouseEventArgs(Point position) { this.position = position; }

        /// <summary>Nothing is laid out: every element sits at the screen's origin.</summary>
        public Point GetPosition(UIElement relativeTo) => position;
    }

    public class MouseButtonEventArgs : MouseEventArgs
    {
        internal MouseButtonEventArgs(Point position) : base(position) { }
    }

    public enum Key { None }

    public class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; internal set; }
    }
}

namespace System.Windows.Threading
{
    /// <summary>
    /// Queues work that the host runs once a frame. It is also the app thread's
    /// SynchronizationContext, so completion events come back on the app thread.
    /// </summary>
    public class Dispatcher : SynchronizationContext
    {
        private readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

        public void BeginInvoke(Action a) => queue.Enqueue(a);

        public override void Post(SendOrPostCallback d, object state) => queue.Enqueue(() => d(state));

        /// <summary>Runs the work queued so far, each piece through run; later work waits a frame.</summary>
        internal void RunQueued(Action<Action> run)
        {
            for (int count = queue.Count; count > 0 && queue.TryDequeue(out Action work); count--)
            {
                run(work);
            }
        }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    /// <summary>There is no page: the script is printed to standard error.</summary>
    public class HtmlWindow
    {
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }
}
