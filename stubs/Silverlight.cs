// Stands in for the Silverlight runtime: only what src/ and its XAML use. Nothing is drawn, so
// LoadComponent skips markup extensions ({Binding ...}) and property elements (A.B).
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
        public static Application Current { get; private set; }

        public SilverlightHost Host { get; } = new SilverlightHost();

        public UIElement RootVisual { get; set; }

        public event EventHandler<StartupEventArgs> Startup;

        public event EventHandler Exit;

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public Application()
        {
            Current = this;
        }

        internal void RaiseStartup()
        {
            this.Startup?.Invoke(this, new StartupEventArgs());
        }

        internal void RaiseExit()
        {
            this.Exit?.Invoke(this, EventArgs.Empty);
        }

        // Runs one of the plug-in's steps: an exception that escapes it goes to UnhandledException
        // and on only when no handler handled it; then the dispatcher runs what was queued, in order.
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
            // The XAML is embedded under its file name, the part after "component/".
            var stream = component.GetType().Assembly.GetManifestResourceStream(resourceLocator.OriginalString.Split("component/")[1]);
            BuildElement(component, component, XElement.Load(stream));
        }

        private static void BuildElement(object component, object element, XElement markup)
        {
            foreach (XAttribute attribute in markup.Attributes().Where(attribute => !attribute.IsNamespaceDeclaration && !attribute.Value.StartsWith("{")))
            {
                string name = attribute.Name.LocalName;
                var namedEvent = element.GetType().GetEvent(name);
                if (name == "Name")
                {
                    ((FrameworkElement)component).NamedElements[attribute.Value] = element;
                }
                else if (namedEvent != null)
                {
                    namedEvent.AddEventHandler(element, Delegate.CreateDelegate(namedEvent.EventHandlerType, component, attribute.Value));
                }
                else if (name != "Class")
                {
                    element.GetType().GetProperty(name).SetValue(element, attribute.Value);
                }
            }
            foreach (XElement childMarkup in markup.Elements().Where(child => !child.Name.LocalName.Contains('.')))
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
        internal readonly Queue<Action> QueuedActions = new Queue<Action>();

        public void BeginInvoke(Action action)
        {
            this.QueuedActions.Enqueue(action);
        }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public class UIElement
    {
    }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> NamedElements = new Dictionary<string, object>();

        public object DataContext { get; set; }

        public object FindName(string name)
        {
            return this.NamedElements[name];
        }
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
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class ItemsControl : Control
    {
    }

    public class Button : Control
    {
        public object Content { get; set; }

        public event RoutedEventHandler Click;

        public void Press()
        {
            this.Click?.Invoke(this, new RoutedEventArgs());
        }
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage
    {
        public Uri UriSource { get; set; }

        public BitmapImage(Uri uriSource)
        {
            this.UriSource = uriSource;
        }
    }
}

namespace System.Windows.Browser
{
    public class HtmlWindow
    {
        // No page runs scripts here, so the script goes to standard error, where the page would show the error.
        public object Eval(string script)
        {
            Console.Error.WriteLine(script);
            return null;
        }
    }

    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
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
