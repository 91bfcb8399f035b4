/*
 * Wraps a synchronous lab web service for the UI. Each public method creates a service client with
 * CreateWebService, runs one blocking call inside Task.Factory.StartNew and awaits it, then turns
 * the reply into a ResponseResult. A reply whose Code is ResultCode.Success has its DTOs converted
 * to UI models with CopyTo. Any other code becomes an ErrorInfo carrying the service's ErrorMsg,
 * and exceptions thrown inside the try become an ErrorInfo from CreateServiceErrorInfo. Lab lists
 * coming in pass through HandleResult, labs going out through GenerateLabDTO, and no state is kept
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.WebServices;
using WPF.SphinX.Utility.Helper;

namespace Norsavo.LabManageSystem.UI.Services
{
    /// <summary>
    /// Callers read Error on the returned ResponseResult instead of catching exceptions, because
    /// failures raised inside each method's try are folded into that field.
    /// </summary>
    public class LabInfoWebService : WebServiceBase
    {
        public async Task<ResponseResult<List<LabCourseModel>>> LoadAllLabCourse()
        {
            // Created before the try, so an exception from CreateWebService reaches the caller
            // rather than becoming an ErrorInfo; every public method here follows the same order.
            var service = CreateWebService();
            try
            {
                // StartNew wraps the blocking LoadLabCourse call in a task so the caller can await
                // it; awaiting rethrows any exception from the call, and the catch below turns it
                // into an error result.
                var result =
                    await
                        Task.Factory.StartNew(() =>
                        {
                            return service.LoadLabCourse();
                        });
                // Only ResultCode.Success fills Data; any other code is reported with the server's
                // ErrorMsg under a fixed title, and Data is not assigned.
                if (result.Code == ResultCode.Success)
                {
                    var list = new List<LabCourseModel>();
                    // Each course DTO becomes a LabCourseModel through CopyTo, keeping the
                    // server's order; a null Data would make this foreach throw, which the catch
                    // reports as an error result.
                    foreach (var dto in result.Data)
                    {
                        list.Add(dto.CopyTo<LabCourseModel>());
                    }
                    return new ResponseResult<List<LabCourseModel>>() { Data = list };
                }
                else
                    return new ResponseResult<List<LabCourseModel>>()
                    {
                        Error = new ErrorInfo()
                        {
                            ErrorDetail = result.ErrorMsg,
                            ErrorTitle = "获取实验室信息失败"
                        }

                    };
            }
            catch (Exception ex)
            {
                return new ResponseResult<List<LabCourseModel>>()
                {
                    Error = this.CreateServiceErrorInfo("获取实验室信息失败", ex.Message)

                };
            }

        }

        /// <summary>
        /// Same flow as LoadAllLabCourse but for experiment DTOs converted to LabExperimentModel;
        /// failures use the same error title as the course and lab loaders.
        /// </summary>
        public async Task<ResponseResult<List<LabExperimentModel>>> LoadAllLabExperiment()
        {
            var service = CreateWebService();
            try
            {
                var result =
                    await
                        Task.Factory.StartNew(() =>
                        {
                            return service.LoadLabExperiment();
                        });
                if (result.Code == ResultCode.Success)
                {
                    var list = new List<LabExperimentModel>();
                    foreach (var dto in result.Data)
                    {
                        list.Add(dto.CopyTo<LabExperimentModel>());
                    }
                    return new ResponseResult<List<LabExperimentModel>>() { Data = list };
                }
                else
                    return new ResponseResult<List<LabExperimentModel>>()
                    {
                        Error = new ErrorInfo()
                        {
                            ErrorDetail = result.ErrorMsg,
                            ErrorTitle = "获取实验室信息失败"
                        }

                    };
            }
            catch (Exception ex)
            {
                return new ResponseResult<List<LabExperimentModel>>()
                {
                    Error = this.CreateServiceErrorInfo("获取实验室信息失败", ex.Message)

                };
            }

        }

        /// <summary>
        /// Loads every lab and leaves the success check and nested conversion to HandleResult;
        /// because HandleResult runs inside the try, an exception while converting is also reported
        /// as an error result.
        /// </summary>
        public async Task<ResponseResult<List<LabModel>>> LoadAllLab()
        {
            var service = CreateWebService();
            try
            {
                var result =
                    await
                        Task.Factory.StartNew(() =>
                        {
                            return service.LoadLab();
                        });
                return HandleResult(result);
            }
            catch (Exception ex)
            {
                return new ResponseResult<List<LabModel>>()
                {
                    Error = this.CreateServiceErrorInfo("获取实验室信息失败", ex.Message)

                };
            }
        }

        /// <summary>
        /// The course and experiment strings go to the service's LoadLabByFilter unchanged, with no
        /// validation or trimming here.
        /// </summary>
        public async Task<ResponseResult<List<LabModel>>> LoadLabByFilter(string course,string experiment)
        {
            var service = CreateWebService();
            try
            {
                var result =
                    await
                        Task.Factory.StartNew(() =>
                        {
                            return service.LoadLabByFilter(course, experiment);
                        });

                return HandleResult(result);
            }
            catch (Exception ex)
            {
                return new ResponseResult<List<LabModel>>()
                {
                    Error = this.CreateServiceErrorInfo("获取实验室信息失败", ex.Message)

                };
            }
        }

        /// <summary>
        /// Shared by LoadAllLab and LoadLabByFilter. On success each LabDTO is copied to a
        /// LabModel, and its course and experiment lists are rebuilt from the DTO's nested data as
        /// new ObservableCollections so WPF bindings see change notifications. On failure only
        /// Error is set.
        /// </summary>
        private ResponseResult<List<LabModel>> HandleResult(CommonResultOfListOfLabDTO result)
        {
            var ret = new ResponseResult<List<LabModel>>();
            if (result.Code == ResultCode.Success)
            {
                var list = new List<LabModel>();
                foreach (var dto in result.Data)
                {
                    // Example: a LabDTO with 2 courses and 3 experiments yields a LabModel whose
                    // CourseList holds 2 LabCourseModel items and whose ExperimentList holds 3, in
                    // the DTO's order.
                    var model = dto.CopyTo<LabModel>();
                    var experimentlist = new List<LabExperimentModel>();
                    var courseList = new List<LabCourseModel>();
                    foreach (var coursedto in dto.CourseList)
                    {
                        courseList.Add(coursedto.CopyTo<LabCourseModel>());
                    }
                    foreach (var edto in dto.ExperimentList)
                    {

                        experimentlist.Add(edto.CopyTo<LabExperimentModel>());
                    }

                    // Assigned after CopyTo, so these collections replace any value the copy may
                    // have put in the model's list properties.
                    model.ExperimentList = new System.Collections.ObjectModel.ObservableCollection<LabExperimentModel>(experimentlist);
                    model.CourseList = new System.Collections.ObjectModel.ObservableCollection<LabCourseModel>(courseList);
                    list.Add(model);
                }
                ret.Data = list;
            }
            else
            {
                ret.Error = new ErrorInfo()
                {
                    ErrorDetail = result.ErrorMsg,
                    ErrorTitle = "获取实验室信息失败"
                };
            }
            return ret;
        }


        /// <summary>
        /// Mirror of HandleResult for outgoing data: copies the lab, converts each course and
        /// experiment model, and stores them as arrays on the DTO. AddLab and UpdateLab call it
        /// inside their StartNew lambdas, so a null list on the model throws there and is reported
        /// through their catch blocks.
        /// </summary>
        private LabDTO GenerateLabDTO(LabModel model)
        {
            var dto = model.CopyTo<LabDTO>();
            var clist = new List<CourseDTO>();
            foreach (var cmodel in model.CourseList)
            {
                clist.Add(cmodel.CopyTo<CourseDTO>());
            }

            var elist = new List<ExperimentDTO>();
            foreach (var emodel in model.ExperimentList)
            {
                elist.Add(emodel.CopyTo<ExperimentDTO>());
            }
            // Empty model lists become empty arrays, so the DTO never carries null lists from this
            // path.
            dto.CourseList = clist.ToArray();
            dto.ExperimentList = elist.ToArray();
            return dto;
        }

        /// <summary>
        /// On success Data holds the integer the service returned; on failure Data is not assigned
        /// and Error is set, so callers must check Error before using Data.
        /// </summary>
        public async Task<ResponseResult<int>> AddLab(LabModel model)
        {
            var service = CreateWebService();
            var ret = new ResponseResult<int>();
            try
            {
                var result =
                    await
                        Task.Factory.StartNew(() =>
                        {
                            // GenerateLabDTO runs inside the task, so conversion errors surface
                            // through the await and land in the catch.
                            return service.AddLab(GenerateLabDTO(model));
                        });
                if (result.Code == ResultCode.Success)
                {
                    ret.Data = result.Data;

                }
                else
                {
                    ret.Error = new ErrorInfo()
                    {
                        ErrorDetail = result.ErrorMsg,
                        ErrorTitle = "保存实验室信息失败"
                    };

                }

            }
            catch (Exception ex)
            {
                ret.Error = this.CreateServiceErrorInfo("保存实验室信息失败", ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Uploads all pictures for one lab in a single call. The models are converted to LabPicDTO
        /// before the task starts but still inside the try, so a null list is reported as an error
        /// result.
        /// </summary>
        public async Task<ResponseResult> AddLabPic(int labId, List<LabPicModel> list)
        {
            var service = CreateWebService();
            var ret = new ResponseResult();
            try
            {
                var newList = new List<LabPicDTO>();
                foreach (var model in list)
                {
                    newList.Add(model.CopyTo<LabPicDTO>());
                }
                var result =
                    await
                        Task.Factory.StartNew(() =>
                        {
                            return service.AddLabPic(labId, newList.ToArray());
                        });
                // Only failures are recorded; a successful reply leaves Error unset, which is how
                // callers recognise success for these data-less results.
                if (result.Code != ResultCode.Success)
                {
                    ret.Error = new ErrorInfo()
                    {
                        ErrorDetail = result.ErrorMsg,
                        ErrorTitle = "保存实验室图片失败"
                    };

                }

            }
            catch (Exception ex)
            {
                ret.Error = this.CreateServiceErrorInfo("保存实验室图片失败", ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Removes the pictures of the lab with this id in one service call and reports failure the
        /// same way as AddLabPic.
        /// </summary>
        public async Task<ResponseResult> DeleteLabPicByLabId(int id)
        {
            var service = CreateWebService();
            var ret = new ResponseResult();
            try
            {
                var result =
                    await
                        Task.Factory.StartNew(() =>
                        {
                            return service.DeleteLabPicByLabId(id);
                        });
                if (result.Code != ResultCode.Success)
                {
                    ret.Error = new ErrorInfo()
                    {
                        ErrorDetail = result.ErrorMsg,
                        ErrorTitle = "删除实验室图片失败"
                    };

                }

            }
            catch (Exception ex)
            {
                ret.Error = this.CreateServiceErrorInfo("删除实验室图片失败", ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Unlike the other methods, this one takes service DTOs directly and sends them as an
        /// array without conversion; ToArray runs inside the task, so a null list is caught and
        /// reported.
        /// </summary>
        public async Task<ResponseResult> DeleteLabPicByPicIds(List<LabPicDTO> ids)
        {
            var service = CreateWebService();
            var ret = new ResponseResult();
            try
            {
                var result =
                    await
                        Task.Factory.StartNew(() =>
                        {
                            return service.DeleteLabPicByPicId(ids.ToArray());
                        });
                if (result.Code != ResultCode.Success)
                {
                    ret.Error = new ErrorInfo()
                    {
                        ErrorDetail = result.ErrorMsg,
                        ErrorTitle = "删除实验室图片失败"
                    };

                }

            }
            catch (Exception ex)
            {
                ret.Error = this.CreateServiceErrorInfo("删除实验室图片失败", ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Sends the whole lab, including its course and experiment lists, through GenerateLabDTO;
        /// only the outcome is returned, with no data.
        /// </summary>
        public async Task<ResponseResult> UpdateLab(LabModel model)
        {
            var service = CreateWebService();
            var ret = new ResponseResult();
            try
            {
                var result =
                    await
                        Task.Factory.StartNew(() =>
                        {
                            return service.UpdateLab(GenerateLabDTO(model));
                        });
                if (result.Code != ResultCode.Success)
                {
                    ret.Error = new ErrorInfo()
                    {
                        ErrorDetail = result.ErrorMsg,
                        ErrorTitle = "更新实验室信息失败"
                    };

                }

            }
            catch (Exception ex)
            {
                ret.Error = this.CreateServiceErrorInfo("更新实验室信息失败", ex.Message);
            }
            return ret;

        }
        /// <summary>
        /// Deletes the lab by id in one call; this method does not call DeleteLabPicByLabId, so
        /// picture cleanup is left to the caller.
        /// </summary>
        public async Task<ResponseResult> DeleteLab(int id)
        {
            var service = CreateWebService();
            var ret = new ResponseResult();
            try
            {
                var result =
                    await
                        Task.Factory.StartNew(() =>
                        {
                            return service.DeleteLab(id);
                        });
                if (result.Code != ResultCode.Success)
                {
                    ret.Error = new ErrorInfo()
                    {
                        ErrorDetail = result.ErrorMsg,
                        ErrorTitle = "删除实验室信息失败"
                    };

                }

            }
            catch (Exception ex)
            {
                ret.Error = this.CreateServiceErrorInfo("删除实验室信息失败", ex.Message);
            }
            return ret;

        }

        /// <summary>
        /// Loads one lab's pictures and converts each LabPicDTO to LabPicModel in order; an
        /// exception during the call or the conversion is reported under the same title as a
        /// service failure.
        /// </summary>
        public async Task<ResponseResult<List<LabPicModel>>> LoadLabPic(int labId)
        {
            var service = CreateWebService();
            var ret = new ResponseResult<List<LabPicModel>>();
            try
            {
                var result =
                    await
                        Task.Factory.StartNew(() =>
                        {
                            return service.LoadLabPic(labId);

                        });
                if (result.Code == ResultCode.Success)
                {
                    var list = new List<LabPicModel>();
                    foreach (var dto in result.Data)
                    {
                        list.Add(dto.CopyTo<LabPicModel>());
                    }
                    ret.Data = list;
                }
                else
                {
                    ret.Error = new ErrorInfo()
                    {
                        ErrorDetail = result.ErrorMsg,
                        ErrorTitle = "获取实验室图片失败"
                    };

                }

            }
            catch (Exception ex)
            {
                ret.Error = this.CreateServiceErrorInfo("获取实验室图片失败", ex.Message);
            }
            return ret;
        }
    }


}
