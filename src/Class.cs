/*
 * Models one school class: its grade, name, subject entries, teachers and timetable.
 * getClassSuject looks up a subject entry by ID and adds one when none matches. buildEmptyPeriods
 * reads the grade's settings from the school held by the main form. It then fills a five-day
 * timetable with unassigned periods whose times step through the day, leaving a gap for the
 * interval.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Data.SqlClient;


namespace SchoolMgt
{
    public class Class
    {
       

        public string grade;// This data member holds the class grade.

        public string className;

        public TimeTable timeTable = null;
        
        public ArrayList classSubjects = new ArrayList();
        public ArrayList teacherList = new ArrayList();

        public Class()
        {
        
        }

        public Class(string name, string grade)
        {
            this.className = name;
            this.grade = grade;
        }
        /// <summary>
        /// Compares trimmed IDs and returns the first match. Otherwise it appends a new
        /// ClassSubject with -1 in both numeric fields and returns that, so an unknown ID grows the
        /// list.
        /// </summary>
        public ClassSubject getClassSuject(String ID)
        {
            for (int i = 0; i < classSubjects.Count; i++)
            {
                if (((ClassSubject)classSubjects[i]).outSubjectID().Trim() == ID.Trim())
                    return ((ClassSubject)classSubjects[i]);
            }
            classSubjects.Add(new ClassSubject(ID, -1, -1));
            return ((ClassSubject)classSubjects[classSubjects.Count - 1]);
        }

        /// <summary>
        /// Replaces any existing timetable. The grade must exist in the school, since its settings
        /// size and time every period.
        /// </summary>
        public void buildEmptyPeriods()
        {
            School s = SchoolTimeTable.FormMainMDIForm.school;
            int i, j;
            Grade grd = s.getGrade(grade);
            timeTable = new TimeTable(grd.noPrdPerDay, 5);

            int bi = grd.prdLenBeforeInt;
            int ai = grd.prdLen;
            int intlen = grd.intervalLen;
            
            Time st = s.getGrade(grade).startTime;
            Time et = s.getGrade(grade).endTime;

           
            Time nt = Time.addMins(st, bi);


            Period p = new Period();

            timeTable.days.Add(new Day("MON"));
            timeTable.days.Add(new Day("TUE"));
            timeTable.days.Add(new Day("WED"));
            timeTable.days.Add(new Day("THU"));
            timeTable.days.Add(new Day("FRI"));

            for (i = 0; i < 5; i++)
            {
                for (j = 0; j < grd.noPrdPerDay; j++)
                {
                    p.setStartTime(st);
                    p.setEndTime(nt);
                    // The ID joins the 24-hour start and end strings with the day name, taken
                    // before the interval shift below.
                    p.ID = st.convTo24HourString().Trim() + nt.convTo24HourString().Trim() + ((Day)timeTable.days[i]).outDay();
                    p.tracherID = TimeTable.UNASSIGNED;
                    p.day = (i + 1);
                    p.ClassID = this.className;
                   
                    // At the last period before the interval, both times move on by the interval
                    // length, so the next period starts that many minutes after this one ends.
                    // Example: 8:00 start, bi 40, intlen 20 and two periods before the interval
                    // give 8:00-8:40 and 8:40-9:20, and the next start is 9:40.
                    if (j == grd.numberOfPrdBefInterval - 1)
                    {
                        st = Time.addMins(st, intlen);
                        nt = Time.addMins(nt, intlen);
                    }
                    
                    ((Day)timeTable.days[i]).periods.Add(new Period(p.outStartTime(), p.outEndTime(), p.day, p.tracherID, p.ClassID,0) { ID = p.ID, GraID = grade });

                    if (j < grd.numberOfPrdBefInterval-1)
                    {
                        st = Time.addMins(st, bi);
                        nt = Time.addMins(nt, bi);
                        
                    }
                    else
                    {
                        // From here the start moves by bi but the end by ai, so periods after the
                        // interval last ai minutes. With ai 35 the example's next period is
                        // 9:40-10:15, and later periods advance by ai.
                        if (j == grd.numberOfPrdBefInterval-1)
                        {
                            st = Time.addMins(st, bi);
                            nt = Time.addMins(nt, ai);
                            
                        }
                        else
                        {
                            st = Time.addMins(st, ai);
                            nt = Time.addMins(nt, ai);
                        }
                    }

                }

                // Each day restarts from the grade's start time.
                st = s.getGrade(grade).startTime;
                nt = Time.addMins(st, bi);

            }


        }
       
    }


}
