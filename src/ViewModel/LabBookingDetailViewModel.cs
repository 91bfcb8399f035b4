/*
 * Backs the window for creating or editing one lab booking, keeping the booking being edited in
 * LabBooking. AddOrUpdate adds the booking if it has no Id and updates it otherwise; an update
 * with approval status 1 also saves one booking-date record per section. Every service call runs
 * through DoBusyWork. Errors are sent as LabBookingDetailErrorInfo through the default Messenger
 * rather than thrown. On success the view model sends CloseWindowMessage and then sends the
 * booking itself.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Messages;
using Norsavo.LabManageSystem.UI.Services;
using Norsavo.LabManageSystem.UI.Common;
using GalaSoft.MvvmLight.Messaging;

namespace Norsavo.LabManageSystem.UI.ViewModel
{
    public class LabBookingDetailViewModel : BaseViewModel
	{
		private LabBookingModel labBooking;

		public LabBookingModel LabBooking
		{
			get
			{
				return this.labBooking;
			}
			set
			{
				this.SetProperty(ref this.labBooking, value, "LabBooking");
			}
		}
        private LabBookingWebServcie webService = new LabBookingWebServcie();
        private LabInfoWebService labWebService = new LabInfoWebService();
        private BookingDateWebService bookingDateService = new BookingDateWebService();
        public LabBookingDetailViewModel()
        {
            // A new booking starts with the current user as applicant, Type 0 and today's date as
            // a short date string. Its Id stays unset, so the first AddOrUpdate adds it.
            LabBooking = new LabBookingModel() {Applicant = Cache.CurrentUser.UserName,Type = 0,ApplyDate= DateTime.Now.ToShortDateString() };
        }

        /// <summary>
        /// When the service reports an error, the error message is sent and null is returned, so
        /// callers must check for null.
        /// </summary>
        public async Task<List<LabModel>> LoadLabInfo()
        {
            ResponseResult<List<LabModel>> result = await base.DoBusyWork(LoadAllLab);
            if (result.Error != null)
            {
                Messenger.Default.Send<LabBookingDetailErrorInfo>(new LabBookingDetailErrorInfo(result.Error));
                return null;
            }
            return result.Data;
        }

        private async Task<ResponseResult<List<LabModel>>> LoadAllLab()
        {
            return await this.labWebService.LoadAllLab();
        }

        /// <summary>
        /// A null Id means the booking was never saved. Add sets the Id from the service reply, so
        /// a second call on the same instance updates instead.
        /// </summary>
        public async void AddOrUpdate()
        {
            if (LabBooking.Id == null)
            {
               await this.Add();
            }
            else
            {
                await this.Update();
            }
        }

        private async Task Update()
        {
            ResponseResult result = await this.DoBusyWork(this.UpdateLabBooking);
            if (result.Error != null)
            {
                Messenger.Default.Send<LabBookingDetailErrorInfo>(new LabBookingDetailErrorInfo(result.Error));
                return;
            }
            //如果审批通过添加信息到预约日期中
            if (LabBooking.ApproveStatus == 1)
            {
                // Dates are saved only after the booking update has succeeded. If this second save
                // fails, the booking stays updated but the window stays open.
                ResponseResult dateResult = await AddBookingDate();
                if (dateResult.Error != null)
                {
                    Messenger.Default.Send<LabBookingDetailErrorInfo>(new LabBookingDetailErrorInfo(dateResult.Error));
                    return;
                }
            }
            // Closing is requested first, then the booking is sent to LabBookingModel recipients.
            // Both happen only when every save above succeeded.
            Messenger.Default.Send<CloseWindowMessage>(new CloseWindowMessage());
			Messenger.Default.Send<LabBookingModel>(this.LabBooking);
        }
        //批准时添加预约日期
        private async Task<ResponseResult> AddBookingDate()
        {
           List<BookingDateModel> date= new List<BookingDateModel>();
            // Section holds comma-separated values. For example, "1,2" gives two records with
            // CourseSection "1" and "2".
            string[] spstr = LabBooking.Section.Split(',');
            foreach (var item in spstr)
            {
                // Id.Value is set here because this method is called only from Update, which
                // AddOrUpdate reaches only when Id is not null. Every record shares the booking's
                // CourseTime and LabId.
                date.Add(new BookingDateModel() { BookingId=LabBooking.Id.Value, CourseDate=LabBooking.CourseTime,LabId=LabBooking.LabId,CourseSection=item});
            }
            // A failed save of the dates is returned, so Update shows it and keeps the window open.
            return await this.DoBusyWork(async () => 
            {
                return await bookingDateService.AddBookingDate(date);
            });
            
        }

        private async Task Add()
        {
            var result = await base.DoBusyWork(this.AddLabBooking);
            if (result.Error != null)
            {
                Messenger.Default.Send<LabBookingDetailErrorInfo>(new LabBookingDetailErrorInfo(result.Error));
            }
            else
            {
                LabBooking.Id = result.Data;
                Messenger.Default.Send<CloseWindowMessage>(new CloseWindowMessage());
                Messenger.Default.Send<LabBookingModel>(this.LabBooking);
            }
        }

        /// <summary>
        /// 加载指定预约对应的预约日期数据
        /// </summary>
        public async Task<List<BookingDateModel>> LoadApproveBookingDate(string labId)
        {
            // The labId argument is passed unchanged to the date service's Load. On error, this
            // returns null just as LoadLabInfo does.
            var result = await base.DoBusyWork(async () => await this.bookingDateService.Load(labId));
            if (result.Error != null)
            {
                Messenger.Default.Send<LabBookingDetailErrorInfo>(new LabBookingDetailErrorInfo(result.Error));
                return null;
            }
            return result.Data;
        }

        private async Task<ResponseResult<int>> AddLabBooking()
        {
            return await this.webService.AddLabBooking(this.LabBooking);
        }
        private async Task<ResponseResult> UpdateLabBooking()
        {
            return await this.webService.UpdateLabBooking(this.LabBooking);
        }
    }
}
