/*
 * Creates or edits a teaching schedule record that carries two Excel attachments: a schedule sheet
 * and a task sheet. OpenScheduleFile and OpenTaskFile give the user a local copy to edit. That
 * copy is either a fresh GUID-named copy of a template, or the record's existing local file, which
 * is first downloaded if it is missing. AddOrUpdate then reads those local files into byte arrays
 * on Schedule and sends the record through ScheduleWebService, adding it when Schedule.Id is null
 * and updating it otherwise. Outcomes leave only as Messenger messages, and the two selection
 * flags decide which files are read before saving.
 */
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Messages;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Web;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.Controls;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;

namespace Norsavo.LabManageSystem.UI.ViewModel
{
    public class ScheduleDetailViewModel : BaseViewModel
    {

        private ScheduleType type;
        /// <summary>
        /// 排课类型（新建排课 or 更新排课）
        /// </summary>
        public ScheduleType Type
        {
            get { return type; }
            set { type = value; }
        }

        private ScheduleModel schedule;
        /// <summary>
        /// 排课
        /// </summary>
        public ScheduleModel Schedule
        {
            get { return schedule; }
            set { SetProperty(ref schedule, value); }
        }

        private ScheduleWebService scheduleWebService = new ScheduleWebService();
        private LabInfoWebService labWebService = new LabInfoWebService();

        public ScheduleDetailViewModel()
        {
            // A new record starts with Term and SchoolYear at -1 and a GUID file name with no
            // extension. Cache.CurrentUser must already be set, because its Id and UserName are
            // copied here.
            Schedule = new ScheduleModel()
            {
                Term = -1,
                SchoolYear = -1,
                CreateTime = DateTime.Now.ToShortDateString(),
                CreateUserId = Cache.CurrentUser.Id,
                CreateUserName = Cache.CurrentUser.UserName,
                ScheduleFileName = Guid.NewGuid().ToString()
            };
        }

        /// <summary>
        /// 加载实验室
        /// </summary>
        public async Task<List<LabModel>> LoadLabInfo()
        {
            // On a service error, the error is broadcast and null is returned, so callers must
            // check for null before using the list.
            ResponseResult<List<LabModel>> response = await DoBusyWork(async () =>
            {
                return await labWebService.LoadAllLab();
            });
            if (response.Error != null)
            {
                Messenger.Default.Send(new ScheduleDetailErrorInfo(response.Error));
                return null;
            }
            else
            {
                return response.Data;
            }
        }

        /// <summary>
        /// Each flag is set once the user has opened the matching attachment in this view model. No
        /// shown code clears either flag.
        /// </summary>
        private bool isAlreadySelectScheduelFile = false;
        private bool isAlreadySelectTaskFile = false;

        /// <summary>
        /// 新建（修改）教学课表
        /// </summary>
        public async void AddOrUpdate()
        {
            // A null Id means the record has never been saved, so both attachments must have been
            // opened before an add is allowed.
            if (Schedule.Id == null)
            {
                if (!isAlreadySelectScheduelFile)
                {
                    Messenger.Default.Send(new ScheduleDetailErrorInfo(new ErrorInfo()
                    {
                        ErrorTitle = "温馨提示",
                        ErrorDetail = "请录入教学课表，再进行保存操作"
                    }));
                    return;
                }

                if (!isAlreadySelectTaskFile)
                {
                    Messenger.Default.Send(new ScheduleDetailErrorInfo(new ErrorInfo()
                    {
                        ErrorTitle = "温馨提示",
                        ErrorDetail = "请录入教学任务书，再进行保存操作"
                    }));
                    return;
                }

                // The read helpers send their own error message, so returning here without another
                // message keeps the user from seeing the error twice.
                if (!GetScheduleFileBytes())
                {
                    return;
                }

                if (!GetTaskFileBytes())
                {
                    return;
                }

                await Add();
            }
            else
            {
                // On update, only attachments opened in this session are re-read. Any attachment
                // that was not opened keeps whatever bytes the model already holds and is sent as
                // is.
                if (isAlreadySelectScheduelFile)
                {
                    if (!GetScheduleFileBytes())
                    {
                        return;
                    }
                }

                if (isAlreadySelectTaskFile)
                {
                    if (!GetTaskFileBytes())
                    {
                        return;
                    }
                }

                await Update();
            }
        }



        /// <summary>
        /// 修改排课
        /// </summary>
        /// <returns></returns>
        async Task Update()
        {
            ResponseResult response = await DoBusyWork(async () =>
            {
                return await scheduleWebService.UpdateSchedule(Schedule);
            });
            if (response.Error != null)
            {
                Messenger.Default.Send(new ScheduleDetailErrorInfo(response.Error));
            }
            else
            {
                Messenger.Default.Send(new CloseWindowMessage());
                // The window is closed first, then the saved Schedule instance is broadcast so
                // that listeners can take the updated record.
                Messenger.Default.Send(this.Schedule);
            }
        }

        /// <summary>
        /// 添加排课
        /// </summary>
        /// <returns></returns>
        async Task Add()
        {
            ResponseResult<int> response = await DoBusyWork(async () =>
            {
                return await scheduleWebService.AddSchedule(Schedule);
            });
            if (response.Error != null)
            {
                Messenger.Default.Send(new ScheduleDetailErrorInfo(response.Error));
            }
            else
            {
                // The server's new Id is stored on the record, so a later AddOrUpdate on this same
                // view model would take the update path.
                Schedule.Id = response.Data;
                Messenger.Default.Send(new CloseWindowMessage());
                Messenger.Default.Send(this.Schedule);
            }
        }

        /// <summary>
        /// 调用Excel，编辑排课表
        /// </summary>
        public void OpenScheduleFile()
        {
            // A null local path means no copy of this attachment exists for the record yet, so the
            // template is copied. Otherwise the known path is reopened through EditFile.
            if (Schedule.LocalScheduleFilePath == null)
            {
                OpenNewFile(0);
            }
            else
            {
                EditFile(0);
            }

            // EditFile is async void and is not awaited, so this flag is set before any download
            // inside it has finished.
            isAlreadySelectScheduelFile = true;
        }

        /// <summary>
        /// 调用Excel，编辑排课任务书
        /// </summary>
        public void OpenTaskFile()
        {
            if (Schedule.LocalTaskFilePath == null)
            {
                OpenNewFile(1);
            }
            else
            {
                EditFile(1);
            }

            isAlreadySelectTaskFile = true;
        }

        /// <summary>
        /// 开启新的附件文件
        /// </summary>
        private void OpenNewFile(int type)
        {
            // Type 0 selects the schedule sheet; any other value selects the task sheet.
            if (type == 0)
            {
                // 复制一份新的Excel文件
                Schedule.ScheduleFileName = Guid.NewGuid().ToString() + ".xls";
                // The path is built by plain string concatenation, so DownloadFilePath must end
                // with a separator. For example, "C:\dl\" plus "abc.xls" gives "C:\dl\abc.xls".
                Schedule.LocalScheduleFilePath = Constants.DownloadFilePath + Schedule.ScheduleFileName;
                // File.Copy throws if the target already exists. The fresh GUID name makes it a
                // new path each time.
                File.Copy(Constants.ScheduleFilePath, Schedule.LocalScheduleFilePath);
                // 打开Excel并修改
                Process.Start(Schedule.LocalScheduleFilePath);
            }
            else
            {
                // 复制一份新的Excel文件
                Schedule.TaskFileName = Guid.NewGuid().ToString() + ".xls";
                Schedule.LocalTaskFilePath = Constants.DownloadFilePath + Schedule.TaskFileName;
                File.Copy(Constants.TeachTaskFilePath, Schedule.LocalTaskFilePath);
                // 打开Excel并修改
                Process.Start(Schedule.LocalTaskFilePath);
            }
        }

        /// <summary>
        /// Callers cannot await this method, and an exception from the file or process calls is
        /// raised on the caller's synchronization context instead of being returned.
        /// </summary>
        private async void EditFile(int type)
        {
            string fileName = string.Empty;
            // The file name is the server-side key used for the download, and the file path is
            // where the local copy lives. Both follow the same type switch as OpenNewFile.
            if (type == 0)
            {
                fileName = Schedule.ScheduleFileName;
            }
            else
            {
                fileName = Schedule.TaskFileName;
            }

            string filePath = string.Empty;
            if (type == 0)
            {
                filePath = Schedule.LocalScheduleFilePath;
            }
            else
            {
                filePath = Schedule.LocalTaskFilePath;
            }

            // When the local copy is absent, it is fetched by name and written to the expected
            // path. If the fetch fails, the error is broadcast and nothing is opened.
            if (!File.Exists(filePath))
            {
                ResponseResult<byte[]> response = await DoBusyWork(async () =>
                {
                    return await scheduleWebService.LoadFileBytes(fileName);
                });
                if (response.Error != null)
                {
                    Messenger.Default.Send(new ScheduleDetailErrorInfo(response.Error));
                    return;
                }
                FileHelper.SaveFile(filePath, response.Data);
            }
            // 去掉只读和隐藏属性
            File.SetAttributes(filePath, File.GetAttributes(filePath) & ~(FileAttributes.ReadOnly | FileAttributes.Hidden));
            // 打开Excel并修改
            Process.Start(filePath);
        }

        /// <summary>
        /// 获取排课计划
        /// </summary>
        public bool GetScheduleFileBytes()
        {
            try
            {
                // Any exception from reading, including one caused by a null path, becomes the
                // same prompt to save and close the attachment, and returning false stops the
                // save.
                Schedule.ScheduleFileBytes = FileHelper.GetFile(Schedule.LocalScheduleFilePath);
                return true;
            }
            catch
            {
                Messenger.Default.Send(new ScheduleDetailErrorInfo(new ErrorInfo()
                {
                    ErrorTitle = "保存失败",
                    ErrorDetail = "请保存并关闭附件后，再进行保存操作"
                }));
                return false;
            }
        }

        /// <summary>
        /// 获取任务书
        /// </summary>
        public bool GetTaskFileBytes()
        {
            try
            {
                // The task sheet uses the same rule: on any read failure, the user is prompted and
                // AddOrUpdate returns without calling the service.
                Schedule.TaskFileBytes = FileHelper.GetFile(Schedule.LocalTaskFilePath);
                return true;
            }
            catch
            {
                Messenger.Default.Send(new ScheduleDetailErrorInfo(new ErrorInfo()
                {
                    ErrorTitle = "保存失败",
                    ErrorDetail = "请保存并关闭附件后，再进行保存操作"
                }));
                return false;
            }
        }
    }
}
