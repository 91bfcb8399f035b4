/*
 * Runs asynchronous view-model work under a busy flag: DoBusyWork sets IsBusy, awaits the supplied
 * task and clears the flag in finally, so a call made while another is running is skipped rather
 * than queued. IsBusy is written through SetProperty so bindings can follow it, and UserAuthority
 * reads the cached current user's authority.
 */
using GalaSoft.MvvmLight;
using MahApps.Metro.Controls;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;
using System;
using System.Threading.Tasks;

namespace Norsavo.LabManageSystem.UI.ViewModel
{
    public class BaseViewModel : BindableBase
    {
        /// <summary>
        /// 主窗体，为了让类的子类快速使用窗体执行操作，比如:初始化时提示后，关闭当前窗体，打开其他窗体
        /// </summary>
        public MetroWindow metroWindows;

        /// <summary>
        /// 是否执行忙碌任务
        /// </summary>
        private bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                this.SetProperty<bool>(ref isBusy, value, "IsBusy");
            }
        }

        public BaseViewModel()
        {
            IsBusy = false;
        }

        /// <summary>
        /// 当前用户的权限信息
        /// </summary>
        public UserAuthority UserAuthority
        {
            get { return Cache.CurrentUserAuthority; }
        }


        public async Task<T> DoBusyWork<T>(Func<Task<T>> task)
        {
            // While busy the task is never invoked and default(T) is returned, so a caller cannot
            // tell a skipped call from a real default result.
            if (IsBusy)
            {
                return default(T);
            }

            IsBusy = true;

            try
            {
                return await task();
            }
            finally
            {
                // Clearing in finally keeps the flag from staying true when the task throws; the
                // exception still reaches the caller.
                IsBusy = false;
            }
        }

        public async Task DoBusyWork(Func<Task> task)
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                await task();
            }
            finally
            {
                IsBusy = false;
            }
        }

    }
}
