/*
 * Editable user picker filled from Cache.UserList by user type. It offers two ways to load:
 * preselect a user by name, or start empty with a watermark. InitCtrl then wires the drop-down to
 * open on focus and while the selection changes.
 */
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Norsavo.LabManageSystem.UI.UserCtrl
{
    /// <summary>
    /// UserComboxControl.xaml 的交互逻辑
    /// </summary>
    public partial class UserComboxControl : UserControl
    {

        private List<UserModel> source = new List<UserModel>();

        /// <summary>
        /// Never returns null. With no selection it gives a placeholder whose Id is -1, and search
        /// panels pass that id on as is.
        /// </summary>
        public UserModel SelectUser
        {
            get
            {
                var item = this.cbUser.SelectedItem as UserModel;
                if (item == null)
                {
                    return new UserModel() { Id = -1 };
                }
                return item;
            }
        }

        public UserComboxControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Index 0 is the default. A name that is not found gives FindIndex -1, which falls back to
        /// 0. For example, users [x, y] with name "y" selects 1, and with name "z" selects 0.
        /// </summary>
        public void Load(string userName, int userType)
        {
            source = Cache.UserList.FindAll(s => s.UserType == userType);
            cbUser.ItemsSource = source;
            cbUser.SelectedIndex = 0;
            if (userName != null)
            {
                cbUser.SelectedIndex = source.FindIndex(user => user.UserName == userName);
                if (cbUser.SelectedIndex == -1)
                {
                    cbUser.SelectedIndex = 0;
                }
            }
            InitCtrl();
        }

        /// <summary>
        /// Starts with nothing selected (SelectedIndex -1), so SelectUser gives Id -1 until the
        /// user picks someone.
        /// </summary>
        public void Load(UserTypeEnum usertype, string water = null)
        {
            source = Cache.UserList.FindAll(s => s.UserType == Convert.ToInt32(usertype));
            cbUser.IsEditable = true;
            cbUser.ItemsSource = source;
            cbUser.SelectedIndex = -1;
            if (water != null)
            {
                MahApps.Metro.Controls.TextboxHelper.SetWatermark(cbUser, water);
            }
            InitCtrl();
            
        }

        /// <summary>
        /// The handlers are added on each Load call.
        /// </summary>
        private void InitCtrl()
        {
            cbUser.IsEditable = true;
            cbUser.IsTextSearchEnabled = true;

            cbUser.GotFocus += (s, e) =>
            {
                cbUser.IsDropDownOpen = true;
            };

            cbUser.LostFocus += (s, e) =>
            {
                cbUser.IsDropDownOpen = false;
            };

            // Keeps the list open as text search moves the selection while the user types.
            cbUser.SelectionChanged += (s, e) =>
            {
                cbUser.IsDropDownOpen = true;
            };
        }
    }
}
