// Stands in for Telerik's RadUpload control.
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

        // Plays the user who picks these files in the control's dialog and presses upload.
        public void Upload(string[] filePaths)
        {
            this.CurrentSession = new UploadSession();
            foreach (string filePath in filePaths)
            {
                var file = new FileInfo(filePath);
                string query = "?folder=" + Uri.EscapeDataString(this.TargetFolder) + "&name=" + Uri.EscapeDataString(file.Name);
                new HttpClient().PostAsync(new Uri(Application.Current.Host.Source, this.UploadServiceUrl + query), new ByteArrayContent(File.ReadAllBytes(filePath))).Result.EnsureSuccessStatusCode();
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
        public List<FileInfo> UploadedFiles { get; } = new();
    }
}
