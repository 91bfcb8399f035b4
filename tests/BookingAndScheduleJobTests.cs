/*
 * Runs three end-to-end jobs through the client's web service classes: a lab booking's trip from
 * booking to approval, booked dates and deletion; deleting several bookings in one call; and a
 * schedule's life with its two attached files. Every name a test creates carries the instance's
 * key, and the schedule test uses a random creator id, so the filters and the Single and Empty
 * checks see only that test's own records. Each job needs its steps in order, since later calls
 * use ids returned by earlier ones.
 */
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xunit;

namespace Norsavo.LabManageSystem.UI.Tests
{
    /// <summary>
    /// Lab bookings through LabBookingWebServcie and BookingDateWebService, and schedules with
    /// their files through ScheduleWebService.
    /// </summary>
    public class BookingAndScheduleJobTests
    {
        /// <summary>
        /// The first eight hex digits of a new Guid. xUnit builds a new instance for every test, so
        /// each test gets its own key.
        /// </summary>
        private readonly string key = Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly LabBookingWebServcie bookings = new LabBookingWebServcie();

        public BookingAndScheduleJobTests()
        {
            // Runs before every test, because the constructor runs once for each test instance.
            StandIn.Use();
        }

        /// <summary>
        /// Adds a booking with a course date two days after today and writes the returned id back
        /// onto the model, so later updates and deletes address the same record.
        /// </summary>
        private async Task<LabBookingModel> Book(int labId, string section)
        {
            var booking = new LabBookingModel { LabId = labId, CourseName = "电路" + key, Experiment = "欧姆定律", Applicant = "学生" + key, Section = section, CourseTime = DateTime.Today.AddDays(2).ToShortDateString() };
            var result = await bookings.AddLabBooking(booking);
            Assert.Null(result.Error);
            booking.Id = result.Data;
            return booking;
        }

        [Fact]
        public async Task ABookingReachesTheLabTeacherIsApprovedWithItsDatesAndDeleted()
        {
            // The lab's teacher carries the key, so the approver filters below can match only this
            // lab's bookings.
            var lab = await new LabInfoWebService().AddLab(new LabModel { Name = "电学实验室", Teacher = "实验员" + key });
            var booking = await Book(lab.Data, "1,2");

            // Book never sets Approver, so the single unapproved (status 0) booking found here
            // shows that the approver was filled in from the lab's teacher.
            var unread = await bookings.LoadLabBookingByFilter(null, "实验员" + key, null, null, 0, -1);
            var byApplicant = await bookings.LoadLabBookingByApplicant("学生" + key);
            // The same model, id included, is sent back with status 1 and a suggestion, which is
            // the approval step.
            booking.ApproveStatus = 1;
            booking.ApproveSuggestion = "同意";
            var approve = await bookings.UpdateLabBooking(booking);
            var dates = new List<BookingDateModel>();
            // One date record for each section: "1,2" gives two records, for sections "1" and "2",
            // both on the course date; the check below expects them in that order.
            foreach (var section in booking.Section.Split(','))
                dates.Add(new BookingDateModel { BookingId = booking.Id.Value, LabId = lab.Data, CourseDate = booking.CourseTime, CourseSection = section });
            var addDates = await new BookingDateWebService().AddBookingDate(dates);
            var booked = await new BookingDateWebService().Load(lab.Data.ToString());
            var approvedForTeacher = await bookings.LoadLabBookingByApprover("实验员" + key);
            // "电路" is only the start of the stored course name "电路"+key, so this match shows that
            // the course filter accepts a contained name.
            var approvedByFilter = await bookings.LoadLabBookingByFilter("学生" + key, null, "电路", null, 1, lab.Data);

            Assert.Equal("实验员" + key, Assert.Single(unread.Data).Approver);
            Assert.Equal(booking.Id, Assert.Single(byApplicant.Data).Id);
            Assert.Null(approve.Error);
            Assert.Null(addDates.Error);
            Assert.Equal(new[] { "1", "2" }, booked.Data.ConvertAll(d => d.CourseSection));
            Assert.Equal("同意", Assert.Single(approvedForTeacher.Data).ApproveSuggestion);
            Assert.Single(approvedByFilter.Data);

            Assert.Null((await bookings.DeleteLabBooking(booking.Id.Value)).Error);
            // Deleting by id leaves nothing for this applicant.
            Assert.Empty((await bookings.LoadLabBookingByApplicant("学生" + key)).Data);
        }

        [Fact]
        public async Task SeveralBookingsAreDeletedAtOnce()
        {
            var lab = await new LabInfoWebService().AddLab(new LabModel { Name = "化学实验室", Teacher = "实验员" + key });
            var first = await Book(lab.Data, "3");
            var second = await Book(lab.Data, "4");

            // Both ids go in one call, and both bookings must then be gone from the full list.
            var delete = await bookings.DeleteLabBookings(new List<int> { first.Id.Value, second.Id.Value });
            var all = await bookings.LoadAllLabBooking();

            Assert.Null(delete.Error);
            Assert.DoesNotContain(all.Data, b => b.Id == first.Id || b.Id == second.Id);
            // The first id is already deleted, so a second delete must fail with the
            // booking-delete error title.
            Assert.Equal(Constants.Error_DelLabBooking, (await bookings.DeleteLabBookings(new List<int> { first.Id.Value })).Error.ErrorTitle);
        }

        [Fact]
        public async Task AScheduleKeepsItsTwoFilesIsFoundReplacesAFileAndIsDeleted()
        {
            var service = new ScheduleWebService();
            // A random creator id in [100000, int.MaxValue), so filtering by this creator is very
            // unlikely to find another test's schedule.
            int userId = new Random().Next(100000, int.MaxValue);
            var schedule = new ScheduleModel
            {
                SchoolYear = 1, Term = 0, Academy = "交通学院", LabName = "电学实验室", CreateUserId = userId, CreateUserName = "实验员" + key,
                ScheduleFileName = key + "s.xls", ScheduleFileBytes = new byte[] { 1 }, TaskFileName = key + "t.xls", TaskFileBytes = new byte[] { 2 }
            };

            var add = await service.AddSchedule(schedule);
            schedule.Id = add.Data;
            var own = await service.LoadScheduleByTeacher(userId);
            var byYearAndTerm = await service.LoadScheduleByFilter(userId, 1, 0);
            var otherYear = await service.LoadScheduleByFilter(userId, 2, -1);
            // New bytes for the schedule file and null for the task file: the update must replace
            // only the schedule file, and the checks below expect the task file to keep its bytes
            // { 2 }.
            schedule.ScheduleFileBytes = new byte[] { 3 };
            schedule.TaskFileBytes = null;
            var update = await service.UpdateSchedule(schedule);

            Assert.Null(add.Error);
            // The local path of a loaded schedule is the download folder joined with the stored
            // file name.
            Assert.Equal(Constants.DownloadFilePath + key + "s.xls", Assert.Single(own.Data).LocalScheduleFilePath);
            Assert.Single(byYearAndTerm.Data);
            Assert.Empty(otherYear.Data);
            Assert.Null(update.Error);
            Assert.Equal(new byte[] { 3 }, (await service.LoadFileBytes(key + "s.xls")).Data);
            Assert.Equal(new byte[] { 2 }, (await service.LoadFileBytes(key + "t.xls")).Data);
            Assert.Contains((await service.LoadAllSchedule()).Data, s => s.Id == schedule.Id);

            Assert.Null((await service.DeleteSchedule(schedule.Id.Value, schedule.ScheduleFileName, schedule.TaskFileName)).Error);
            Assert.Empty((await service.LoadScheduleByTeacher(userId)).Data);
            // A second delete of the same id must fail, and the schedule file must no longer load,
            // so deleting the schedule removes its files too.
            Assert.Equal(Constants.Error_DelSchedule, (await service.DeleteSchedule(schedule.Id.Value, schedule.ScheduleFileName, schedule.TaskFileName)).Error.ErrorTitle);
            Assert.Equal(Constants.Error_LoadScheduleFile, (await service.LoadFileBytes(key + "s.xls")).Error.ErrorTitle);
        }
    }
}
