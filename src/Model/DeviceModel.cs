/*
 * Holds one device's catalogue data as bindable state: its identity, spec, purchase details,
 * quantity and prices, the person in charge, its location and a picture flag. Every property
 * except Id stores through SetProperty from BindableBase. Id writes its field directly. No
 * property is computed from another.
 */
using Norsavo.LabManageSystem.UI.ViewModel;
using System;

namespace Norsavo.LabManageSystem.UI.Model
{
    /// <summary>
    /// 设备Model
    /// </summary>
    public class DeviceModel : BindableBase
    {
        /// <summary>
        /// Nullable and written straight to the field, bypassing SetProperty, so assigning Id takes
        /// no part in whatever SetProperty does on a change.
        /// </summary>
        private int? id;
        /// <summary>
        /// Id
        /// </summary>
        public int? Id
        {
            get { return id; }
            set { id = value; }
        }

        private string name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }


        private string spec;
        /// <summary>
        /// 规格
        /// </summary>
        public string Spec
        {
            get { return spec; }
            set { SetProperty(ref spec, value); }
        }


        private string purchasePeople;
        /// <summary>
        /// 购置人
        /// </summary>
        public string PurchasePeople
        {
            get { return purchasePeople; }
            set { SetProperty(ref purchasePeople, value); }
        }


        /// <summary>
        /// A non-nullable DateTime, unlike the string dates on the borrow and repair records, so an
        /// unset device reads as DateTime.MinValue rather than null.
        /// </summary>
        private DateTime purchaseDate;
        /// <summary>
        /// 购置日期
        /// </summary>
        public DateTime PurchaseDate
        {
            get { return purchaseDate; }
            set { SetProperty(ref purchaseDate, value); }
        }


        /// <summary>
        /// Plain int with no lower bound; zero or negative counts are stored as given.
        /// </summary>
        private int count;
        /// <summary>
        /// 数量
        /// </summary>
        public int Count
        {
            get { return count; }
            set { SetProperty(ref count, value); }
        }


        private string charger;
        /// <summary>
        /// 责任人
        /// </summary>
        public string Charger
        {
            get { return charger; }
            set { SetProperty(ref charger, value); }
        }


        private string experiment;
        /// <summary>
        /// 实验内容
        /// </summary>
        public string Experiment
        {
            get { return experiment; }
            set { SetProperty(ref experiment, value); }
        }


        private string place;
        /// <summary>
        /// 存放地点
        /// </summary>
        public string Place
        {
            get { return place; }
            set { SetProperty(ref place, value); }
        }


        private string info;
        /// <summary>
        /// 备注
        /// </summary>
        public string Info
        {
            get { return info; }
            set { SetProperty(ref info, value); }
        }


        /// <summary>
        /// Stored as a double, so sums of prices can pick up binary rounding; 0.1 + 0.2 is not
        /// exactly 0.3 as a double.
        /// </summary>
        private double unitPrice;
        /// <summary>
        /// 单价
        /// </summary>
        public double UnitPrice
        {
            get { return unitPrice; }
            set { SetProperty(ref unitPrice, value); }
        }


        /// <summary>
        /// Stored on its own, not derived: setting Count to 3 and UnitPrice to 10.5 leaves
        /// TotalPrice at its last assigned value, not 31.5, unless other code sets it.
        /// </summary>
        private double totalPrice;
        /// <summary>
        /// 总价
        /// </summary>
        public double TotalPrice
        {
            get { return totalPrice; }
            set { SetProperty(ref totalPrice, value); }
        }


        private string manufacturer;
        /// <summary>
        /// 生产厂家
        /// </summary>
        public string Manufacturer
        {
            get { return manufacturer; }
            set { SetProperty(ref manufacturer, value); }
        }

        /// <summary>
        /// Only a flag; the picture bytes themselves are not held on this class.
        /// </summary>
        private bool hasPic;
        /// <summary>
        /// 设备图片
        /// </summary>
        public bool HasPic
        {
            get { return hasPic; }
            set { SetProperty(ref hasPic, value); }
        }

        /// <summary>
        /// Set independently of Charger, so nothing here keeps the name and the Id in step.
        /// </summary>
        private int chargerId;
        /// <summary>
        /// 责任人Id
        /// </summary>
        public int ChargerId
        {
            get { return chargerId; }
            set { SetProperty(ref chargerId, value); }
        }
    }
}
