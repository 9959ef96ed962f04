/*
 * Runs timetable builds on the sample school from Fixture and checks the result: every lesson is
 * placed, ErrorChecker finds no clash in VIEW mode, and T1's free Monday first period is kept. It
 * also checks that data errors are listed with reasons and stop a build, that a school without
 * classes can be built, and that a build which cannot finish ends when told No. The program keeps
 * the school in statics of FormMainMDIForm, so each test first opens a new data file through
 * Fixture.open or openSample. Fixture.Answer sets how every message box is answered.
 */
using System.Windows.Forms;
using SchoolMgt;
using SchoolTimeTable;
using Xunit;

public class BuildTests
{
    [Fact]
    public void GradeBuildPlacesEveryLessonWithoutClashOrFreePeriod()
    {
        Fixture.openSample();
        Fixture.build("G6");
        School s = FormMainMDIForm.school;
        Fixture.assertWhole();
        Assert.Equal(0, new ErrorChecker(s).checkCrashes(FormMainMDIForm.me.emf, ErrorChecker.VIEW));
        // Day 1 is Monday, and in the sample T1 is free in its first period, so neither class may
        // have T1 in slot 0.
        Assert.NotEqual("T1", Fixture.slot("6A", 1, 0).tracherID);
        Assert.NotEqual("T1", Fixture.slot("6B", 1, 0).tracherID);
        // The build ends with every lesson placed and the teachers' queues empty.
        Assert.Empty(s.getTeacher("T1").CPList);
    }

    [Fact]
    public void SchoolBuildPlacesEveryGradeWithoutClash()
    {
        Fixture.openSample();
        More.addGrade7();
        Fixture.build(null);
        School s = FormMainMDIForm.school;
        Fixture.assertWhole();
        Assert.Equal(0, new ErrorChecker(s).checkCrashes(FormMainMDIForm.me.emf, ErrorChecker.VIEW));
    }

    [Fact]
    public void ErrorsAreListedWithReasonsAndStopTheBuild()
    {
        Fixture.openSample();
        // MAT in 6A becomes 7 periods with no double, so the class totals 7 + 3×8 + 6 + 2×1 = 39
        // instead of 40.
        new DataTunnel().updateClassSubjectsTable("6A", "MAT", 7, 0, "T1");
        // Opening the school again loads the changed row into the school held in memory.
        FormMainMDIForm.openSchool();
        ErrMsgFrm emf = FormMainMDIForm.me.emf;
        Assert.Equal(1, new ErrorChecker(FormMainMDIForm.school).checkAllSchoolErrors(emf));
        Assert.Equal("Number of periods in class for one week 6A is 39 while expected number is 40", emf.ErrorList.Items[0].Text);
        Assert.Equal("Change numbers of periods in the class 6A", emf.ErrorList.Items[0].SubItems[1].Text);
        // A subject saved without a teacher is still one after the school is opened again.
        Class c = FormMainMDIForm.school.getClass("6B");
        c.getClassSuject("ENG").teacher = "";
        FormClasses.saveSubjects(c);
        FormMainMDIForm.openSchool();
        Assert.Equal(2, new ErrorChecker(FormMainMDIForm.school).checkAllSchoolErrors(emf));
        Assert.StartsWith("Teacher for the subject ENG in the class 6B", emf.ErrorList.Items[1].Text);

        // With errors left in the data, the build does not start: no thread is kept, T1's queue
        // stays empty and 6A's slots stay UNASSIGNED.
        Fixture.build("G6");
        Assert.Null(FormMainMDIForm.school.thread);
        Assert.Empty(FormMainMDIForm.school.getTeacher("T1").CPList);
        Assert.Equal(TimeTable.UNASSIGNED, Fixture.slot("6A", 3, 3).tracherID);
    }

    [Fact]
    public void TeacherPeriodCheckRunsOnASchoolWithoutClasses()
    {
        // One teacher with no grades and no subjects, and no classes at all; the build still
        // finishes, and Fixture.build asserts it did.
        Fixture.open();
        new DataTunnel().insertNewTeacher("T1", "F", "L", "Mr", Fixture.list(), Fixture.list());
        FormMainMDIForm.openSchool();
        Fixture.build(null);
        Assert.Equal(2, FormMainMDIForm.me.emf.WarningList.Items.Count);
    }

    [Fact]
    public void BuildThatCannotFinishStopsWhenTheUserSaysNo()
    {
        // Both teachers of 6A are free all Monday, so Monday can never be filled.
        Fixture.open();
        DataTunnel dt = new DataTunnel();
        dt.insertGrade(Fixture.grade("G6"));
        Class c = new Class("6A", "G6");
        dt.insertClass("G6", "6A");
        string err = "";
        for (int i = 1; i <= 2; i++)
        {
            string sub = "S" + i, tid = "T" + i;
            dt.insertNewSubject(sub, sub);
            dt.insertNewTeacher(tid, "F", "L", "Mr", Fixture.list("G6"), Fixture.list(sub));
            // 20 + 20 = 40 periods a week, the total the grade expects, so no period-count error
            // stops the build.
            c.classSubjects.Add(new ClassSubject(sub, 20, 0, tid));
            Time st = new Time(7, 30);
            // The start moves 40 minutes each time but 60 after the fourth period, from 09:30 to
            // 10:30, to cover grade()'s 20-minute interval. The eight periods therefore match the
            // grade's Monday.
            for (int j = 0; j < 8; j++, st = Time.addMins(st, j == 4 ? 60 : 40))
            {
                Period p = Period.buildTTPeriod(st, Time.addMins(st, 40), "MON");
                p.tracherID = tid;
                p.ID += tid;
                dt.addNewFreePeriods(Fixture.list(p), ref err);
            }
        }
        FormClasses.saveSubjects(c);
        FormMainMDIForm.openSchool();

        // After its tries the build asks whether to go on: Yes waits for the progress window's
        // button, which starts a new round of tries; No ends it.
        School s = FormMainMDIForm.school;
        Fixture.Answer = DialogResult.Yes;
        s.buildSchoolTT("G6");
        // Waits until the build thread has suspended itself, which happens once it has asked
        // whether to go on and been answered Yes.
        while ((s.thread.ThreadState & System.Threading.ThreadState.Suspended) == 0)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(10);
        }
        Fixture.Answer = DialogResult.No;
        // The button wakes the thread for a new round of tries; when it asks again, it gets No.
        foreach (Control b in FormMainMDIForm.profrm.Controls)
            if (b is Button)
                ((Button)b).PerformClick();
        while (s.thread.IsAlive)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(10);
        }
        // A final pass lets the windows' thread finish any work the build thread handed to it
        // before the asserts read the school.
        Application.DoEvents();
        Assert.Equal(-1, ExtTeacher.count);
        Assert.Empty(s.getTeacher("T1").CPList);
        Assert.Empty(s.getTeacher("T1").TTPrdList);
        // None of 6A's Monday periods is left filled by the stopped build.
        for (int j = 0; j < 8; j++)
            Assert.Equal(TimeTable.UNASSIGNED, Fixture.slot("6A", 1, j).tracherID);
    }
}
