/*
 * Holds the lab booking records shown to the current user and keeps them in step with the booking
 * web service. Each load picks its query from the cached user's role (admin first, then lab
 * teacher, then applicant), runs it through DoBusyWork and passes the response to HandleResult.
 * Deletes call the server first and change the local list only when no error comes back. The load
 * and delete methods are async void, so callers cannot await them.
 */
using GalaSoft.MvvmLight.Messaging;
using Norsavo.LabManageSystem.UI.Common.Cache;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Norsavo.LabManageSystem.UI.ViewModel
{
    public class LabBookingListViewModel : BaseViewModel
    {
        private ObservableCollection<LabBookingModel> labBookingList;

        public ObservableCollection<LabBookingModel> LabBookingList
        {
            get { return labBookingList; }
            set { SetProperty(ref labBookingList, value); }
        }

        private LabBookingWebServcie webService = new LabBookingWebServcie();

        public LabBookingListViewModel()
        {
            // Starts with an empty list so the delete methods and any reader see no null before
            // the first load.
            LabBookingList = new ObservableCollection<LabBookingModel>();
        }

        /// <summary>
        /// 加载用户预约列表
        /// </summary>
        public async void LoadLabBookingByCurrentUser()
        {
            var list = await DoBusyWork(async () =>
            {
                ResponseResult<List<LabBookingModel>> result;
                // Admin is checked first, so a user who is both admin and lab teacher gets every
                // booking.
                if (Cache.CurrentUserAuthority.IsAdmin)
                {
                    result = await webService.LoadAllLabBooking();
                }
                else if (Cache.CurrentUserAuthority.IsLabTeacher)
                {
                    result = await webService.LoadLabBookingByApprover(Cache.CurrentUser.UserName);
                }
                else
                {
                    result = await webService.LoadLabBookingByApplicant(Cache.CurrentUser.UserName);
                }
                return result;
            });
            HandleResult(list);
        }

        /// <summary>
        /// 条件筛选预约记录
        /// </summary>
        /// <param name="labId"></param>
        /// <param name="course"></param>
        /// <param name="experiment"></param>
        /// <param name="status"></param>
        public async void LoadLabBookingByFilter(int labId, string course, string experiment, int status)
        {
            var list = await DoBusyWork(async () =>
            {
                ResponseResult<List<LabBookingModel>> result;
                if (Cache.CurrentUserAuthority.IsAdmin)
                {
                    // Admins pass no user name, lab teachers pass theirs as the second argument
                    // and other users as the first; the filter values go through unchanged.
                    result = await webService.LoadLabBookingByFilter(null, null, course, experiment, status, labId);
                }
                else if (Cache.CurrentUserAuthority.IsLabTeacher)
                {
                    result = await webService.LoadLabBookingByFilter(null, Cache.CurrentUser.UserName, course, experiment, status, labId);
                }
                else
                {
                    result = await webService.LoadLabBookingByFilter(Cache.CurrentUser.UserName, null, course, experiment, status, labId);
                }
                return result;
            });
            HandleResult(list);
        }

        /// <summary>
        /// 加载未阅读预约数量
        /// </summary>
        /// <returns></returns>
        public async Task<int> LoadUnReadLabBookingCount()
        {
            // Only lab teachers get a count; every other role, and any response carrying an Error,
            // yields 0.
            if (Cache.CurrentUserAuthority.IsLabTeacher)
            {
                // The count is how many records this fixed filter returns: the teacher's name in
                // the second slot, no course or experiment, status 0 and lab id -1.
                var result = await webService.LoadLabBookingByFilter(null, Cache.CurrentUser.UserName, null, null, 0, -1);
                if (result.Error == null)
                {
                    return result.Data.Count;
                }
            }
            return 0;
        }

        private void HandleResult(ResponseResult<List<LabBookingModel>> result)
        {
            if (result.Error == null)
            {
                // Replaces the whole collection rather than refilling it; on error the previous
                // list stays as it was and the error is broadcast.
                LabBookingList = new ObservableCollection<LabBookingModel>(result.Data);
            }
            else
            {
                Messenger.Default.Send(result.Error);
            }
        }

        /// <summary>
        /// 删除列表操作中的预约记录
        /// </summary>
        /// <param name="model"></param>
        public async void DeleteLabBooking(LabBookingModel model)
        {
            // A null model is ignored with no server call.
            if (model != null)
            {
                var result = await DoBusyWork(async () =>
                {
                    return await webService.DeleteLabBooking(model.Id.Value);
                });

                if (result.Error != null)
                {
                    Messenger.Default.Send(result.Error);
                    return;
                }
                // Runs only after the server reports no error, so a failed delete leaves the row
                // in the list.
                LabBookingList.Remove(model);
            }
        }

        public async void DeleteLabBookings(List<LabBookingModel> models)
        {
            if (models.Count == 0) return;
            List<int> ids = new List<int>();
            foreach (var item in models)
            {
                // Every model needs an Id; a null Id throws at .Value before any request is sent.
                ids.Add(item.Id.Value);
            }
            var result = await DoBusyWork(async () =>
            {
                return await webService.DeleteLabBookings(ids);
            });

            if (result.Error != null)
            {
                Messenger.Default.Send(result.Error);
                return;
            }
            // Remove returns false and changes nothing for a model not in the list.
            for (int i = models.Count - 1; i >= 0; i--)
            {
                LabBookingList.Remove(models[i]);
            }
        }
    }
}
