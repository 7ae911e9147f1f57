/*
 * Tests sharing, the back key, the remove-ads prompt and trial licensing through host scripts.
 * Answers to message boxes, ok or cancel, are given as script lines after the command that asks.
 * Sharing needs a query first; the licence test flips the private static trial flag on
 * LicenseInformation and restores it, because later tests run in the same process.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Marketplace;
using SYVANEX.Express;
using Xunit;

namespace ExpressAssistant.Tests
{
    public class ShareBackTrialTests : PhoneTest
    {
        [Fact]
        public void ShareBySmsSendsTheNewestRowAndClosesThePopup()
        {
            // Opens the share popup after a query, then selects and taps its first entry, the SMS
            // one.
            string printed = Run(Start(), QueryTests.QuerySf + "tap shareImage\nselect shareList 0\ntap shareList\nshow");

            // The body is the courier, the number, then the newest row's time and text; the date
            // part is matched loosely, so only 10:32:00 from the state-3 row is pinned.
            Assert.Matches("\\[SmsComposeTask\\] Body=顺丰速运912345678901当前状态:[^,\\n]*10:32:00,已签收。\n", printed);
            Assert.DoesNotContain("[popup]", printed);
        }

        [Fact]
        public void ShareWithNoRowsSaysSoAndBackClosesAnOpenPopup()
        {
            var phone = Start();
            // No query has been made yet, so there are no rows to share.
            Assert.Contains("[MessageBox] 没有信息可以共享。", Run(phone, "tap shareImage"));

            // Back with the popup open closes the popup and does not raise the exit prompt.
            string printed = Run(phone, QueryTests.QuerySf + "tap shareImage\nback\nshow");

            Assert.DoesNotContain("[popup]", printed);
            Assert.DoesNotContain("[MessageBox]", printed);
        }

        [Fact]
        public void BackAsksBeforeExitingAndCancelStays()
        {
            var phone = Start();
            string printed = Run(phone, "back\ncancel\nshow");
            Assert.Contains("[MessageBox] 退出: 您确定要退出该应用吗?", printed);
            Assert.Contains("[PanoramaPage]", printed);

            printed = Run(phone, "back\nok\nshow");
            // After ok, the app closes and show prints no page.
            Assert.Contains("[app closed]", printed);
            Assert.DoesNotContain("[PanoramaPage]", printed);
        }

        [Fact]
        public void RemoveAdsOpensTheMarketplaceOnlyWhenConfirmed()
        {
            // Two taps: the first prompt is confirmed, the second cancelled; both show the prompt,
            // but only the confirmed one opens the marketplace.
            string printed = Run(Start(), "tap removeAdButton\nok\ntap removeAdButton\ncancel");

            Assert.Equal(2, Regex.Matches(printed, "移除广告，购买完整版").Count);
            Assert.Single(Regex.Matches(printed, "\\[MarketplaceDetailTask\\]"));
        }

        [Fact]
        public void PaidLicenceFoundOnActivationHidesTheAdsAndLengthensTheLists()
        {
            var phone = Start();
            FieldInfo trial = typeof(LicenseInformation).GetField("isTrial", BindingFlags.NonPublic | BindingFlags.Static);
            // Set to false, the static flag reports a paid licence; the finally sets it back to
            // true.
            trial.SetValue(null, false);
            try
            {
                // Deactivate then activate makes the app check the licence again without a fresh
                // start.
                Run(phone, "deactivate\nactivate");

                Assert.False(App.IsTrial);
                Assert.All(new[] { "adView1", "adView2", "adView3", "adView4", "removeAdButton" },
                    name => Assert.Equal(Visibility.Collapsed, Element<UIElement>(name).Visibility));
                // With the ads hidden, the three lists take these heights.
                Assert.Equal(new[] { 402.0, 592.0, 592.0 },
                    new[] { "trackResult", "expressList", "recentlyListBox" }.Select(name => Element<FrameworkElement>(name).Height));
            }
            finally
            {
                trial.SetValue(null, true);
            }
        }
    }
}
