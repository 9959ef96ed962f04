/*
 * Checks that ErrorChecker counts and lists teacher clashes, and that FormMainMDIForm.me.crashes
 * reduces them in its fix modes without losing lessons. clashes() builds G6 and then G7 as
 * separate builds, so T1 to T5, who teach in both grades, are double-booked. Two tests start from
 * it. The middle test instead sets up one known clash by hand and checks exactly which lessons
 * each fixer moves. Each setup opens a new data file, so every mode starts from the same school.
 */
using SchoolMgt;
using SchoolTimeTable;
using Xunit;

public class ClashTests
{
    /// <summary>
    /// G6 and then G7 built one after the other: the second build does not see the first one's
    /// lessons, so the teachers clash.
    /// </summary>
    static int clashes()
    {
        Fixture.openSample();
        More.addGrade7();
        Fixture.build("G6");
        Fixture.build("G7");
        return new ErrorChecker(FormMainMDIForm.school).checkCrashes(FormMainMDIForm.me.emf, ErrorChecker.VIEW);
    }

    [Fact]
    public void ClashesAreListedAndFixed()
    {
        int before = clashes();
        Assert.True(before > 0);
        ErrMsgFrm emf = FormMainMDIForm.me.emf;
        // Each clash counted is one line of the error list.
        Assert.Equal(before, emf.ErrorList.Items.Count);
        Assert.StartsWith("Classes 6", emf.ErrorList.Items[0].Text);
        Assert.Contains("7A", new ErrorChecker(FormMainMDIForm.school).getClassWithCrashes().ToArray());

        FormMainMDIForm.me.crashes(ErrorChecker.FIX);
        int after = new ErrorChecker(FormMainMDIForm.school).checkCrashes(emf, ErrorChecker.VIEW);
        Assert.True(after < before);
        Fixture.assertWhole();
        // The fix keeps T1's free Monday first period in 7A as well.
        Assert.NotEqual("T1", Fixture.slot("7A", 1, 0).tracherID);
        Assert.Equal(0, new ErrorChecker(FormMainMDIForm.school).findUnassigndPeriods(emf));
    }

    [Fact]
    public void FixersStopOnceTheLessonIsMoved()
    {
        // A new school is opened for each mode, because every fix changes the timetable.
        foreach (int mode in new int[] { ErrorChecker.FIX, ErrorChecker.SFIX, ErrorChecker.HARD_FIX })
        {
            // T2 teaches 6A and 7A on Monday's second period; T3 and T4 take turns in 6A's
            // other Monday periods.
            Fixture.openSample();
            More.addGrade7();
            put("7A", 1, "ENG", "T2");
            for (int k = 0; k < 8; k++)
                put("6A", k, k == 1 ? "ENG" : k % 2 == 0 ? "SCI" : "HIS", k == 1 ? "T2" : k % 2 == 0 ? "T3" : "T4");
            FormMainMDIForm.me.crashes(mode);
            Assert.Equal("T2", Fixture.slot("6A", 1, 0).tracherID);
            Assert.Equal("T3", Fixture.slot("6A", 1, 1).tracherID);
            Assert.Equal("T4", Fixture.slot("6A", 1, 3).tracherID);
        }
    }

    static void put(string cla, int prd, string sub, string teacher)
    {
        // Writes one lesson into day 1 (Monday), slot prd; the new ListView only fills the
        // argument the method takes.
        FormMainMDIForm.school.getClass(cla).timeTable.changeTTPeriods(Fixture.slot(cla, 1, prd), sub, teacher, new System.Windows.Forms.ListView());
    }

    [Fact]
    public void OtherFixModesKeepEveryLesson()
    {
        int before = clashes();
        // The modes run one after another on the same timetable, and each must keep every lesson.
        foreach (int mode in new int[] { ErrorChecker.GREP, ErrorChecker.SFIX, ErrorChecker.HARD_FIX })
        {
            FormMainMDIForm.me.crashes(mode);
            Fixture.assertWhole();
        }
        Assert.True(new ErrorChecker(FormMainMDIForm.school).checkCrashes(FormMainMDIForm.me.emf, ErrorChecker.VIEW) < before);
    }
}
