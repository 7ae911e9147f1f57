/*
 * Tests barcode scanning into the query pane, the luminance source that hands camera preview rows
 * to the decoder, and speech playback. The scan test draws a Code 128 picture, gives it to the
 * host's camera and checks that the decoded number is queried. The speech test watches console
 * output until the shared media player reports, then checks that one player was added and that the
 * stored clip is WAV audio.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Controls;
using SYVANEX.Express;
using SYVANEX.Express.Common;
using Xunit;
using ZXing;
using ZXing.Common;
using ZXing.OneD;

namespace ExpressAssistant.Tests
{
    public class ScanAndSpeakTests : PhoneTest
    {
        [Fact]
        public void ScannedBarcodeComesBackToTheQueryPaneAndIsQueried()
        {
            // The query pane comes back as a new page, with its first courier picked.
            WriteParcels("huitongkuaidi\t557012345678\t1\t2026-12-18 07:30:00\t已发往上海");
            string picture = Path.GetTempFileName();
            // Encodes the number as a 240 by 40 BitMatrix, where a set bit is part of a bar.
            BitMatrix bars = new Code128Writer().encode("557012345678", BarcodeFormat.CODE_128, 240, 40);
            using (FileStream file = File.Create(picture))
            {
                // A binary PGM header, P5, then width, height and a maximum grey of 255; one byte
                // per pixel follows, row by row.
                byte[] header = Encoding.ASCII.GetBytes("P5\n" + bars.Width + " " + bars.Height + "\n255\n");
                file.Write(header, 0, header.Length);
                for (int y = 0; y < bars.Height; y++)
                    for (int x = 0; x < bars.Width; x++) file.WriteByte(bars[x, y] ? (byte)0 : (byte)255);
            }

            // The picture goes to the camera before the number box's icon is tapped; wait lets the
            // scan and its query finish before show prints the page.
            string printed = Run(Start(), "camera " + picture + "\nicon expressNumberTextBox\nwait\nshow");

            Assert.Contains("PhoneTextBox expressNumberTextBox \"557012345678\"", printed);
            Assert.Contains("TextBlock trackContext \"已发往上海\"", printed);
        }

        [Fact]
        public void GetRowCopiesRowY()
        {
            // A 3 by 2 source whose Y plane holds bytes 1 to 6, stored row by row.
            var source = new PhotoCameraLuminanceSource(3, 2);
            new byte[] { 1, 2, 3, 4, 5, 6 }.CopyTo(source.PreviewBufferY, 0);

            // Row 1 starts at offset 1 × 3 = 3, so it holds 4, 5, 6; passing null makes getRow
            // allocate the row.
            Assert.Equal(new sbyte[] { 4, 5, 6 }, source.getRow(1, null));
        }

        [Fact]
        public void SpeakStoresTheSpeechAndPlaysItInOnePlayer()
        {
            var grid = new Grid();
            TextWriter output = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                GlobalFunctions.Speak(grid, "zh-CN", "你好");
                // Polls for up to 30 seconds until the player first prints.
                Assert.True(SpinWait.SpinUntil(() => printed.ToString().Contains("[MediaElement]"), 30000));
                GlobalFunctions.Speak(grid, "zh-CN", "快递到了");
                // Splitting on the marker gives three pieces once it has appeared twice.
                Assert.True(SpinWait.SpinUntil(() => printed.ToString().Split("[MediaElement]").Length == 3, 30000));
            }
            finally
            {
                Console.SetOut(output);
            }

            // Both calls share one player: App.AppMediaElement is the grid's first child, not a
            // second copy.
            Assert.Same(App.AppMediaElement, grid.Children[0]);
            Assert.Equal(2, printed.ToString().Split("[MediaElement] playing").Length - 1);
            using (var store = IsolatedStorageFile.GetUserStoreForApplication()) Assert.True(store.FileExists("temp.mp3"));
            // The player holds temp.mp3 open; the clip it read from there is the service's speech.
            var clip = (byte[])typeof(MediaElement).GetField("source", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(App.AppMediaElement);
            // A WAV file starts with "RIFF" at offset 0 and "WAVE" at offset 8.
            Assert.Equal("RIFF", Encoding.ASCII.GetString(clip, 0, 4));
            Assert.Equal("WAVE", Encoding.ASCII.GetString(clip, 8, 4));
        }
    }
}
