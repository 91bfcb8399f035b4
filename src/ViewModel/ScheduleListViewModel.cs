/*
 * Holds a list of schedules fetched from a web service and lets the view load, delete, open and
 * export the files behind each schedule. Every load runs through DoBusyWork and then HandleResult,
 * which swaps in a new collection on success or sends the error over the default Messenger on
 * failure. Opening a file downloads it only when its local path doesn't exist yet, and keeps the
 * downloaded bytes on the model. Most operations are async void, so callers cannot await them or
 * see when they finish.
 */
using GalaSoft.MvvmLight.Messaging;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Norsavo.LabManageSystem.UI.ViewModel
{
    public class ScheduleListViewModel : BaseViewModel
    {
        #region 属性
        private ObservableCollection<ScheduleModel> scheduleList;
        /// <summary>
        /// 课表列表
        /// </summary>
        public ObservableCollection<ScheduleModel> ScheduleList
        {
            get { return scheduleList; }
            // SetProperty raises the change notification, so assigning a whole new collection
            // makes the bound view pick it up.
            set { SetProperty<ObservableCollection<ScheduleModel>>(ref scheduleList, value, "ScheduleList"); }
        }


        private ScheduleType scheduleType;
        /// <summary>
        /// 课表类型
        /// </summary>
        public ScheduleType ScheduleType
        {
            get { return scheduleType; }
            // Unlike ScheduleList, this setter raises no change notification, so a bound view
            // isn't told when the value changes.
            set { scheduleType = value; }
        } 
        #endregion

        #region 成员变量
        /// <summary>
        /// A single service instance is shared by every load, delete and download in this view
        /// model.
        /// </summary>
        private ScheduleWebService webService = new ScheduleWebService();
        #endregion

        #region 构造方法
        public ScheduleListViewModel()
        {
            // Starts empty so the list is never null before the first load completes.
            this.ScheduleList = new ObservableCollection<ScheduleModel>();
        } 
        #endregion

        #region 操作
        #region 加载数据
        /// <summary>
        /// 加载数据
        /// </summary>
        public void Load()
        {
            // Always loads every schedule; the filtered and per-teacher loads have to be called
            // directly.
            this.LoadAll();
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        public async void LoadByFilter( int userId, int schoolYear, int term)
        {
            // The method returns to its caller at this await, so the caller can't tell when the
            // list has been replaced.
            var result = await DoBusyWork<ResponseResult<List<ScheduleModel>>>(async () =>
            {
                return await webService.LoadScheduleByFilter(userId, schoolYear, term);
            });
            HandleResult(result);
        }
        /// <summary>
        /// 加载所有课表信息
        /// </summary>
        public async void LoadAll()
        {
            var result = await DoBusyWork<ResponseResult<List<ScheduleModel>>>(async () =>
            {
                return await webService.LoadAllSchedule();
            });

            HandleResult(result);
        }
        /// <summary>
        /// 加载指定老师的课表信息
        /// </summary>
        /// <param name="teacherId">老师标识</param>
        public async void LoadByTeacher(int teacherId)
        {
            var result = await DoBusyWork<ResponseResult<List<ScheduleModel>>>(async () =>
            {
                return await webService.LoadScheduleByTeacher(teacherId);
            });

            this.HandleResult(result);
        }
        /// <summary>
        /// 处理加载课表信息返回的结果
        /// </summary>
        /// <param name="result">返回结果</param>
        void HandleResult(ResponseResult<List<ScheduleModel>> result)
        {
            // A null Error counts as success, and Data becomes the new list content.
            if (result.Error == null)
            {
                //成功
                this.ScheduleList.Clear();
                // Clearing first empties the old collection for anything still holding it; the
                // replacement then raises a ScheduleList change. A null Data would make the
                // ObservableCollection constructor throw.
                this.ScheduleList = new ObservableCollection<ScheduleModel>(result.Data);
            }
            else
            {
                //失败
                Messenger.Default.Send<ErrorInfo>(result.Error);
            }
        }
        #endregion

        #region 删除课程表
        /// <summary>
        /// 删除课程表
        /// </summary>
        /// <param name="model"></param>
        public async void DeleteSchedule(ScheduleModel model)
        {
            // A null model returns quietly without sending any request.
            if (model == null)
                return;
            var result = await DoBusyWork<ResponseResult>(async () =>
            {
                // Id must have a value here; Value throws if the model was never assigned one. The
                // two file names are passed so the server side can remove the related files too.
                return await webService.DeleteSchedule(model.Id.Value, model.ScheduleFileName, model.TaskFileName);
            });
            // The row is removed only after the server reports success, so a failed delete leaves
            // the list unchanged.
            if (result.Error != null)
            {
                //失败
                Messenger.Default.Send<ErrorInfo>(result.Error);
            }
            else
            {
                //成功
                this.ScheduleList.Remove(model);
            }
        }
        #endregion

        #region 打开文件
        /// <summary>
        /// 打开教学任务书
        /// </summary>
        /// <param name="model"></param>
        public async void OpenTaskFile(ScheduleModel model)
        {
            ResponseResult<byte[]> result = null;
            // The local copy acts as a cache: when it exists, the file is opened without
            // contacting the server.
            if (!File.Exists(model.LocalTaskFilePath))
            {
                result = await DoBusyWork<ResponseResult<byte[]>>(async () =>
                {
                    return await webService.LoadFileBytes(model.TaskFileName);
                });
                if (result.Error != null)
                {
                    //失败
                    Messenger.Default.Send<ErrorInfo>(result.Error);
                    // Returning here means nothing is written to disk and nothing is launched
                    // after a failed download.
                    return;
                }
                //保存文件
                model.TaskFileBytes = result.Data;
                FileHelper.SaveFile(model.LocalTaskFilePath, model.TaskFileBytes);
            }
            // Marked read-only before launching, so the opened program can't save changes over the
            // cached copy in place.
            File.SetAttributes(model.LocalTaskFilePath, FileAttributes.ReadOnly);
            // Starting a process on a file path opens it with whatever application is associated
            // with its extension.
            Process.Start(model.LocalTaskFilePath);
        }
        /// <summary>
        /// 打开课程表
        /// </summary>
        /// <param name="model"></param>
        public async void OpenScheduleFile(ScheduleModel model)
        {
            ResponseResult<byte[]> result = null;
            // Same cache-then-open flow as the task file, using the schedule file's local path and
            // server name.
            if (!File.Exists(model.LocalScheduleFilePath))
            {
                result = await DoBusyWork<ResponseResult<byte[]>>(async () =>
                {
                    return await webService.LoadFileBytes(model.ScheduleFileName);
                });

                if (result.Error != null)
                {
                    //失败
                    Messenger.Default.Send<ErrorInfo>(result.Error);
                    return;
                }
                //保存文件
                model.ScheduleFileBytes = result.Data;
                FileHelper.SaveFile(model.LocalScheduleFilePath, model.ScheduleFileBytes);
            }
            File.SetAttributes(model.LocalScheduleFilePath, FileAttributes.ReadOnly);
            Process.Start(model.LocalScheduleFilePath);
        }
        #endregion

        #region 导出文件
        /// <summary>
        /// 导出所有文件
        /// </summary>
        /// <param name="path">导出路径</param>
        public async Task ExportFile(string path)
        {
            // One result variable is reused for every download in the loop.
            ResponseResult<byte[]> result = null;
            foreach (var model in this.ScheduleList)
            {
                // The export name joins creator, school year text with "学年" removed, term text and
                // lab name; a year entry "X学年" with creator A, term T and lab L gives
                // "A_X_T_L.xls". Two schedules with the same four values get the same name.
                string fileName = string.Format("{0}_{1}_{2}_{3}.xls", model.CreateUserName, new SchoolYearList()[model.SchoolYear].Replace("学年",""), new TermList()[model.Term], model.LabName);
                //复制教学任务书
                if (!File.Exists(model.LocalTaskFilePath))
                {
                    result = await DoBusyWork<ResponseResult<byte[]>>(async () =>
                    {
                        return await webService.LoadFileBytes(model.TaskFileName);
                    });
                    if (result.Error != null)
                    {
                        //失败
                        Messenger.Default.Send<ErrorInfo>(result.Error);
                        // A failed download stops the whole export; files already written stay in
                        // the folder and the remaining schedules are skipped.
                        break;
                    }
                    model.TaskFileBytes = result.Data;
                    // Downloaded bytes go only to the export folder under the 教学任务书_ prefix, not
                    // to the local cache path, so a later open or export downloads them again.
                    FileHelper.SaveFile(string.Format("{0}//教学任务书_{1}",path,fileName), model.TaskFileBytes);
                }
                else
                {
                    // File.Copy without the overwrite flag throws an IOException when the target
                    // already exists, for example when exporting twice to the same folder.
                    System.IO.File.Copy(model.LocalTaskFilePath, string.Format("{0}//教学任务书_{1}", path, fileName));
                }
                //复制课程表
                if (!File.Exists(model.LocalScheduleFilePath))
                {
                    result = await DoBusyWork<ResponseResult<byte[]>>(async () =>
                    {
                        return await webService.LoadFileBytes(model.ScheduleFileName);
                    });

                    // Same failure handling as the task file: the error is reported and the loop
                    // ends.
                    if (result.Error != null)
                    {
                        //失败
                        Messenger.Default.Send<ErrorInfo>(result.Error);
                        break;
                    }
                    model.ScheduleFileBytes = result.Data;
                    // Schedule files use the 教学课表_ prefix, so they sit beside the matching task
                    // file with the same base name.
                    FileHelper.SaveFile(string.Format("{0}//教学课表_{1}", path, fileName), model.ScheduleFileBytes);
                }
                else
                {
                    // Like the task file copy, this throws if a file with the same name is already
                    // in the export folder.
                    System.IO.File.Copy(model.LocalScheduleFilePath, string.Format("{0}//教学课表_{1}", path, fileName));
                }
            }
        }
        #endregion
        #endregion
    }
}
