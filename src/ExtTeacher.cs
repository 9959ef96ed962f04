/*
 * Builds school timetables by placing each class's subject periods into slots where the assigned
 * teacher is free, and tracks each teacher's busy times. addClassPeriodsToTeachers must run first:
 * it expands every class subject into pending TeacherPeriod entries with random weekdays in the
 * teacher's CPList. buildTT then repeats passes over all teachers. Each pass assigns pending
 * entries to unassigned class slots that do not clash with the teacher's prdList or TTPrdList, and
 * records each placed time in TTPrdList. Later passes move entries to other days and shuffle
 * timetables. The static count and the shared school object reached through FormMainMDIForm carry
 * state between these calls, and buildTT empties CPList and TTPrdList when it finishes.
 */
namespace SchoolMgt
{	
	using System;
	using System.Collections;
	using System.Windows.Forms;

	public class ExtTeacher : Teacher,SchoolTeacher
	{
		//teacher fields
		public static bool METHOD =false;
		/// <summary>
		/// Pass counter for buildTT. Above 400, pending entries change day each pass; at 10000 the
		/// user is asked whether to continue; it is left at -1 when building ends.
		/// </summary>
		public static int count = 0;
		public static Grade CURR_GRADE;
		public static int CURR_TEACHER=0;
		public static int TEMP_CURR_TEACHER=0;
		/// <summary>
		/// Times this teacher is already busy. Every free-time check tests candidate slots against
		/// this list.
		/// </summary>
		public ArrayList prdList = new ArrayList();
		public ArrayList subList = new ArrayList();
		public ArrayList gradeList = new ArrayList();

		// period fields
		public string day;
		public string fday;
		public int prdNum;
		public int fprdNum;
		public int fsol;
		/// <summary>
		/// Shuffling starts only after this many passes, and then only on passes where count is a
		/// multiple of SHUFFEL_FREQUENCY. For example, pass 9504 can shuffle (9504 % 6 == 0) but
		/// 9505 cannot.
		/// </summary>
		public static int START_SHU_LEN=9500;
		public static int SHUFFEL_FREQUENCY=6;
		public string classID;
		private string msgOwner;
		/// <summary>
		/// Pending periods still to be placed. buildTT keeps looping while any teacher has entries
		/// here.
		/// </summary>
		public ArrayList CPList = new ArrayList();
		/// <summary>
		/// Slot times taken by this teacher during the current build, stored as copies made by
		/// Period.buildTTPeriod.
		/// </summary>
		public ArrayList TTPrdList = new ArrayList();
		private TeacherPeriod tp = new TeacherPeriod();
		public TeacherTimetable ttt = new TeacherTimetable(8,5);
		public ArrayList TempList = new ArrayList();
		public bool tra = false;
		public int avpp = 1;
		public int prdn = 0;

	
	public ExtTeacher(string name):base(name)
	{	}
		
	public ExtTeacher(ArrayList pList , string name):base(name)
	{
		prdList = pList;
		
	}
		
	public ExtTeacher(ArrayList pList , ArrayList sList , string name):base(name)
	{
		prdList = pList;
		subList = sList;
		
	}	

	public void addSubject(Subject s)
	{
		this.subList.Add(s);
	}
	public Subject searchSubject(Subject s)
	{
		Subject sb ;
		for (int i=0 ; i<this.subList.Count ; i++)
		{
			sb = (Subject) this.subList[i];
			if (sb.Equals(s))
				return sb;
		}
		return null;
	}

	public Period outPeriod(int i)
	{	return (Period) this.prdList[i];	}	
		
	public Subject outSubject(int i)
	{	return (Subject) this.subList[i];	}	
		
	/// <summary>
	/// A slot is free only if it clashes with nothing in prdList and nothing in TTPrdList; a false
	/// result from the overlap check counts as a clash. A null teacher or prdList gives false.
	/// </summary>
	public static bool checkIsFreeTime(ExtTeacher t , Period p)
	{
		Period tempP;
		bool x=true,y=true;
		if (t==null ||t.prdList==null)
			return false;
		for (int i=0; i< t.prdList.Count ; i++)
		{
			tempP = (Period) t.prdList[i];
			if (ErrorChecker.checkOverlapingsOfPeriods(p,tempP)==false)
			{
				x=false;
				break;
			}
		}
		for (int i=0; i< t.TTPrdList.Count ; i++)
		{
			tempP = (Period) t.TTPrdList[i];
			if (ErrorChecker.checkOverlapingsOfPeriods(p,tempP)==false)
			{
				y=false;
				break;
			}
		}	
		return (x&&y);
	}

	/// <summary>
	/// Tests only the fixed busy times in prdList and ignores times taken during the build.
	/// </summary>
	public static bool checkIsFreePeriod(ExtTeacher t , Period p)
	{
		Period tempP;
		bool x=true;
		if (t==null ||t.prdList==null)
			return false;
		for (int i=0; i< t.prdList.Count ; i++)
		{
			tempP = (Period) t.prdList[i];
			if (ErrorChecker.checkOverlapingsOfPeriods(p,tempP)==false)
			{
				x=false;
				break;
			}
		}
		return x;
	}

	/// <summary>
	/// Tests only TTPrdList, although the null guard checks prdList.
	/// </summary>
	public static bool checkIsTTPeriod(ExtTeacher t , Period p)
	{
		Period tempP;
		bool x=true;
		if (t==null ||t.prdList==null)
			return false;
		for (int i=0; i< t.TTPrdList.Count ; i++)
		{
			tempP = (Period) t.TTPrdList[i];
			if (ErrorChecker.checkOverlapingsOfPeriods(p,tempP)==false)
			{
				x=false;
				break;
			}
		}
		return x;
	}

	/// <summary>
	/// whichPeriod is a 1-based rank among qualifying slots of that class and day. Slots that
	/// already have a teacher or clash with this teacher are skipped. For example, with slot 0
	/// taken and slots 1 and 2 free, whichPeriod 2 returns slot 2 and sets fpNum to 2. Returns null
	/// when too few slots qualify.
	/// </summary>
	public Period  getNextAvailablePeriod(int whichPeriod, string classid, string day, ref int fpNum)
	{
		Class c = SchoolTimeTable.FormMainMDIForm.school.getClass(classid.Trim());
		Day d= c.timeTable.getDay(day.Trim());
		for (int i=0; i<d.periods.Count; i++)
		{
			if ( (d.getPeriod(i).IsThacherAssigned(d.getPeriod(i))) ||  (checkIsFreeTime(this , d.getPeriod(i))==false) )
				continue;
			else 			
			{
				Period p= d.getPeriod(i);
				if (whichPeriod ==1)
				{
					fpNum =i; 
					return p;
				}
				else
					whichPeriod --;
			}
		}
		return null;
	}

	/// <summary>
	/// Same ranking as getNextAvailablePeriod, except that a slot already holding a teacher still
	/// qualifies if it does not clash with this teacher's times.
	/// </summary>
	public Period  getNextAvailablePeriodForTeacher(int whichPeriod, string classid, string day, ref int r)
	{
		Class c = SchoolTimeTable.FormMainMDIForm.school.getClass(classid.Trim());
		Day d= c.timeTable.getDay(day.Trim());
		for (int i=0; i<d.periods.Count; i++)
		{
			if ( checkIsFreeTime(this , d.getPeriod(i))==true )
			{
				Period p= d.getPeriod(i);
				if (whichPeriod ==1)
				{
					r =i; 
					return p;
				}
				else
				 whichPeriod --;
			}
		}
		return null;
	}
	
	public bool IsAnyPeriodsAvailableForTheacher(string classid, string day)
	{
		Class c = SchoolTimeTable.FormMainMDIForm.school.getClass(classid.Trim());
		Day d= c.timeTable.getDay(day.Trim());
		for (int i=0; i<d.periods.Count; i++)
		{
			if(checkIsFreeTime(this , d.getPeriod(i))==true )
				return true;
		}
		return false;
	}

	/// <summary>
	/// r.Next(5)+1 yields a day number from 1 to 5, which Day.ConvToString turns into the stored
	/// day. A double period adds the same TeacherPeriod instance twice, so it takes two CPList
	/// entries.
	/// </summary>
	public static bool addClassPeriodsToTeachers(Grade g)
	{
		try
		{
			Class c;
			string tid;
			TeacherPeriod tp;
			ClassSubject cs;
			Random r = new Random();
			int d=0;
			for (int i=0; i<g.classList.Count ; i++)
			{
				c=(Class) g.classList[i];
				for (int q=0 ; q<c.classSubjects.Count; q++)
				{
					tid=((ClassSubject)c.classSubjects[q]).teacher.Trim();
					cs =(ClassSubject)c.classSubjects[q];
					for(int j=0; j<cs.nOfPrd; j++)
					{						
						// Reseeds the generator from a draw of the previous one before picking
						// each single period's day.
						r=new Random(r.Next(500)); 	 
						d = r.Next(5) + 1;
						tp=new TeacherPeriod( new Subject(cs.outSubjectID()) ,cs.teacher, c.className , false);	
						tp.day= Day.ConvToString(d);
						SchoolTimeTable.FormMainMDIForm.school.getTeacher(tid).CPList.Add(tp)	;
					}					
					for(int k=0; k<cs.nDblPrd; k++)
					{
						d = r.Next(5) + 1;
						tp=new TeacherPeriod(new Subject(cs.outSubjectID()) , cs.teacher, c.className , true);	
						tp.day= Day.ConvToString(d);
						SchoolTimeTable.FormMainMDIForm.school.getTeacher(tid).CPList.Add(tp)	;	
						SchoolTimeTable.FormMainMDIForm.school.getTeacher(tid).CPList.Add(tp)	;
					}
				}

			}
			return true;
		}
		catch (System.Exception)
		{	
			MessageBox.Show(SchoolTimeTable.FormMainMDIForm.me, "Virtual school is corrupted.\nRestore the last save point\nand continue" , "Error",MessageBoxButtons.OK, MessageBoxIcon.Error);
			return true;
		}
	}

	/// <summary>
	/// Acts only on the class at index ik of the grade's class list; the loop still visits every
	/// class but skips the others.
	/// </summary>
	public static bool addClassPeriodsToTeachers(Grade g,int ik)
	{
		Class c;
		string tid;
		TeacherPeriod tp;
		ClassSubject cs;
		Random r = new Random();
		int d=0;
		for (int i=0; i<g.classList.Count ; i++)
		{
			c=(Class) g.classList[i];
			for (int q=0 ; q<c.classSubjects.Count; q++)
			{
				if(ik==i)
				{
					tid=((ClassSubject)c.classSubjects[q]).teacher.Trim();
					cs =(ClassSubject)c.classSubjects[q];
					for(int j=0; j<cs.nOfPrd; j++)
					{						
						d = r.Next(5) + 1;
						tp=new TeacherPeriod( new Subject(cs.outSubjectID()) ,cs.teacher, c.className , false);	
						tp.day= Day.ConvToString(d);
						SchoolTimeTable.FormMainMDIForm.school.getTeacher(tid).CPList.Add(tp)	;
					}					
					for(int k=0; k<cs.nDblPrd; k++)
					{
						d = r.Next(5) + 1;
						tp=new TeacherPeriod(new Subject(cs.outSubjectID()) , cs.teacher, c.className , true);	
						tp.day= Day.ConvToString(d);
						SchoolTimeTable.FormMainMDIForm.school.getTeacher(tid).CPList.Add(tp)	;
						SchoolTimeTable.FormMainMDIForm.school.getTeacher(tid).CPList.Add(tp)	;
					}
				}
			}
		}
		return true;
	}

	public static void buildTT()
	{
		// Shuffling is allowed only while fewer than s entries remain. Starting at 2, this means
		// only the last pending entry. After the user chooses to continue, s becomes the remaining
		// count plus one, so any remaining count qualifies.
		int s=2;
		ExtTeacher t;
		int nday=0;
		Period oldP;
		Class c,cls;
		Grade g ;
		Day d;
		Random rr = new Random();
		DialogResult r;
		r = DialogResult.None;
		while(remainingCPperiods()>0)
		{	
			for(int i=0 ; i< SchoolTimeTable.FormMainMDIForm.school.ExtTeacherList.Count ; i++)
			{	
				t=(ExtTeacher) SchoolTimeTable.FormMainMDIForm.school.ExtTeacherList[i];
				for(int j=0 ; j < t.CPList.Count ;j++)
				{
					c =  SchoolTimeTable.FormMainMDIForm.school.getClass(((TeacherPeriod)t.CPList[j]).ClassID);

					if(count>400)
					{
						// Moves the entry to the next weekday, wrapping 5 back to 1, so that it
						// can try other days.
						nday = Day.ConvToInt(c.timeTable.getDay(((TeacherPeriod)t.CPList[j]).day).day);
						if (nday<5) nday++; else nday = 1;
						((TeacherPeriod)t.CPList[j]).day = Day.ConvToString(nday);
					}
					d = c.timeTable.getDay(((TeacherPeriod)t.CPList[j]).day);
					for(int k=0; k< d.periods.Count; k++)
					{
						// Takes the first slot of that day with no teacher that does not clash
						// with this teacher. After the assignment, the entry leaves CPList and the
						// slot time joins TTPrdList, so later checks see this teacher as busy
						// then.
						if(((Period)d.periods[k]).tracherID == TimeTable.UNASSIGNED && checkIsFreeTime(t,(Period)d.periods[k]))
						{
							oldP=(Period)d.periods[k];
							c.timeTable.assignTeacherPeriodToDay((TeacherPeriod)t.CPList[j],d.outDay(),k);
							t.CPList.RemoveAt(j);
							t.TTPrdList.Add(Period.buildTTPeriod(oldP.outStartTime(),oldP.outEndTime(),Day.ConvToString(oldP.day)));
							break;
						}
						else
						{
							if(count > START_SHU_LEN && count % SHUFFEL_FREQUENCY == 0)
							{
									if (remainingCPperiods()<s)
									{
										// Frees this teacher's temporary periods in the class
										// timetable and shuffles them, so that blocked entries may
										// fit on later passes.
										c.timeTable.injectEmptyPrdIntoTeacherTempPrd(t);
										c.timeTable.Shuffel(t);
										if (METHOD == true)
										{
											if (remainingCPperiods()>s)
											{
												g = SchoolTimeTable.FormMainMDIForm.school.getGrade(c.grade);				
											}
											else
											{
												// Picks the grade for the random class shuffle: a
												// random grade when School.Current_Grade is empty,
												// otherwise the current grade.
												int gradeIndex = rr.Next(SchoolTimeTable.FormMainMDIForm.school.GradeList.Count);											
												if (School.Current_Grade=="")
												 g =(Grade) SchoolTimeTable.FormMainMDIForm.school.GradeList[gradeIndex];
													else
												 g = SchoolTimeTable.FormMainMDIForm.school.getGrade(School.Current_Grade);
											}
											int classIndex = rr.Next(g.classList.Count);
											cls =(Class)g.classList[classIndex];
											cls.timeTable.safeShuffel(false);
										}
									}
							else
										continue;
							}							
						}
					}
				}
			}
			
			count++;
			// Integer division maps passes 0 to 10000 onto a progress value of 0 to 100.
			SchoolTimeTable.FormMainMDIForm.profrm.setProgressBar(count/100);
			SchoolTimeTable.FormMainMDIForm.profrm.setLabelTxt(remainingCPperiods().ToString()+ " periods remaining");
			if(count==10000)
			{
				// At 10000 passes the user decides. Yes resets the counter, widens s and suspends
				// school.thread with the progress button enabled. No ends the loop with count at
				// -1.
				r=SchoolTimeTable.FormMainMDIForm.me.showMessage("Unable to build time table.Do you want to search for more possibilities?","conform",MessageBoxButtons.YesNo,MessageBoxIcon.Question);

				if(r == DialogResult.Yes) 
				{
					count=0;
					s=remainingCPperiods()+1;
					SchoolTimeTable.FormMainMDIForm.profrm.setButtonEnabled(true);
					SchoolTimeTable.FormMainMDIForm.school.thread.Suspend();
				}
				else
				{
					count=-1;
					break;
				}
			}
		}
		// r stays None or Yes when every entry was placed, so only an explicit No reports failure.
		// Both outcomes clear the pending entries and the build times.
		if(r==DialogResult.No)
		{
			SchoolTimeTable.FormMainMDIForm.me.showMessage("Unable to build time table. Try to deal with all the warnings  ","",MessageBoxButtons.OK,MessageBoxIcon.None);
			count=-1;
			SchoolTimeTable.FormMainMDIForm.profrm.setProgressBar(100);
			removeCPperiods();
			removeALLTTPeriod();
			SchoolTimeTable.FormMainMDIForm.profrm.closeThis();
		}
		else
		{
			SchoolTimeTable.FormMainMDIForm.me.showMessage("Congratulations ! you successfully build the timetables for your school ","",MessageBoxButtons.OK,MessageBoxIcon.None);
			count=-1;
			SchoolTimeTable.FormMainMDIForm.profrm.setProgressBar(100);
			SchoolTimeTable.FormMainMDIForm.me.menuTeacherTimeTable_Click(SchoolTimeTable.FormMainMDIForm.me, new EventArgs());
			SchoolTimeTable.FormMainMDIForm.me.menuClassTimeTable_Click(SchoolTimeTable.FormMainMDIForm.me,new EventArgs());
			removeCPperiods();
			removeALLTTPeriod();
			SchoolTimeTable.FormMainMDIForm.profrm.closeThis();
		}
		removeCPperiods();
		removeALLTTPeriod();
		SchoolTimeTable.FormMainMDIForm.profrm.closeThis();
	}

	/// <summary>
	/// Counts the slots in a fixed 5-day by 8-period grid where this teacher has no clash, whether
	/// or not the class slot is already filled.
	/// </summary>
	public int availableClassPeriods(Class sampleClass)
	{
		Period p;
		int t=0;
		for (int i=0 ; i<5 ;i++)
			for (int j=0 ; j<8 ; j++)
			{
				p =(Period) ((Day) sampleClass.timeTable.days[i]).periods[j];
				if(checkIsFreeTime(this , p)==true )
					t++;
			}
		return t;
	}
	
	/// <summary>
	/// Total pending entries over all teachers; this is the loop condition of buildTT and the
	/// figure shown on the progress label.
	/// </summary>
	private static int remainingCPperiods()
	{
		int t=0;
		for (int i=0;i<SchoolTimeTable.FormMainMDIForm.school.ExtTeacherList.Count;i++)
			t=t+((ExtTeacher) SchoolTimeTable.FormMainMDIForm.school.ExtTeacherList[i]).CPList.Count;
		return t;
	}

	public static void removeCPperiods()
	{
		for (int i=0;i<SchoolTimeTable.FormMainMDIForm.school.ExtTeacherList.Count;i++)
			{
				
					((ExtTeacher) SchoolTimeTable.FormMainMDIForm.school.ExtTeacherList[i]).CPList=new  System.Collections.ArrayList();
			}		
	}
	
	/// <summary>
	/// Matches by day and by start and end hour and minute rather than by reference, because
	/// TTPrdList holds copies of the slot times.
	/// </summary>
	public void removeTTPeriod(Period p)
	{
		Period d;
		for (int i=0 ; i<TTPrdList.Count ; i++)
		{
			d = (Period) TTPrdList[i];
			if (p.outStartTime().hour==d.outStartTime().hour &&
				p.outEndTime().hour==d.outEndTime().hour &&
				p.outStartTime().min==d.outStartTime().min &&
				p.outEndTime().min==d.outEndTime().min && p.day==d.day)
				TTPrdList.RemoveAt(i);
		}
	}
	
	public static void removeALLTTPeriod()
	{
		ExtTeacher t;
		for (int i=0 ; i<SchoolTimeTable.FormMainMDIForm.school.ExtTeacherList.Count ; i++)
		{
			t=(ExtTeacher) SchoolTimeTable.FormMainMDIForm.school.ExtTeacherList[i];
			t.TTPrdList.Clear();
		}
	}

	/// <summary>
	/// Removes the build times whose GraID equals the grade's name; the j-- keeps the index on the
	/// element that shifts into the removed position. t1 is 0, so the bound is the list's current
	/// count.
	/// </summary>
	public static void removeALLTTPeriod(Grade g)
	{
		ExtTeacher t;
		int t1=0; 
		for (int i=0 ; i<SchoolTimeTable.FormMainMDIForm.school.ExtTeacherList.Count ; i++)
		{
			t=(ExtTeacher) SchoolTimeTable.FormMainMDIForm.school.ExtTeacherList[i];
			for (int j=0 ; j<t.TTPrdList.Count - t1 ; j++)
			{
				Period p = (Period) t.TTPrdList[j];
				if( p.GraID == g.name)
				{
					t.TTPrdList.Remove(p);
					j--;
				}
			}
		}
	}

	/// <summary>
	/// For each slot in the class's 5 by 8 grid, removes the matching build time from the teacher
	/// whose trimmed ID equals the slot's teacher ID. It then replaces the timetable with a new
	/// empty 8 by 5 one.
	/// </summary>
	public static void clearTimeTableAndTTPeriods(Class cla)
	{
		ExtTeacher t;
		Period d;
		for (int i=0 ; i<5 ; i++)
			for (int j=0 ; j<8 ; j++)
			{
				d=(Period) ((Day) cla.timeTable.days[i]).periods[j];
				for (int k=0 ; k<SchoolTimeTable.FormMainMDIForm.school.ExtTeacherList.Count ; k++)
				{
					t=(ExtTeacher)  SchoolTimeTable.FormMainMDIForm.school.ExtTeacherList[k];
					if(t.ID.Trim()==d.tracherID.Trim())
						t.removeTTPeriod(d);
				}
			}
		cla.timeTable= new TimeTable(8,5);
		cla.buildEmptyPeriods();
	}
		
	/// <summary>
	/// Resets every teacher timetable to empty periods first, so that the class timetables copy
	/// values into clean grids.
	/// </summary>
	public static void buildTeacherTT()
	{
		Grade g;
		Class c;
		for(int k=0 ; k<SchoolTimeTable.FormMainMDIForm.school.ExtTeacherList.Count ;k++)
		{
			((ExtTeacher) SchoolTimeTable.FormMainMDIForm.school.ExtTeacherList[k]).ttt.buildEmptyPeriods();
		}
		for(int i=0 ; i<SchoolTimeTable.FormMainMDIForm.school.GradeList.Count ; i++)
		{
			g=(Grade) SchoolTimeTable.FormMainMDIForm.school.GradeList[i];
			for(int j=0 ; j < g.classList.Count ; j++)
			{
				c=(Class) g.classList[j];
				c.timeTable.assignValuesToTeacherTT();
			}
		}
	}
	
	/// <summary>
	/// Adds up nOfPrd for every class subject whose trimmed teacher ID equals tid; nDblPrd is not
	/// included.
	/// </summary>
	public static int numberOfPeriodsAllocatedForTheacher(string tid)
	{
		int t =0;
		for(int i=0 ; i<SchoolTimeTable.FormMainMDIForm.school.GradeList.Count ; i++)
		{
			Grade g = (Grade) SchoolTimeTable.FormMainMDIForm.school.GradeList[i];
			for (int j=0;j<g.classList.Count ;j++)
			{
				Class c =(Class) g.classList[j];
				for (int k=0 ; k<c.classSubjects.Count ; k++)
				{
					ClassSubject cc = (ClassSubject)c.classSubjects[k];
					if (cc.teacher.Trim()==tid.Trim())
						t = t+cc.nOfPrd;
				}
			}
		}
		return t;
	}
	}
}
