/*
 * Shows images that were just uploaded through a RadUpload control. When an upload finishes, the
 * names of that session's files are stored. GetImages then builds a download URL for each name
 * from the upload service URL and the target folder. It adds each image to the view model's
 * collection, which the page binds to. Clicking before any upload has finished does nothing, and
 * each click appends the images again, even if they were already added.
 */
using Telerik.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls.Upload;
using System.Windows.Media.Imaging;

namespace SilverlightApplication5
{
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Null until the first upload finishes; this is what GetImages checks to do nothing.
        /// </summary>
        private List<string> uploadedFileNames;
        
        public MainPage()
        {
            InitializeComponent();

            base.DataContext = new MainViewModel();  
        }

        private void GetImages(object sender, RoutedEventArgs e)
        {
            MainViewModel mainViewModel = base.DataContext as MainViewModel;

            if (uploadedFileNames == null)
            {
                return;
            }
            
            Uri url = ConstructAbsoluteUri(new Uri(RadUpload1.UploadServiceUrl, UriKind.RelativeOrAbsolute));

            foreach (string fileName in uploadedFileNames)
            {
                string uploadUrl = url.AbsoluteUri.Remove(url.AbsoluteUri.LastIndexOf("/")) + RadUpload1.TargetFolder + "/" + fileName;

                var imageSource = new BitmapImage(new Uri(uploadUrl, UriKind.RelativeOrAbsolute));

                mainViewModel.UploadedItems.Add(new DataItem() { ImageSource = imageSource });
            }
        }

        private static Uri ConstructAbsoluteUri(Uri url)
        {
            if (!url.IsAbsoluteUri)
            {
                Uri applicationUri = Application.Current.Host.Source;
                string scheme = applicationUri.AbsoluteUri.Remove(applicationUri.AbsoluteUri.Length - applicationUri.AbsolutePath.Length);
                int cutoffLength = scheme.Length;
                string urlAsString = url.OriginalString;
                if (urlAsString.StartsWith("/", StringComparison.OrdinalIgnoreCase))
                {
                    //Do nothing 
                }

                else if (urlAsString.StartsWith("~/", StringComparison.OrdinalIgnoreCase))
                {
                    urlAsString = urlAsString.Substring(1);
                }

                else if (urlAsString.StartsWith("./", StringComparison.OrdinalIgnoreCase))
                {
                    urlAsString = urlAsString.Remove(0, 1);
                    scheme = applicationUri.AbsoluteUri.Remove(applicationUri.AbsoluteUri.LastIndexOf(@"/", StringComparison.OrdinalIgnoreCase));
                }
                else if (urlAsString.StartsWith("../", StringComparison.OrdinalIgnoreCase))
                {
                    // The first call strips the package file name; each "../" then removes one
                    // more folder.
                    scheme = RemoveLastNode(applicationUri.AbsoluteUri, "/", cutoffLength);
                    while (urlAsString.StartsWith("../", StringComparison.OrdinalIgnoreCase))
                    {
                        urlAsString = urlAsString.Remove(0, 3);
                        scheme = RemoveLastNode(scheme, "/", cutoffLength);
                    }
                    scheme += "/";
                }
                else
                {
                    scheme += "/";
                }
                url = new Uri(scheme + urlAsString, UriKind.Absolute);
            }
            return url;
        }

        private static string RemoveLastNode(string path, string separator, int stopAt)
        {
            int lastSlash = path.LastIndexOf(separator, StringComparison.OrdinalIgnoreCase);

            if (lastSlash < stopAt)
            {
                lastSlash = stopAt;
            }

            if (lastSlash < path.Length)
            {
                if (lastSlash <= 0)
                {
                    path = String.Empty;
                }
                else if (lastSlash > 0)
                {
                    path = path.Remove(lastSlash);
                }
            }

            return path;
        }

        private void RadUpload1_UploadFinished_1(object sender, RoutedEventArgs e)
        {
            // A new list is created on each finish, so only the most recent session's files are
            // shown.
            this.uploadedFileNames = new List<string>();
            var uploadedFiles = (sender as RadUpload).CurrentSession.UploadedFiles;

            foreach (var file in uploadedFiles)
            {
                this.uploadedFileNames.Add(file.Name);
            }
        }
    }
}
