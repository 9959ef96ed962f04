-- The school's data file: every table and column that DataTunnel and SchoolBuilder read and write.
-- Times are the 24-hour text of Time.convTo24HourString, WeekDay is 1 (MON) to 5 (FRI).
CREATE TABLE Grades (GraID TEXT PRIMARY KEY, PrdLen INTEGER, NumOFPrd INTEGER, STime TEXT, ETime TEXT,
    IntervalLen INTEGER, NPBI INTEGER, PrdLenBI INTEGER);
CREATE TABLE Classes (GraID TEXT, ClassID TEXT PRIMARY KEY);
CREATE TABLE ClassSubjects (ClassID TEXT, SubID TEXT, NoOfPrd INTEGER, NoOfDPrd INTEGER, Teacher TEXT,
    PRIMARY KEY (ClassID, SubID));
CREATE TABLE Subjects (SubID TEXT PRIMARY KEY, Name TEXT);
CREATE TABLE Teachers (TeacherID TEXT PRIMARY KEY, FirstName TEXT, LastName TEXT, Status TEXT);
CREATE TABLE TeacherSubjects (TeacherID TEXT, SubID TEXT, PRIMARY KEY (TeacherID, SubID));
CREATE TABLE TeacherGrades (TeacherID TEXT, GradeID TEXT, PRIMARY KEY (TeacherID, GradeID));
CREATE TABLE Periods (PrdID TEXT PRIMARY KEY, STime TEXT, ETime TEXT, WeekDay INTEGER, TeacherID TEXT);
CREATE TABLE TTPeriods (PrdID TEXT, GraID TEXT, ClassID TEXT, STime TEXT, ETime TEXT, WeekDay INTEGER,
    SubID TEXT, TeacherID TEXT, PRIMARY KEY (PrdID, ClassID));
CREATE TABLE SchoolData (SchoolName TEXT, PrdLen INTEGER, NumOFPrd INTEGER, STime INTEGER, STimeM INTEGER,
    ETime INTEGER, ETimeM INTEGER, IntervalLen INTEGER, NPBI INTEGER, PrdLenBI INTEGER);
