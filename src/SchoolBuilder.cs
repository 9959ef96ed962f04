/*
 * Loads a school's timetable data from an OLE DB database into in-memory objects and fills list
 * views from data tables. SchoolBuilder shares one connection and one data adapter across its
 * loaders, each of which points the adapter at a new SELECT before filling a DataSet. build() runs
 * them in a fixed order: grades (with their classes and class subjects), then teachers with their
 * subjects and grades, then teachers' free periods, then the subject reference.
 * addTTPeriodsToExtTeachersAndClasses is called separately and needs a School that build() has
 * already filled. Most loaders show a database error in a message box and return null.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using SchoolTimeTable;

namespace SchoolMgt
{
	/// <summary>
	/// Holds only a subject ID string, which callers can read and replace.
	/// </summary>
	public class Subject
	{
		//------------------
		// variables
		private string subID;

		//------------------
		// constructor
		public Subject (string ID)
		{
			subID = ID;
		}

		//------------------
		// methods
		public string outSubjectID ()
		{
			return subID;
		}

		public void setSubjectID (string ID)
		{
			subID = ID;
		}
	}

	/// <summary>
	/// A subject as taught in one class, with its weekly period counts and teacher; the
	/// three-argument constructor leaves teacher null.
	/// </summary>
	public class ClassSubject:Subject
	{
		//------------------
		// variables
		public int nOfPrd;	// number of periods for subject in class.
		public int nDblPrd;	// number of double periods for subject in class.
		public string teacher;
		//------------------
		// constructor
		public ClassSubject (string sName, int np, int ndp):base(sName)
		{
			nOfPrd = np;
			nDblPrd = ndp;
		}

		public ClassSubject (string sName, int np, int ndp, string teacher):base(sName)
		{
			this.nOfPrd = np;
			this.nDblPrd = ndp;
			this.teacher = teacher;
		}
	}
	/// <summary>
	/// Wraps an ArrayList that is expected to hold only ExtTeacher objects.
	/// </summary>
	public class TeacherList
	{
		//---------------
		// variables
		public ArrayList list = new ArrayList();

		public TeacherList()
		{
		}

		public TeacherList(ArrayList l)
		{
			list = l;
		}
		//---------------
		// methods
		public ExtTeacher outTeacher(int index)
		{
			// The cast throws InvalidCastException if the element is not an ExtTeacher, and a bad
			// index throws ArgumentOutOfRangeException.
			return (ExtTeacher)list[index];
		}
	}
	/// <summary>
	/// Message record carrying a day, class, period numbers and the place to write the message;
	/// fprdNum is not set by the constructor.
	/// </summary>
	public class Msg
	{
		//---------------------------
		// constants
		public static int TRY = 0;
		public static int CANT = 1;
		public static int FOUND = 2;

		//---------------------------
		// variables
		public bool tra;
		public string day;
		public string classID;
		public string MsgOwner;	// place for the message to write.
		public int prdNum;
		public int fprdNum;
		public int fsol;

		public Msg(bool tra, string day, string classID, int prdNum, int fsol, string mo)
		{
			this.day     = day;
			this.classID = classID;
			this.tra     = tra;
			this.prdNum  = prdNum;
			this.fsol    = fsol;
			this.MsgOwner = mo;
		}
	}
	/// <summary>
	/// Builds a School from the database; s is replaced partway through build(), so later steps
	/// work on the new School.
	/// </summary>
	public class SchoolBuilder
	{
		//-----------------------
		// variables

		// creating connection for the database.
		private OleDbConnection con;
		private OleDbDataAdapter adp = new OleDbDataAdapter();
		private System.Data.DataSet dset = new System.Data.DataSet();

		public School s = new School();

		/// <summary>
		/// Opens and immediately closes the connection only to test the connection string; each
		/// loader reopens it itself.
		/// </summary>
		public SchoolBuilder()
		{
			try
			{
				// connecting to the database.
				string connString = FormMainMDIForm.CONNECTION_STRING;

				con = new OleDbConnection(connString);
				con.Open();
				con.Close();
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Returns one ExtTeacher per Teachers row, with that teacher's subjects and grades
		/// attached, or null on a database error.
		/// </summary>
		private ArrayList makeExtTeachers()
		{
			try
			{
				System.Data.DataSet dsetTeachers = new DataSet();
				ArrayList tList = new ArrayList();
				int i=0;
				
				//Get all the teachers from the databse.
				con.Open();

				string com = "SELECT * FROM Teachers";
				OleDbCommand comTeachers = con.CreateCommand();
				comTeachers.CommandText = com;
				adp.SelectCommand = comTeachers;
				adp.Fill(dsetTeachers,"Teachers");
				
				//For each teacher get the subjects she teaches.
				foreach(System.Data.DataRow dr in dsetTeachers.Tables["Teachers"].Rows)
				{
					// The teacher's display name is status, first name and last name, each trimmed
					// and joined by single spaces; i always indexes the teacher just added.
					tList.Add(new ExtTeacher(dr["Status"].ToString().Trim()+" "+dr["FirstName"].ToString().Trim()+" "+dr["LastName"].ToString().Trim()));
					((ExtTeacher)tList[i]).ID = dr["TeacherID"].ToString();

					//Make the teacher subject list.
					com = "SELECT * FROM TeacherSubjects WHERE TeacherID=?";
					comTeachers = con.CreateCommand();
					comTeachers.CommandText = com;
					comTeachers.Parameters.AddWithValue("@TeacherID", dr["TeacherID"].ToString());
					adp.SelectCommand = comTeachers;
					adp.Fill(dsetTeachers,"TS");
					
					foreach(DataRow subRow in dsetTeachers.Tables["TS"].Rows)
						((ExtTeacher)tList[i]).subList.Add(new Subject(subRow["SubID"].ToString().Trim()));
					
					//Make the grade list.
					com = "SELECT * FROM TeacherGrades WHERE TeacherID=?";
					comTeachers = con.CreateCommand();
					comTeachers.CommandText = com;
					comTeachers.Parameters.AddWithValue("@TeacherID", dr["TeacherID"].ToString());
					adp.SelectCommand = comTeachers;
					adp.Fill(dsetTeachers,"TG");
					
					// Grade IDs are matched against s.GradeList, so build() must set that list
					// before calling this; a matching grade is added to the teacher through new
					// Grade(...) rather than by adding the shared list entry.
					foreach(DataRow grdRow in dsetTeachers.Tables["TG"].Rows)
						for(int j=0;j<s.GradeList.Count;j++)
							if(grdRow["GradeID"].ToString().Trim() == ((Grade)s.GradeList[j]).name.Trim())
								((ExtTeacher)tList[i]).gradeList.Add(new Grade((Grade)s.GradeList[j]));
				
					// Removing TG and TS makes the next teacher's Fill create fresh tables instead
					// of appending rows to this teacher's.
					dsetTeachers.Tables.Remove("TG");
					dsetTeachers.Tables.Remove("TS");
					
					i++;
				} // foreach teacher.

				con.Close();
				
				// free the unused memory.
				dsetTeachers.Tables.Remove("Teachers");

				return tList;
			}
			catch(OleDbException e)
			{
				MessageBox.Show(FormMainMDIForm.me,e.Message);
				return null;
			}
			finally
			{
				con.Close();
			}
		}

		// build the classes of grade of id stored in GradeID.
		private ArrayList buildClasses(string GradeID)
		{
			try
			{
				System.Data.DataSet ds = new System.Data.DataSet();
				ArrayList catList = new ArrayList();
				int i=0;
				
				//Get all the Class ID from the databse.
				string com = "SELECT * FROM Classes WHERE GraID=?";
				OleDbCommand comClass = con.CreateCommand();
				comClass.CommandText = com;
				comClass.Parameters.AddWithValue("@GraID", GradeID);
				adp.SelectCommand = comClass;
				adp.Fill(ds,"Cls");
				
				foreach(System.Data.DataRow dr in ds.Tables["Cls"].Rows)
				{
					catList.Add(new Class());
					((Class)catList[i]).grade = GradeID.Trim();
					((Class)catList[i]).className = dr["ClassID"].ToString();

					// get the list of subjects of the class.
					com = "SELECT * FROM ClassSubjects WHERE ClassID=?";
					comClass = con.CreateCommand();
					comClass.CommandText = com;
					comClass.Parameters.AddWithValue("@ClassID", ((Class)catList[i]).className);
					adp.SelectCommand = comClass;
					adp.Fill(ds,"TS");
					// Period counts are parsed with Convert.ToInt32, so a non-numeric NoOfPrd or
					// NoOfDPrd throws FormatException, which the OleDbException handler below does
					// not catch.
					foreach(DataRow subRow in ds.Tables["TS"].Rows)
						((Class)catList[i]).classSubjects.Add(new ClassSubject(subRow["SubID"].ToString().Trim(),
							Convert.ToInt32(subRow["NoOfPrd"].ToString().Trim()),
							Convert.ToInt32(subRow["NoOfDPrd"].ToString().Trim()),
							subRow["Teacher"].ToString().Trim()));
					// Dropping TS keeps each class's subject list limited to its own rows.
					ds.Tables.Remove("TS");
					i++;
				} // foreach class in classes.
				
				// free unused memory.
				ds.Tables.Remove("Cls");

				return catList;
			}
			catch(OleDbException e)
			{
				MessageBox.Show(FormMainMDIForm.me,e.Message);
				return null;
			}
		}

		// make list of grade according to database.
		private ArrayList makeGrades()
		{
			try
			{
				System.Data.DataSet ds = new System.Data.DataSet();
				ArrayList grdList = new ArrayList();
				int i=0;
				
				//Get all the grade ID from the databse.
				con.Open();

				string com = "SELECT * FROM Grades";
				OleDbCommand comGrade = con.CreateCommand();
				comGrade.CommandText = com;
				adp.SelectCommand = comGrade;
				adp.Fill(ds,"Grades");
				
				foreach(System.Data.DataRow dr in ds.Tables["Grades"].Rows)
				{
					// buildClasses runs while the connection opened above is still open; if it
					// fails, the grade's classList is null.
					grdList.Add(new Grade(s,dr["GraID"].ToString()));
					
					((Grade)grdList[i]).classList = buildClasses(dr["GraID"].ToString());
					
					((Grade)grdList[i]).name = dr["GraID"].ToString();
					((Grade)grdList[i]).prdLen = Convert.ToInt32(dr["PrdLen"].ToString());
					((Grade)grdList[i]).startTime = Time.convToTime(dr["STime"].ToString());
					((Grade)grdList[i]).endTime = Time.convToTime(dr["ETime"].ToString());
					((Grade)grdList[i]).noPrdPerDay = Convert.ToInt32(dr["NumOfPrd"].ToString());
					
					((Grade)grdList[i]).intervalLen = Convert.ToInt32(dr["IntervalLen"].ToString());
					((Grade)grdList[i]).numberOfPrdBefInterval = Convert.ToInt32(dr["NPBI"].ToString());
					((Grade)grdList[i]).prdLenBeforeInt = Convert.ToInt32(dr["PrdLenBI"].ToString());
					
					i++;
				} // foreach grade in grades.

				con.Close();
				
				return grdList;
			}
			catch(Exception e)
			{
				MessageBox.Show(FormMainMDIForm.me,e.Message);
				return null;
			}
			finally
			{
				con.Close();
			}
		}

		/// <summary>
		/// Adds every row of Periods to its teacher's prdList as a period with subject NO_SUBJECT.
		/// </summary>
		private void addFreePeriodsToExtTeachers()
		{
			try
			{
				System.Data.DataSet ds = new DataSet();
				
				con.Open();

				string com = "SELECT * FROM Periods";
				OleDbCommand comPeriods = con.CreateCommand();
				comPeriods.CommandText = com;
				adp.SelectCommand = comPeriods;
				adp.Fill(ds,"Periods");
				
				int i=0;
				ExtTeacher t;
				Period p = new Period();
				ArrayList tch;
				string startClock;
				
				foreach(DataRow dr in ds.Tables["Periods"].Rows)
				{
					tch = s.ExtTeacherList;
					// getTeacher looks the teacher up in the new School, so build() must call this
					// after s is replaced.
					t = s.getTeacher(dr["TeacherID"].ToString().Trim());
					p.day = Convert.ToInt32(dr["WeekDay"]);
					p.ID = dr["PrdID"].ToString().Trim();
					p.setSubject(new Subject("NO_SUBJECT"));
					startClock = dr["STime"].ToString().Trim();
					p.setStartTime(Time.convToTime(startClock));
					startClock = dr["ETime"].ToString().Trim();
					p.setEndTime(Time.convToTime(startClock));
					// p is reused for every row, so each row gets its own new Period holding p's
					// current values.
					t.prdList.Add(new Period(p.outStartTime(),p.outEndTime(),p.day,p.ID,"NO_SUBJECT"));
						
					i++;
				}
				
				con.Close();
			}
			catch(OleDbException e)
			{
				MessageBox.Show(FormMainMDIForm.me,e.Message);
			}
			finally
			{
				con.Close();
			}
		}
		
		/// <summary>
		/// Reloads the saved timetable: rows with a real teacher go into that teacher's TTPrdList,
		/// and every row updates the matching slot in its class's timetable.
		/// </summary>
		public void addTTPeriodsToExtTeachersAndClasses()
		{
			int i=0;
			DataSet ds;
			string stmt;
			OleDbCommand comTTPeriods;
			string startClock;
			// Placeholder; rows whose TeacherID is UNASSIGNED leave t unchanged but never add to
			// it.
			ExtTeacher t=new ExtTeacher("none");
			Class c;
			Period p;
			Period pcls;	// period that will be added to the class time table.

			try
			{
				ds = new DataSet();
				
				con.Open();
				// build the table.
				stmt = "SELECT * FROM TTPeriods";
				comTTPeriods = con.CreateCommand();
				comTTPeriods.CommandText = stmt;
				adp.SelectCommand = comTTPeriods;
				adp.Fill(ds,"Periods");

				// delete all the TT periods from the ext teachers.
				for(int j=0;j<s.ExtTeacherList.Count;j++)
					((ExtTeacher)s.ExtTeacherList[j]).TTPrdList = new ArrayList();

				// Every teacher's list is cleared first, so calling this again does not duplicate
				// periods.
				p = new Period();
				// data is ready, put the data in ExtTeachers.

				foreach(DataRow dr in ds.Tables["Periods"].Rows)
				{
					ArrayList tch = s.ExtTeacherList;

					// set the teacher only if it's not none.
					if(dr["TeacherID"].ToString().Trim() != TimeTable.UNASSIGNED)
						t = s.getTeacher(dr["TeacherID"].ToString().Trim());

					p.day = Convert.ToInt32(dr["WeekDay"]);
					p.ID = dr["PrdID"].ToString().Trim();
					p.ClassID = dr["ClassID"].ToString().Trim();
					p.setSubject(new Subject(dr["SubID"].ToString().Trim()));
					startClock = dr["STime"].ToString().Trim();
					p.setStartTime(Time.convToTime(startClock));
					startClock = dr["ETime"].ToString().Trim();
					p.setEndTime(Time.convToTime(startClock));

					// set the period only if the teacher is not none, (cause none cannot have a class).
					if(dr["TeacherID"].ToString().Trim() != TimeTable.UNASSIGNED)
					{
						// The new period gets its grade and class set right after it is added,
						// through the last index of TTPrdList.
						t.TTPrdList.Add(new Period(p.outStartTime(),p.outEndTime(),p.day,p.ID,dr["SubID"].ToString().Trim()));
					
						((Period)t.TTPrdList[t.TTPrdList.Count-1]).GraID = dr["GraID"].ToString().Trim();
						((Period)t.TTPrdList[t.TTPrdList.Count-1]).ClassID = dr["ClassID"].ToString().Trim();
					}
					
					p.GraID = dr["GraID"].ToString().Trim();
					
					// copy the TT periods to the class too.
					c = s.getClass(p.ClassID);

					// The class slot is found by weekday name and exact start and end times, and
					// gets the raw TeacherID even when it is UNASSIGNED.
					c.timeTable.getDay(Day.ConvToString(p.day)).getPeriod(p.outStartTime(),p.outEndTime()).tracherID = dr["TeacherID"].ToString().Trim();
					c.timeTable.getDay(Day.ConvToString(p.day)).getPeriod(p.outStartTime(),p.outEndTime()).sbt = new Subject(dr["SubID"].ToString().Trim());
						
					i++;
				} // foreach
				
				con.Close();
			}
			catch(Exception e)
			{
				MessageBox.Show(FormMainMDIForm.me,e.Message);
			}
			finally
			{
				con.Close();
			}
		} // addTTPeriodsToExtTeachers()

		// returnes a new school with all of its data.
		// returnes null if the process failed.
		public School build()
		{
			// Order matters: grades first, then teachers, which match against them, then free
			// periods, which look up teachers in the new School.
			try
			{
				ArrayList grdList;
				ArrayList exTchs;
				ClassSubject subj;
				ArrayList subs;

				grdList = makeGrades();
				
				if(grdList == null)
				{
					return null;
				}
				
				// Set before makeExtTeachers because that method matches teacher grades against
				// s.GradeList.
				s.GradeList = grdList;

				exTchs = makeExtTeachers();
				// Replaces the School used so far; later calls such as addFreePeriodsToExtTeachers
				// work on this new object.
				s = new School(exTchs, grdList);
				addFreePeriodsToExtTeachers();

				// build the subject reference.
				s.subRef = new SubjectNameRef(buildSubjectData());

				// add subjectIDs, (but only subjects not classes).
				subs = new ArrayList();
				subs = s.subRef.getSubjectIDs();

				for(int i=0;i<subs.Count;i++)
				{
					// The base ID starts as the subject's name and is replaced by its ID on the
					// next line; -1 is used for both period counts, and no teacher is assigned.
					subj = new ClassSubject(s.subRef.outSubName(subs[i].ToString().Trim()),-1,-1,FormSubjects.NO_TEACHER_ASSIGNED);
					subj.setSubjectID(subs[i].ToString());

					s.subList.Add(subj);
				} // for

				// Runs last, once teachers and grades are both in the new School.
				s.biuldTeacherListsOfGrades();
				
				return s;
			}
			catch(OleDbException e)
			{
				MessageBox.Show(FormMainMDIForm.me,e.Message);
				return null;
			}
		}

		// fills the given dataSet with the subject
		// data.
		private DataSet buildSubjectData()
		{
			try
			{
				DataSet ds = new DataSet();
				
				con.Open();

				string com = "SELECT * FROM Subjects";
				OleDbCommand comSub = con.CreateCommand();
				comSub.CommandText = com;
				adp.SelectCommand = comSub;
				adp.Fill(ds,"Subjects");
				
				con.Close();
				return ds;
			}
			catch(OleDbException e)
			{
				MessageBox.Show(FormMainMDIForm.me,e.Message);
				return null;
			}
			finally
			{
				con.Close();
			}
		}
	} // school builder class.

	/// <summary>
	/// Fills a ListView from one column of a DataTable, using the same image for every item.
	/// </summary>
	public class ItemAdder
		{

			private ListView lst;
			private int index; 
			private int col;
			private DataTable table;
			public ItemAdder(ListView lv,int imgIndex,int column,DataTable table)
			{
				col = column;
				index = imgIndex;
				lst = lv;
				this.table = table;
			}
			
			/// <summary>
			/// Adds one item per row, in row order, with the row's value in column col as its text
			/// and the image at index index; items already in the list stay.
			/// </summary>
			public void addToListView()
			{
				// Each row shows only the value of column col, with the image at index.
				for(int i=0;i<table.Rows.Count;i++)
					lst.Items.Add(table.Rows[i][col].ToString(),index);
			}
		}

} // all school data classes.
