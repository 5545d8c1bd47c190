// Stands in for Telerik's RadUpload control: only what MainPage.xaml.cs and its XAML use.
using System.Collections.Generic;
using System.IO;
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
    }
}

namespace Telerik.Windows.Controls.Upload
{
    public class UploadSession
    {
        public List<FileInfo> UploadedFiles { get; } = new List<FileInfo>();
    }
}
