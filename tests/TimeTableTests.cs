/*
 * Tests class timetable editing on the sample school. The tests cover the class grid's cell
 * editor, clearing a class, moving and swapping lessons, the choice of subjects for a slot, and
 * the shuffling helpers. The put helper writes a lesson straight into a class timetable; a
 * throwaway ListView takes its change log. Fixture.slot is used to read periods back. The checks
 * look both at the class periods and at each teacher's TTPrdList of busy periods, which these
 * operations keep in step.
 */
using System.Collections;
using System.Windows.Forms;
using SchoolMgt;
using SchoolTimeTable;
using Xunit;
using Day = SchoolMgt.Day;

public class TimeTableTests
{
    static Period put(string cla, int day, int prd, string sub, string teacher)
    {
        Period p = Fixture.slot(cla, day, prd);
        FormMainMDIForm.school.getClass(cla).timeTable.changeTTPeriods(p, sub, teacher, new ListView());
        return p;
    }

    static ArrayList ids(ArrayList subjects)
    {
        ArrayList a = new ArrayList();
        foreach (ClassSubject cs in subjects)
            a.Add(cs.outSubjectID());
        return a;
    }

    [Fact]
    public void ClassGridCellIsEmptiedAndFilledAgain()
    {
        Fixture.openSample();
        Fixture.build("G6");
        FormClassTimeTable f = new FormClassTimeTable();
        // The grid editor opens only when editable is set.
        f.editable = true;
        Period p = Fixture.slot("6A", 1, 1);
        string sub = p.sbt.outSubjectID(), teacher = p.tracherID;
        TextBox cell = null;
        foreach (Control c in f.gb.Controls)
            if (c is TextBox && (string)c.Tag == "1")
                cell = (TextBox)c;
        Assert.Equal(sub + " name", cell.Text);

        // A filled cell offers only UNASSIGNED.
        More.click(cell);
        // The editor opens over the cell, in front of the other controls.
        ComboBox cmb = (ComboBox)f.gb.Controls[0];
        Assert.Equal(new object[] { TimeTable.UNASSIGNED }, new ArrayList(cmb.Items).ToArray());
        cmb.SelectedIndex = 0;
        Assert.Equal(TimeTable.UNASSIGNED, p.tracherID);
        Assert.Equal("", cell.Text);
        ListView errors = new ListView();
        new UtilProvider(FormMainMDIForm.school).addTimeTableErrorsListView(errors, FormMainMDIForm.school.getClass("6A"));
        Assert.Equal("No teacher is assigned to the period number 2 of Monday", errors.Items[0].Text);

        // The empty cell offers the one subject that now lacks a period.
        More.click(cell);
        cmb = (ComboBox)f.gb.Controls[0];
        Assert.Equal(new object[] { sub, TimeTable.UNASSIGNED }, new ArrayList(cmb.Items).ToArray());
        cmb.SelectedIndex = 0;
        Assert.Equal(teacher, p.tracherID);
        Assert.Equal(sub + " name", cell.Text);
        // Both the unassigning and the reassigning are logged, in that order.
        Assert.Equal(2, f.listChanges.Items.Count);
        Assert.Equal("Unassigned period no: 2 of Monday", f.listChanges.Items[0].Text);
        Assert.Equal(sub + " name (" + teacher + ") assigned to period no: 2 of Monday", f.listChanges.Items[1].Text);
    }

    [Fact]
    public void ClearingAClassEmptiesItAndFreesItsTeachers()
    {
        Fixture.openSample();
        put("6A", 2, 3, "MAT", "T1");
        put("6B", 2, 4, "MAT", "T1");
        ExtTeacher.clearTimeTableAndTTPeriods(FormMainMDIForm.school.getClass("6A"));
        Assert.Equal(TimeTable.UNASSIGNED, Fixture.slot("6A", 2, 3).tracherID);
        // All 40 of 6A's periods and 39 of 6B's.
        Assert.Equal(79, new ErrorChecker(FormMainMDIForm.school).findUnassigndPeriods(FormMainMDIForm.me.emf));
        ArrayList busy = FormMainMDIForm.school.getTeacher("T1").TTPrdList;
        Assert.Single(busy);
        // Clearing 6A removes only its own lesson from T1's busy list and keeps T1's 6B lesson.
        Assert.Equal("6B", ((Period)busy[0]).ClassID);
    }

    [Fact]
    public void MovesKeepTeachersOutOfClashesAndFreePeriods()
    {
        Fixture.openSample();
        School s = FormMainMDIForm.school;
        TimeTable tt = s.getClass("6A").timeTable;
        put("6A", 1, 1, "MAT", "T1");
        put("6B", 1, 2, "MAT", "T1");
        put("6A", 1, 2, "ENG", "T2");
        Day mon = tt.getDay(1), tue = tt.getDay(2);

        // T1 teaches 6B on Monday's third period, and Monday's first is its free period.
        Assert.False(tt.tryToMovePeriod(ref mon, 1, ref mon, 2));
        // The target is Monday's first period, which is T1's free period, so the move is refused
        // and T1 stays in place.
        Assert.False(tt.tryToMovePeriod(ref mon, 1, ref mon, 0));
        Assert.Equal("T1", Fixture.slot("6A", 1, 1).tracherID);

        // A move into an empty slot leaves the source unassigned and moves T2's busy period with
        // it. 09:30 is 07:30 plus three 40-minute periods, the start of Tuesday's fourth period.
        Assert.True(tt.tryToMovePeriod(ref mon, 2, ref tue, 3));
        Assert.Equal(TimeTable.UNASSIGNED, Fixture.slot("6A", 1, 2).tracherID);
        Assert.Equal("ENG", Fixture.slot("6A", 2, 3).sbt.outSubjectID());
        ArrayList busy = s.getTeacher("T2").TTPrdList;
        Assert.Single(busy);
        Assert.Equal(2, ((Period)busy[0]).day);
        Assert.Equal("09:30", ((Period)busy[0]).outStartTime().convTo24HourString());

        // Two lessons swap places.
        Assert.True(tt.tryToMovePeriod(ref mon, 1, ref tue, 3));
        Assert.Equal("T2", Fixture.slot("6A", 1, 1).tracherID);
        Assert.Equal("T1", Fixture.slot("6A", 2, 3).tracherID);
        Assert.Equal(1, ((Period)s.getTeacher("T2").TTPrdList[0]).day);
        // After the swap, T1 keeps two busy periods: the moved 6A lesson and its 6B lesson.
        Assert.Equal(2, s.getTeacher("T1").TTPrdList.Count);
    }

    [Fact]
    public void AvailableSubjectsLackPeriodsAndHaveAFreeTeacher()
    {
        Fixture.openSample();
        TimeTable tt = FormMainMDIForm.school.getClass("6A").timeTable;
        put("6B", 1, 2, "SCI", "T3");
        for (int i = 0; i < 8; i++)
            put("6A", 2, i, "HIS", "T4");
        // For Monday's third period, SCI is left out because T3 teaches 6B then, and HIS is left
        // out once its eight Tuesday periods are placed. For Monday's first period, MAT is left
        // out because that slot is T1's free period.
        Assert.Equal(new ArrayList { "ART", "ENG", "MAT" }, ids(tt.getAvailableSubjectsForTimeSlot(Fixture.slot("6A", 1, 2))));
        Assert.Equal(new ArrayList { "ART", "ENG", "SCI" }, ids(tt.getAvailableSubjectsForTimeSlot(Fixture.slot("6A", 1, 0))));
        Assert.Equal(8, tt.countPeriodsForSubject(FormMainMDIForm.school.getClass("6A").getClassSuject("HIS")));
    }

    [Fact]
    public void ShuffleMakesRoomForAStuckTeacher()
    {
        Fixture.openSample();
        School s = FormMainMDIForm.school;
        TimeTable tt = s.getClass("6A").timeTable;
        Period f = put("6A", 1, 3, "ENG", "T2");
        ExtTeacher t1 = s.getTeacher("T1");
        tt.injectEmptyPrdIntoTeacherTempPrd(t1);
        // 39 candidate slots are gathered for T1.
        Assert.Equal(39, t1.TempList.Count);
        tt.Shuffel(t1);
        // Shuffling moved T2's ENG lesson out of the slot, so T1 is free there. ENG still has
        // exactly one period in 6A.
        Assert.Equal(TimeTable.UNASSIGNED, f.tracherID);
        Assert.True(ExtTeacher.checkIsFreeTime(t1, f));
        Assert.Equal(1, tt.countPeriodsForSubject(new ClassSubject("ENG", 0, 0)));
        // T2's one busy period is where its lesson went.
        Period busy = (Period)s.getTeacher("T2").TTPrdList[0];
        Assert.Single(s.getTeacher("T2").TTPrdList);
        Assert.Equal("T2", tt.getDay(busy.day).getPeriod(busy.outStartTime(), busy.outEndTime()).tracherID);
    }

    [Fact]
    public void RandomEmptySlotIsWhereTheTeacherIsFree()
    {
        Fixture.openSample();
        for (int i = 1; i < 8; i++)
            put("6B", 1, i, "MAT", "T1");
        TimeTable tt = FormMainMDIForm.school.getClass("6A").timeTable;
        // 6B's Monday periods 1 to 7 belong to T1 and period 0 is its free period, so no Monday
        // slot can be drawn. Thirty draws make a wrong pick likely to show.
        for (int i = 0; i < 30; i++)
            Assert.NotEqual(1, tt.getRandomEmptyPrd("T1").day);
    }

    [Fact]
    public void SafeShuffleKeepsABuiltTimetableWhole()
    {
        Fixture.openSample();
        Fixture.build("G6");
        School s = FormMainMDIForm.school;
        for (int i = 0; i < 5; i++)
            s.getClass("6A").timeTable.safeShuffel(true);
        // After five safe shuffles, the timetable is still whole and has no teacher clashes. T1's
        // free period on Monday's first slot is still left without T1.
        Fixture.assertWhole();
        Assert.Equal(0, new ErrorChecker(s).checkCrashes(FormMainMDIForm.me.emf, ErrorChecker.VIEW));
        Assert.NotEqual("T1", Fixture.slot("6A", 1, 0).tracherID);
    }
}
