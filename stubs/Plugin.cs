// Stands in for the browser plug-in and the web site that serve the application on 127.0.0.1.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Controls;
using SilverlightApplication5;

public static class Plugin
{
    public static void Main(string[] filePaths)
    {
        var portFinder = new TcpListener(IPAddress.Loopback, 0);
        portFinder.Start();
        string siteUrl = "http://127.0.0.1:" + ((IPEndPoint)portFinder.LocalEndpoint).Port + "/";
        portFinder.Stop();
        var site = new HttpListener();
        site.Prefixes.Add(siteUrl);
        site.Start();
        Task.Run(() => Serve(site, Directory.CreateTempSubdirectory().FullName));

        var application = new App();
        application.Host.Source = new Uri(siteUrl + "ClientBin/SilverlightApplication5.xap");
        application.RunStep(application.RaiseStartup);
        var page = (MainPage)application.RootVisual;
        if (filePaths.Length > 0)
        {
            application.RunStep(() => page.RadUpload1.Upload(filePaths));
        }
        application.RunStep(((StackPanel)page.Content).Children.OfType<Button>().Single().Press);
        foreach (DataItem item in ((MainViewModel)page.DataContext).UploadedItems)
        {
            var response = new HttpClient().GetAsync(item.ImageSource.UriSource).Result;
            Console.WriteLine($"{item.ImageSource.UriSource.AbsoluteUri} {(int)response.StatusCode} {response.Content.ReadAsByteArrayAsync().Result.Length} bytes");
        }
        application.RunStep(application.RaiseExit);
        site.Stop();
    }

    private static void Serve(HttpListener site, string root)
    {
        while (true)
        {
            var context = site.GetContext();
            var request = context.Request;
            string path = Path.Join(root, Uri.UnescapeDataString(request.Url.AbsolutePath));
            if (request.HttpMethod == "POST")
            {
                path = Path.Join(root, request.QueryString["folder"], request.QueryString["name"]);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, new BinaryReader(request.InputStream).ReadBytes((int)request.ContentLength64));
            }
            else if (File.Exists(path))
            {
                context.Response.OutputStream.Write(File.ReadAllBytes(path));
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            context.Response.Close();
        }
    }
}
