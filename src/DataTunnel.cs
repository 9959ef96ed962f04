/*
 * Reads and writes the school timetable database: subjects, teachers, grades, classes, class
 * subjects, free periods, timetable periods and the school-wide settings row. Each method builds
 * an OleDbCommand on the shared connection and adds its parameters in the order the placeholders
 * appear in the SQL, because OLE DB binds them by position and not by name. It then runs the
 * command and returns the provider's affected-row count or a COUNT(*) value. Changes that span
 * several rows or tables run in one transaction so they commit together. insertSchoolData and
 * readSchoolData move the school settings between the application Settings and the SchoolData
 * table. Provider errors become -1, 0 with errStr, or false, often after a message box over the
 * main form.
 */
using System;
using System.Data.OleDb;
using System.Collections;

namespace SchoolMgt
{
    /// <summary>
    /// Every method shares the single connection held in con, opening it before its statements and
    /// closing it after them, so the connection must be closed whenever one of these methods is
    /// entered. Each method closes it again in finally, so an error leaves it closed and rolls
    /// back an open transaction. Each method catches only OleDbException; any other exception goes
    /// back to the caller.
    /// </summary>
    public class DataTunnel
    {
        /// <summary>
        /// Created once by the constructor and never replaced, so every call on an instance uses
        /// the connection string that was current when the instance was built.
        /// </summary>
        OleDbConnection con;

        OleDbDataAdapter adp = new OleDbDataAdapter();
        System.Data.DataSet dset = new System.Data.DataSet();



        /// <summary>
        /// Constructor of the DataTunnel class
        /// </summary>
        public DataTunnel()
        {
            // The connection string comes from a static field of the main form at construction
            // time, so that field must already hold a value before any DataTunnel is created.
            // Changing the field later does not affect an existing instance.
            string connectionString = SchoolTimeTable.FormMainMDIForm.CONNECTION_STRING;
            // Only creates the connection object; nothing is opened until one of the methods runs.
            con = new OleDbConnection(connectionString);
        }

        /// <summary>
        /// Method to udpate a subjec in the database
        /// </summary>
        /// <param name="ID">ID of the subject</param>
        /// <param name="Name">Name</param>
        /// <returns></returns>
        public int updateSubjectsTable(string ID, string Name)
        {
            // Returns the affected-row count from ExecuteNonQuery. This is 1 when SubID matches a
            // row and 0 when no subject has that ID. After a provider error it shows a message box
            // and returns -1, so callers can tell a failure apart from a count of 0.
            try
            {
                OleDbCommand cmd = con.CreateCommand();
                cmd.CommandText = "UPDATE Subjects SET Name=@Name WHERE SubID=@ID";
                // @Name is added before @ID because it comes first in the SQL (SET before WHERE).
                // Since binding is positional, swapping these two Add calls would match the ID
                // against Name and write the ID into the name.
                cmd.Parameters.Add("@Name", OleDbType.Char, 20);
                cmd.Parameters.Add("@ID", OleDbType.Char, 20);
                cmd.Parameters["@Name"].Value = Name;
                cmd.Parameters["@ID"].Value = ID;
                con.Open();
                int i = cmd.ExecuteNonQuery();
                // Closing here and again in finally causes no harm: Close on a connection that is
                // already closed does nothing.
                con.Close();
                return i;
            }
            catch (OleDbException e)
            {
                // The message box is owned by the main form instance. The method then returns -1
                // rather than rethrowing, so the caller never sees the exception itself.
                System.Windows.Forms.MessageBox.Show(SchoolTimeTable.FormMainMDIForm.me, e.Message);
                return -1;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Method to remove all the subjects in a class
        /// </summary>
        /// <param name="ClassID">ID of the class</param>
        /// <returns></returns>
        public int removeAllItemsSubjectsFromClass(string ClassID)
        {
            try
            {
                // Deletes every ClassSubjects row for the class and returns how many were removed,
                // which is 0 for a class with no subjects. It runs and commits on its own.
                // insertToClassSubjectsTable runs the same DELETE inside its own transaction
                // before it re-inserts.
                OleDbCommand cmd = con.CreateCommand();
                cmd.CommandText = "DELETE FROM ClassSubjects WHERE ClassID = @ClassID";
                cmd.Parameters.Add("@ClassID", OleDbType.Char, 10);
                cmd.Parameters["@ClassID"].Value = ClassID;
                con.Open();
                int x = cmd.ExecuteNonQuery();
                con.Close();
                return x;
            }
            catch (OleDbException e)
            {
                System.Windows.Forms.MessageBox.Show(SchoolTimeTable.FormMainMDIForm.me, e.Message);
                return -1;
            }
            finally
            {
                con.Close();
            }
        }


        /// <summary>
        /// Method to insert the subjects in a class into the database table clsssSubject
        /// </summary>
        /// <param name="cla"></param>
        /// <returns></returns>
        public int insertToClassSubjectsTable(Class cla)
        {
            try
            {
                // The trimmed class name is the ClassID key for both the delete and every insert,
                // so leading or trailing spaces in className don't create separate rows.
                string snm = cla.className.Trim();
                con.Open();
                string sbid;
                int nprd, ndprd;

                // The delete and all the inserts share one transaction. An OleDbException, or a
                // failed cast in the loop, therefore skips Commit, and the class keeps the subject
                // rows it had before the call.
                OleDbTransaction myTrans = con.BeginTransaction();
                OleDbCommand cmd = con.CreateCommand();
                cmd.Transaction = myTrans;
                cmd.CommandText = "DELETE FROM ClassSubjects WHERE ClassID = @ClassID";
                cmd.Parameters.Add("@ClassID", OleDbType.Char, 10);
                cmd.Parameters["@ClassID"].Value = snm;
                cmd.ExecuteNonQuery();
                int r = 0;
                //Then do inserts
                cmd.CommandText = "INSERT INTO ClassSubjects (ClassID,SubID,NoOfPrd,NoOfDPrd) VALUES (@ClassID,@SubID,@nPrd,@nDPrd)";
                // The DELETE's @ClassID is removed and then added again, so the collection holds
                // ClassID, SubID, nPrd, nDPrd in the same positional order as the INSERT's VALUES
                // list.
                cmd.Parameters.RemoveAt(0);
                cmd.Parameters.Add("@ClassID", OleDbType.Char, 10);
                cmd.Parameters["@ClassID"].Value = snm;
                cmd.Parameters.Add("@SubID", OleDbType.Char, 10);
                cmd.Parameters.Add("@nPrd", OleDbType.Numeric, 4);
                cmd.Parameters.Add("@nDPrd", OleDbType.Numeric, 4);
                // Writes one INSERT per element of classSubjects. Each element must be a
                // ClassSubject; otherwise the cast throws InvalidCastException, which is not
                // caught here. r is overwritten, not summed, so the method returns the last
                // insert's count (1) however many subjects were written. An empty list returns 0
                // after the class's rows are cleared.
                for (int i = 0; i < cla.classSubjects.Count; i++)
                {
                    sbid = ((ClassSubject)cla.classSubjects[i]).outSubjectID();
                    ndprd = ((ClassSubject)cla.classSubjects[i]).nDblPrd;
                    nprd = ((ClassSubject)cla.classSubjects[i]).nOfPrd;
                    cmd.Parameters["@nPrd"].Value = nprd;
                    cmd.Parameters["@nDPrd"].Value = ndprd;
                    cmd.Parameters["@SubID"].Value = sbid;
                    cmd.Parameters["@ClassID"].Value = snm;
                    r = cmd.ExecuteNonQuery();
                }
                myTrans.Commit();
                con.Close();
                return r;
            }
            catch (OleDbException e)
            {
                System.Windows.Forms.MessageBox.Show(SchoolTimeTable.FormMainMDIForm.me, e.Message);
                return -1;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Method to udpate a class subject into the database
        /// </summary>
        /// <param name="ClassID"></param>
        /// <param name="SubID"></param>
        /// <param name="nPrd"></param>
        /// <param name="nDPrd"></param>
        /// <param name="teacher"></param>
        /// <returns></returns>
        public int updateClassSubjectsTable(string ClassID, string SubID, int nPrd, int nDPrd, string teacher)
        {
            try
            {
                // Updates a single class-subject row matched on both SubID and ClassID. It returns
                // 1 when that pair exists and 0 when it doesn't.
                OleDbCommand cmd = con.CreateCommand();
                cmd.CommandText = "UPDATE ClassSubjects SET NoOfPrd=@nPrd,NoOfDPrd=@nDPrd,Teacher=@Teacher WHERE SubID=@SubID AND ClassID=@ClassID";
                // The parameters are added as nPrd, nDPrd, Teacher, SubID, ClassID, the order of
                // the placeholders in SET and then WHERE. The values below are assigned in a
                // different order, which doesn't matter, because binding follows the order of the
                // Add calls. The two period counts go through Char parameters.
                cmd.Parameters.Add("@nPrd", OleDbType.Char, 4);
                cmd.Parameters.Add("@nDPrd", OleDbType.Char, 4);
                cmd.Parameters.Add("@Teacher", OleDbType.Char, 10);
                cmd.Parameters.Add("@SubID", OleDbType.Char, 10);
                cmd.Parameters.Add("@ClassID", OleDbType.Char, 10);

                cmd.Parameters["@nPrd"].Value = nPrd;
                cmd.Parameters["@nDPrd"].Value = nDPrd;
                cmd.Parameters["@SubID"].Value = SubID;
                cmd.Parameters["@ClassID"].Value = ClassID;
                // Only an exact empty string becomes TimeTable.UNASSIGNED; any other text,
                // including spaces, is stored as given. removeTeacher writes the same marker into
                // the rows of a teacher it removes.
                if (teacher == "")
                    cmd.Parameters["@Teacher"].Value = TimeTable.UNASSIGNED;
                else
                    cmd.Parameters["@Teacher"].Value = teacher;
                con.Open();
                int i = cmd.ExecuteNonQuery();
                con.Close();
                return i;
            }
            catch (OleDbException e)
            {
                System.Windows.Forms.MessageBox.Show(SchoolTimeTable.FormMainMDIForm.me, e.Message);
                return -1;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// METHOD To INSERT A NEW SUBJECT INTO THE SUBJECTS DATABASE
        /// </summary>
        /// <param name="ID">Subject ID</param>
        /// <param name="Name">The name of the subject</param>
        /// <returns></returns>
        public int insertNewSubject(string ID, string Name)
        {
            try
            {
                // Inserts one Subjects row and returns 1. A provider error shows a message box and
                // returns -1.
                OleDbCommand cmd = con.CreateCommand();
                cmd.CommandText = "INSERT INTO Subjects (SubID,Name) VALUES (@SubID,@Name)";
                cmd.Parameters.Add("@SubID", OleDbType.Char, 10);
                cmd.Parameters.Add("@Name", OleDbType.Char, 20);
                cmd.Parameters["@SubID"].Value = ID;
                cmd.Parameters["@Name"].Value = Name;
                con.Open();
                int i = cmd.ExecuteNonQuery();
                con.Close();
                return i;
            }
            catch (OleDbException e)
            {
                System.Windows.Forms.MessageBox.Show(SchoolTimeTable.FormMainMDIForm.me, e.Message);
                return -1;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Method to delete a subject from the subjects table
        /// </summary>
        /// <param name="ID">Subject ID</param>
        /// <returns></returns>
        public int DeleteSubject(string ID)
        {
            try
            {
                // Removes only the Subjects row, so TeacherSubjects and ClassSubjects rows with
                // the same SubID remain. removeSubject deletes from all three tables in one
                // transaction.
                OleDbCommand cmd = con.CreateCommand();
                cmd.CommandText = "DELETE FROM Subjects WHERE SubID = @SubID";
                cmd.Parameters.Add("@SubID", OleDbType.Char, 10);
                cmd.Parameters["@SubID"].Value = ID;
                con.Open();
                int i = cmd.ExecuteNonQuery();
                con.Close();
                return i;
            }
            catch (OleDbException e)
            {
                System.Windows.Forms.MessageBox.Show(SchoolTimeTable.FormMainMDIForm.me, e.Message);
                return -1;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Method to insert a new teacher into the database
        /// </summary>
        /// <param name="TeacherID">The ID of the teacher</param>
        /// <param name="FirstName">First name of the teacher</param>
        /// <param name="LastName">Last name of the teacher</param>
        /// <param name="Status">Whether the teacher is a full-time or part-time teacher</param>
        /// <param name="ga">The grades the teacher teaches</param>
        /// <param name="sa">The subjects the teacher teaches</param>
        /// <returns></returns>
        public int insertNewTeacher(string TeacherID, string FirstName, string LastName, string Status,
            ArrayList ga, ArrayList sa)
        {
            try
            {
                // The teacher row, its grade links and its subject links are all written in one
                // transaction. A failure on any insert therefore leaves none of them in the
                // database.
                con.Open();
                int x;
                OleDbTransaction myTrans = con.BeginTransaction();
                OleDbCommand cmd = con.CreateCommand();
                cmd.Transaction = myTrans;
                cmd.CommandText = "INSERT INTO Teachers (TeacherID,FirstName,LastName,Status) VALUES (@TeacherID,@FirstName,@LastName,@Status)";
                cmd.Parameters.Add("@TeacherID", OleDbType.Char, 10);
                cmd.Parameters.Add("@FirstName", OleDbType.Char, 20);
                cmd.Parameters.Add("@LastName", OleDbType.Char, 20);
                cmd.Parameters.Add("@Status", OleDbType.Char, 5);
                cmd.Parameters["@TeacherID"].Value = TeacherID;
                cmd.Parameters["@FirstName"].Value = FirstName;
                cmd.Parameters["@LastName"].Value = LastName;
                cmd.Parameters["@Status"].Value = Status;
                // x holds only the count from the Teachers insert; the counts from the link
                // inserts are discarded. A successful call therefore returns 1 however many grades
                // and subjects were linked.
                x = cmd.ExecuteNonQuery();
                cmd.CommandText = "INSERT INTO TeacherGrades (TeacherID,GradeID) VALUES (@TeacherID,@GradeID)";
                // The parameters are TeacherID, FirstName, LastName and Status. Removing index 1
                // three times drops the last three, which leaves @TeacherID at index 0, so the
                // @GradeID added next becomes the second parameter, as the TeacherGrades VALUES
                // list needs.
                cmd.Parameters.RemoveAt(1);
                cmd.Parameters.RemoveAt(1);
                cmd.Parameters.RemoveAt(1);
                cmd.Parameters.Add("@GradeID", OleDbType.Char, 10);

                //grades insertion
                int i = 0;
                // Each element of ga is written through ToString, so any object whose text is a
                // grade ID works. An empty list simply adds no grade links.
                while (i < ga.Count)
                {
                    cmd.Parameters["@TeacherID"].Value = TeacherID;
                    cmd.Parameters["@GradeID"].Value = ga[i].ToString();
                    cmd.ExecuteNonQuery();
                    i++;
                }

                cmd.CommandText = "INSERT INTO TeacherSubjects (TeacherID,SubID) VALUES (@TeacherID,@SubID)";
                // Index 1 now holds @GradeID. Replacing it with @SubID keeps @TeacherID first for
                // the TeacherSubjects insert.
                cmd.Parameters.RemoveAt(1);
                cmd.Parameters.Add("@SubID", OleDbType.Char, 10);

                //subjects insertion
                i = 0;
                while (i < sa.Count)
                {
                    cmd.Parameters["@TeacherID"].Value = TeacherID;
                    cmd.Parameters["@SubID"].Value = sa[i].ToString();
                    cmd.ExecuteNonQuery();
                    i++;
                }

                myTrans.Commit();
                con.Close();
                return x;
            }
            catch (OleDbException e)
            {
                System.Windows.Forms.MessageBox.Show(SchoolTimeTable.FormMainMDIForm.me, e.Message);
                return -1;
            }
            finally
            {
                con.Close();
            }
        }


        /// <summary>
        /// Method to add new free periods
        /// </summary>
        /// <param name="a">Array containing all the free periods</param>
        /// <param name="errStr">Reference to a string variable, which would contain any error messages returned</param>
        /// <returns></returns>
        public int addNewFreePeriods(ArrayList a, ref string errStr)
        {
            try
            {

                string ID, st, et;
                int day;
                string teacherID;

                // Inserts each Period of a as a row of Periods without a transaction, so rows
                // written before a failure stay in the table.
                OleDbCommand cmd = con.CreateCommand();
                cmd.CommandText = "INSERT INTO Periods (PrdID,STime,ETime,WeekDay,TeacherID) VALUES(@PrdID,@STime,@ETime,@WeekDay,@TeacherID)";
                cmd.Parameters.Add("@PrdID", OleDbType.Char, 20);
                cmd.Parameters.Add("@STime", OleDbType.Char, 10);
                cmd.Parameters.Add("@ETime", OleDbType.Char, 10);
                cmd.Parameters.Add("@WeekDay", OleDbType.BigInt, 4);
                cmd.Parameters.Add("@TeacherID", OleDbType.Char, 10);
                // The connection opens once for the whole loop instead of once per row.
                con.Open();
                int retVal = 0;

                // Each successful insert adds its affected-row count to retVal, and the method
                // returns that running total. For three periods that all insert, this is 3.
                for (int i = 0; i < a.Count; i++)
                {
                    // The start and end times are stored as the text convTo24HourString returns,
                    // in Char(10) parameters, and the weekday is sent as an integer. Every element
                    // must be a Period, or the cast throws an exception that is not caught here.
                    st = ((Period)a[retVal]).outStartTime().convTo24HourString();
                    et = ((Period)a[retVal]).outEndTime().convTo24HourString();
                    day = ((Period)a[retVal]).day;
                    teacherID = ((Period)a[retVal]).tracherID;
                    ID = ((Period)a[retVal]).ID;

                    cmd.Parameters["@STime"].Value = st;
                    cmd.Parameters["@ETime"].Value = et;
                    cmd.Parameters["@WeekDay"].Value = day;
                    cmd.Parameters["@TeacherID"].Value = teacherID;
                    cmd.Parameters["@PrdID"].Value = ID;

                    retVal += cmd.ExecuteNonQuery();
                }
                con.Close();
                return retVal;
            }
            catch (OleDbException e)
            {
                // Unlike most methods here, a provider error shows no message box. It is reported
                // through errStr, and the method returns 0, the same value as for an empty list.
                // errStr keeps the caller's value when no error occurs.
                errStr = "Error while adding the period " + e.Message;
                return 0;
            }
            finally
            {
                con.Close();
            }
        }


        /// <summary>
        /// Method to delete a free period from the timetable periods table
        /// </summary>
        /// <param name="PrdID"></param>
        /// <returns></returns>
        public int deleteFreePeriods(string PrdID)
        {
            try
            {
                // Deletes the Periods row with this PrdID, the key that addNewFreePeriods writes.
                // It returns 0 when no row matches.
                OleDbCommand cmd = con.CreateCommand();
                cmd.CommandText = "DELETE FROM Periods WHERE PrdID=@PrdID";
                cmd.Parameters.Add("@PrdID", OleDbType.Char, 20);
                cmd.Parameters["@PrdID"].Value = PrdID;
                con.Open();
                int i = cmd.ExecuteNonQuery();
                con.Close();
                return i;
            }
            catch (OleDbException e)
            {
                System.Windows.Forms.MessageBox.Show(SchoolTimeTable.FormMainMDIForm.me, e.Message);
                return -1;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Method to udpate the teacher's grade
        /// </summary>
        /// <param name="GradeID">Grade ID</param>
        /// <param name="teachers">The list of teachers belonging to the specified grade</param>
        /// <returns></returns>
        public int updateTeacherGrades(string GradeID, ArrayList teachers)
        {
            try
            {
                // Replaces the whole teacher list of one grade inside a transaction. Every
                // TeacherGrades row for GradeID is deleted, and then one row is inserted for each
                // entry in teachers.
                int r = 0;
                con.Open();
                OleDbTransaction myTrans = con.BeginTransaction();
                OleDbCommand cmd = con.CreateCommand();
                cmd.Transaction = myTrans;
                cmd.Parameters.Add("@TeacherID", OleDbType.Char, 10);
                cmd.Parameters.Add("@GradeID", OleDbType.Char, 10);
                cmd.Parameters[1].Value = GradeID;
                // Both parameters already exist when the DELETE runs. With positional binding, the
                // DELETE's only placeholder takes the first parameter, @TeacherID, which is why
                // that parameter also holds GradeID here.
                cmd.Parameters["@TeacherID"].Value = GradeID;

                cmd.CommandText = "DELETE FROM TeacherGrades WHERE GradeID=@GradeID";
                // r starts as the negative of the number of deleted rows, and each insert adds its
                // count, so the result is the net change in rows. Deleting 3 and inserting 5
                // returns 2; deleting 4 and inserting 2 returns -2.
                r = -1 * cmd.ExecuteNonQuery();

                cmd.CommandText = "INSERT INTO TeacherGrades (TeacherID,GradeID) VALUES (@TeacherID,@GradeID)";
                cmd.Parameters["@GradeID"].Value = GradeID;
                for (int i = 0; i < teachers.Count; i++)
                {
                    // Each entry in teachers is written through ToString, so any object whose text
                    // is a teacher ID works. @GradeID keeps the same value for every row.
                    cmd.Parameters["@TeacherID"].Value = teachers[i].ToString();
                    r += cmd.ExecuteNonQuery();
                }

                myTrans.Commit();
                con.Close();
                return r;
            }
            catch (OleDbException e)
            {
                System.Windows.Forms.MessageBox.Show(SchoolTimeTable.FormMainMDIForm.me, e.Message);
                return -1;
            }
            finally
            {
                con.Close();
            }
        }


        /// <summary>
        /// Method to remove teacher
        /// </summary>
        /// <param name="TeacherID"></param>
        /// <returns></returns>
        public int removeTeacher(string TeacherID)
        {
            try
            {
                // All five statements share one transaction and the single @TeacherID parameter;
                // only CommandText changes between them. The result is the total of rows touched
                // in every table. For example, 1 teacher, 2 subject links, 1 grade link, 5 free
                // periods and 3 class subjects give 12.
                int numberOfRowAffected = 0;
                con.Open();
                OleDbTransaction myTrans = con.BeginTransaction();
                OleDbCommand cmd = con.CreateCommand();
                cmd.Transaction = myTrans;
                cmd.CommandText = "DELETE FROM Teachers WHERE TeacherID = @TeacherID";
                cmd.Parameters.Add("@TeacherID", OleDbType.Char, 10);
                cmd.Parameters["@TeacherID"].Value = TeacherID;
                numberOfRowAffected += cmd.ExecuteNonQuery();

                cmd.CommandText = "DELETE FROM TeacherSubjects WHERE TeacherID = @TeacherID";
                numberOfRowAffected += cmd.ExecuteNonQuery();

                cmd.CommandText = "DELETE FROM TeacherGrades WHERE TeacherID = @TeacherID";
                numberOfRowAffected += cmd.ExecuteNonQuery();

                // The teacher's free periods in Periods are deleted as well. TTPeriods rows are
                // not touched by this method.
                cmd.CommandText = "DELETE FROM Periods WHERE TeacherID = @TeacherID";
                numberOfRowAffected += cmd.ExecuteNonQuery();

                // @NewTeacher is inserted at index 0 instead of appended, because positional
                // binding needs its value before @TeacherID to match SET before WHERE in the
                // UPDATE.
                cmd.Parameters.Insert(0, new OleDbParameter("@NewTeacher", OleDbType.Char, 10));
                // Class subjects taught by the removed teacher have their Teacher set to
                // TimeTable.UNASSIGNED, as updateClassSubjectsTable stores an unassigned subject.
                cmd.Parameters["@NewTeacher"].Value = TimeTable.UNASSIGNED;
                cmd.CommandText = "UPDATE ClassSubjects SET Teacher=@NewTeacher WHERE Teacher=@TeacherID";
                numberOfRowAffected += cmd.ExecuteNonQuery();

                myTrans.Commit();
                con.Close();

                return numberOfRowAffected;
            }
            catch (OleDbException e)
            {
                System.Windows.Forms.MessageBox.Show(SchoolTimeTable.FormMainMDIForm.me, e.Message);
                return -1;
            }
            finally
            {
                con.Close();
            }


        }

        /// <summary>
        /// Method to remove a subject
        /// </summary>
        /// <param name="SubID"></param>
        /// <returns></returns>
        public int removeSubject(string SubID)
        {
            try
            {
                // Removes the subject, its teacher links and its class assignments in one
                // transaction, and returns the total rows deleted from the three tables. For
                // example, 1 subject, 2 teacher links and 4 class rows return 7. TTPeriods is not
                // touched.
                int numberOfRowAffected = 0;
                con.Open();
                OleDbTransaction myTrans = con.BeginTransaction();
                OleDbCommand cmd = con.CreateCommand();
                cmd.Transaction = myTrans;
                cmd.CommandText = "DELETE FROM Subjects WHERE SubID = @SubID";
                cmd.Parameters.Add("@SubID", OleDbType.Char, 10);
                cmd.Parameters["@SubID"].Value = SubID;
                numberOfRowAffected += cmd.ExecuteNonQuery();

                cmd.CommandText = "DELETE FROM TeacherSubjects WHERE SubID = @SubID";
                numberOfRowAffected += cmd.ExecuteNonQuery();

                cmd.CommandText = "DELETE FROM ClassSubjects WHERE SubID = @SubID";
                numberOfRowAffected += cmd.ExecuteNonQuery();

                myTrans.Commit();
                con.Close();

                return numberOfRowAffected;
            }
            catch (OleDbException e)
            {
                System.Windows.Forms.MessageBox.Show(SchoolTimeTable.FormMainMDIForm.me, e.Message);
                return -1;
            }
            finally
            {
                con.Close();
            }

        }

        /// <summary>
        /// METHOD TO INSERT A NEW GRADE
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public int insertGrade(Grade g)
        {
            try
            {
                // Writes one Grades row from a Grade. g.name becomes the GraID key and both times
                // are stored as convTo24HourString text. The parameters follow the order of the
                // column list.
                OleDbCommand cmd = con.CreateCommand();
                cmd.CommandText = "INSERT INTO Grades (GraID,PrdLen,NumOFPrd,STime,ETime,IntervalLen,NPBI,PrdLenBI) "
                    + "VALUES (@GraID,@PrdLen,@NumOFPrd,@STime,@ETime,@IL,@NP,@PBI)";
                cmd.Parameters.Add("@GraID", OleDbType.Char, 10);
                cmd.Parameters.Add("@PrdLen", OleDbType.BigInt, 4);
                cmd.Parameters.Add("@NumOFPrd", OleDbType.BigInt, 4);
                cmd.Parameters.Add("@STime", OleDbType.Char, 10);
                cmd.Parameters.Add("@ETime", OleDbType.Char, 10);
                cmd.Parameters.Add("@IL", OleDbType.BigInt, 4);
                cmd.Parameters.Add("@NP", OleDbType.BigInt, 4);
                cmd.Parameters.Add("@PBI", OleDbType.BigInt, 4);

                cmd.Parameters["@GraID"].Value = g.name;
                cmd.Parameters["@PrdLen"].Value = g.prdLen;
                cmd.Parameters["@NumOFPrd"].Value = g.noPrdPerDay;
                cmd.Parameters["@STime"].Value = g.startTime.convTo24HourString();
                cmd.Parameters["@ETime"].Value = g.endTime.convTo24HourString();
                cmd.Parameters["@IL"].Value = g.intervalLen;
                cmd.Parameters["@NP"].Value = g.numberOfPrdBefInterval;
                cmd.Parameters["@PBI"].Value = g.prdLenBeforeInt;

                con.Open();
                int i = cmd.ExecuteNonQuery();
                con.Close();
                return i;

            }
            catch (OleDbException)
            {
                // No message box here: a provider error only produces -1, so reporting it to the
                // user is up to the caller.
                return -1;
            }
            finally
            {
                con.Close();
            }
        }


        /// <summary>
        /// METHOD TO INSERT SCHOOL BASIC INFORMATION
        /// THIS METHOD READS INFORMATION FROM ACTIVE CONFIGURATION
        /// ASSUMES AS DEFAULT SETTING
        /// THE CURRENT INFORMATION DETAILS ARE DELETED FIRST BEFORE THE
        /// NEW DATA IS INSERTED
        /// </summary>
        /// <returns></returns>
        public int insertSchoolData()
        {
            try
            {
                // Leaves SchoolData holding a single row built from the application Settings;
                // readSchoolData later reads that row back as row 0.
                OleDbCommand cmd = con.CreateCommand();
                cmd.CommandText = "DELETE FROM SchoolData";

                //Try and delete the data first
                con.Open();
                // Every existing row is deleted first and the count from that delete is discarded,
                // so the method returns only the insert's count, 1.
                cmd.ExecuteNonQuery();
                // The values written below are read from a new instance of the generated Settings
                // class.
                SchoolTimeTable.Properties.Settings prop = new SchoolTimeTable.Properties.Settings();
                cmd.CommandText = "INSERT INTO SchoolData "
                    + "(SchoolName,PrdLen,NumOFPrd,STime,STimeM,ETime,ETimeM,IntervalLen,NPBI,PrdLenBI) "
                    + "VALUES (@Sch,@PrdLen,@NumOFPrd,@STime,@STimeM,@ETime,@ETimeM,@IL,@NP,@PBI)";
                // SchoolData keeps start and end times as separate hour and minute integers.
                // Grades, Periods and TTPeriods store their times as text instead.
                cmd.Parameters.Add("@Sch", OleDbType.Char, 10);
                cmd.Parameters.Add("@PrdLen", OleDbType.BigInt, 4);
                cmd.Parameters.Add("@NumOFPrd", OleDbType.BigInt, 4);
                cmd.Parameters.Add("@STime", OleDbType.BigInt);
                cmd.Parameters.Add("@STimeM", OleDbType.BigInt);
                cmd.Parameters.Add("@ETime", OleDbType.BigInt);
                cmd.Parameters.Add("@ETimeM", OleDbType.BigInt);
                cmd.Parameters.Add("@IL", OleDbType.BigInt, 4);
                cmd.Parameters.Add("@NP", OleDbType.BigInt, 4);
                cmd.Parameters.Add("@PBI", OleDbType.BigInt, 4);
                cmd.Parameters["@Sch"].Value = prop.SchoolName;
                cmd.Parameters["@PrdLen"].Value = prop.PLenAI;
                cmd.Parameters["@NumOFPrd"].Value = prop.NumPrdAI;
                cmd.Parameters["@STime"].Value = prop.SHour;
                cmd.Parameters["@STimeM"].Value = prop.SMin;
                cmd.Parameters["@ETime"].Value = prop.EHour;
                cmd.Parameters["@ETimeM"].Value = prop.EMin;
                cmd.Parameters["@IL"].Value = prop.ILen;
                cmd.Parameters["@NP"].Value = prop.NumPrdBI;
                cmd.Parameters["@PBI"].Value = prop.PLenBI;
                int v = cmd.ExecuteNonQuery();
                con.Close();
                return v;

            }
            catch (OleDbException)
            {
                // As in insertGrade, an error gives -1 with no message box.
                return -1;
            }
            finally
            {
                con.Close();
            }
        }



        /// <summary>
        /// Method to read the school data and save it in the default configuration.
        /// </summary>
        /// <returns></returns>
        public int readSchoolData()
        {
            try
            {
                // Copies the first SchoolData row into the application Settings and saves them.
                // With no rows, the settings are left unchanged and 0 is still returned.
                OleDbCommand cmd = con.CreateCommand();
                SchoolTimeTable.Properties.Settings prop = new SchoolTimeTable.Properties.Settings();
                OleDbDataAdapter a = new OleDbDataAdapter();
                cmd.CommandText = "SELECT * from SchoolData";
                a.SelectCommand = cmd;
                System.Data.DataTable t = new System.Data.DataTable();
                // Fill opens the closed connection for the query and closes it again afterwards,
                // so this method calls neither Open nor Close.
                a.Fill(t);
                if (t.Rows.Count > 0)
                {
                    // Columns are read by position from SELECT *, so the table's columns must stay
                    // in the order insertSchoolData lists them: SchoolName, PrdLen, NumOFPrd,
                    // STime, STimeM, ETime, ETimeM, IntervalLen, NPBI, PrdLenBI.
                    prop.SchoolName = t.Rows[0][0].ToString();
                    // Convert.ToInt32 throws on DBNull or on non-numeric text. Those exceptions
                    // are not OleDbException, so they pass to the caller instead of producing -1.
                    prop.PLenAI = Convert.ToInt32(t.Rows[0][1]);
                    prop.NumPrdAI = Convert.ToInt32(t.Rows[0][2]);
                    prop.SHour = Convert.ToInt32(t.Rows[0][3]);
                    prop.SMin = Convert.ToInt32(t.Rows[0][4]);
                    prop.EHour = Convert.ToInt32(t.Rows[0][5]);
                    prop.EMin = Convert.ToInt32(t.Rows[0][6]);
                    prop.ILen = Convert.ToInt32(t.Rows[0][7]);
                    prop.NumPrdBI = Convert.ToInt32(t.Rows[0][8]);
                    prop.PLenBI = Convert.ToInt32(t.Rows[0][9]);
                    prop.Save();
                }
                return 0;
            }
            catch (OleDbException)
            {
                return -1;
            }

        }

        /// <summary>
        /// METHOD TO UPDATE A GRADE
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public int updateGrade(Grade g)
        {
            try
            {
                // Updates the Grades row whose GraID equals g.name, so the name itself can't be
                // changed through this method. An unknown name returns 0.
                OleDbCommand cmd = con.CreateCommand();
                cmd.CommandText = "UPDATE Grades SET PrdLen=@PrdLen,NumOFPrd=@NumOFPrd,STime=@STime,"
                    + "ETime=@ETime,IntervalLen=@IL,NPBI=@NP,PrdLenBI=@PBI WHERE GraID=@GraID";
                // Parameters bind by position, so @GraID comes last as in the WHERE clause.
                cmd.Parameters.Add("@PrdLen", OleDbType.BigInt, 4);
                cmd.Parameters.Add("@NumOFPrd", OleDbType.BigInt, 4);
                cmd.Parameters.Add("@STime", OleDbType.Char, 10);
                cmd.Parameters.Add("@ETime", OleDbType.Char, 10);
                cmd.Parameters.Add("@IL", OleDbType.BigInt, 4);
                cmd.Parameters.Add("@NP", OleDbType.BigInt, 4);
                cmd.Parameters.Add("@PBI", OleDbType.BigInt, 4);
                cmd.Parameters.Add("@GraID", OleDbType.Char, 10);

                cmd.Parameters["@GraID"].Value = g.name;
                cmd.Parameters["@PrdLen"].Value = g.prdLen;
                cmd.Parameters["@NumOFPrd"].Value = g.noPrdPerDay;
                cmd.Parameters["@STime"].Value = g.startTime.convTo24HourString();
                cmd.Parameters["@ETime"].Value = g.endTime.convTo24HourString();
                cmd.Parameters["@IL"].Value = g.intervalLen;
                cmd.Parameters["@NP"].Value = g.numberOfPrdBefInterval;
                cmd.Parameters["@PBI"].Value = g.prdLenBeforeInt;
                con.Open();
                int i = cmd.ExecuteNonQuery();
                con.Close();
                return i;
            }
            catch (OleDbException)
            {
                return -1;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Method to remove a class
        /// </summary>
        /// <param name="ClassID"></param>
        /// <returns></returns>
        public int removeClass(string ClassID)
        {
            try
            {
                // Deletes the class row and its subject assignments in one transaction and returns
                // their combined count. For example, 1 class with 6 subjects returns 7.
                int numberOfRowAffected = 0;
                con.Open();
                OleDbTransaction myTrans = con.BeginTransaction();
                OleDbCommand cmd = con.CreateCommand();
                cmd.Transaction = myTrans;
                cmd.CommandText = "DELETE FROM Classes WHERE ClassID = @ClassID";
                cmd.Parameters.Add("@ClassID", OleDbType.Char, 10);
                cmd.Parameters["@ClassID"].Value = ClassID;
                numberOfRowAffected += cmd.ExecuteNonQuery();

                cmd.CommandText = "DELETE FROM ClassSubjects WHERE ClassID = @ClassID";
                numberOfRowAffected += cmd.ExecuteNonQuery();

                myTrans.Commit();
                con.Close();

                return numberOfRowAffected;
            }
            catch (OleDbException e)
            {
                System.Windows.Forms.MessageBox.Show(SchoolTimeTable.FormMainMDIForm.me, e.Message);
                return -1;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Method to get the count of teachers in a grade
        /// </summary>
        /// <param name="GradeID"></param>
        /// <returns></returns>
        public int countTeachersOfGrade(string GradeID)
        {
            try
            {
                OleDbCommand cmd = con.CreateCommand();
                // COUNT(*) always returns one row, so ExecuteScalar gives 0 rather than null for a
                // grade with no teachers. -1 means the query failed.
                cmd.CommandText = "SELECT COUNT(*) FROM TeacherGrades WHERE GradeID = @GradeID";
                cmd.Parameters.Add("@GradeID", OleDbType.Char, 10);
                cmd.Parameters["@GradeID"].Value = GradeID;
                con.Open();
                int i = (int)cmd.ExecuteScalar();
                con.Close();
                return i;
            }
            catch (OleDbException e)
            {
                System.Windows.Forms.MessageBox.Show(SchoolTimeTable.FormMainMDIForm.me, e.Message);
                return -1;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Method to get the count of classes in a grade
        /// </summary>
        /// <param name="GradeID"></param>
        /// <returns></returns>
        public int countClassesOfGrade(string GradeID)
        {
            try
            {
                OleDbCommand cmd = con.CreateCommand();
                // Classes stores the grade in the GraID column. The parameter is named @GradeID,
                // which has no effect because binding is positional.
                cmd.CommandText = "SELECT COUNT(*) FROM Classes WHERE GraID = @GradeID";
                cmd.Parameters.Add("@GradeID", OleDbType.Char, 10);
                cmd.Parameters["@GradeID"].Value = GradeID;
                con.Open();
                int i = (int)cmd.ExecuteScalar();
                con.Close();
                return i;
            }
            catch (OleDbException e)
            {
                System.Windows.Forms.MessageBox.Show(SchoolTimeTable.FormMainMDIForm.me, e.Message);
                return -1;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Method to get the count of grades
        /// </summary>
        /// <returns></returns>
        public int countGrades()
        {
            try
            {
                // Counts every row in Grades. An empty table returns 0, and -1 means the query
                // failed.
                OleDbCommand cmd = con.CreateCommand();
                cmd.CommandText = "SELECT COUNT(*) FROM Grades";
                con.Open();
                int i = (int)cmd.ExecuteScalar();
                con.Close();
                return i;
            }
            catch (OleDbException e)
            {
                System.Windows.Forms.MessageBox.Show(SchoolTimeTable.FormMainMDIForm.me, e.Message);
                return -1;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// METHOD TO CHECK WHETHER A GRADE EXIST
        /// </summary>
        /// <param name="GradeID"></param>
        /// <returns></returns>
        public bool ckeckGradeExist(string GradeID)
        {
            try
            {
                // Returns true when at least one Grades row has this GraID. False covers both a
                // missing grade and a failed query (after its message box), so the result alone
                // can't tell them apart.
                OleDbCommand cmd = con.CreateCommand();
                cmd.CommandText = "SELECT COUNT(*) FROM Grades WHERE GraID = @GradeID";
                cmd.Parameters.Add("@GradeID", OleDbType.Char, 10);
                cmd.Parameters["@GradeID"].Value = GradeID;
                con.Open();
                int i = (int)cmd.ExecuteScalar();
                con.Close();
                if (i > 0)
                    return true;
                else
                    return false;
            }
            catch (OleDbException e)
            {
                System.Windows.Forms.MessageBox.Show(SchoolTimeTable.FormMainMDIForm.me, e.Message);
                return false;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Method to remove a grade
        /// </summary>
        /// <param name="GradeID"></param>
        /// <returns></returns>
        public int removeGrade(string GradeID)
        {
            try
            {
                // Only the Grades row is deleted. Classes, TeacherGrades and ClassSubjects rows
                // that refer to the grade are left as they are.
                int numberOfRowAffected = 0;
                con.Open();
                OleDbTransaction myTrans = con.BeginTransaction();
                OleDbCommand cmd = con.CreateCommand();
                cmd.Transaction = myTrans;
                cmd.CommandText = "DELETE FROM Grades WHERE GraID = @GradeID";
                cmd.Parameters.Add("@GradeID", OleDbType.Char, 10);
                cmd.Parameters["@GradeID"].Value = GradeID;
                numberOfRowAffected = cmd.ExecuteNonQuery();

                myTrans.Commit();
                con.Close();

                return numberOfRowAffected;
            }
            catch (OleDbException e)
            {
                System.Windows.Forms.MessageBox.Show(SchoolTimeTable.FormMainMDIForm.me, e.Message);
                return -1;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// METHOD TO INSERT A CLASS
        /// </summary>
        /// <param name="GraID"></param>
        /// <param name="ClassID"></param>
        /// <returns></returns>
        public int insertClass(string GraID, string ClassID)
        {
            try
            {
                // Links a class to its grade by inserting one Classes row. It returns 1, or -1
                // with no message box on a provider error.
                OleDbCommand cmd = con.CreateCommand();
                cmd.CommandText = "INSERT INTO Classes (GraID,ClassID) "
                    + "VALUES (@GraID,@ClassID)";
                cmd.Parameters.Add("@GraID", OleDbType.Char, 10);
                cmd.Parameters.Add("@ClassID", OleDbType.Char, 10);
                cmd.Parameters["@GraID"].Value = GraID;
                cmd.Parameters["@ClassID"].Value = ClassID;
                con.Open();
                int i = cmd.ExecuteNonQuery();
                con.Close();
                return i;

            }
            catch (OleDbException)
            {
                return -1;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// METHOD TO INSERT TIMETABLE PERIODS INTO THE TIMETABLE PERIODS TABLE
        /// </summary>
        /// <param name="a"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public int addTTPeriods(ArrayList a, ref string errStr)
        {
            try
            {

                string ID, GraID, ClassID, st, et, SubID, teacherID;
                int day;

                // Writes each timetable Period, with its grade, class, subject and teacher, into
                // TTPeriods without a transaction, so rows inserted before a failure remain. The
                // return value is the running total of inserted rows.
                OleDbCommand cmd = con.CreateCommand();
                cmd.CommandText = "INSERT INTO TTPeriods "
                    + "(PrdID,GraID,ClassID,STime,ETime,WeekDay,SubID,TeacherID) VALUES"
                    + "(@PrdID,@GraID,@ClassID,@STime,@ETime,@WeekDay,@SubID,@TeacherID)";
                cmd.Parameters.Add("@PrdID", OleDbType.Char, 20);
                cmd.Parameters.Add("@GraID", OleDbType.Char, 10);
                cmd.Parameters.Add("@ClassID", OleDbType.Char, 10);
                cmd.Parameters.Add("@STime", OleDbType.Char, 10);
                cmd.Parameters.Add("@ETime", OleDbType.Char, 10);
                cmd.Parameters.Add("@WeekDay", OleDbType.BigInt, 4);
                cmd.Parameters.Add("@SubID", OleDbType.Char, 10);
                cmd.Parameters.Add("@TeacherID", OleDbType.Char, 10);
                con.Open();

                int r = 0;

                for (int i = 0; i < a.Count; i++)
                {
                    st = ((Period)a[r]).outStartTime().convTo24HourString();
                    et = ((Period)a[r]).outEndTime().convTo24HourString();
                    day = ((Period)a[r]).day;
                    teacherID = ((Period)a[r]).tracherID;
                    // The subject ID comes from the period's sbt object through outSubjectID, so
                    // sbt must not be null. A NullReferenceException here is not caught and
                    // reaches the caller, while finally still closes the connection.
                    SubID = ((Period)a[r]).sbt.outSubjectID();
                    ID = ((Period)a[r]).ID;
                    GraID = ((Period)a[r]).GraID;
                    ClassID = ((Period)a[r]).ClassID;
                    cmd.Parameters["@PrdID"].Value = ID;
                    cmd.Parameters["@GraID"].Value = GraID;
                    cmd.Parameters["@ClassID"].Value = ClassID;
                    cmd.Parameters["@STime"].Value = st;
                    cmd.Parameters["@ETime"].Value = et;
                    cmd.Parameters["@WeekDay"].Value = day;
                    cmd.Parameters["@TeacherID"].Value = teacherID;
                    cmd.Parameters["@SubID"].Value = SubID;

                    r += cmd.ExecuteNonQuery();
                }
                con.Close();
                return r;
            }
            catch (OleDbException)
            {
                // The error text is fixed and does not include the provider's message. It tells
                // the user to clear the stored timetables, which deleteAllTTPeriods does.
                errStr = "Error while adding the period. Delete existing time tables from database first";
                return 0;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// METHOD TO DELETE ALL PERIODS FROM THE TIMETABLEPERIODS TABLE
        /// </summary>
        /// <returns></returns>
        public int deleteAllTTPeriods()
        {
            try
            {
                // Empties TTPeriods and returns how many rows were removed, which is 0 when the
                // table was already empty.
                OleDbCommand cmd = con.CreateCommand();
                cmd.CommandText = "DELETE FROM TTPeriods";
                con.Open();
                int i = cmd.ExecuteNonQuery();
                con.Close();
                return i;
            }
            catch (OleDbException e)
            {
                System.Windows.Forms.MessageBox.Show(SchoolTimeTable.FormMainMDIForm.me, e.Message);
                return -1;
            }
            finally
            {
                con.Close();
            }
        }


    }
}
