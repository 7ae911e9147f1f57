/*
 * Scans barcodes from the camera preview. Arriving on the page starts a PhotoCamera on the
 * viewfinder brush. Once the camera reports it is initialized, the page builds a luminance source
 * sized to the preview, creates a zxing reader and starts a 250 ms timer. Each tick copies the
 * preview's luminance plane, binarizes it and tries to decode it. The first successful decode
 * stops the timer and navigates to the panorama page with the decoded text as the result query
 * parameter, and leaving the page stops the timer and disposes the camera.
 */
using System;
using System.Windows.Navigation;
using System.Windows.Threading;
using Microsoft.Devices;
using Microsoft.Phone.Controls;
using SYVANEX.Express.Common;
using com.google.zxing;
using com.google.zxing.common;

namespace SYVANEX.Express.View
{
    /// <summary>
    /// 扫描条形码：读到单号后回到查询界面并查询
    /// </summary>
    public partial class BarCode : PhoneApplicationPage
    {
        private PhotoCamera camera;
        private PhotoCameraLuminanceSource luminance;
        private MultiFormatReader reader;
        private DispatcherTimer timer;

        public BarCode()
        {
            InitializeComponent();

            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(250);
            timer.Tick += (o, arg) => ScanPreviewBuffer();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            camera = new PhotoCamera();
            camera.Initialized += new EventHandler<CameraOperationCompletedEventArgs>(camera_Initialized);
            viewfinderBrush.SetSource(camera);

            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            timer.Stop();
            camera.Dispose();

            base.OnNavigatedFrom(e);
        }

        private void camera_Initialized(object sender, CameraOperationCompletedEventArgs e)
        {
            int width = Convert.ToInt32(camera.PreviewResolution.Width);
            int height = Convert.ToInt32(camera.PreviewResolution.Height);
            luminance = new PhotoCameraLuminanceSource(width, height);
            reader = new MultiFormatReader();

            // The timer is started through the page's Dispatcher so that Start runs on the UI
            // thread, whatever thread raises Initialized.
            Dispatcher.BeginInvoke(() => timer.Start());
        }

        /// <summary>
        /// 读取预览画面并识别条形码
        /// </summary>
        private void ScanPreviewBuffer()
        {
            try
            {
                camera.GetPreviewBufferY(luminance.PreviewBufferY);
                BinaryBitmap binaryBitmap = new BinaryBitmap(new HybridBinarizer(luminance));
                Result result = reader.decode(binaryBitmap);

                // Stopping before navigating keeps any further tick from decoding and navigating a
                // second time.
                timer.Stop();
                NavigationService.Navigate(new Uri(Constants.P_PanoramaPage + "?result=" + result.Text, UriKind.Relative));
            }
            catch (ReaderException)
            {
                // 这一帧没有识别到条形码，继续扫描
            }
        }
    }
}
