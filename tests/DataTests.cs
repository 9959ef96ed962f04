using System.Collections;
using SchoolMgt;
using SchoolTimeTable;
using Xunit;

public class DataTests
{
    static School reopen()
    {
        FormMainMDIForm.openSchool();
        return FormMainMDIForm.school;
    }

    [Fact]
    public void SubjectsAreAddedRenamedAndRemovedWithTheirLinks()
    {
        Fixture.openSample();
        DataTunnel dt = new DataTunnel();
        Assert.Equal(1, dt.insertNewSubject("GEO", "Geography"));
        // A subject ID that the data file holds is refused, and nothing else changes.
        Assert.Equal(-1, dt.insertNewSubject("GEO", "Other"));
        Assert.Equal(1, dt.updateSubjectsTable("GEO", "Earth"));
        Assert.Equal(0, dt.updateSubjectsTable("XYZ", "None"));
        School s = reopen();
        Assert.Equal("Earth", s.subRef.outSubName("GEO"));
        Assert.Equal(6, s.subList.Count);

        // The subject, the teacher's link and both classes' links.
        Assert.Equal(4, dt.removeSubject("MAT"));
        s = reopen();
        Assert.Null(s.subRef.outSubName("MAT"));
        Assert.Equal(4, s.getClass("6A").classSubjects.Count);
        Assert.Empty(s.getTeacher("T1").subList);

        // A subject ID padded with spaces, as a fixed-width column keeps it, is renamed all the same.
        Assert.Equal(1, dt.insertNewSubject("PE  ", "Sport"));
        s = reopen();
        s.subRef.setSubName("PE", "Games");
        Assert.Equal("Games", s.subRef.outSubName("PE"));
    }

    [Fact]
    public void TeachersAreAddedWithGradesAndSubjectsAndRemoved()
    {
        Fixture.openSample();
        DataTunnel dt = new DataTunnel();
        Assert.Equal(1, dt.insertNewTeacher("T9", "Nine", "Last", "Mrs", Fixture.list("G6"), Fixture.list("ART", "HIS")));
        // A taken ID is refused as a whole and leaves the data file free for the next change.
        Assert.Equal(-1, dt.insertNewTeacher("T1", "Dup", "Dup", "Mr", Fixture.list("G6"), Fixture.list("ART")));
        Assert.Equal(1, dt.insertNewSubject("GEO", "Geography"));
        School s = reopen();
        ExtTeacher t = s.getTeacher("T9");
        Assert.Equal("Mrs Nine Last", t.outTeacherName());
        Assert.Equal("G6", ((Grade)t.gradeList[0]).name);
        Assert.Equal(2, t.subList.Count);
        Assert.True(s.getGrade("G6").TeacherList.Contains(t));
        Assert.Equal("Mr First1 Last", s.getTeacher("T1").outTeacherName());
        Assert.Single(s.getTeacher("T1").subList);

        // The teacher row, its subject, grade and free period, and the two class subjects it taught.
        Assert.Equal(6, dt.removeTeacher("T1"));
        s = reopen();
        Assert.Null(s.getTeacher("T1"));
        Assert.Equal(TimeTable.UNASSIGNED, s.getClass("6B").getClassSuject("MAT").teacher);
        Assert.Equal(0, More.count("SELECT COUNT(*) FROM Periods"));
    }

    [Fact]
    public void GradesAreAddedUpdatedGivenTeachersAndRemoved()
    {
        Fixture.openSample();
        DataTunnel dt = new DataTunnel();
        Grade g = Fixture.grade("G8");
        Assert.False(dt.ckeckGradeExist("G8"));
        Assert.Equal(1, dt.insertGrade(g));
        Assert.True(dt.ckeckGradeExist("G8"));
        Assert.Equal(-1, dt.insertGrade(g));
        g.startTime = new Time(8, 0);
        g.endTime = new Time(14, 15);
        g.prdLen = 35;
        Assert.Equal(1, dt.updateGrade(g));
        Assert.Equal(2, dt.countClassesOfGrade("G6"));
        Assert.Equal(5, dt.countTeachersOfGrade("G6"));
        // Five links are replaced by two.
        Assert.Equal(-3, dt.updateTeacherGrades("G6", Fixture.list("T1", "T2")));

        School s = reopen();
        Grade g8 = s.getGrade("G8");
        Assert.Equal("08:00", g8.startTime.convTo24HourString());
        Assert.Equal("14:15", g8.endTime.convTo24HourString());
        Assert.Equal(35, g8.prdLen);
        Assert.Equal(2, s.getGrade("G6").TeacherList.Count);
        Assert.Empty(s.getTeacher("T3").gradeList);

        Assert.Equal(1, dt.removeGrade("G8"));
        Assert.Null(reopen().getGrade("G8"));

        // Subjects checked in the grade's list and removed leave the grade.
        s = FormMainMDIForm.school;
        System.Windows.Forms.CheckedListBox l = new System.Windows.Forms.CheckedListBox();
        UtilProvider u = new UtilProvider(s);
        u.syncListBoxWithGradeSubjects(ref l, "G6");
        l.SetItemChecked(l.Items.IndexOf("MAT"), true);
        u.removeSelItems(l, s.getGrade("G6"));
        Assert.DoesNotContain("MAT", s.getGrade("G6").subjectList.ToArray());
        Assert.Equal(4, s.getGrade("G6").subjectList.Count);
    }

    [Fact]
    public void ClassesAreAddedWithSubjectsCopiedAndRemoved()
    {
        Fixture.openSample();
        DataTunnel dt = new DataTunnel();
        Assert.Equal(1, dt.insertClass("G6", "6C"));
        Assert.Equal(-1, dt.insertClass("G6", "6C"));
        School s = FormMainMDIForm.school;
        Class c = new Class("6C", "G6");
        UtilProvider u = new UtilProvider(s);
        u.copyClassSubjects(s.getClass("6A"), c);
        Assert.True(FormClasses.saveSubjects(c) >= 0);
        // A list that cannot be written leaves the class's rows as they were, and the data file
        // free for the next change.
        Class bad = new Class("6C", "G6");
        u.copyClassSubjects(c, bad);
        bad.classSubjects.Add(new ClassSubject("MAT", 1, 0, "T1"));
        Assert.Equal(-1, dt.insertToClassSubjectsTable(bad));
        bad.classSubjects[5] = "ART";
        Assert.Throws<System.InvalidCastException>(delegate { dt.insertToClassSubjectsTable(bad); });
        Assert.Equal(1, dt.updateClassSubjectsTable("6C", "ART", 6, 1, "T5"));

        s = reopen();
        Class c6 = s.getClass("6C");
        Assert.Equal(5, c6.classSubjects.Count);
        ClassSubject art = c6.getClassSuject("ART");
        Assert.Equal(6, art.nOfPrd);
        Assert.Equal(1, art.nDblPrd);
        Assert.Equal("T5", art.teacher);
        Assert.Equal(new ArrayList { "T1" }, u.getGradeTeacherForSubject("MAT", s.getGrade("G6")));
        Assert.False(u.checkCompleatenessOfClassSubject(new ClassSubject("GEO", 0, 1)));
        Assert.True(u.checkCompleatenessOfClassSubject(art));

        // The class row and its five subjects.
        Assert.Equal(6, dt.removeClass("6C"));
        Assert.Null(reopen().getClass("6C"));
        Assert.Equal(0, More.count("SELECT COUNT(*) FROM ClassSubjects WHERE ClassID = '6C'"));
    }
}
