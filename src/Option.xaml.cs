/*
 * A dialog window that shows the Logo resource and records whether it was closed with the OK
 * button. Callers read boolResultOK after the window closes. Only btnOk_Click sets it, so closing
 * through the close command leaves a new instance's flag false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using QuaviRex.Properties;
using System.IO;

namespace QuaviRex
{
    public partial class Option : Window
    {
        public bool boolResultOK;

        public Option()
        {
            InitializeComponent();

            // Logo is a System.Drawing image, so it is encoded to PNG in memory, rewound and
            // decoded as a WPF BitmapSource.
            var LogoBitmap = Properties.Resources.Logo;
            MemoryStream MyStream = new MemoryStream();
            LogoBitmap.Save(MyStream, System.Drawing.Imaging.ImageFormat.Png);
            // Save leaves the stream position at the end and the decoder reads from the current
            // position, so the stream is rewound first.
            MyStream.Position = 0;

            BitmapDecoder bmd = new PngBitmapDecoder(MyStream, BitmapCreateOptions.None, BitmapCacheOption.Default);

            this.logo.Source = bmd.Frames[0];
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            boolResultOK = true;
            this.Close();
        }

        private void CloseCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            this.Close();
        }
    }
}
