using System;

namespace SYVANEX.Express
{
    /// <summary>
    /// Gives ZXing the luminance (Y) plane of a camera preview, one byte per pixel.
    /// </summary>
    public class PhotoCameraLuminanceSource : com.google.zxing.LuminanceSource
    {
        public byte[] PreviewBufferY { get; private set; }

        public PhotoCameraLuminanceSource(Int32 width, Int32 height) :
            base(width, height)
        {
            // The caller fills this buffer with width * height luminance bytes. For example, 640 x
            // 480 gives 307,200 bytes.
            PreviewBufferY = new byte[width * height];
        }

        /// <summary>
        /// Matrix property found in other native implementations of LuminanceSource like RGB and Bitmap.
        /// </summary>                
        public override sbyte[] Matrix
        {
            get
            {
                // The Array cast reinterprets the byte buffer as sbyte without copying it. Bytes
                // above 127 read as negative values.
                return (sbyte[])(Array)PreviewBufferY;
            }
        }

        /// <summary>
        /// Returns one line of Data of the PreviewBufferY.
        /// </summary>
        /// <param name="y">Y line to extract from the PreviewBufferY array</param>
        /// <param name="row">The row buffer where the image is returned.  If you use this, make sure that the size of your row buffer is at least as long as the Width of the PreviewBufferY</param>
        /// <returns>A byte array that represents one line indexed at Y</returns>
        public override sbyte[] getRow(Int32 y, sbyte[] row)
        {
            // A null row buffer, or one shorter than Width, is replaced by a new one of Width
            // entries.
            if (row == null || row.Length < Width)
            {
                row = new sbyte[Width];
            }

            for (Int32 x = 0; x < Width; x++)
            {
                row[x] = (sbyte)PreviewBufferY[y * Width + x];

            }
            return row;
        }
    }
}
