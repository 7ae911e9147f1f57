/*
 * Tests the recent-query list and the settings pane through host scripts built on the QueryTests
 * scripts. A recent entry can be tapped to query it again, and the delete and clear menu items act
 * on the entries. Several tests call Start again to show that what a run saved is what the next
 * start loads. Page sizes map to picker indexes: 0 is 10, 1 is 12, 2 is 20.
 */
using System.Linq;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using SYVANEX.Express;
using SYVANEX.Express.Common;
using SYVANEX.Express.Model;
using WPCommon;
using Xunit;

namespace ExpressAssistant.Tests
{
    public class RecentAndSettingsTests : PhoneTest
    {
        [Fact]
        public void TappingAnOlderRecentQueryQueriesItAgainAndMovesItUp()
        {
            var phone = Start();
            // After both queries, the YT100 entry is at index 0 and the older entry at index 1.
            Run(phone, QueryTests.QuerySf + QueryTests.QueryYt);

            Run(phone, "tap recentlyItem 1\nwait");

            Assert.Equal("顺丰速运", ((ExpressCompany)Element<ListPicker>("expressNamePicker").SelectedItem).ExpressName);
            Assert.Equal("912345678901", Element<TextBlock>("expressNumberTextBlock").Text);
            // The entry queried again moves from index 1 to the top.
            Assert.Equal(new[] { "912345678901", "YT100" }, App.ViewModel.Recentlies.Select(r => r.ExpressNumber));
        }

        [Fact]
        public void DeleteAndClearReachTheDatabase()
        {
            var phone = Start();
            // Index 0 is the newest entry, the YT100 one, so only the other entry remains.
            Run(phone, QueryTests.QuerySf + QueryTests.QueryYt + "tap deleteMenuItem 0");
            Assert.Equal("912345678901", App.ViewModel.Recentlies.Single().ExpressNumber);

            // Clearing runs after a new start, and a third start then finds nothing, which shows
            // the rows left the database and not just the list.
            Run(Start(), "tap clearMenuItem 0");
            Assert.Empty(App.ViewModel.Recentlies);
            Start();
            Assert.Empty(App.ViewModel.Recentlies);
        }

        [Fact]
        public void SavedPageSizeIsShownAtTheNextStart()
        {
            string printed = Run(Start(), "select lp_pageSize 1\ntap saveImage");

            Assert.Contains("[MessageBox] 保存成功。", printed);
            Start();
            Assert.Equal(1, Element<ListPicker>("lp_pageSize").SelectedIndex);
            // Picker index 1 was saved as a page size of 12.
            Assert.Equal(12, GlobalSettings.PageSize);
        }

        [Theory]
        [InlineData(0, 10)]
        [InlineData(2, 20)]
        public void PageSizesMapToPickerIndexesAndBack(int index, int pageSize)
        {
            Run(Start(), "select lp_pageSize " + index + "\ntap saveImage");
            // Worked examples: index 0 saves 10 and index 2 saves 20.
            Assert.Equal(pageSize, PersistHelper.LoadSettingFromStorage(Constants.S_PageSize, 0));

            Start();
            Assert.Equal(index, Element<ListPicker>("lp_pageSize").SelectedIndex);
        }

        [Fact]
        public void SavingOverAnotherStoredLanguageAsksForARestart()
        {
            // Another language is stored before the start; saving writes zh-CN over it and,
            // because the values differ, asks for a restart.
            PersistHelper.SaveSettingToStorage(Constants.S_Language, "en-US");

            string printed = Run(Start(), "tap saveImage");

            Assert.Contains("[MessageBox] 重启应用以便语言修改生效。", printed);
            Assert.Equal("zh-CN", PersistHelper.LoadSettingFromStorage(Constants.S_Language, ""));
        }
    }
}
