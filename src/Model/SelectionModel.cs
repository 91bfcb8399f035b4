/*
 * Fixed option lists for selection controls. Each class derives from List and adds constant
 * entries in its constructor, so any new instance already holds the full set in a fixed order. The
 * entries are Chinese display text, and nothing here maps them to stored codes.
 */
using System;
using System.Collections.Generic;

namespace Norsavo.LabManageSystem.UI.Model
{
    /// <summary>
    /// Ten entries, class periods 1 to 10. Index matches the number in the Section text and all
    /// start unchecked. Each instance creates its own BookingSectionModel objects, so checking a
    /// period in one list leaves another instance untouched.
    /// </summary>
    public class BookingSectionList : List<BookingSectionModel>
    {
        public BookingSectionList()
        {
            Add(new BookingSectionModel(){Index = 1, IsCheck = false, Section = "第1节"});
            Add(new BookingSectionModel(){Index = 2, IsCheck = false, Section = "第2节"});
            Add(new BookingSectionModel(){Index = 3, IsCheck = false, Section = "第3节"});
            Add(new BookingSectionModel(){Index = 4, IsCheck = false, Section = "第4节"});
            Add(new BookingSectionModel(){Index = 5, IsCheck = false, Section = "第5节"});
            Add(new BookingSectionModel(){Index = 6, IsCheck = false, Section = "第6节"});
            Add(new BookingSectionModel(){Index = 7, IsCheck = false, Section = "第7节"});
            Add(new BookingSectionModel(){Index = 8, IsCheck = false, Section = "第8节"});
            Add(new BookingSectionModel(){Index = 9, IsCheck = false, Section = "第9节"});
            Add(new BookingSectionModel(){Index = 10, IsCheck = false, Section = "第10节"});
        }
    }
    /// <summary>
    /// Two booking kinds: class booking, then personal booking.
    /// </summary>
    public class LabBookingTypeList : List<string>
    {
        public LabBookingTypeList()
        {
            Add("班级预约");
            Add("个人预约");
        }
    }
    /// <summary>
    /// Three roles in order: lab teacher, lecturing teacher, student.
    /// </summary>
    public class UserTypeList : List<string>
    {
        public UserTypeList()
        {
            Add("实验室老师");
            Add("授课老师");
            Add("学生");
        }
    }
    /// <summary>
    /// Eleven years, 2005 through 2015, stored as strings. Later years appear only if added here.
    /// </summary>
    public class YearList : List<string>
    {
        public YearList()
        {
            Add("2005");
            Add("2006");
            Add("2007");
            Add("2008");
            Add("2009");
            Add("2010");
            Add("2011");
            Add("2012");
            Add("2013");
            Add("2014");
            Add("2015");
        }
    }
    public class AcademyList : List<string>
    {
        public AcademyList()
        {
            Add("矿业与安全工程学院");
            Add("测绘科学与工程学院");
            Add("地球科学与工程学院");
            Add("土木工程与建筑学院");
            Add("机械电子工程学院");
            Add("电气与自动化工程学院");
            Add("电子通信与物理学院");
            Add("化学与环境工程学院");
            Add("材料科学与工程学院");
            Add("交通学院");
        }
    }
    public class TermList : List<string>
    {
        public TermList()
        {
            Add("第一学期");
            Add("第二学期");
        }
    }
    /// <summary>
    /// Four academic years, from 2014-2015 to 2017-2018.
    /// </summary>
    public class SchoolYearList : List<string>
    {
        public SchoolYearList()
        {
            Add("2014-2015学年");
            Add("2015-2016学年");
            Add("2016-2017学年");
            Add("2017-2018学年");
        }
    }
    /// <summary>
    /// Three price bands in units of ten thousand yuan: below 1, from 1 to 50, and above 50.
    /// </summary>
    public class DeivcePriceList : List<string>
    {
        public DeivcePriceList()
        {
            Add("1万元以下");
            Add("1万元至50万元");
            Add("50万元以上");
        }
    }
    /// <summary>
    /// Approval states: not yet approved, approved, rejected.
    /// </summary>
    public class ApproveStateSelection : List<string>
    {
        public ApproveStateSelection()
        {
            Add("未审批");
            Add("同意");
            Add("拒绝");
        }
    }
    /// <summary>
    /// First approval stage, by the person in charge: pending, approved, rejected.
    /// </summary>
    public class BorrowApproveStatus1List : List<string>
    {
        public BorrowApproveStatus1List()
        {
            Add("负责人未审批");
            Add("负责人同意");
            Add("负责人拒绝");
        }
    }
    /// <summary>
    /// Second approval stage, by the dean, with the same three outcomes.
    /// </summary>
    public class BorrowApproveStatus2List : List<string>
    {
        public BorrowApproveStatus2List()
        {
            Add("院长未审批");
            Add("院长同意");
            Add("院长拒绝");
        }
    }
    /// <summary>
    /// Borrowing states in order: not lent, lent, returned.
    /// </summary>
    public class BorrowStatusList : List<string>
    {
        public BorrowStatusList()
        {
            Add("未借出");
            Add("已借出");
            Add("已归还");
        }
    }
}
