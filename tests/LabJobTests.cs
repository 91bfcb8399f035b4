using Norsavo.LabManageSystem.UI.Common.Cache;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Services;
using Norsavo.LabManageSystem.UI.WebServices;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Norsavo.LabManageSystem.UI.Tests
{
    /// <summary>
    /// The lab jobs through LabInfoWebService, and the lab list as CloudantHelper reads it.
    /// </summary>
    public class LabJobTests
    {
        private readonly LabInfoWebService service = new LabInfoWebService();
        /// <summary>
        /// The first eight hex characters of a new GUID, fresh for each test instance.
        /// </summary>
        private readonly string key = Guid.NewGuid().ToString("N").Substring(0, 8);

        public LabJobTests()
        {
            StandIn.Use();
        }

        /// <summary>
        /// Creates one lab with one course and one experiment that share a CourseId. It stores the
        /// id the service returns on the model, for the later update, picture and delete calls.
        /// </summary>
        private async Task<LabModel> AddLab()
        {
            var lab = new LabModel { Name = "物理实验室" + key, Teacher = "实验员" + key, Area = 80 };
            lab.CourseList.Add(new LabCourseModel { CourseId = "c" + key, CourseName = "光学" + key });
            lab.ExperimentList.Add(new LabExperimentModel { CourseId = "c" + key, ExperimentName = "干涉" + key });
            var result = await service.AddLab(lab);
            Assert.Null(result.Error);
            lab.Id = result.Data;
            return lab;
        }

        private static LabModel FromStore(int? id)
        {
            // SingleOrDefault yields null after the lab is deleted, which is what the final assert
            // checks.
            return CloudantHelper.ReadTable<LabListModel>("labInfo").Data.SingleOrDefault(l => l.Id == id);
        }

        [Fact]
        public async Task LabsAreListedWithTheirCoursesAndFoundByCourseAndExperiment()
        {
            var lab = await AddLab();

            var stored = FromStore(lab.Id);
            // The course matches in both calls but the experiment matches only here. The empty
            // second result shows a lab must match both names to be returned.
            var byBoth = await service.LoadLabByFilter("光学" + key, "干涉" + key);
            var byOtherExperiment = await service.LoadLabByFilter("光学" + key, "衍射" + key);
            var courses = await service.LoadAllLabCourse();
            var experiments = await service.LoadAllLabExperiment();

            Assert.Equal("光学" + key, Assert.Single(stored.CourseList).CourseName);
            Assert.Equal("c" + key, Assert.Single(stored.ExperimentList).CourseId);
            Assert.Equal(lab.Id, Assert.Single(byBoth.Data).Id);
            // A filtered lab comes back with its experiments filled in, not just its id.
            Assert.Equal("干涉" + key, Assert.Single(byBoth.Data[0].ExperimentList).ExperimentName);
            Assert.Empty(byOtherExperiment.Data);
            Assert.Contains(courses.Data, c => c.CourseId == "c" + key);
            Assert.Contains(experiments.Data, e => e.ExperimentName == "干涉" + key);
        }

        [Fact]
        public async Task ALabIsEditedGivenPicturesAndDeleted()
        {
            var lab = await AddLab();
            lab.Name = "光学实验室" + key;
            // A second course is added before the update, so the stored row must then hold two
            // courses.
            lab.CourseList.Add(new LabCourseModel { CourseId = "d" + key, CourseName = "力学" + key });

            var update = await service.UpdateLab(lab);
            var addPic = await service.AddLabPic(lab.Id.Value, new List<LabPicModel> { new LabPicModel { Id = "p" + key, ImgBytes = new byte[] { 9 } } });
            var pics = await service.LoadLabPic(lab.Id.Value);
            var stored = FromStore(lab.Id);

            Assert.Null(update.Error);
            Assert.Null(addPic.Error);
            Assert.Equal(new byte[] { 9 }, Assert.Single(pics.Data).ImgBytes);
            Assert.Equal("光学实验室" + key, stored.Name);
            Assert.Equal(2, stored.CourseList.Count);
            Assert.True(stored.HasPic);

            // Only Id is set on the DTO, and it is enough to delete the picture.
            await service.DeleteLabPicByPicIds(new List<LabPicDTO> { new LabPicDTO { Id = "p" + key } });
            Assert.Empty((await service.LoadLabPic(lab.Id.Value)).Data);

            Assert.Null((await service.DeleteLab(lab.Id.Value)).Error);
            // The row must be gone from the store, not just hidden from the service lists.
            Assert.Null(FromStore(lab.Id));
        }
    }
}
