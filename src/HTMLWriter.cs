/*
 * Writes timetables as HTML pages, one per class or one per teacher. Each page is built as a
 * single string from a header, a row of day names, one row per period with an INTERVAL row after
 * the fourth, and a closing footer, and is then written to a .html file. Class pages go into the
 * static path, which every constructor overwrites, so all instances share it. Teacher pages go
 * into the static rootpath, which the caller sets and makeRootDirectory may extend.
 */
using System;
using System.IO;

namespace SchoolMgt
{
    public class HTMLWriter
    {
        public TimeTable tt;
        public School school;
        public static String path;
        public static String rootpath;
        public Class cla;
        public ExtTeacher et;
        public HTMLWriter()
        {
        }
        /// <summary>
        /// Since path is static, buildHTMLFile uses whichever folder the most recently constructed
        /// writer set.
        /// </summary>
        public HTMLWriter(TimeTable tt, School s, String pathToMakeFiles, Class cla)
        {
            this.tt = tt;
            this.school = s;
            path = pathToMakeFiles;
            this.cla = cla;
        }

        /// <summary>
        /// Builds a teacher timetable page; cla stays null here and tt holds the teacher's own days,
        /// so only the teacher methods apply to this instance.
        /// </summary>
        public HTMLWriter(School s, String pathToMakeFiles, ExtTeacher et)
        {
            this.school = s;
            path = pathToMakeFiles;
            this.et = et;
            // Sizes tt from the teacher timetable so that makeTableHeader lists the teacher's
            // days.
            tt = new TimeTable(et.ttt.prdPerDay, et.ttt.nOfDaysPerWeek);
            tt.days = et.ttt.days;
        }
        private String makeHeader()
        {

            SchoolTimeTable.Properties.Settings settings = new SchoolTimeTable.Properties.Settings();
            // The school name comes from the application settings, and cla must be set, so this
            // header only suits the class constructor.
            String output = "<HTML><HEAD><TITLE><CENTER>Timetable</CENTER></TITLE></HEAD><BODY>" +
                            "<H1><CENTER><FONT SIZE=5 ><U>" + settings.SchoolName + "</U></FONT></CENTER></H1>" +
                            "<H1><FONT SIZE=5 ><CENTER>" + "Grade:" + cla.grade + " -  Classs: " + cla.className + "</CENTER></FONT></H1>" +
                            "<HR><P><CENTER>";
            return output;
        }
        private String makeHeaderTTT()
        {
            // Uses the main form's NAME rather than the settings value used on class pages.
            String output = "<HTML><HEAD><TITLE><CENTER>Teacher Timetable</CENTER></TITLE></HEAD><BODY>" +
                            "<H1><CENTER><FONT SIZE=5 ><U>" + SchoolTimeTable.FormMainMDIForm.NAME + "</U></FONT></CENTER></H1>" +
                            "<H1><FONT SIZE=5 ><CENTER>" + et.outTeacherName() + "</CENTER></FONT></H1>" +
                            "<HR><P><CENTER>";
            return output;
        }
        private String makeFotter()
        {
            // Closes the table that makeTableHeader opens.
            String output = "</TABLE></CENTER></BODY></HTML>";
            return output;
        }

        private String makeTableHeader()
        {
            String output = "<TABLE BORDERCOLOR=#000000 BORDER=1  WIDTH=100%CELLPADDING=2>";
            output += "<TR VALIGN=TOP><FONT SIZE=4 >";
            // One header cell per day of tt, showing its day name.
            for (int i = 0; i < tt.outNumOfDays(); i++)
            {
                Day d = (Day)tt.days[i];
                output += "<TD BGCOLOR=#f0e0f0><B><CENTER>" + d.outDay() + "</CENTER></B></TD>";
            }
            output += "</FONT></TR>";
            
            return output;
        }
        private String makeTableContent()
        {
            
            String output = "";
            Period p;
            for (int i = 0; i < tt.outPeriodsPerDay(); i++)
            {
                output += "<TR VALIGN=TOP>";
                for (int j = 0; j < tt.outNumOfDays(); j++)
                {
                    Day d = (Day)tt.days[j];
                    p = d.getPeriod(i);
                    // Each cell shows the subject name looked up in the school's subject reference
                    // by the period's subject ID.
                    output += "<TD><CENTER>" + school.subRef.outSubName(p.sbt.outSubjectID()) + "</CENTER></TD>";
                }
                output += "</TR>";
                // The INTERVAL row always follows the fourth period row, whatever the grade's
                // settings; with eight periods the rows run 1-4, INTERVAL, 5-8.
                if(i==3)
                {
                    output += "<TR VALIGN=TOP>";
                    for (int j = 0; j < tt.outNumOfDays(); j++)
                    {
                        output += "<TD BGCOLOR=#f0e0f0><CENTER><B>INTERVAL</B></CENTER></TD>";
                    }
                    output += "</TR>";
                }
            }
            return output;
        }
        private String makeTableContentTTT()
        {
            
            String output = "";
            Period p;
            for (int i = 0; i < et.ttt.prdPerDay; i++)
            {
                output += "<TR VALIGN=TOP>";
                for (int j = 0; j < et.ttt.nOfDaysPerWeek ; j++)
                {
                    Day d = (Day)et.ttt.days[j];
                    p = d.getPeriod(i);
                    // A Free Period gets a green cell and no subject lookup; any other period
                    // shows its class and the subject name in brackets.
                    if (p.ClassID == "Free Period")
                        output += "<TD BGCOLOR=#f0fff0><CENTER>" + p.ClassID + "</CENTER></TD>";
                    else
                        output += "<TD><CENTER>" + p.ClassID + " [" + school.subRef.outSubName(p.sbt.outSubjectID()) + "] </CENTER></TD>";
                }
                output += "</TR>";
                if (i == 3)
                {
                    output += "<TR VALIGN=TOP>";
                    // This interval row counts columns with tt, which has the teacher's days.
                    for (int j = 0; j < tt.outNumOfDays(); j++)
                    {
                        output += "<TD><CENTER><B>INTERVAL</B></CENTER></TD>";
                    }
                    output += "</TR>";
                }
            }
            return output;
        }
        /// <summary>
        /// When the school folder already exists, returns false and leaves rootpath as is, so
        /// teacher pages go straight into rootpath. Otherwise it creates the folder and appends it
        /// to rootpath, so a second call checks one level deeper.
        /// </summary>
        public static bool makeRootDirectory()
        {
            SchoolTimeTable.Properties.Settings settings = new SchoolTimeTable.Properties.Settings();
            if (Directory.Exists(rootpath+"\\"+settings.SchoolName))
                return false;

            Directory.CreateDirectory(rootpath + "\\" + settings.SchoolName);
            rootpath += "\\" + settings.SchoolName;
            return true;

        }
        public void buildHTMLFile()
        {
            String hdb = makeHeader();
            hdb += makeTableHeader();
            hdb += makeTableContent();
            hdb += makeFotter();


            // FileMode.Create overwrites an existing page of the same trimmed class name; closing
            // the writer flushes the buffer and closes the file.
            FileStream f = new FileStream(path+"\\"+cla.className.Trim()+".html", FileMode.Create);
            BufferedStream bs = new BufferedStream(f);
            StreamWriter sw = new StreamWriter(bs);
            sw.WriteLine(hdb);
            sw.Close();
        }
        public void buildHTMLFileForTeacher()
        {
            String hdb = makeHeaderTTT();
            hdb += makeTableHeader();
            hdb += makeTableContentTTT();
            hdb += makeFotter();


            // Teacher pages are named by the trimmed teacher name and go into rootpath, not path.
            FileStream f = new FileStream(rootpath + "\\" + et.outTeacherName().Trim() + ".html", FileMode.Create);
            BufferedStream bs = new BufferedStream(f);
            StreamWriter sw = new StreamWriter(bs);
            sw.WriteLine(hdb);
            sw.Close();
        }
    }
}
