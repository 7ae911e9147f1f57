/*
 * Drives the main panorama screen of a parcel tracker, which has a query panel, a carrier list
 * with call and web actions, a list of recent queries and a settings panel. A query can start from
 * the button, the Enter key, a "result" navigation parameter or a tap on a recent entry, and each
 * of these ends in queryButton_Click. queryButton_Click checks the network and calls GetExpress,
 * which sends the request asynchronously. ResponseCallback then runs on the response thread: it
 * reads the query values back out of the request URI, parses the XML reply and sends every UI
 * change through the dispatcher. The fields currentSelector and pc record whether a group view or
 * share popup is open, so the back key can be held.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.Xml.Linq;
using System.Net;
using System.IO;
using System.ComponentModel;
using System.Windows.Input;
using SYVANEX.Express.Model;
using SYVANEX.Express.Common;
using System.Windows.Navigation;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media.Imaging;
using SYVANEX.Express.Data;
using SmartMad.Ads.WindowsPhone7.WPF;
using SmartMad.Ads.WindowsPhone7;
using Microsoft.Phone.Tasks;
using System.Windows.Threading;

namespace SYVANEX.Express.View
{
    public partial class PanoramaPage : PhoneApplicationPage
    {
        /// <summary>
        /// The progress indicator can bind to this. It defaults to false, GetExpress sets it, and
        /// each outcome handled in ResponseCallback clears it again.
        /// </summary>
        public static readonly DependencyProperty ShowProgressProperty =
            DependencyProperty.Register("ShowProgress", typeof(bool), typeof(PanoramaPage), new PropertyMetadata(false));
        public bool ShowProgress
        {
            get { return (bool)GetValue(ShowProgressProperty); }
            set { SetValue(ShowProgressProperty, value); }
        }
        /// <summary>
        /// Set while a LongListSelector's group view is open and cleared when its close animation
        /// finishes. OnBackKeyPress treats a non-null value as an open overlay.
        /// </summary>
        private LongListSelector currentSelector;
        /// <summary>
        /// Popup that holds the share control. shareImage_Tap creates a new one each time, and the
        /// back-key check reads its IsShown.
        /// </summary>
        private WindowsPhone.Helpers.PopupContainer pc;
        /// <summary>
        /// Carrier name and tracking number of the last response. ResponseCallback writes them from
        /// the response thread and shareImage_Tap passes them to the share control.
        /// </summary>
        private string expressName = "";
        private string expressNumber = "";

        /// <summary>
        /// Binds the whole page to the shared App.ViewModel and applies the stored settings once
        /// the page has loaded.
        /// </summary>
        public PanoramaPage()
        {
            InitializeComponent();
            this.DataContext = App.ViewModel;
            this.Loaded += new RoutedEventHandler(Setting_Loaded);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Takes the app-wide media element out of this page's grid each time the page is
            // navigated to.
            if (App.AppMediaElement != null)
            {
                this.mainGrid.Children.Remove(App.AppMediaElement);
            }

            string queryString = "";
            // A "result" parameter in the navigation URI is copied into the number box and queried
            // at once with whatever carrier the picker holds.
            if (this.NavigationContext.QueryString.TryGetValue("result", out queryString))
            {
                this.expressNumberTextBox.Text = queryString;
                this.queryButton_Click(null, null);
            }

            base.OnNavigatedTo(e);
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // Back is held while the share popup is showing or a group view is open. pc stays
            // non-null after its popup closes, so for the popup only IsShown decides.
            if ((pc != null && pc.IsShown) || this.currentSelector != null)
            {
                e.Cancel = true;
                return;
            }

            // With nothing open, the user must confirm. OK lets the back navigation go ahead and
            // Cancel cancels it.
            MessageBoxResult result = MessageBox.Show("您确定要退出该应用吗?", "退出", MessageBoxButton.OKCancel);
            if (result == MessageBoxResult.OK)
            {
                return;
            }
            else
            {
                e.Cancel = true;
                base.OnBackKeyPress(e);
            }
        }

        private void queryButton_Click(object sender, RoutedEventArgs e)
        {
            // Checks connectivity before anything else, so no request is made without a network.
            bool isNetwork = System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
            if (!isNetwork)
            {
                MessageBox.Show("手机网络不可用！");
                return;
            }

            // Uses a new ExpressCompany when nothing is selected, so the property reads below
            // never dereference null.
            ExpressCompany selectedExpress = new ExpressCompany();
            if (this.expressNamePicker.SelectedItem != null)
            {
                selectedExpress = this.expressNamePicker.SelectedItem as ExpressCompany;
            }

            String resultcom = selectedExpress.ExpressName;
            String resultcode = selectedExpress.ExpressCode;
            // Trimming means a number made only of spaces counts as empty, and then nothing is
            // sent.
            String resultnu = expressNumberTextBox.Text.Trim();
            String logourl = selectedExpress.LogoUrl;
            if (!string.IsNullOrEmpty(resultnu))
            {
                GetExpress(resultcom, resultcode, resultnu, logourl);
            }
        }

        /// <summary>
        /// 查询快递信息
        /// </summary>
        /// <param name="name">公司简称</param>
        /// <param name="code">公司代号</param>
        /// <param name="num">公司单号</param>
        /// <param name="logourl">公司LOGO地址</param>
        public void GetExpress(string name, string code, string num, string logourl)
        {
            try
            {
                ShowProgress = true;

                // The placeholders are filled in order with the key, name, code, number, the fixed
                // show value 1 and the logo URL. ResponseCallback reads name, com, nu and logourl
                // back from this URI by key, so a key renamed here must also be renamed there.
                string url = "http://api.kuaidi100.com/api?id={0}&name={1}&com={2}&nu={3}&show={4}&logourl={5}";
                string id = "YOUR_KUAIDI100_API_KEY";
                url = string.Format(url, id, name, code, num, 1, logourl);
                WebRequest request = WebRequest.Create(url);
                // Returns at once. ResponseCallback handles the reply on another thread and gets
                // this request as its state.
                request.BeginGetResponse(new AsyncCallback(ResponseCallback), request);
            }
            catch (FormatException)
            {
                // Only a FormatException is caught here. The flag is cleared because no callback
                // will follow.
                MessageBox.Show("请检查手机网络！");
                ShowProgress = false;
            }
        }

        /// <summary>
        /// 获取网络XML数据
        /// </summary>
        /// <param name="asyncResult"></param>
        private void ResponseCallback(IAsyncResult asyncResult)
        {
            // These locals carry the values into the UI lambda. state stays "0" unless the reply
            // reports success.
            string expressname = "";
            string expresscode = "";
            string expressnumber = "";
            string logourl = "";

            string state = "0"; //快递状态

            // The state object is the request given to BeginGetResponse. The cast holds because
            // WebRequest.Create returns an HttpWebRequest for an http URL.
            HttpWebRequest request = (HttpWebRequest)asyncResult.AsyncState;

            Uri uri = request.RequestUri;
            // Everything after the first '?' is the query. For example,
            // "...?id=k&name=A&com=b&nu=123&show=1&logourl=u" splits into six pairs, and the loop
            // keeps name A, com b, nu 123 and logourl u.
            string queryString = uri.ToString().Substring(uri.ToString().IndexOf('?') + 1);

            string[] kvs = queryString.Split('&');
            foreach (string kv in kvs)
            {
                string[] kvstr = kv.Split('=');
                string key = kvstr[0];
                // Each value is URL-decoded. Keys other than the four below are read and then
                // ignored.
                string value = HttpUtility.UrlDecode(kvstr[1]);
                if (key == "name")
                {
                    expressname = value;
                    // Kept in fields as well as the local, because shareImage_Tap needs these
                    // values after this call ends.
                    this.expressName = value;
                }
                else if (key == "com")
                {
                    expresscode = value;
                }
                else if (key == "nu")
                {
                    expressnumber = value;
                    this.expressNumber = value;
                }
                else if (key == "logourl")
                {
                    logourl = value;
                }
            }

            try
            {
                // EndGetResponse throws on a network or HTTP failure. That lands in the final
                // catch, which shows the network message.
                WebResponse response = request.EndGetResponse(asyncResult);

                string message = "";
                string status = "";

                // Filled on this thread and handed to controls only inside the dispatcher lambda.
                ObservableCollection<data> newDataList = new ObservableCollection<data>();

                //加载响应流
                Stream responseStream = response.GetResponseStream();

                //load xml
                XElement root = XElement.Load(responseStream);
                //close the stream.
                responseStream.Dispose();
                //close the response.
                response.Dispose();

                //get message and status
                message = root.Descendants("message").First().Value;
                // message and status must both be present. First() throws when either element is
                // missing, and the general catch then reports it as a network problem.
                status = root.Descendants("status").First().Value;

                //if error message
                if (status != "1")
                {
                    // "1" is the only success status. For any other value the server message is
                    // shown and the method returns, so the result list and recent history are left
                    // unchanged.
                    Deployment.Current.Dispatcher.BeginInvoke(() =>
                        {
                            MessageBox.Show("请确认单号是该公司快递；或" + message);
                            this.ShowProgress = false;
                            return;
                        });
                    return;
                }

                //get state
                state = root.Descendants("state").First().Value;
                //get the xml input information two the newDataList collection
                foreach (XElement xe in root.Descendants("data"))
                {
                    // Each data element becomes one entry, in document order. An unparseable time
                    // makes Convert.ToDateTime throw, and then the query fails as a whole and no
                    // partial list is shown.
                    data dt = new data();
                    dt.time = Convert.ToDateTime(xe.Element("time").Value);
                    dt.context = xe.Element("context").Value;
                    newDataList.Add(dt);
                }

                //dispalay in Ui thread
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    // All control and view-model updates happen here on the UI thread, since the
                    // response thread may not touch controls.
                    this.ShowProgress = false;
                    // Also stored on the view model, where shareImage_Tap checks its Count to
                    // decide whether there is anything to share.
                    App.ViewModel.KuaidiDatas = newDataList;
                    this.trackResult.ItemsSource = newDataList;

                    //queryLogoImage
                    this.queryLogoImage.Source = new BitmapImage(new Uri(logourl, UriKind.Absolute));
                    // The logo comes from the logourl value parsed from the request URI, not from
                    // the reply.
                    this.queryLogoImage.Visibility = Visibility.Visible;

                    this.expressNumberTextBlock.Text = string.Format("{0}", expressnumber);

                    // Only state "3" shows the checkmark. Any other state, including the "0"
                    // default, hides it.
                    if (state == "3") //3－签收
                    {
                        this.checkedImage.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        this.checkedImage.Visibility = Visibility.Collapsed;
                    }

                    //data
                    App.ViewModel.AddOrUpdateRecently(expressname, expresscode, expressnumber, logourl, state);
                });
            }
            catch (Exception)
            {
                // Any exception from EndGetResponse through the list fill ends here. It shows one
                // network message and clears the flag on the UI thread.
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                    {
                        MessageBox.Show("请检查手机网络！");
                        this.ShowProgress = false;
                    });
            }
        }

        /// <summary>
        /// 回车事件查询
        /// </summary>
        private void expressNumber_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the number box runs the same query as the button.
            if (e.Key == Key.Enter)
            {
                this.queryButton_Click(null, null);
            }
        }

        #region itemHeader splash
        /// <summary>
        /// Records the selector for the back-key check and the close handler. It then plays a
        /// swivel-in where every realized item turns about X from -60 to 0 degrees in 85 ms with a
        /// quadratic ease-out, all items together in one storyboard.
        /// </summary>
        private void LongListSelector_GroupViewOpened(object sender, GroupViewOpenedEventArgs e)
        {
            this.currentSelector = sender as LongListSelector;

            IEasingFunction easingFunction = new QuadraticEase() { EasingMode = EasingMode.EaseOut };

            Storyboard storyboard = new Storyboard();
            ItemsControl itemsControl = e.ItemsControl;
            foreach (object item in itemsControl.Items)
            {
                UIElement container = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as UIElement;
                // Don't turn if not realized
                if (container != null)
                {
                    // Only a Border as the container's first child is animated, and its Projection
                    // is the animation target.
                    Border border = VisualTreeHelper.GetChild(container, 0) as Border;
                    if (border != null)
                    {
                        DoubleAnimationUsingKeyFrames key = new DoubleAnimationUsingKeyFrames();

                        EasingDoubleKeyFrame start = new EasingDoubleKeyFrame();
                        start.KeyTime = TimeSpan.FromMilliseconds(0);
                        start.Value = -60;
                        start.EasingFunction = easingFunction;

                        EasingDoubleKeyFrame end = new EasingDoubleKeyFrame();
                        end.KeyTime = TimeSpan.FromMilliseconds(85);
                        end.Value = 0;
                        end.EasingFunction = easingFunction;

                        key.KeyFrames.Add(start);
                        key.KeyFrames.Add(end);

                        Storyboard.SetTargetProperty(key, new PropertyPath(PlaneProjection.RotationXProperty));
                        Storyboard.SetTarget(key, border.Projection);

                        storyboard.Children.Add(key);
                    }
                }
            }
            storyboard.Begin();
        }

        /// <summary>
        /// Cancels the default close so the group view stays up while the swivel-out plays. The
        /// selected group is scrolled to first, and _swivelHide_Completed finishes the close.
        /// </summary>
        private void LongListSelector_GroupViewClosing(object sender, GroupViewClosingEventArgs e)
        {
            e.Cancel = true;

            if (e.SelectedGroup != null)
            {
                currentSelector.ScrollToGroup(e.SelectedGroup);
            }

            // Deferred to the dispatcher, so the animation starts after this event returns. Items
            // turn from 0 to 90 degrees in 125 ms, which leaves them edge-on.
            this.Dispatcher.BeginInvoke(() =>
            {
                IEasingFunction easingFunction = new QuadraticEase() { EasingMode = EasingMode.EaseOut };

                Storyboard storyboard = new Storyboard();
                ItemsControl itemsControl = e.ItemsControl;
                foreach (object item in itemsControl.Items)
                {
                    UIElement container = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as UIElement;
                    // Don't turn if not realized
                    if (container != null)
                    {
                        Border border = VisualTreeHelper.GetChild(container, 0) as Border;
                        if (border != null)
                        {
                            DoubleAnimationUsingKeyFrames key = new DoubleAnimationUsingKeyFrames();

                            EasingDoubleKeyFrame start = new EasingDoubleKeyFrame();
                            start.KeyTime = TimeSpan.FromMilliseconds(0);
                            start.Value = 0;
                            start.EasingFunction = easingFunction;

                            EasingDoubleKeyFrame end = new EasingDoubleKeyFrame();
                            end.KeyTime = TimeSpan.FromMilliseconds(125);
                            end.Value = 90;
                            end.EasingFunction = easingFunction;

                            key.KeyFrames.Add(start);
                            key.KeyFrames.Add(end);

                            Storyboard.SetTargetProperty(key, new PropertyPath(PlaneProjection.RotationXProperty));
                            Storyboard.SetTarget(key, border.Projection);

                            storyboard.Children.Add(key);
                        }
                    }
                }
                // The storyboard's Completed event does the real close.
                storyboard.Completed += _swivelHide_Completed;
                storyboard.Begin();
            });
        }

        private void _swivelHide_Completed(object sender, EventArgs e)
        {
            // Closes the group view and clears currentSelector, so the back key once again leads
            // to the exit prompt.
            if (this.currentSelector != null)
            {
                this.currentSelector.CloseGroupView();
                this.currentSelector = null;
            }
        }
        #endregion

        private void swapImage_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        { }

        /// <summary>
        /// 聚焦输入框，跳转到扫描
        /// </summary>
        private void expressNumber_ActionIconTapped(object sender, EventArgs e)
        {
            // Moves focus onto the page itself before navigating to the page named by
            // Constants.P_BarCodePage.
            Focus();
            NavigationService.Navigate(new Uri(Constants.P_BarCodePage, UriKind.Relative));
        }

        /// <summary>
        /// 设置
        /// </summary>
        private void Setting_Loaded(object sender, RoutedEventArgs e)
        {
            LoadSettings();
        }

        /// <summary>
        /// Applies trial state and stored settings to the controls. In the full version all four ad
        /// views are disabled and hidden, three lists grow by 72 pixels each, and the remove-ad
        /// button is hidden. In trial all of them are shown.
        /// </summary>
        private void LoadSettings()
        {
            if (!App.IsTrial)
            {
                this.adView1.IsEnabled = false;
                this.adView1.Visibility = Visibility.Collapsed;
                this.trackResult.Height += 72; //调整高度(加上广告高度)

                this.adView2.IsEnabled = false;
                this.adView2.Visibility = Visibility.Collapsed;
                this.expressList.Height += 72;

                this.adView3.IsEnabled = false;
                this.adView3.Visibility = Visibility.Collapsed;

                this.adView4.IsEnabled = false;
                this.adView4.Visibility = Visibility.Collapsed;
                this.recentlyListBox.Height += 72;

                this.removeAdButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.adView1.Visibility = Visibility.Visible;
                this.adView2.Visibility = Visibility.Visible;
                this.adView3.Visibility = Visibility.Visible;
                this.adView4.Visibility = Visibility.Visible;
                this.removeAdButton.Visibility = Visibility.Visible;
            }

            // An empty stored language falls back to the current UI culture name.
            string language = GlobalSettings.Language;
            if (language == "")
            {
                language = System.Globalization.CultureInfo.CurrentUICulture.Name;
            }
            if (language == "zh-CN")
            {
                this.lp_language.SelectedIndex = 0;
            }
            else
            {
                this.lp_language.SelectedIndex = 0;
            }

            // Maps the stored page size to a picker index: 10 to 0, 20 to 2 and anything else to
            // 1, which getPageSize reads back as 12.
            int pageSize = GlobalSettings.PageSize;
            if (pageSize == 10)
            {
                this.lp_pageSize.SelectedIndex = 0;
            }
            else if (pageSize == 20)
            {
                this.lp_pageSize.SelectedIndex = 2;
            }
            else
            {
                this.lp_pageSize.SelectedIndex = 1;
            }
        }

        private string getLanguage()
        {
            string language = "";
            // The result goes to SaveSettings, which compares it with the stored language.
            int index = this.lp_language.SelectedIndex;
            if (index == 0)
            {
                language = "zh-CN";
            }
            else
            {
                language = "zh-CN";
            }
            return language;
        }

        private int getPageSize()
        {
            int pageSize = 0;
            // Reverses the mapping in LoadSettings: index 0, 1 and 2 give 10, 12 and 20. Any other
            // index, such as -1 with nothing selected, gives 15.
            switch (this.lp_pageSize.SelectedIndex)
            {
                case 0:
                    pageSize = 10;
                    break;
                case 1:
                    pageSize = 12;
                    break;
                case 2:
                    pageSize = 20;
                    break;
                default:
                    pageSize = 15;
                    break;
            }
            return pageSize;
        }

        private void SaveSettings(string language, int pageSize)
        {
            // Compares before overwriting, so the restart notice appears only when the language
            // changes. Both values are then written whichever message was shown.
            if (language != GlobalSettings.Language)
            {
                MessageBox.Show("重启应用以便语言修改生效。");
            }
            else
            {
                MessageBox.Show("保存成功。");
            }

            GlobalSettings.Language = language;
            GlobalSettings.PageSize = pageSize;
        }

        private void saveImage_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Reads both pickers when tapped and saves them in one step.
            string language = getLanguage();
            int pageSize = getPageSize();

            SaveSettings(language, pageSize);
        }

        private void shareImage_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Needs at least one tracking entry in KuaidiDatas, which ResponseCallback sets after
            // a successful query.
            if (App.ViewModel.KuaidiDatas.Count <= 0)
            {
                MessageBox.Show("没有信息可以共享。");
                return;
            }
            // Keeps the container in pc so OnBackKeyPress can see while it is shown. The control
            // gets the name and number of the last response.
            pc = new WindowsPhone.Helpers.PopupContainer(this);
            ShareListUserControl sluc = new ShareListUserControl(expressName, expressNumber);
            pc.Show(sluc);
        }

        private void recently_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            StackPanel sp = sender as StackPanel;
            Recently rt = sp.DataContext as Recently;
            // Switches to the first panorama item, picks the entry's carrier and runs its tracking
            // number again.
            this.mainPanorama.DefaultItem = this.mainPanorama.Items[0]; //查询界面
            QueryExpress(rt.ExpressCode, rt.ExpressNumber); //查询
        }

        private void QueryExpress(string expressCode)
        {
            // Selects the first picker item whose ExpressCode matches. With no match the current
            // selection stays.
            for (int i = 0; i < expressNamePicker.Items.Count; i++)
            {
                ExpressCompany exp = expressNamePicker.Items[i] as ExpressCompany;
                if (exp.ExpressCode == expressCode)
                {
                    this.expressNamePicker.SelectedIndex = i;
                    break;
                }
            }

            // Clears the number fields, logo, checkmark and result list so the query panel starts
            // empty for the newly chosen carrier.
            this.expressNumberTextBlock.Text = ""; //结果单号
            this.expressNumberTextBox.Text = ""; //输入单号
            this.queryLogoImage.Visibility = Visibility.Collapsed; //Logo
            this.checkedImage.Visibility = Visibility.Collapsed; //打钩
            this.trackResult.ItemsSource = null; //清空数据
        }

        private void QueryExpress(string expressCode, string expressNumber)
        {
            // Uses the same carrier lookup as the one-argument overload, but then fills the number
            // box and queries at once instead of clearing.
            for (int i = 0; i < expressNamePicker.Items.Count; i++)
            {
                ExpressCompany exp = expressNamePicker.Items[i] as ExpressCompany;
                if (exp.ExpressCode == expressCode)
                {
                    this.expressNamePicker.SelectedIndex = i;
                    break;
                }
            }
            this.expressNumberTextBox.Text = expressNumber;
            this.queryButton_Click(null, null);
        }

        private void deleteMenuItem_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                Recently rt = mi.DataContext as Recently;
                // Deletion is keyed by tracking number alone, not by carrier.
                App.ViewModel.DeleteRecently(rt.ExpressNumber);
            }
        }

        private void clearMenuItem_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Clears all recent entries without asking first.
            App.ViewModel.DeleteAllRecentlies();
        }

        private void expressMenuItem_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                // Prepares an empty query panel for this carrier's code and then switches to the
                // first panorama item.
                Person p = mi.DataContext as Person;
                QueryExpress(p.Code);
                this.mainPanorama.DefaultItem = this.mainPanorama.Items[0]; //查询界面
            }
        }

        private void telMenuItem_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                Person p = mi.DataContext as Person;
                // Hands the carrier's phone number and name to the dialer helper.
                GlobalFunctions.OpenPhoneCell(p.Tel, p.Name);
            }
        }

        private void urlMenuItem_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                Person p = mi.DataContext as Person;
                // Opens the carrier's URL in the browser.
                GlobalFunctions.OpenBrowser(p.URL);
            }
        }

        private void informationMenuItem_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        { }

        private void tel_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            TextBlock tb = sender as TextBlock;
            if (tb != null)
            {
                // Tapping the phone text dials directly, the same as the call menu item.
                Person p = tb.DataContext as Person;
                GlobalFunctions.OpenPhoneCell(p.Tel, p.Name);
            }
        }

        private void expressItemName_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            TextBlock tb = sender as TextBlock;
            Person p = tb.DataContext as Person;
            // Tapping a carrier's name does the same as its query menu item.
            string code = p.Code;
            this.mainPanorama.DefaultItem = this.mainPanorama.Items[0]; //查询界面
            QueryExpress(code);
        }

        private void logoImage_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Image image = sender as Image;
            Person p = image.DataContext as Person;
            // Tapping a carrier's logo does the same as tapping its name.
            string code = p.Code;
            this.mainPanorama.DefaultItem = this.mainPanorama.Items[0]; //查询界面
            QueryExpress(code);
        }

        private void adView1Event(object sender, AdViewEventArgs args)
        {
        }

        private void adView1FullscreenEvent(object sender, AdViewFullscreenEventArgs args)
        {

        }

        private void removeAdButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Offers the marketplace listing of the full version. Cancel does nothing.
            MessageBoxResult result = MessageBox.Show("移除广告，购买完整版", "完整版", MessageBoxButton.OKCancel);
            if (result == MessageBoxResult.OK)
            {
                GlobalFunctions.OpenMarketPlace();
            }
        }
    }
}
