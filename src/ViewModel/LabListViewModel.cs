/*
 * Holds the lab list a view shows and fills it from two sources. LoadAllLab reads the "labInfo"
 * table through CloudantHelper on a worker task, while LoadByFilter queries LabInfoWebService and
 * passes the response to HandleResult. Both paths replace LabList with a new collection. For each
 * lab they then build a comma-joined summary and a multi-line display text of its courses, and of
 * the experiments grouped under each course. LoadLabCourse and LoadLabExperiment supply filter
 * options, and DeleteLab removes a lab remotely and then locally. Every remote call runs through
 * DoBusyWork, and failures are broadcast as ErrorInfo messages on the default messenger.
 */
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using Norsavo.LabManageSystem.UI.Common.Cache;
using Norsavo.LabManageSystem.UI.Messages;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Norsavo.LabManageSystem.UI.ViewModel
{
    /// <summary>
    /// 实验室列表视图模型
    /// </summary>
    public class LabListViewModel : BaseViewModel
    {
        /// <summary>
        /// 实验室列表
        /// </summary>
        private ObservableCollection<LabModel> labList;

        /// <summary>
        /// 实验室列表
        /// </summary>
        public ObservableCollection<LabModel> LabList
        {
            get
            {
                return this.labList;
            }
            set
            {
                // Loaders assign a whole new collection here instead of editing the current one;
                // only DeleteLab changes the existing collection in place.
                SetProperty(ref labList, value);
            }
        }

        /// <summary>
        /// 实验室相关服务
        /// </summary>
        private LabInfoWebService webService = new LabInfoWebService();

        /// <summary>
        /// 实验室列表
        /// </summary>
        public LabListViewModel()
        {
            // Starts empty so anything bound to LabList sees a collection before the first load
            // finishes.
            LabList = new ObservableCollection<LabModel>();
        }

        /// <summary>
        /// 加载所有的实验室
        /// </summary>
        /// <returns></returns>
        public async Task LoadAllLab()
        {
            // ReadTable is called synchronously inside StartNew, so the table read runs on a
            // worker task and the caller only awaits it.
            LabListModel result = await this.DoBusyWork<LabListModel>(async () =>
                await Task.Factory.StartNew<LabListModel>(() =>
                    CloudantHelper.ReadTable<LabListModel>("labInfo")));

            // The loop below rewrites Course, Experiment, DisplayCourse and DisplayExperiment on
            // each loaded lab from its CourseList and ExperimentList.
            LabList = new ObservableCollection<LabModel>(result.Data);

            foreach(LabModel item in LabList)
            {
                // Two builders hold the comma-joined Course and Experiment summaries; the other
                // two hold the newline-separated display texts.
                StringBuilder sbCourse = new StringBuilder();
                StringBuilder sbExperiment = new StringBuilder();
                StringBuilder sbDisplayCourse = new StringBuilder();
                StringBuilder sbDisplayExperiment = new StringBuilder();

                foreach (LabCourseModel courseModel in item.CourseList)
                {
                    sbCourse.Append(courseModel.CourseName);
                    sbCourse.Append("，");

                    sbDisplayCourse.Append(courseModel.CourseName);
                    sbDisplayCourse.Append(Environment.NewLine);

                    sbDisplayExperiment.Append("【" + courseModel.CourseName + "】");
                    sbDisplayExperiment.Append(Environment.NewLine);
                    // Experiments are matched to a course by CourseId, so their order follows
                    // CourseList first and ExperimentList second. An experiment whose CourseId
                    // matches no course in CourseList appears in neither text.
                    foreach (LabExperimentModel experimentModel in item.ExperimentList)
                    {
                        if (experimentModel.CourseId == courseModel.CourseId)
                        {
                            sbExperiment.Append(experimentModel.ExperimentName);
                            sbExperiment.Append("，");

                            sbDisplayExperiment.Append(experimentModel.ExperimentName);
                            sbDisplayExperiment.Append(Environment.NewLine);
                        }
                    }
                    // The extra newline leaves a blank line between course groups in the display
                    // text.
                    sbDisplayExperiment.Append(Environment.NewLine);
                }

                // Each name was followed by "，", so removing the last character drops only the
                // trailing separator: courses A and B build "A，B，" and become "A，B". With no
                // courses, Course keeps its previous value rather than being set to empty.
                if (sbCourse.Length > 0)
                {
                    item.Course = sbCourse.Remove(sbCourse.Length - 1, 1).ToString();
                }

                if (sbExperiment.Length > 0)
                {
                    item.Experiment = sbExperiment.Remove(sbExperiment.Length - 1, 1).ToString();
                }

                // Trim strips the trailing newlines after the last entry, including the blank line
                // that closes the last course group.
                item.DisplayCourse = sbDisplayCourse.ToString().Trim();
                item.DisplayExperiment = sbDisplayExperiment.ToString().Trim();
            }
        }

        /// <summary>
        /// 加载所有的课程
        /// </summary>
        public async Task<List<LabCourseModel>> LoadLabCourse()
        {
            // On error this returns an empty list instead of Data, so callers can bind the result
            // without a null check and no error message is sent.
            ResponseResult<List<LabCourseModel>> responseResult = await this.DoBusyWork(webService.LoadAllLabCourse);

            if (responseResult.Error != null)
            {
                return new List<LabCourseModel>();
            }

            return responseResult.Data;
        }

        /// <summary>
        /// 加载所有的实验
        /// </summary>
        public async Task<List<LabExperimentModel>> LoadLabExperiment()
        {
            ResponseResult<List<LabExperimentModel>> responseResult
                = await this.DoBusyWork(webService.LoadAllLabExperiment);

            if (responseResult.Error != null)
            {
                return new List<LabExperimentModel>();
            }

            return responseResult.Data;
        }

        /// <summary>
        /// 按照条件查询实验室
        /// </summary>
        /// <param name="course">课程筛选项</param>
        /// <param name="experiment">实验筛选项</param>
        public async void LoadByFilter(string course, string experiment)
        {
            // Being async void, this cannot be awaited; callers see the outcome only through
            // LabList or an ErrorInfo message.
            ResponseResult<List<LabModel>> result = await this.DoBusyWork(async () =>
                await webService.LoadLabByFilter(course, experiment));

            HandleResult(result);
        }

        /// <summary>
        /// 处理查询结果
        /// </summary>
        /// <param name="result">查询结果</param>
        private void HandleResult(ResponseResult<List<LabModel>> result)
        {
            // The derivation of the four text fields below matches LoadAllLab's, so a format
            // change has to be made in both places.
            if (result.Error == null)
            {
                LabList = new ObservableCollection<LabModel>(result.Data);

                foreach (LabModel item in LabList)
                {
                    StringBuilder sbCourse = new StringBuilder();
                    StringBuilder sbExperiment = new StringBuilder();
                    StringBuilder sbDisplayCourse = new StringBuilder();
                    StringBuilder sbDisplayExperiment = new StringBuilder();

                    foreach (LabCourseModel courseModel in item.CourseList)
                    {
                        sbCourse.Append(courseModel.CourseName);
                        sbCourse.Append("，");

                        sbDisplayCourse.Append(courseModel.CourseName);
                        sbDisplayCourse.Append(Environment.NewLine);

                        sbDisplayExperiment.Append("【" + courseModel.CourseName + "】");
                        sbDisplayExperiment.Append(Environment.NewLine);
                        foreach (LabExperimentModel experimentModel in item.ExperimentList)
                        {
                            if (experimentModel.CourseId == courseModel.CourseId)
                            {
                                sbExperiment.Append(experimentModel.ExperimentName);
                                sbExperiment.Append("，");

                                sbDisplayExperiment.Append(experimentModel.ExperimentName);
                                sbDisplayExperiment.Append(Environment.NewLine);
                            }
                        }
                        sbDisplayExperiment.Append(Environment.NewLine);
                    }

                    if (sbCourse.Length > 0)
                    {
                        item.Course = sbCourse.Remove(sbCourse.Length - 1, 1).ToString();
                    }

                    if (sbExperiment.Length > 0)
                    {
                        item.Experiment = sbExperiment.Remove(sbExperiment.Length - 1, 1).ToString();
                    }

                    item.DisplayCourse = sbDisplayCourse.ToString().Trim();
                    item.DisplayExperiment = sbDisplayExperiment.ToString().Trim();
                }
            }
            else
            {
                // On error LabList is not replaced and keeps whatever it showed before.
                Messenger.Default.Send<ErrorInfo>(result.Error);
            }
        }

        /// <summary>
        /// 删除实验室
        /// </summary>
        /// <param name="model">要删除的实验室信息</param>
        public async void DeleteLab(LabModel model)
        {
            // A null selection returns at once without any remote call.
            if (model == null)
            {
                return;
            }

            ResponseResult result = await this.DoBusyWork(async () => 
                await webService.DeleteLab(model.Id.Value));

            if (result.Error != null)
            {
                Messenger.Default.Send<ErrorInfo>(result.Error);
            }
            else
            {
                // The instance is removed only after the server reports no error, so LabList keeps
                // the lab whenever the delete fails.
                LabList.Remove(model);
            }
        }
    }
}
