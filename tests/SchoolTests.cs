/*
 * Exercises the application through its static main form: a first start with no data, loading the
 * sample school, save points and restore, school settings, saving and deleting timetables, HTML
 * export, and the Time helper. Each test starts from Fixture.open or Fixture.openSample, which
 * leave the loaded school in FormMainMDIForm.school. Several tests then reload with
 * FormMainMDIForm.openSchool, so that a passing check shows the change reached the data file and
 * not only memory. Tests that need a filled timetable call Fixture.build on grade G6 before
 * acting.
 */
using System.IO;
using System.Windows.Forms;
using SchoolMgt;
using SchoolTimeTable;
using Xunit;
using Day = SchoolMgt.Day;

public class SchoolTests
{
    [Fact]
    public void FirstStartWritesConfigAndEmptyDataFile()
    {
        Fixture.open();
        Assert.True(File.Exists("config.xml"));
        Assert.True(File.Exists("SchoolMgt.db"));
        // The connection string names a relative file, so the data file is created in the working
        // directory, where the previous line found it.
        Assert.Equal("Data Source=SchoolMgt.db", FormMainMDIForm.CONNECTION_STRING);
        Assert.Empty(FormMainMDIForm.school.GradeList);
        Assert.Empty(FormMainMDIForm.school.ExtTeacherList);
    }

    [Fact]
    public void StartLoadsTheSchoolWithEmptyTimetables()
    {
        Fixture.openSample();
        School s = FormMainMDIForm.school;
        Grade g = s.getGrade("G6");
        Assert.Equal(2, g.classList.Count);
        Assert.Equal(5, g.TeacherList.Count);
        Assert.Equal("T1", s.getClass("6A").getClassSuject("MAT").teacher);
        Assert.Equal("Mr First1 Last", s.getTeacher("T1").outTeacherName());
        Assert.Equal("MAT", ((Subject)s.getTeacher("T1").subList[0]).outSubjectID());
        // The sample gives T1 exactly one free period; the teacher grid tests show it as Monday's
        // first cell.
        Assert.Single(s.getTeacher("T1").prdList);
        Assert.Equal("MAT name", s.subRef.outSubName("MAT"));

        // Four 40-minute periods from 07:30, a 20-minute interval, then four more.
        Day mon = s.getClass("6A").timeTable.getDay(1);
        Assert.Equal(8, mon.periods.Count);
        Assert.Equal("07:30", mon.getPeriod(0).outStartTime().convTo24HourString());
        // Worked times: 07:30 plus four periods of 40 minutes is 10:10, plus the 20-minute
        // interval is 10:30, and four more periods end at 13:10.
        Assert.Equal("10:10", mon.getPeriod(3).outEndTime().convTo24HourString());
        Assert.Equal("10:30", mon.getPeriod(4).outStartTime().convTo24HourString());
        Assert.Equal("13:10", mon.getPeriod(7).outEndTime().convTo24HourString());
        Assert.Equal(TimeTable.UNASSIGNED, mon.getPeriod(7).tracherID);
        // The period ID joins the start time, the end time and the day code with no separator.
        Assert.Equal("07:3008:10MON", mon.getPeriod(0).ID);
    }

    [Fact]
    public void SavePointIsMadeAndRestored()
    {
        FormMainMDIForm f = Fixture.openSample();
        f.menuSavePoint_Click(null, null);
        // The save point's path is kept as the first entry of backedDataB and also written into
        // config.xml, so it can still be found after a restart.
        string backup = FormMainMDIForm.appSet.backedDataB[0].ToString();
        Assert.True(File.Exists(backup));
        Assert.Contains(backup, File.ReadAllText("config.xml"));

        // Removing MAT and reloading proves that the live data really changed before the restore
        // puts it back.
        new DataTunnel().removeSubject("MAT");
        FormMainMDIForm.openSchool();
        Assert.Null(FormMainMDIForm.school.subRef.outSubName("MAT"));

        // Presetting the dialog answer lets the restore's confirmation pass without a user.
        Fixture.Answer = DialogResult.Yes;
        f.menuRestore_Click(null, null);
        Assert.Equal("MAT name", FormMainMDIForm.school.subRef.outSubName("MAT"));
        // Five class subjects for 6A show that the restore brought back the class data as well as
        // the subject names.
        Assert.Equal(5, FormMainMDIForm.school.getClass("6A").classSubjects.Count);
    }

    [Fact]
    public void SchoolSettingsAreKeptInTheDataFile()
    {
        Fixture.open();
        SchoolTimeTable.Properties.Settings p = new SchoolTimeTable.Properties.Settings();
        p.SchoolName = "Hill School";
        p.PLenAI = 35;
        p.SHour = 8;
        p.Save();
        // insertSchoolData copies the saved settings into the data file and reports one row
        // written.
        Assert.Equal(1, new DataTunnel().insertSchoolData());
        // The settings are overwritten after the insert, so the values read back below can only
        // have come from the data file through openSchool.
        p.SchoolName = "Other";
        p.PLenAI = 50;
        p.Save();

        FormMainMDIForm.openSchool();
        p = new SchoolTimeTable.Properties.Settings();
        Assert.Equal("Hill School", p.SchoolName);
        Assert.Equal(35, p.PLenAI);
        Assert.Equal(8, p.SHour);
        Assert.Equal("Hill School", FormMainMDIForm.NAME);
    }

    [Fact]
    public void SavedTimetablesLoadAtStartUntilDeleted()
    {
        FormMainMDIForm f = Fixture.openSample();
        Fixture.build("G6");
        string before = FormMainMDIForm.school.getClass("6A").timeTable.getDay(2).getPeriod(5).tracherID;
        f.menuSaveTT_Click(null, null);
        // 80 rows is two classes times five days times eight periods.
        Assert.Equal(80, More.count("SELECT COUNT(*) FROM TTPeriods"));
        // A second save fails on the rows that are there and adds none.
        f.menuSaveTT_Click(null, null);
        Assert.Equal(80, More.count("SELECT COUNT(*) FROM TTPeriods WHERE GraID = 'G6'"));

        FormMainMDIForm.openSchool();
        School s = FormMainMDIForm.school;
        Assert.Equal(before, s.getClass("6A").timeTable.getDay(2).getPeriod(5).tracherID);
        // T1 teaches 16 lessons across 6A and 6B once G6 is built, and they are rebuilt from the
        // saved rows.
        Assert.Equal(16, s.getTeacher("T1").TTPrdList.Count);
        Assert.Equal("G6", ((Period)s.getTeacher("T1").TTPrdList[0]).GraID);

        // After deleting and reloading, the slot is unassigned again and T1 has no busy periods,
        // so the saved rows are gone.
        f.menuDeleteTT_Click(null, null);
        FormMainMDIForm.openSchool();
        Assert.Equal(TimeTable.UNASSIGNED, FormMainMDIForm.school.getClass("6A").timeTable.getDay(2).getPeriod(5).tracherID);
        Assert.Empty(FormMainMDIForm.school.getTeacher("T1").TTPrdList);
    }

    [Fact]
    public void ExportWritesAPagePerClassAndTeacher()
    {
        Fixture.openSample();
        Fixture.build("G6");
        string root = Path.Combine(Directory.GetCurrentDirectory(), "export");
        Directory.CreateDirectory(root);
        string folder = Path.Combine(root, new SchoolTimeTable.Properties.Settings().SchoolName);
        // Exporting twice checks that a rerun overwrites the pages and does not add to them. Seven
        // files matches G6's two classes plus its five teachers.
        for (int i = 0; i < 2; i++)
        {
            FormMainMDIForm.exportHTML(root);
            Assert.Equal(7, Directory.GetFiles(folder).Length);
        }
        Assert.Contains("MAT name", File.ReadAllText(Path.Combine(folder, "6A.html")));
        string teacher = File.ReadAllText(Path.Combine(folder, "Mr First1 Last.html"));
        Assert.Contains("6A [MAT name]", teacher);
        Assert.Contains("6B [MAT name]", teacher);
        Assert.Contains("Free Period", teacher);
    }

    [Fact]
    public void TimeReadsBackItsText()
    {
        // 09:40 plus 35 minutes is 10:15, which is 615 minutes after 00:00. cmpTimes gives 1, 0 or
        // -1 for later, equal or earlier.
        Time t = Time.addMins(new Time(9, 40), 35);
        Assert.Equal("10:15", t.convTo24HourString());
        Assert.Equal(615, Time.calTimeDiff(Time.convToTime(t.convTo24HourString()), new Time(0, 0)));
        Assert.Equal(1, Time.cmpTimes(t, new Time(10, 14)));
        Assert.Equal(0, Time.cmpTimes(t, Time.convToTime("10:15")));
        Assert.Equal(-1, Time.cmpTimes(new Time(9, 59), t));
    }
}
