// Stands in for Telerik's RadUpload control: only what MainPage.xaml.cs and its XAML use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.Upload;

namespace Telerik.Windows.Controls
{
    public class RadUpload : Control
    {
        public string UploadServiceUrl { get; set; }

        public string TargetFolder { get; set; }

        public UploadSession CurrentSession { get; private set; }

        public event RoutedEventHandler UploadFinished;

        // Plays the user who picks these files in the control's dialog and presses its upload button.
        public void Upload(string[] filePaths)
        {
            this.CurrentSession = new UploadSession();
            HttpClient client = new HttpClient();
            foreach (string filePath in filePaths)
            {
                FileInfo file = new FileInfo(filePath);
                string query = "?folder=" + Uri.EscapeDataString(this.TargetFolder) + "&name=" + Uri.EscapeDataString(file.Name);
                client.PostAsync(new Uri(Application.Current.Host.Source, this.UploadServiceUrl + query), new ByteArrayContent(File.ReadAllBytes(filePath))).Result.EnsureSuccessStatusCode();
                this.CurrentSession.UploadedFiles.Add(file);
            }
            this.UploadFinished?.Invoke(this, new RoutedEventArgs());
        }
    }
}

namespace Telerik.Windows.Controls.Upload
{
    public class UploadSession
    {
        public List<FileInfo> UploadedFiles { get; } = new List<FileInfo>();
    }
}
