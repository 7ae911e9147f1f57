/*
 * Shows a popup list for sharing a parcel's tracking status. It is built with the express name and
 * number, loads its XAML once, and handles a tap on the list. On a tap it formats a message from
 * the first tracking entry, sends it by SMS or email according to the selected row, then closes
 * itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using SYVANEX.Express.Common;

namespace SYVANEX.Express.View
{
    public class ShareListUserControl : UserControl
    {
        #region 自动生成的代码

        internal System.Windows.Controls.Grid LayoutRoot;

    

        internal System.Windows.Controls.ListBox shareList;

        /// <summary>
        /// Set on the first InitializeComponent call so later calls return without reloading the
        /// XAML.
        /// </summary>
        private bool _contentLoaded;

        /// <summary>
        /// 初始化组件
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/ExpressAssistant;component/View/ShareListUserControl.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
        
     
            this.shareList = ((System.Windows.Controls.ListBox)(this.FindName("shareList")));
        }
        #endregion

        #region 构造函数
        public ShareListUserControl()
        {
            InitializeComponent();
        }

        public ShareListUserControl(String expressName, String expressNumber)
        {
            InitializeComponent();
            this.ExpressName = expressName;
            this.ExpressNumber = expressNumber;
        }
        #endregion

        #region 属性
        public String ExpressName { get; set; }
        public String ExpressNumber { get; set; }
        #endregion

        #region 方法
        private void shareList_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            var t = sender as ListBox;
            var kd = App.ViewModel.KuaidiDatas;
            // Only the entry at index 0 of the view model's tracking data is used as the current
            // status.
            var input = string.Format("{0}{1}当前状态:{2},{3}。", this.ExpressName, this.ExpressNumber, kd[0].time, kd[0].context);
            // Row 0 sends by SMS and row 1 by email; any other index shares nothing.
            switch (t.SelectedIndex)
            {
                case 0:
                    GlobalFunctions.ShareWithSMS(input);
                    break;
                case 1:
                    GlobalFunctions.ShareWithEmail("", string.Format("{0}{1}当前状态", this.ExpressName, this.ExpressNumber), input);
                    break;
            }
            // Runs after every tap, whichever row was selected.
            WindowsPhone.Helpers.PopupManager.CloseMeAsPopup(this);
        }
        #endregion
    }
}
