// Stands in for the Silverlight runtime. Nothing is drawn, so its XAML loader skips {Binding ...}
// and property elements.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public class SilverlightHost
    {
        public Uri Source { get; set; }
    }

    public class Application
    {
        public Application() => Current = this;

        public static Application Current { get; private set; }
        public SilverlightHost Host { get; } = new();
        public UIElement RootVisual { get; set; }

        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        internal void RaiseStartup() => this.Startup?.Invoke(this, new StartupEventArgs());

        internal void RaiseExit() => this.Exit?.Invoke(this, EventArgs.Empty);

        // What escapes a plug-in's step goes to UnhandledException, and on unless it was handled.
        internal void RunStep(Action step)
        {
            try
            {
                step();
            }
            catch (Exception exception)
            {
                var arguments = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = exception };
                this.UnhandledException?.Invoke(this, arguments);
                if (!arguments.Handled)
                {
                    throw;
                }
            }
            while (Deployment.Current.Dispatcher.QueuedActions.TryDequeue(out Action action))
            {
                action();
            }
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string resourceName = resourceLocator.OriginalString.Split("component/")[1];
            BuildElement(component, component, XElement.Load(component.GetType().Assembly.GetManifestResourceStream(resourceName)));
        }

        private static void BuildElement(object component, object element, XElement markup)
        {
            foreach (var attribute in markup.Attributes().Where(attribute => !attribute.IsNamespaceDeclaration && !attribute.Value.StartsWith("{")))
            {
                string name = attribute.Name.LocalName;
                if (name == "Name")
                {
                    ((FrameworkElement)component).NamedElements[attribute.Value] = element;
                }
                else if (element.GetType().GetEvent(name) is { } namedEvent)
                {
                    namedEvent.AddEventHandler(element, Delegate.CreateDelegate(namedEvent.EventHandlerType, component, attribute.Value));
                }
                else if (name != "Class")
                {
                    // Every value is set as its raw string with no type conversion, unlike
                    // Silverlight's XAML parser, which converts attribute text to the property's
                    // type.
                    element.GetType().GetProperty(name).SetValue(element, attribute.Value);
                }
            }
            foreach (var childMarkup in markup.Elements().Where(child => !child.Name.LocalName.Contains('.')))
            {
                var child = (UIElement)Activator.CreateInstance(typeof(Application).Assembly.GetTypes().First(type => type.Name == childMarkup.Name.LocalName));
                BuildElement(component, child, childMarkup);
                if (element is StackPanel panel)
                {
                    panel.Children.Add(child);
                }
                else
                {
                    ((UserControl)element).Content = child;
                }
            }
        }
    }

    public class Dispatcher
    {
        internal readonly Queue<Action> QueuedActions = new();

        /// <summary>
        /// Queued actions run only when RunStep drains the queue after its step, whereas
        /// Silverlight's BeginInvoke runs them later on the UI thread by itself.
        /// </summary>
        public void BeginInvoke(Action action) => this.QueuedActions.Enqueue(action);
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new();
        public Dispatcher Dispatcher { get; } = new();
    }

    public class UIElement
    {
    }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> NamedElements = new();

        public object DataContext { get; set; }

        /// <summary>
        /// An unknown name throws KeyNotFoundException here, unlike Silverlight, which returns
        /// null.
        /// </summary>
        public object FindName(string name) => this.NamedElements[name];
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
    }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }

    public class StackPanel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new();
    }

    public class ItemsControl : Control
    {
    }

    public class Button : Control
    {
        public object Content { get; set; }

        public event RoutedEventHandler Click;

        public void Press() => this.Click?.Invoke(this, new RoutedEventArgs());
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage
    {
        public BitmapImage(Uri uriSource) => this.UriSource = uriSource;

        public Uri UriSource { get; set; }
    }
}

namespace System.Windows.Browser
{
    public class HtmlWindow
    {
        // No page runs scripts here: the script goes to standard error, where the error would show.
        public object Eval(string script)
        {
            Console.Error.WriteLine(script);
            // Always null, whereas Silverlight's Eval returns the script's result.
            return null;
        }
    }

    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new();
    }
}

namespace System.Windows.Documents
{
}

namespace System.Windows.Ink
{
}

namespace System.Windows.Media.Animation
{
}
