// Stand-in for the phone's camera (Microsoft.Devices.PhotoCamera): its preview is the grayscale
// PGM (P5) picture that the host's "camera FILE" points it at, and it is initialized in the
// background as on the phone, once it has a picture. And for the old ZXing port (com.google.zxing)
// that the barcode page calls: the reader hands on to ZXing.Net for the decoding, the luminance
// source's rows and matrix passed through as they are.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Microsoft.Devices
{
    public class CameraOperationCompletedEventArgs : EventArgs { }

    public class PhotoCamera : IDisposable
    {
        /// <summary>The picture that the camera sees, set by the host.</summary>
        internal static string PreviewFile;
        private byte[] luminance;
        private bool disposed;

        public PhotoCamera()
        {
            Interlocked.Increment(ref Dispatcher.Pending);
            ThreadPool.QueueUserWorkItem(_ => Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                Interlocked.Decrement(ref Dispatcher.Pending);
                if (disposed || PreviewFile == null) return;
                ReadPreview();
                if (Initialized != null) Initialized(this, new CameraOperationCompletedEventArgs());
            }));
        }

        public event EventHandler<CameraOperationCompletedEventArgs> Initialized;
        public Size PreviewResolution { get; private set; }

        /// <summary>Reads a binary PGM: "P5", width, height and the largest value, then one byte a pixel.</summary>
        private void ReadPreview()
        {
            byte[] bytes = File.ReadAllBytes(PreviewFile);
            int position = 0;
            var fields = new List<string>();
            while (fields.Count < 4)
            {
                if (bytes[position] == '#')
                    while (bytes[position] != '\n') position++;
                else if (char.IsWhiteSpace((char)bytes[position]))
                    position++;
                else
                {
                    int start = position;
                    while (!char.IsWhiteSpace((char)bytes[position])) position++;
                    fields.Add(Encoding.ASCII.GetString(bytes, start, position - start));
                }
            }
            if (fields[0] != "P5") throw new InvalidDataException("not a binary PGM picture: " + PreviewFile);
            PreviewResolution = new Size(int.Parse(fields[1]), int.Parse(fields[2]));
            luminance = new byte[(int)PreviewResolution.Width * (int)PreviewResolution.Height];
            Array.Copy(bytes, position + 1, luminance, 0, luminance.Length);
        }

        public void GetPreviewBufferY(byte[] pixelData)
        {
            Array.Copy(luminance, pixelData, Math.Min(luminance.Length, pixelData.Length));
        }

        public void Dispose()
        {
            disposed = true;
        }
    }
}

namespace com.google.zxing
{
    public abstract class LuminanceSource
    {
        protected LuminanceSource(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public abstract sbyte[] Matrix { get; }
        public abstract sbyte[] getRow(int y, sbyte[] row);
    }

    /// <summary>Hands the rows and the matrix of the old API's source to ZXing.Net as they are.</summary>
    internal class NetLuminanceSource : ZXing.LuminanceSource
    {
        private readonly LuminanceSource source;

        internal NetLuminanceSource(LuminanceSource source) : base(source.Width, source.Height)
        {
            this.source = source;
        }

        public override byte[] getRow(int y, byte[] row)
        {
            return (byte[])(Array)source.getRow(y, (sbyte[])(Array)row);
        }

        public override byte[] Matrix
        {
            get { return (byte[])(Array)source.Matrix; }
        }
    }

    public abstract class Binarizer
    {
        internal abstract ZXing.Binarizer Net { get; }
    }

    public sealed class BinaryBitmap
    {
        internal readonly ZXing.BinaryBitmap Net;
        public BinaryBitmap(Binarizer binarizer) { Net = new ZXing.BinaryBitmap(binarizer.Net); }
    }

    public sealed class Result
    {
        internal Result(string text) { Text = text; }
        public string Text { get; private set; }
    }

    public class ReaderException : Exception { }

    public sealed class MultiFormatReader
    {
        private readonly ZXing.MultiFormatReader reader = new ZXing.MultiFormatReader();

        /// <summary>Throws ReaderException when the picture holds no code it can read.</summary>
        public Result decode(BinaryBitmap image)
        {
            ZXing.Result result = reader.decode(image.Net);
            if (result == null) throw new ReaderException();
            return new Result(result.Text);
        }
    }
}

namespace com.google.zxing.common
{
    public sealed class HybridBinarizer : Binarizer
    {
        private readonly ZXing.Common.HybridBinarizer binarizer;
        public HybridBinarizer(LuminanceSource source) { binarizer = new ZXing.Common.HybridBinarizer(new NetLuminanceSource(source)); }
        internal override ZXing.Binarizer Net { get { return binarizer; } }
    }
}
