using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using QuaviRex.Properties;
using Xunit;

namespace QuaviRex.Tests
{
    public class PropertiesTests
    {
        [Fact]
        public void LogoSavesAsPngForTheOptionDialog()
        {
            // As the Option constructor does before it decodes the stream as a WPF image.
            var stream = new MemoryStream();
            Resources.Logo.Save(stream, ImageFormat.Png);

            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, stream.ToArray().Take(4));
        }

        [Fact]
        public void SettingsStartUnsizedAndKeepWhatIsSaved()
        {
            Settings.Default.Reset();
            try
            {
                // Zero width and height make the window take a quarter of the screen on a first run.
                Assert.Equal(0, Settings.Default.Width);
                Assert.Equal(0, Settings.Default.Height);

                Settings.Default.Width = 480;
                Settings.Default.Save();
                Settings.Default.Width = 0;
                Settings.Default.Reload();

                Assert.Equal(480, Settings.Default.Width);
            }
            finally
            {
                Settings.Default.Reset();
            }
        }
    }
}
