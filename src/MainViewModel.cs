/*
 * Holds the images shown on the page. The observable collection notifies bound views as MainPage
 * adds items.
 */
using System.Collections.ObjectModel;

namespace SilverlightApplication5
{
    public class MainViewModel
    {
        public ObservableCollection<DataItem> UploadedItems { get; set; }

        public MainViewModel()
        {
            this.UploadedItems = new ObservableCollection<DataItem>();
        }
    }

    public class DataItem
    {
        public System.Windows.Media.Imaging.BitmapImage ImageSource { get; set; }
    }
}
