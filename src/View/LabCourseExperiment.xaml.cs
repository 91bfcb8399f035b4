/*
 * Shows a lab's courses in a tree, with each course node holding the experiments whose CourseId
 * matches it. Bind fills the tree from a LabModel after construction, adding to whatever treeView
 * already holds.
 */
using MahApps.Metro.Controls;
using Norsavo.LabManageSystem.UI.Model;
using System.Windows;
using System.Windows.Controls;

namespace Norsavo.LabManageSystem.UI.View
{
    /// <summary>
    /// LabCourseExperiment.xaml 的交互逻辑
    /// </summary>
    public partial class LabCourseExperiment : MetroWindow
    {
        public LabCourseExperiment()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every experiment is checked against every course, so an experiment with no matching
        /// course never appears, and a course with no experiments still gets an empty node.
        /// </summary>
        public void Bind(LabModel lab)
        {
            TreeViewItem courseNode, expNode;
            foreach (var course in lab.CourseList)
            {
                // Course headers are wrapped in 【】, while experiment headers show only the name.
                courseNode = new TreeViewItem() { Header = "【" + course.CourseName + "】" };
                foreach (var exp in lab.ExperimentList)
                {
                    if (exp.CourseId == course.CourseId)
                    {
                        expNode = new TreeViewItem() { Header = exp.ExperimentName };
                        courseNode.Items.Add(expNode);
                    }
                }
                // Course nodes start expanded, so their experiments show without a click.
                courseNode.IsExpanded = true;
                treeView.Items.Add(courseNode);
            }
        }
    }
}
