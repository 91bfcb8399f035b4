/*
 * Lab record for data binding. Number, Name, Teacher and most text properties, Area and both lists
 * go through SetProperty with their own property name. Id, TeacherId, DisplayExperiment and HasPic
 * are plain assignments or auto-properties and raise no notice of change. The constructor fills in
 * empty course and experiment lists, so a new instance can be bound or filled straight away.
 */
using Norsavo.LabManageSystem.UI.ViewModel;
using System.Collections.ObjectModel;

namespace Norsavo.LabManageSystem.UI.Model
{
    public class LabModel : BindableBase
    {
        private int? id;

        /// <summary>
        /// Nullable, so a lab can exist without an Id. The setter writes the field directly, so a
        /// view bound to Id is not told when it changes.
        /// </summary>
        public int? Id
        {
            get { return id; }
            set { id = value; }
        }
        private string number;

        public string Number
        {
            get { return number; }
            set { SetProperty(ref number, value, "Number"); }
        }
        private string name;

        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value, "Name"); }
        }
        private string teacher;

        public string Teacher
        {
            get { return teacher; }
            set { SetProperty(ref teacher, value, "Teacher"); }
        }
        private int teacherId;

        /// <summary>
        /// Kept next to the Teacher text but set without SetProperty. Changing TeacherId alone does
        /// not refresh bindings or change Teacher.
        /// </summary>
        public int TeacherId
        {
            get { return teacherId; }
            set { teacherId = value; }
        }
        private string phone;

        public string Phone
        {
            get { return phone; }
            set { SetProperty(ref phone, value, "Phone"); }
        }
        private string major;

        public string Major
        {
            get { return major; }
            set { SetProperty(ref major, value, "Major"); }
        }
        private string course;

        public string Course
        {
            get { return course; }
            set { SetProperty(ref course, value, "Course"); }
        }

        
        private string displayCourse;

        public string DisplayCourse
        {
            get { return displayCourse; }
            set { SetProperty(ref displayCourse, value, "DisplayCourse"); }
        }

        private string displayExperiment;

        /// <summary>
        /// Unlike DisplayCourse, this setter bypasses SetProperty. A new value shows in a bound
        /// view only when the view reads it again for some other reason.
        /// </summary>
        public string DisplayExperiment
        {
            get { return displayExperiment; }
            set { displayExperiment = value; }
        }
        private string experiment;
        public string Experiment
        {
            get { return experiment; }
            set { SetProperty(ref experiment, value, "Experiment"); }
        }

        private string info;

        public string Info
        {
            get { return info; }
            set { SetProperty(ref info, value, "Info"); }
        }
        private double area;
        public double Area
        {
            get { return area; }
            set { SetProperty(ref area, value, "Area"); }
        }

        private ObservableCollection<LabCourseModel> courseList;
        /// <summary>
        /// Replacing the whole collection goes through SetProperty. Adding or removing items is
        /// reported only by the ObservableCollection's own events.
        /// </summary>
        public ObservableCollection<LabCourseModel> CourseList
        {
            get { return courseList; }
            set { SetProperty(ref courseList, value, "CourseList"); }
        }

        private ObservableCollection<LabExperimentModel> experimentList;
        public ObservableCollection<LabExperimentModel> ExperimentList
        {
            get { return experimentList; }
            set { SetProperty(ref experimentList, value, "ExperimentList"); }
        }

        public bool HasPic { get; set; }

        /// <summary>
        /// The fields are set directly, not through the properties, so construction raises no
        /// notices. The lists start empty and non-null, though the setters can later replace them
        /// with null.
        /// </summary>
        public LabModel()
        {
            courseList = new ObservableCollection<LabCourseModel>();
            experimentList = new ObservableCollection<LabExperimentModel>();
        }
    }
}
