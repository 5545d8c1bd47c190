// Stands in for the browser plug-in: it starts the App as if served from 127.0.0.1, presses
// "Get images" and prints the address of each picture that the page lists.
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Controls;
using SilverlightApplication5;

namespace System.Windows
{
    public static class Plugin
    {
        public static void Main(string[] filePaths)
        {
            TcpListener portFinder = new TcpListener(IPAddress.Loopback, 0);
            portFinder.Start();
            int port = ((IPEndPoint)portFinder.LocalEndpoint).Port;
            portFinder.Stop();

            App application = new App();
            application.Host.Source = new Uri("http://127.0.0.1:" + port + "/ClientBin/SilverlightApplication5.xap");
            application.RaiseStartup();
            MainPage page = (MainPage)application.RootVisual;
            ((StackPanel)page.Content).Children.OfType<Button>().Single().Press();
            foreach (DataItem item in ((MainViewModel)page.DataContext).UploadedItems)
            {
                Console.WriteLine(item.ImageSource.UriSource.AbsoluteUri);
            }
            application.RaiseExit();
        }
    }
}
