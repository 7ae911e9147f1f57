/*
 * Static helpers the pages call for network checks, launching phone tasks (browser, e-mail, SMS,
 * store, phone call), e-mail validation and speaking text aloud. Speak downloads an audio clip
 * over HTTP, writes it to isolated storage and plays it through the shared App.AppMediaElement,
 * which it adds to the caller's grid. The e-mail, SMS, store and call launchers share the static
 * _isOpeningTask flag, so a request that arrives while another launcher call is still in progress
 * returns without doing anything.
 */
using System;
using Microsoft.Phone.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace SYVANEX.Express.Common
{
    public class GlobalFunctions
    {
        /// <summary>
        /// Set to true for the duration of a launcher's Show call and cleared on both the normal
        /// and the exception path.
        /// </summary>
        static bool _isOpeningTask = false;

        public static bool IsNetworkAvailable()
        {
            return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
        }

        public static void Speak(Grid grid, string language, string text)
        {
            // Without a network the user sees a notice, and nothing is downloaded or played.
            if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
            {
                string info = "请检查网络连接";
                MessageBox.Show(info);
                return;
            }

            // URL-encoding stops characters such as & or spaces in the text from ending or
            // splitting the q parameter.
            string encodeText = System.Net.HttpUtility.UrlEncode(text);

            // The same URL is used as the request address and as the Referer header; language
            // fills the tl parameter.
            string referer = string.Format("http://www.translate.google.com/translate_tts?ie=UTF-8&tl={0}&q={1}", language, encodeText);

            // Any earlier player is removed from this grid and dropped before a new one is
            // created.
            if (App.AppMediaElement != null)
            {
                grid.Children.Remove(App.AppMediaElement);

                App.AppMediaElement = null;
            }

            App.AppMediaElement = new MediaElement();
            App.AppMediaElement.AutoPlay = true;// 设置自动播放
            System.Net.WebClient _tansClient = new System.Net.WebClient();
            _tansClient.Headers[System.Net.HttpRequestHeader.Referer] = referer;  // Google 翻译超时问题需要referer

            // Runs when the download finishes; on error it only writes the stack trace, so the
            // user gets neither sound nor a message.
            _tansClient.OpenReadCompleted += ((sender, e) =>
            {
                if (e.Error != null)
                {
                    System.Console.WriteLine(e.Error.StackTrace);
                    return;
                }
                if (e.Result != null)
                {
                    //MemoyStream超时,改用isolatedstroage实现  
                    using (var isoStore = System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        // Every call reuses the single file temp.mp3, so only the latest clip is
                        // kept.
                        if (isoStore.FileExists("temp.mp3"))
                        {
                            isoStore.DeleteFile("temp.mp3");
                        }
                        // The player reads the clip from this stream, so it is rewound and left open.
                        System.IO.IsolatedStorage.IsolatedStorageFileStream targetStream = new System.IO.IsolatedStorage.IsolatedStorageFileStream("temp.mp3", System.IO.FileMode.Create, isoStore);
                        {
                            System.IO.Stream stream = e.Result;
                            stream.Position = 0;
                            // The whole response is copied through one buffer sized from
                            // stream.Length, then the file is rewound so playback starts at its
                            // first byte.
                            byte[] b = new byte[stream.Length];
                            stream.Read(b, 0, (int)stream.Length);
                            targetStream.Write(b, 0, (int)stream.Length);
                            targetStream.Flush();
                            targetStream.Position = 0;
                            App.AppMediaElement.SetSource(targetStream);
                            stream.Dispose();
                        }
                    }

                    grid.Children.Add(App.AppMediaElement);
                    App.AppMediaElement.Volume = 1.0;
                    App.AppMediaElement.Play();
                }
            });

            // The download is asynchronous, so Speak returns before any audio plays.
            _tansClient.OpenReadAsync(new Uri(referer));
        }

        public static void OpenBrowser(string url)
        {
            // A relative or malformed url makes the Uri constructor throw; the exception is
            // swallowed and nothing opens.
            try
            {
                WebBrowserTask task = new WebBrowserTask();
                task.Uri = new Uri(url, UriKind.Absolute);
                task.Show();
            }
            catch (System.Exception) { }
        }

        public static void ShareWithEmail(string to, string subject, string body = "")
        {
            // Returns at once if another launcher call is still in progress.
            if (_isOpeningTask) return;
            _isOpeningTask = true;
            try
            {
                EmailComposeTask emailComposeTask = new EmailComposeTask();
                // A null or empty recipient leaves To unset, so the user fills it in on the
                // compose screen.
                if (!String.IsNullOrEmpty(to))
                {
                    emailComposeTask.To = to;
                }
                emailComposeTask.Subject = subject;
                emailComposeTask.Body = body;

                emailComposeTask.Show();

                _isOpeningTask = false;
            }
            catch (Exception e)
            {
                // The error is shown to the user and then the flag is cleared, so later shares
                // still work.
                MessageBox.Show(e.Message);
                _isOpeningTask = false;
            }
        }

        public static void ShareWithSMS(string body)
        {
            if (_isOpeningTask) return;
            _isOpeningTask = true;
            try
            {
                SmsComposeTask smsComposeTask = new SmsComposeTask();
                smsComposeTask.Body = body;

                smsComposeTask.Show();

                _isOpeningTask = false;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                _isOpeningTask = false;
            }
        }

        public static void OpenMarketPlace()
        {
            if (_isOpeningTask) return;
            _isOpeningTask = true;
            try
            {
                // With no content identifier set, the task opens the store page of the current
                // app.
                MarketplaceDetailTask marketPlaceDetailTask = new MarketplaceDetailTask();
                marketPlaceDetailTask.Show();
                _isOpeningTask = false;
            }
            catch { _isOpeningTask = false; }
        }

        public static void OpenPhoneCell(string number, string displayname = "")
        {
            if (_isOpeningTask) return;
            _isOpeningTask = true;
            try
            {
                PhoneCallTask phoneCallTask = new PhoneCallTask();
                phoneCallTask.PhoneNumber = number;
                phoneCallTask.DisplayName = displayname;
                phoneCallTask.Show();
                _isOpeningTask = false;
            }
            catch { _isOpeningTask = false; }
        }

        /// <summary>
        /// Regex.IsMatch throws on a null input or an invalid pattern.
        /// </summary>
        public static bool Match(string input, string pattern)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(input, pattern);
        }

        public static bool IsEmail(string input)
        {
            string pattern = @"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$";
            return Match(input, pattern);
        }
    }
}
