/*
 * Holds plain data for teachers and their periods: Teacher keeps a name behind get and set methods
 * beside a public ID, TeacherPeriod ties a Subject, class ID and teacher ID to a double-period
 * flag and a day, and SchoolTeacher declares adding and searching subjects.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace SchoolMgt
{
    public class Teacher
    {
        private string name;
        public string ID;

        public Teacher(string name)
        {
            this.name = name;
        }
        public void setTeacherName(string n)
        {
            name = n;
        }

        public string outTeacherName()
        {
            return name;
        }
    }

    public class TeacherPeriod
    { 
        public Subject subject; 
        public String ClassID; 
        public String teacherID; 
        public bool dblPrd = false; 
        /// <summary>
        /// Neither constructor changes this, so each new period starts at Day.UNDEFINED.
        /// </summary>
        public String day = Day.UNDEFINED; 
       

        /// <summary>
        /// Leaves subject, ClassID and teacherID null and dblPrd false.
        /// </summary>
        public TeacherPeriod() 
        {
        }

        public TeacherPeriod(Subject sub, string teacherID, string cid,bool dbl) 
        { 
            this.subject = sub; 
            this.ClassID = cid; 
            this.dblPrd = dbl; 
            this.teacherID = teacherID; 
        }

        public Boolean IsdoublePeriod()
        {

            return dblPrd;
        }
        public void setDblPrd(bool d)
        {
            dblPrd = d;
        }
       
    }
    
    public interface SchoolTeacher
    {
         void addSubject(Subject s);
         Subject searchSubject(Subject s);
    }
}
