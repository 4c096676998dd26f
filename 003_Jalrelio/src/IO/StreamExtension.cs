/*
 * Wraps a stream as a BitmapImage by setting StreamSource between BeginInit and EndInit; without
 * the OnLoad cache option the image may read the stream later, so the stream must stay open while
 * the image is in use.
 */
namespace Jalrelio.IO
{
    using System.IO;
    using System.Windows.Media.Imaging;

    using Jalrelio.Diagnostics.Contracts;

    using Contract = Jalrelio.Diagnostics.Contracts.Contract;

    public static class StreamExtension
    {
        public static BitmapImage ToBitmapImage(this Stream stream)
        {
            Contract.Requires(() => stream).NotNull();

            var bitmap = new BitmapImage();

            bitmap.BeginInit();
            bitmap.StreamSource = stream;
            bitmap.EndInit();

            return bitmap;
        }
    }
}
