/*
 * Tests for the courier list screen, run through the PhoneTest host: a script of input lines goes
 * to Run, and the tests check both the text it returns and the controls reached with Element. The
 * group view tests check the letter headers, dimmed empty groups and the list's first group, and
 * that back closes the view. The pick test checks that a courier chosen from its context menu
 * clears the query pane and starts call and web tasks. Two plain unit tests check Person's pinyin
 * key and ordering and the two group brush converters.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using SYVANEX.Express.Data;
using SYVANEX.Express.Model;
using Xunit;

namespace ExpressAssistant.Tests
{
    public class CourierTests : PhoneTest
    {
        [Fact]
        public void GroupViewJumpsToTheTappedLetterAndBackClosesIt()
        {
            var phone = Start();
            string shown = Run(phone, "show\ntap groupHeader 0\nshow\ntap groupItem 19\nshow");

            Assert.Matches("groupHeader \"s\"\\s+StackPanel expressItem\\s+.*\\s+TextBlock expressItemName \"申通快递\"", shown);
            Assert.Contains("TextBlock groupItemKey \"#\" foreground=#66FFFFFF", shown);
            Assert.Matches("Border groupItem background=#FF1BA1E2\\s+TextBlock groupItemKey \"s\" foreground=#FFFFFFFF", shown);
            Assert.Single(Regex.Matches(shown, "group view"));
            // After tapping group item 19 ("s"), the last printed LongListSelector line must
            // report "s" as the first group.
            Assert.EndsWith("first=s height=520", shown.Split('\n').Last(l => l.Contains("LongListSelector")));

            // This run continues on the same phone, so the open group view from the first script
            // is still there when the header is tapped and back is pressed.
            string printed = Run(phone, "tap groupHeader 3\nback\nshow");
            Assert.DoesNotContain("group view", printed);
            Assert.DoesNotContain("[MessageBox]", printed);
        }

        [Fact]
        public void CourierTapsPickItForTheQueryPaneCallAndOpenItsWebsite()
        {
            var phone = Start();
            // The query pane is filled first so that the asserts below show that picking a courier
            // clears the results, the number and both images.
            Run(phone, QueryTests.QuerySf);

            string printed = Run(phone, "tap expressItemName 9\ntap telMenuItem 1\ntap urlMenuItem 1");

            Assert.Equal("中通快递", ((ExpressCompany)Element<ListPicker>("expressNamePicker").SelectedItem).ExpressName);
            Assert.Null(Element<ListBox>("trackResult").ItemsSource);
            Assert.Equal("", Element<TextBlock>("expressNumberTextBlock").Text);
            Assert.Equal(Visibility.Collapsed, Element<Image>("queryLogoImage").Visibility);
            Assert.Equal(Visibility.Collapsed, Element<Image>("checkedImage").Visibility);
            Assert.Contains("[PhoneCallTask] PhoneNumber=95353 DisplayName=德邦", printed);
            Assert.Contains("[WebBrowserTask] Uri=http://www.deppon.com/", printed);
        }

        [Fact]
        public void GroupKeyAndOrderComeFromThePinyin()
        {
            Assert.Equal("s", Person.GetFirstNameKey(new Person { PinYin = "Shunfeng" }));
            Assert.Equal("#", Person.GetFirstNameKey(new Person { PinYin = "1haodian" }));
            // "baishi" is expected before "Debang"; in plain ordinal order 'b' (98) comes after
            // 'D' (68), so the comparison cannot be plain code-point order.
            Assert.True(Person.CompareByFirstName(new Person { PinYin = "baishi" }, new Person { PinYin = "Debang" }) < 0);
        }

        [Fact]
        public void ConvertersDimAnEmptyGroup()
        {
            // Creating an Application installs the theme brushes, and Assert.Same checks that the
            // converters return those exact instances.
            new Application();
            var empty = new PeopleInGroup("a");
            var full = new PeopleInGroup("b") { new Person() };
            var background = new GroupToBackgroundBrushValueConverter();
            var foreground = new GroupToForegroundBrushValueConverter();
            CultureInfo culture = CultureInfo.InvariantCulture;

            Assert.Same(Application.Current.Resources["PhoneChromeBrush"], background.Convert(empty, typeof(Brush), null, culture));
            Assert.Same(Application.Current.Resources["PhoneAccentBrush"], background.Convert(full, typeof(Brush), null, culture));
            Assert.Same(Application.Current.Resources["PhoneDisabledBrush"], foreground.Convert(empty, typeof(Brush), null, culture));
            Assert.Equal(Colors.White, ((SolidColorBrush)foreground.Convert(full, typeof(Brush), null, culture)).Color);
        }
    }
}
