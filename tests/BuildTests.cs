using System.Collections;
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
        foreach (Class c in s.getGrade("G6").classList)
            foreach (ClassSubject cs in c.classSubjects)
                Assert.Equal(cs.nOfPrd + 2 * cs.nDblPrd, c.timeTable.countPeriodsForSubject(cs));
        Assert.Equal(0, new ErrorChecker(s).checkCrashes(FormMainMDIForm.me.emf, ErrorChecker.VIEW));
        Assert.NotEqual("T1", Fixture.slot("6A", 1, 0).tracherID);
        Assert.NotEqual("T1", Fixture.slot("6B", 1, 0).tracherID);
    }
}
