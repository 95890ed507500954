// Stand-in of the Silverlight browser plug-in: creates the app, raises its frames, runs the
// dispatcher's work and hands it the commands; it also serves the ranking stand-in beside the app.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace SilverlightHost
{
    public sealed class PluginHost : IDisposable
    {
        private readonly SynchronizationContext previousContext = SynchronizationContext.Current;
        private readonly Application app;

        /// <param name="source">The address the app is served from; ranking.cgi is served beside it.</param>
        public PluginHost(Uri source)
        {
            RankingServer = new RankingServer(new Uri(source, "ranking.cgi"));
            Deployment.Current.Dispatcher = new Dispatcher();
            SynchronizationContext.SetSynchronizationContext(Deployment.Current.Dispatcher);
            CompositionTarget.Reset();
            app = new CaliforniaRoll.App();
            app.Host.Source = source;
            Guarded(app.OnStartup);
        }

        public RankingServer RankingServer { get; }

        /// <summary>The screen shown: what the root's page switcher holds.</summary>
        private FrameworkElement Screen => (app.RootVisual as UserControl)?.Content as FrameworkElement ?? (FrameworkElement)app.RootVisual;

        /// <summary>Runs one command: press NAME, type NAME TEXT, click X Y, tick N or show.</summary>
        public void Run(string line)
        {
            string[] words = line.Split(' ', 3);
            switch (words[0])
            {
                case "press":
                    if (Find(Screen, words[1]) is Button button && button.IsEnabled && IsShown(button))
                    {
                        Guarded(button.OnClick);
                    }
                    else
                    {
                        Console.WriteLine(words[1] + ": no button that can be pressed");
                    }
                    break;
                case "type":
                    if (Find(Screen, words[1]) is TextBox box)
                    {
                        // The whole text is set at once and no event is raised, where typing into
                        // a Silverlight TextBox raises TextChanged.
                        box.Text = words.Length > 2 ? words[2] : "";
                    }
                    else
                    {
                        Console.WriteLine(words[1] + ": no text box");
                    }
                    break;
                case "click":
                    var position = new Point(double.Parse(words[1], CultureInfo.InvariantCulture), double.Parse(words[2], CultureInfo.InvariantCulture));
                    // The click goes only to the shown screen, with no hit test of the point;
                    // Silverlight raises MouseLeftButtonDown on the element hit and bubbles it
                    // through its parents.
                    Guarded(() => Screen.OnMouseLeftButtonDown(new MouseButtonEventArgs(position)));
                    break;
                case "tick":
                    Tick(int.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Console.WriteLine(Screen.GetType().Name);
                    Show(Screen, "  ");
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }

        /// <summary>Runs frames at the app's MaxFrameRate, each a Rendering and then the dispatcher's work.</summary>
        public void Tick(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Thread.Sleep(1000 / app.Host.Settings.MaxFrameRate);
                Guarded(CompositionTarget.OnRendering);
                // Work posted by BeginInvoke or an awaited continuation waits for the next frame's
                // RunQueued here, whereas Silverlight's dispatcher runs it once the UI thread is
                // free.
                Deployment.Current.Dispatcher.RunQueued(Guarded);
            }
        }

        public void Dispose()
        {
            Guarded(app.OnExit);
            RankingServer.Dispose();
            SynchronizationContext.SetSynchronizationContext(previousContext);
        }

        /// <summary>What the app's code throws goes to its UnhandledException, and on only when not handled.</summary>
        private void Guarded(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e) when (app.OnUnhandledException(e))
            {
            }
        }

        private static bool IsShown(FrameworkElement element) =>
            element == null || element.Visibility == Visibility.Visible && IsShown(element.Parent as FrameworkElement);

        /// <summary>Finds a name of the screen's view, or of a view that it holds.</summary>
        private static object Find(FrameworkElement view, string name)
        {
            foreach (KeyValuePair<string, object> named in view.NameScope)
            {
                if (named.Key == name)
                {
                    return named.Value;
                }
                if (named.Value is UserControl inner && Find(inner, name) is object found)
                {
                    return found;
                }
            }
            return null;
        }

        private static void Show(FrameworkElement view, string indent)
        {
            foreach (KeyValuePair<string, object> named in view.NameScope)
            {
                Console.WriteLine(indent + named.Key + " " + Describe(named.Value));
                if (named.Value is DataGrid grid && grid.ItemsSource != null)
                {
                    foreach (object row in grid.ItemsSource)
                    {
                        var cells = grid.Columns.OfType<DataGridTextColumn>().Select(c => row.GetType().GetProperty(c.Binding.Path.Path).GetValue(row));
                        Console.WriteLine(indent + "  | " + string.Join(" | ", cells));
                    }
                }
                if (named.Value is UserControl inner)
                {
                    Show(inner, indent + "  ");
                }
            }
        }

        private static string Describe(object value)
        {
            string text = value.GetType().Name;
            if (value is UIElement element)
            {
                text += " " + element.Visibility;
            }
            switch (value)
            {
                case TextBlock block:
                    text += " \"" + block.Text + "\"";
                    break;
                case TextBox box:
                    text += " \"" + box.Text + "\"";
                    break;
                case Button button:
                    text += " \"" + button.Content + "\" " + (button.IsEnabled ? "enabled" : "disabled");
                    break;
                case DataGrid grid:
                    text += " " + string.Join(" | ", grid.Columns.Select(c => c.Header));
                    break;
            }
            if (value is FrameworkElement placed && placed.Parent is Canvas)
            {
                text += Place(placed);
            }
            if (value is Panel panel)
            {
                // Sprites that the game adds carry no name of the view: shown with the panel.
                text += string.Concat(panel.Children.OfType<UserControl>().Where(c => c.Name == null).Select(c => " [" + c.GetType().Name + Place(c) + "]"));
            }
            return text;
        }

        private static string Place(FrameworkElement element) =>
            FormattableString.Invariant($" at ({element.GetValue(Canvas.LeftProperty)}, {element.GetValue(Canvas.TopProperty)})");
    }
}
