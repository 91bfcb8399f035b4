/*
 * Saves a lab record and its photos through a web service and reports each outcome over the MVVM
 * Light messenger. AddOrUpdate takes the add path when Lab has no Id, and the update path
 * otherwise. Add posts the lab, stores the returned Id, then uploads every entry in LabPics.
 * Update posts the lab, then deletes photos flagged IsDeleted and uploads those flagged IsNew. An
 * error result sends a LabDetailErrorInfo and ends the chain, while full success runs
 * SendSuccessMessage, and every service call is wrapped in the base class's DoBusyWork.
 */
using GalaSoft.MvvmLight.Messaging;
using Norsavo.LabManageSystem.UI.Messages;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Services;
using Norsavo.LabManageSystem.UI.WebServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Norsavo.LabManageSystem.UI.ViewModel
{
    public class LabDetailViewModel : BaseViewModel
    {
        private LabModel lab;

        public LabModel Lab
        {
            get { return lab; }
            set { SetProperty(ref lab, value); }
        }

        private List<LabPicModel> labPics;

        public List<LabPicModel> LabPics
        {
            get { return labPics; }
            set { labPics = value; }
        }
        private LabInfoWebService webService;

        public LabDetailViewModel()
        {
            webService = new LabInfoWebService();
            // A new lab starts with Area 10.0 and no Id, so its first AddOrUpdate goes down the
            // Add path.
            Lab = new LabModel { Area = 10.0 };
            LabPics = new List<LabPicModel>();
        }

        public async void AddOrUpdate()
        {
            // A null Id means the record has not been saved yet; the server supplies the Id in
            // Add.
            if (Lab.Id == null)
            {
               await Add();
            }
            else
            {
                await Update();
            }
        }

        private async Task Add()
        {
            var result = await DoBusyWork(async () =>
            {
                return await this.webService.AddLab(Lab);
            });
            if (result.Error != null)
            {
                Messenger.Default.Send(new LabDetailErrorInfo(result.Error));
                return;
            }
            // The returned Data becomes the Id, which AddPic reads through Lab.Id.Value, so the
            // photo upload has to come after this line.
            Lab.Id = result.Data;
            // With no photos, success is reported without any upload call.
            if (LabPics.Count == 0)
            {
                SendSuccessMessage();
                Lab.HasPic = false;
                return;
            }
            // HasPic is set before the upload, so it stays true even if the upload returns an
            // error.
            Lab.HasPic = true;
            await AddPic();
        }

        private async Task AddPic()
        {
            var picResult = await DoBusyWork(async () =>
            {
                // On add, every entry in LabPics is uploaded, whatever its IsNew flag.
                return await this.webService.AddLabPic(Lab.Id.Value, LabPics);
            });
            if (picResult.Error == null)
            {
                SendSuccessMessage();
            }
            else
            {
                Messenger.Default.Send(new LabDetailErrorInfo(picResult.Error));
            }
        }

        private async Task Update()
        {
            var result = await DoBusyWork(async () =>
            {
                return await this.webService.UpdateLab(Lab);
            });
            if (result.Error == null)
            {
                // UpdatePic is async void and is not awaited, so Update returns before the photo
                // calls finish.
                UpdatePic();
            }
            else
            {
                Messenger.Default.Send(new LabDetailErrorInfo(result.Error));
            }
        }

        /// <summary>
        /// Runs after UpdateLab succeeded, so the record is already saved even if a photo call
        /// fails; a failed photo call is shown and success is not reported.
        /// </summary>
        private async void UpdatePic()
        {
            // Deletes run before uploads; a failed delete returns before any new photo is sent.
            List<LabPicDTO> deletePicIds = GenerateDeletePicIds();
            if (deletePicIds.Count > 0)
            {
              var result = await DoBusyWork(async () =>
              {
                  return await this.webService.DeleteLabPicByPicIds(deletePicIds);
              });
              if (result.Error != null)
              {
                  Messenger.Default.Send(new LabDetailErrorInfo(result.Error));
                  return;
              }
            }
            // Only photos marked IsNew are uploaded, so photos already on the server are not sent
            // again.
            List<LabPicModel> labPicList = LabPics.FindAll(p => p.IsNew);
            if (labPicList.Count > 0)
            {
                var result = await DoBusyWork(async () =>
                {
                    return await this.webService.AddLabPic(Lab.Id.Value, labPicList);
                });
                if (result.Error != null)
                {
                    Messenger.Default.Send(new LabDetailErrorInfo(result.Error));
                    return;
                }
            }

            // Photos flagged IsDeleted are gone from the server and do not count.
            Lab.HasPic = LabPics.Exists(p => !p.IsDeleted);
            SendSuccessMessage();
        }

        /// <summary>
        /// Collects the Id and FilePath of each photo flagged IsDeleted. The list is empty when
        /// none are flagged, and UpdatePic then skips the delete call.
        /// </summary>
        private List<LabPicDTO> GenerateDeletePicIds()
        {
            List<LabPicDTO> deletePicIds = new List<LabPicDTO>();
            foreach (LabPicModel item in LabPics)
            {
                if (item.IsDeleted)
                {
                    var deletePic = new LabPicDTO() { Id = item.Id, FilePath = item.FilePath };
                    deletePicIds.Add(deletePic);
                }
            }
            return deletePicIds;
        }

        private void SendSuccessMessage()
        {
            //给界面课程和实验赋值
            StringBuilder builder = new StringBuilder();
            // Joins course names with a full-width comma, e.g. "Physics" and "Chemistry" build
            // "Physics，Chemistry，". The last character is then removed, which gives
            // "Physics，Chemistry".
            foreach (LabCourseModel item in Lab.CourseList)
            { 
                builder.Append(item.CourseName);
                builder.Append("，");
            }
            if (builder.Length > 0)
            {
                Lab.Course = builder.Remove(builder.Length - 1, 1).ToString();
            }
            else
            {
                // An empty course list leaves the builder empty, so Course is set to an empty
                // string.
                lab.Course = "";
            }
            // Experiment names are joined the same way as course names, with the trailing
            // separator removed.
            StringBuilder expBuilder = new StringBuilder();
            foreach (LabExperimentModel item in Lab.ExperimentList)
            {
                expBuilder.Append(item.ExperimentName);
                expBuilder.Append("，");
            }
            if (expBuilder.Length > 0)
            {
                Lab.Experiment = expBuilder.Remove(expBuilder.Length - 1, 1).ToString();
            }
            else
            {
                lab.Experiment = "";
            }
            // The close message goes out first, and then the updated Lab object is sent as a
            // message of its own.
            Messenger.Default.Send(new CloseWindowMessage());
            Messenger.Default.Send(this.Lab);
        }
    }
}
