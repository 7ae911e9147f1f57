/*
 * Tests the app's first and second start and its index settings, each from the emptied store and
 * stub services that PhoneTest sets up. One test shows that the GlobalSettings indexes read and
 * write storage on every access. Another starts a new phone and checks the database file, the
 * stored settings, the courier picker and the printed page. The last starts twice to show that
 * recent queries and the page size carry over to the next start.
 */
using System.Collections.ObjectModel;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using Microsoft.Phone.Controls;
using SYVANEX.Express;
using SYVANEX.Express.Common;
using SYVANEX.Express.Model;
using WPCommon;
using Xunit;

namespace ExpressAssistant.Tests
{
    public class LaunchTests : PhoneTest
    {
        [Fact]
        public void IndexesReadStorageOnEveryGet()
        {
            // The PhoneTest constructor cleared the settings, so FromIndex falls back to 0;
            // writing 3 straight to storage and reading 3 back shows the getter keeps no cached
            // copy.
            Assert.Equal(0, GlobalSettings.FromIndex);
            PersistHelper.SaveSettingToStorage(Constants.S_FromIndex, 3);
            Assert.Equal(3, GlobalSettings.FromIndex);
            GlobalSettings.ToIndex = 5;
            Assert.Equal(5, PersistHelper.LoadSettingFromStorage(Constants.S_ToIndex, 0));
        }

        [Fact]
        public void NewPhoneGetsTheDatabaseTheSettingsTheCouriersAndTheAds()
        {
            // Start drops its own output, so a separate show command prints the page to inspect.
            string shown = Run(Start(), "show");

            using (var store = IsolatedStorageFile.GetUserStoreForApplication()) Assert.True(store.FileExists("db.sdf"));
            Assert.Equal("zh-CN", PersistHelper.LoadSettingFromStorage(Constants.S_Language, ""));
            Assert.Equal(10, PersistHelper.LoadSettingFromStorage(Constants.S_PageSize, 0));
            var picker = Element<ListPicker>("expressNamePicker");
            Assert.Equal(new[] { "百世快递", "德邦", "EMS", "申通快递", "顺丰速运", "天天快递", "圆通速递", "韵达快递", "宅急送", "中通快递" },
                picker.Items.Cast<ExpressCompany>().Select(c => c.ExpressName));
            Assert.Equal(0, picker.SelectedIndex);
            // After the collection is replaced, the picker holds one item, so it follows this
            // property rather than a list it filled once.
            App.ViewModel.Expresses = new ObservableCollection<ExpressCompany>(App.ViewModel.Expresses.Take(1));
            Assert.Single(picker.Items);
            // The page was printed before the collection was trimmed, so it still lists the second
            // courier.
            Assert.Contains("TextBlock expressItemName \"德邦\"", shown);
            Assert.Contains("ListPicker lp_pageSize selected=0", shown);
            // The trailing newline makes the match end at the name, so a line with anything after
            // the name would not count.
            Assert.Contains("AdView adView1\n", shown);
            Assert.Contains("Button removeAdButton \"移除广告\"\n", shown);
        }

        [Fact]
        public void SecondStartKeepsTheStoreAndLoadsTheNewestPageSizeQueries()
        {
            Start();
            // Stores fourteen queries, N0 to N13, with the newest last.
            for (int i = 0; i < 14; i++) App.ViewModel.AddOrUpdateRecently("顺丰速运", "shunfeng", "N" + i, "", "1");
            GlobalSettings.PageSize = 12;

            Start();

            // Of N0 to N13, newest first, only 12 are loaded: N13 down to N2, which is Range(2,
            // 12) reversed.
            Assert.Equal(Enumerable.Range(2, 12).Reverse().Select(i => "N" + i), App.ViewModel.Recentlies.Select(r => r.ExpressNumber));
            // A stored page size of 12 shows as picker index 1.
            Assert.Equal(1, Element<ListPicker>("lp_pageSize").SelectedIndex);
        }
    }
}
