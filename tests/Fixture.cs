using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SchoolMgt;
using SchoolTimeTable;
using Xunit;

// The program keeps its school in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Opens schools through the main window on data files made from the schema, and answers the
/// program's message boxes as a user would.
/// </summary>
static class Fixture
{
    public static DialogResult Answer = DialogResult.Yes;
    public static int Rounds;
    static Thread answerer;

    static void answerDialogs()
    {
        Answer = DialogResult.Yes;
        if (answerer != null)
            return;
        answerer = new Thread(delegate()
        {
            while (true)
            {
                Thread.Sleep(50);
                // Other threads open and close forms meanwhile; a box that goes away is skipped.
                try
                {
                    foreach (Form f in new ArrayList(Application.OpenForms))
                        if (f.GetType().Name.Contains("MessageBox") && f.IsHandleCreated)
                        {
                            Form box = f;
                            box.BeginInvoke((MethodInvoker)delegate { box.DialogResult = Answer; });
                        }
                }
                catch (Exception)
                {
                }
            }
        });
        answerer.IsBackground = true;
        answerer.Start();
    }

    /// <summary>
    /// The main window on a new, empty data file in a new folder.
    /// </summary>
    public static FormMainMDIForm open()
    {
        answerDialogs();
        string dir = Path.Combine(Path.GetTempPath(), "stt-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.CurrentDirectory = dir;
        FormMainMDIForm f = new FormMainMDIForm();
        // As when it is shown, the window has its handle, so other threads can call on it.
        IntPtr handle = f.Handle;
        return f;
    }

    public static Grade grade(string name)
    {
        Grade g = new Grade(null, name);
        g.startTime = new Time(7, 30);
        g.endTime = new Time(13, 30);
        g.noPrdPerDay = 8;
        g.numberOfPrdBefInterval = 4;
        g.prdLen = 40;
        g.prdLenBeforeInt = 40;
        g.intervalLen = 20;
        return g;
    }

    public static ArrayList list(params object[] items)
    {
        return new ArrayList(items);
    }

    /// <summary>
    /// Grade G6 with classes 6A and 6B of 40 periods each: MAT, ENG, SCI and HIS 8 periods
    /// taught by T1 to T4, ART 6 periods and a double taught by T5. T1 is free on Monday's first
    /// period. The school is opened again from the data file.
    /// </summary>
    public static FormMainMDIForm openSample()
    {
        FormMainMDIForm f = open();
        DataTunnel dt = new DataTunnel();
        dt.insertGrade(grade("G6"));
        string[] subjects = { "MAT", "ENG", "SCI", "HIS", "ART" };
        for (int i = 0; i < subjects.Length; i++)
        {
            dt.insertNewSubject(subjects[i], subjects[i] + " name");
            dt.insertNewTeacher("T" + (i + 1), "First" + (i + 1), "Last", "Mr", list("G6"), list(subjects[i]));
        }
        foreach (string name in new string[] { "6A", "6B" })
        {
            dt.insertClass("G6", name);
            Class c = new Class(name, "G6");
            for (int i = 0; i < subjects.Length; i++)
                c.classSubjects.Add(new ClassSubject(subjects[i], i < 4 ? 8 : 6, i < 4 ? 0 : 1, "T" + (i + 1)));
            FormClasses.saveSubjects(c);
        }
        Period free = Period.buildTTPeriod(new Time(7, 30), new Time(8, 10), "MON");
        free.tracherID = "T1";
        free.ID += "T1";
        string err = "";
        dt.addNewFreePeriods(list(free), ref err);
        FormMainMDIForm.openSchool();
        return f;
    }

    /// <summary>
    /// Builds a grade (or, for null, the school) as the menu does, answering Yes, and waits for
    /// the build thread while the windows' thread keeps running.
    /// </summary>
    public static void build(string grade)
    {
        Answer = DialogResult.Yes;
        if (grade == null)
            FormMainMDIForm.school.buildSchoolTT();
        else
            FormMainMDIForm.school.buildSchoolTT(grade);
        Thread t = FormMainMDIForm.school.thread;
        Rounds = 0;
        while (t != null && t.IsAlive)
        {
            Application.DoEvents();
            Thread.Sleep(10);
            // A build that asks for more tries waits for the progress window's button; after
            // five rounds it is told to stop.
            if ((t.ThreadState & ThreadState.Suspended) != 0)
            {
                if (++Rounds == 5)
                    Answer = DialogResult.No;
                foreach (Control b in FormMainMDIForm.profrm.Controls)
                    if (b is Button)
                        ((Button)b).PerformClick();
            }
        }
        Application.DoEvents();
        Assert.True(Rounds < 5, "the build did not finish");
    }

    /// <summary>
    /// Every class's timetable holds each of its subjects' lessons, a double period as two.
    /// </summary>
    public static void assertWhole()
    {
        foreach (Grade g in FormMainMDIForm.school.GradeList)
            foreach (Class c in g.classList)
                foreach (ClassSubject cs in c.classSubjects)
                    Assert.Equal(cs.nOfPrd + 2 * cs.nDblPrd, c.timeTable.countPeriodsForSubject(cs));
    }

    public static Period slot(string cla, int day, int prd)
    {
        return FormMainMDIForm.school.getClass(cla).timeTable.getDay(day).getPeriod(prd);
    }
}

static class More
{
    /// <summary>
    /// Adds grade G7 with class 7A, taught like 6A by T1 to T5, and opens the school again.
    /// </summary>
    public static void addGrade7()
    {
        DataTunnel dt = new DataTunnel();
        dt.insertGrade(Fixture.grade("G7"));
        dt.updateTeacherGrades("G7", Fixture.list("T1", "T2", "T3", "T4", "T5"));
        dt.insertClass("G7", "7A");
        Class c = new Class("7A", "G7");
        string[] subjects = { "MAT", "ENG", "SCI", "HIS", "ART" };
        for (int i = 0; i < subjects.Length; i++)
            c.classSubjects.Add(new ClassSubject(subjects[i], i < 4 ? 8 : 6, i < 4 ? 0 : 1, "T" + (i + 1)));
        FormClasses.saveSubjects(c);
        FormMainMDIForm.openSchool();
    }

    /// <summary>
    /// A mouse click on a control, as the windows' event loop delivers it.
    /// </summary>
    public static void click(Control c)
    {
        typeof(Control).GetMethod("OnMouseDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
    }

    public static int count(string sql)
    {
        using (Mono.Data.Sqlite.SqliteConnection con = new Mono.Data.Sqlite.SqliteConnection("Data Source=SchoolMgt.db"))
        {
            con.Open();
            return System.Convert.ToInt32(new Mono.Data.Sqlite.SqliteCommand(sql, con).ExecuteScalar());
        }
    }
}
