/*
 * Drives queries through host script commands against the stub services, which answer from the
 * parcels file PhoneTest writes. QuerySf and QueryYt each script a whole query: pick a courier by
 * picker index, type a number, submit it, then wait. The other test classes reuse both scripts.
 * These tests check the result rows, the shown number and logo, the recent entry, the signed mark,
 * empty and unknown numbers, a repeated query and unreachable services.
 */
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using SYVANEX.Express;
using SYVANEX.Express.Model;
using Xunit;

namespace ExpressAssistant.Tests
{
    public class QueryTests : PhoneTest
    {
        /// <summary>
        /// Each script ends in wait, so the answer is in before any later command or assertion
        /// reads the page.
        /// </summary>
        internal const string QuerySf = "select expressNamePicker 4\ntype expressNumberTextBox 912345678901\ntap queryButton\nwait\n";
        /// <summary>
        /// Submits with the Enter key instead of a tap, so both ways of sending a query are
        /// covered.
        /// </summary>
        internal const string QueryYt = "select expressNamePicker 6\ntype expressNumberTextBox YT100\nkey expressNumberTextBox Enter\nwait\n";

        [Fact]
        public void QueryShowsTheRowsTheNumberAndARecentEntry()
        {
            string shown = Run(Start(), QuerySf + "show");

            Assert.Contains("[PanoramaPage] progress off", shown);
            // The parcels file holds two rows for this number, with states 0 and 3; the list shows
            // the later row, state 3, first.
            Assert.Equal(new[] { "已签收", "已收取快件" }, Element<ListBox>("trackResult").Items.Cast<data>().Select(d => d.context));
            Assert.Contains("TextBlock expressNumberTextBlock \"912345678901\"", shown);
            Assert.Contains("Image queryLogoImage source=http://www.kuaidi100.com/images/all/shunfeng_logo.gif\n", shown);
            Recently recent = App.ViewModel.Recentlies.Single();
            // State comes from the newest row, so it is "3" and not "0".
            Assert.Equal(new[] { "顺丰速运", "912345678901", "3" }, new[] { recent.ExpressName, recent.ExpressNumber, recent.State });
            Assert.Contains("TextBlock recentlyName \"顺丰速运\"", shown);
        }

        [Fact]
        public void SignedMarkEmptyAndUnknownNumbersAndARepeatedQuery()
        {
            var phone = Start();
            Run(phone, QuerySf);
            // The mark is visible after the state-3 answer and collapsed after QueryYt, whose row
            // has state 2.
            Assert.Equal(Visibility.Visible, Element<Image>("checkedImage").Visibility);
            Run(phone, QueryYt);
            Assert.Equal(Visibility.Collapsed, Element<Image>("checkedImage").Visibility);

            string printed = Run(phone, "type expressNumberTextBox \ntap queryButton\nshow");
            Assert.Contains("[PanoramaPage] progress off", printed);

            // Number 000 has no row in the parcels file, so the message names it.
            printed = Run(phone, "type expressNumberTextBox 000\ntap queryButton\nwait\nshow");
            Assert.Contains("[MessageBox] 请确认单号是该公司快递；或没有查到单号000的物流信息", printed);
            Assert.Contains("[PanoramaPage] progress off", printed);

            // The stub was given the file's path, so rewriting the file changes the next answer to
            // state 5.
            WriteParcels("shunfeng\t912345678901\t5\t2026-12-18 09:00:00\t派送中");
            Run(phone, QuerySf);
            // The repeated query updates the existing entry to state 5 and moves it to the top
            // instead of adding a third entry.
            Assert.Equal(new[] { "912345678901/5", "YT100/2" }, App.ViewModel.Recentlies.Select(r => r.ExpressNumber + "/" + r.State));

            // The services can't be reached.
            IWebProxy services = WebRequest.DefaultWebProxy;
            // FreePort returns a port with no listener, so the proxy cannot connect; the finally
            // restores the proxy for later tests in the shared collection.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + FreePort());
            try { printed = Run(phone, QueryYt + "show"); }
            finally { WebRequest.DefaultWebProxy = services; }
            Assert.Contains("[MessageBox] 请检查手机网络！", printed);
            Assert.Contains("[PanoramaPage] progress off", printed);
        }
    }
}
