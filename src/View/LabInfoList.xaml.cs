/*
 * Shows a full-screen list of labs that is driven by LabListViewModel, which is set as the
 * DataContext. From it the user can search, open a lab's picture, open a lab's courses and
 * experiments, and add, edit or delete labs through a right-click menu on the grid. The
 * constructor wires up the app bar and the search flyout and subscribes to messenger messages. The
 * Loaded handler then fills the list and the filter combo boxes. Grid clicks set SelectLab, which
 * HasEditAuth, Edit, Delete and the picture viewer all read, and closing the window drops the
 * messenger subscriptions.
 */
using GalaSoft.MvvmLight.Messaging;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Norsavo.LabManageSystem.UI.View
{
    /// <summary>
    /// LabInfoList.xaml 的交互逻辑
    /// </summary>
    public partial class LabInfoList : MetroWindow
    {
        /// <summary>
        /// 当前选中的实验室
        /// </summary>
        LabModel selectLab;
        private LabModel SelectLab
        {
            get { return selectLab; }
            set { selectLab = value; }
        }
        /// <summary>
        /// Created once for each window; every load, filter and delete goes through this instance.
        /// </summary>
        LabListViewModel vm = new LabListViewModel();

        //windows右键菜单项
        ContextMenuModel _addMenuItem;
        /// <summary>
        /// The add, edit and delete items are rebuilt by CreateContextMenuItems before each
        /// right-click menu is shown, so their visibility reflects the user and the SelectLab of
        /// that moment.
        /// </summary>
        ContextMenuModel _editMenuItem;
        ContextMenuModel _deleteMenuItem;

        public LabInfoList()
        {
            InitializeComponent();
            this.DataContext = vm;
            this.InitFullSreenWindowStyle();
            InitTopAppBar();
            RegisterMessage();
            // The search control passes its filter straight to the view model, and its close
            // action only hides the flyout that holds it.
            searchCtrl.Search = vm.LoadByFilter;
            searchCtrl.CloseCtrlAction = () => { searchParamterFlyout.IsOpen = false; };
        }

        /// <summary>
        /// 初始化顶部应用栏
        /// </summary>
        private void InitTopAppBar()
        {
            topAppBar.tbTitle.Text = "实验室管理";
            // Add, edit and delete are hidden: they are reached from the right-click menu.
            topAppBar.SearchAction = () => { searchParamterFlyout.IsOpen = true; };
            topAppBar.btnAdd.Visibility = System.Windows.Visibility.Collapsed;
            topAppBar.btnDelete.Visibility = System.Windows.Visibility.Collapsed;
            topAppBar.btnEdit.Visibility = System.Windows.Visibility.Collapsed;
            topAppBar.CloseAction = () => Close();
        }

        /// <summary>
        /// 注册消息
        /// </summary>
        private void RegisterMessage()
        {
            // Any LabModel broadcast, whatever its content, reloads the whole list rather than
            // updating a single row.
            Messenger.Default.Register<LabModel>(this, async e => { await vm.LoadAllLab(); });

            // Error messages from anywhere in the messenger are shown as a modal dialog with a
            // single confirm button.
            Messenger.Default.Register<ErrorInfo>(this, async e => { await this.ShowMessageAsync(e.ErrorTitle, e.ErrorDetail, MessageDialogStyle.Affirmative, new MetroDialogSettings() { AffirmativeButtonText = "确定" }); });
        }

        /// <summary>
        /// The three loads are awaited one after another: first the lab list, then the course
        /// options, then the experiment options for the search combo boxes.
        /// </summary>
        private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            await vm.LoadAllLab();
            CustomComboxExtension.InitStyle(searchCtrl.cbCourse, await vm.LoadLabCourse());
             CustomComboxExtension.InitStyle(searchCtrl.cbExperiment, await vm.LoadLabExperiment());
        }

        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            #region 图片查看
            // Nothing opens when no lab is selected or the selected lab has no picture; otherwise
            // PictureView is shown for that lab's Id.
            if (SelectLab == null || !SelectLab.HasPic)
            {
                return;
            }
            PictureView windows = new PictureView();
            windows.Init(PictureType.Lab, SelectLab.Id.Value, false);
            windows.Show();
            #endregion
        }

        
        /// <summary>
        /// 此用户对于当前记录是否拥有修改权限
        /// </summary>
        /// <returns></returns>
        private bool HasEditAuth()
        {
            // Administrators may change any lab. Lab teachers may change only labs whose Teacher
            // equals their own user name; with no lab selected they may change none.
            return (Cache.CurrentUserAuthority.IsAdmin || (Cache.CurrentUserAuthority.IsLabTeacher && SelectLab != null && SelectLab.Teacher == Cache.CurrentUser.UserName));
        }

        


        #region 右键菜单
        private void dgTable_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Hit-tests the row under the cursor. The row is then found by Id rather than by
            // reference, selected and given the edit menu. A click off any lab clears the
            // selection and shows the add menu, and a lab whose Id is not in Items leaves the
            // selection unchanged.
            object item = CtrlHelper.GetElementFromPoint(sender as ItemsControl, e.GetPosition((ItemsControl)sender));
            if (item != null && item is LabModel)
            {
                // Walks the grid's Items and compares each Id with the hit item's Id, so the row
                // index to select is found by value.
                for (int i = 0; i < dgTable.Items.Count; i++)
                {
                    if ((dgTable.Items[i] as LabModel).Id == (item as LabModel).Id)
                    {
                        dgTable.SelectedIndex = i;
                        SelectLab = dgTable.Items[i] as LabModel;
                        CreateContextMenuItems();
                        ShowEditMenu();
                        return;
                    }
                }
                return;
            }
            // A right-click on empty space or on a non-lab element clears the grid selection and
            // offers only the add item.
            dgTable.SelectedIndex = -1;
            CreateContextMenuItems();
            ShowAddMenu();
        }

        private void dgTable_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            object item = CtrlHelper.GetElementFromPoint(sender as ItemsControl, e.GetPosition((ItemsControl)sender));
            // A click off any row clears the grid selection, while SelectLab keeps its previous
            // value; a hit that is not a LabModel sets SelectLab to null.
            if(item == null )
            {
                dgTable.SelectedIndex = -1;
                return;
            }
            SelectLab = item as LabModel;
        }

       
        /// <summary>
        /// 显示添加菜单
        /// </summary>
        private List<ContextMenuModel> ShowAddMenu()
        {
            // Builds a one-item menu and attaches it to dgTable through CtrlHelper, replacing
            // whatever menu was there before.
            List<ContextMenuModel> models = new List<ContextMenuModel>();
            models.Add(_addMenuItem);
            CtrlHelper.CreateContextMenu(dgTable, models);
            return models;
        }

        /// <summary>
        /// 显示操作菜单
        /// </summary>
        private List<ContextMenuModel> ShowEditMenu()
        {
            // Same as ShowAddMenu, but it attaches the edit and delete items instead.
            List<ContextMenuModel> models = new List<ContextMenuModel>();
            models.Add(_editMenuItem);
            models.Add(_deleteMenuItem);
            CtrlHelper.CreateContextMenu(dgTable, models);
            return models;
        }
        
        
        #region 右键菜单点击事件处理方法

        /// <summary>
        /// 右键菜单
        /// </summary>
        private void CreateContextMenuItems()
        {
           

            _addMenuItem = new ContextMenuModel();
            _addMenuItem.Header = "新建";
            // HasEditAuth is evaluated once per item at build time; because all three calls read
            // the same user and SelectLab, the three items are always shown or hidden together.
            _addMenuItem.IsVisiable = HasEditAuth();
            _addMenuItem.ClickAction = () => { Add(); };

            _editMenuItem = new ContextMenuModel();
            _editMenuItem.Header = "修改";
            _editMenuItem.IsVisiable = HasEditAuth();
            _editMenuItem.ClickAction = () => { Edit(); };

            _deleteMenuItem = new ContextMenuModel();
            _deleteMenuItem.Header = "删除";
            _deleteMenuItem.IsVisiable = HasEditAuth();
            _deleteMenuItem.ClickAction = () => { Delete(); };
        }

        /// <summary>
        /// 添加
        /// </summary>
        private void Add()
        {
            // Opens the detail window modally with its default view model and no lab passed in;
            // this method performs no permission check of its own.
            LabInfoDetail detail = new LabInfoDetail();
            detail.ShowDialog();
        }

        /// <summary>
        /// 删除
        /// </summary>
        private async void Delete()
        {
            if (SelectLab == null)
            {
                return;
            }
            // Permission is checked again here, so a non-owner who reaches this method gets an
            // explanatory message naming the lab's teacher instead of a deletion.
            if (!HasEditAuth())
            {
                await this.ShowMessageAsync("温馨提示", $"您无法删除实验室 “{SelectLab.Name}” ，请联系实验室老师 {SelectLab.Teacher} 进行删除操作", MessageDialogStyle.Affirmative, new MetroDialogSettings() { AffirmativeButtonText = "确定" });
                return;
            }
            // Only an explicit Negative result cancels; the Affirmative result, or any other
            // result, goes on to delete.
            if (await this.ShowMessageAsync("温馨提示", $"您确认要删除实验室 “{SelectLab.Name}” 吗？", MessageDialogStyle.AffirmativeAndNegative, new MetroDialogSettings() { AffirmativeButtonText = "确定", NegativeButtonText = "取消" }) != MessageDialogResult.Negative)
            {
                vm.DeleteLab(SelectLab);
            }
        }

        /// <summary>
        /// 编辑
        /// </summary>
        private async void Edit()
        {
            if (SelectLab == null)
            {
                return;
            }
            if (!HasEditAuth())
            {
                await this.ShowMessageAsync("温馨提示", $"您无法修改实验室 “{SelectLab.Name}” ，请联系实验室老师 {SelectLab.Teacher} 进行修改操作", MessageDialogStyle.Affirmative, new MetroDialogSettings() { AffirmativeButtonText = "确定" });
                return;
            }
            LabInfoDetail detail = new LabInfoDetail();
            // The dialog receives the result of SelectLab.Clone cast to LabModel, not the grid's
            // object itself.
            detail.VM.Lab = (this.SelectLab.Clone(typeof(LabModel))) as LabModel;
            detail.ShowDialog();
        }

        #endregion

        #endregion

        private void MetroWindow_Closed(object sender, EventArgs e)
        {
            // Removes every messenger registration made for this window, so the reload and error
            // handlers stop firing after it closes.
            Messenger.Default.Unregister(this);
        }

        
        private void TextBlock_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void TextBlock_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The lab comes from the clicked TextBlock's DataContext, not from SelectLab, so this
            // works even when no row has been selected.
            LabModel lab = (e.Source as TextBlock).DataContext as LabModel;
            LabCourseExperiment experiment = new LabCourseExperiment();            
            experiment.Bind(lab);
            experiment.Show();
        }
    }
}
