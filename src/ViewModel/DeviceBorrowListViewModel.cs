/*
 * Loads device borrow records from a web service into a bindable list, and deletes records. Each
 * load runs through DoBusyWork, then HandleResult either replaces BorrowList with the returned
 * data or sends the error through the MVVM Light messenger. Which records a plain load fetches
 * depends on whether the cached current user is an admin. A deletion removes the item locally only
 * after the service reports no error.
 */
using System.Collections.Generic;
using Norsavo.LabManageSystem.UI.Common.Cache;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Services;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Norsavo.LabManageSystem.UI.ViewModel
{
    /// <summary>
    /// 设备借用记录
    /// </summary>
    public class DeviceBorrowListViewModel : BaseViewModel
    {
        private DeviceBorrowWebService webService;

        public DeviceBorrowListViewModel()
        {
            webService = new DeviceBorrowWebService();
            // Starts with an empty collection so bindings have a list before any load completes.
            BorrowList = new ObservableCollection<DeviceBorrowModel>();
        }

        /// <summary>
        /// 设备借用记录列表
        /// </summary>
        private ObservableCollection<DeviceBorrowModel> borrowList;

        public ObservableCollection<DeviceBorrowModel> BorrowList
        {
            get => borrowList;
            set => SetProperty(ref borrowList, value);
        }

        /// <summary>
        /// 加载所有设备借用列表
        /// </summary>
        public async void LoadBorrowRecordList()
        {
            var result = await DoBusyWork(LoadBorrowRecords);
            HandleResult(result);
        }

        /// <summary>
        /// Admins get every record, and other users get only the records tied to the current user
        /// id.
        /// </summary>
        private async Task<ResponseResult<List<DeviceBorrowModel>>> LoadBorrowRecords()
        {
            ResponseResult<List<DeviceBorrowModel>> result;
            //管理员加载所有列表
            if (Cache.CurrentUserAuthority.IsAdmin)
            {
                 result = await webService.LoadAll();
            }
            else
            {   //普通用户加载自己的记录
                result = await webService.LoadByCurrentUserId();
            }
            return result;
        }

        /// <summary>
        /// Handles its result the same way as the plain load, but the service filters by user name
        /// and the two status codes.
        /// </summary>
        public async void LoadBorrowRecordListByFilter(string userName, int approveStatus, int returnStatus)
        {
            var result = await DoBusyWork(async () =>
            {
                return await webService.LoadByFilter(userName, approveStatus, returnStatus);
            });
            HandleResult(result);
        }

        public void HandleResult(ResponseResult<List<DeviceBorrowModel>> result)
        {
            if (result.Error == null)
            {
                // Replaces the whole collection through the setter instead of changing the
                // existing one.
                BorrowList = new ObservableCollection<DeviceBorrowModel>(result.Data);
            }
            else
            {
                // 显示错误信息
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(result.Error);
            }
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="model"></param>
        public async void DeleteBorrowRecord(DeviceBorrowModel model)
        {
            var result = await DoBusyWork(async () =>
            {
                return await webService.DeleteBorrowRecord((int)model.Id);

            });

            if (result.Error == null)
            {
                // Removes the same instance that was passed in, and only when the service call
                // returned no error.
                BorrowList.Remove(model);
            }
            else
            {
                // 显示错误信息
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(result.Error);
            }
        }
    }
}
