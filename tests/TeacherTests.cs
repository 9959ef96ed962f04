/*
 * Checks the teacher grid that TimeTableMaker draws in teacher mode. In that grid a teacher's free
 * periods and lessons show as coloured cells, and clicking an empty cell marks or unmarks a free
 * period, which is written through to the data file. The grid helper rebuilds every teacher's
 * timetable first, so that the grid reflects the current class timetables.
 */
using System.Drawing;
using SchoolMgt;
using SchoolTimeTable;
using Xunit;

public class TeacherTests
{
    /// <summary>
    /// The grid has 40 cells, numbered day by day over five days of eight periods, so cell 9 is
    /// Tuesday's second period.
    /// </summary>
    static TimeTableMaker grid(ExtTeacher t)
    {
        ExtTeacher.buildTeacherTT();
        TimeTableMaker m = new TimeTableMaker(0, 0, t.ttt, t);
        m.buildTable(TimeTableMaker.DECORATIONS_TO_BE_ADDED, true);
        m.fillCellsInExtTeacherMode();
        return m;
    }

    [Fact]
    public void TeacherGridShowsLessonsAndItsFreePeriods()
    {
        Fixture.openSample();
        Fixture.build("G6");
        ExtTeacher.buildTeacherTT();
        ExtTeacher t1 = FormMainMDIForm.school.getTeacher("T1");
        TimeTableMaker m = grid(t1);
        Assert.Equal(5, t1.ttt.days.Count);
        int lessons = 0;
        for (int n = 0; n < 40; n++)
            if (m.getCell(n).Text == "6A" || m.getCell(n).Text == "6B")
                lessons++;
        Assert.Equal(16, lessons);
        // Cell 0 is T1's one free period, Monday's first. It is red and holds no lesson, so the
        // build left it empty.
        Assert.Equal(Color.Red, m.getCell(0).BackColor);
        Assert.Equal("", m.getCell(0).Text);
    }

    [Fact]
    public void FreePeriodsAreMarkedAndUnmarked()
    {
        Fixture.openSample();
        ExtTeacher t1 = FormMainMDIForm.school.getTeacher("T1");
        TimeTableMaker m = grid(t1);
        Assert.Equal(Color.White, m.getCell(9).BackColor);
        // Tuesday's second period.
        More.click(m.getCell(9));
        Assert.Equal(Color.Red, m.getCell(9).BackColor);
        // The click adds a second free period in memory. The same count after reloading shows that
        // it was also stored.
        Assert.Equal(2, t1.prdList.Count);

        FormMainMDIForm.openSchool();
        t1 = FormMainMDIForm.school.getTeacher("T1");
        Assert.Equal(2, t1.prdList.Count);
        Period p = (Period)t1.prdList[1];
        Assert.Equal(2, p.day);
        Assert.Equal("08:10", p.outStartTime().convTo24HourString());
        m = grid(t1);
        Assert.Equal(Color.Red, m.getCell(9).BackColor);
        More.click(m.getCell(9));
        Assert.Equal(Color.White, m.getCell(9).BackColor);
        Assert.Single(t1.prdList);
        // After unmarking, the Periods table holds only the one original free period.
        Assert.Equal(1, More.count("SELECT COUNT(*) FROM Periods"));
    }

    [Fact]
    public void SavedLessonsShowAsLessonsInTheGrid()
    {
        FormMainMDIForm f = Fixture.openSample();
        Fixture.build("G6");
        f.menuSaveTT_Click(null, null);
        FormMainMDIForm.openSchool();
        ExtTeacher t1 = FormMainMDIForm.school.getTeacher("T1");
        TimeTableMaker m = grid(t1);
        for (int n = 0; n < 40; n++)
            Assert.Equal(m.getCell(n).Text == "" ? (n == 0 ? Color.Red : Color.White) : Color.Wheat, m.getCell(n).BackColor);
        // A lesson's cell is not a free period to mark.
        for (int n = 0; n < 40; n++)
            if (m.getCell(n).Text != "")
            {
                More.click(m.getCell(n));
                break;
            }
        // Clicking a lesson cell left the free periods unchanged.
        Assert.Single(t1.prdList);
    }
}
