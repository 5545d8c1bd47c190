// Stands in for the code that the Silverlight build generates from the XAML.
using System;
using System.Windows;
using Telerik.Windows.Controls;

namespace SilverlightApplication5
{
    public partial class App
    {
        public void InitializeComponent() => Application.LoadComponent(this, new Uri("/SilverlightApplication5;component/App.xaml", UriKind.Relative));
    }

    public partial class MainPage
    {
        internal RadUpload RadUpload1;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/SilverlightApplication5;component/MainPage.xaml", UriKind.Relative));
            this.RadUpload1 = (RadUpload)this.FindName("RadUpload1");
        }
    }
}
