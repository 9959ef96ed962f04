/*
 * Links WinForms list controls to the School model. The sync methods clear a control and refill it
 * from a collection, swallowing any exception, so a failure leaves the control partly filled.
 * Transfer and remove methods move the checked items between controls and at the same time add to
 * or remove from a grade's subject or teacher list or a class's subjects. Search helpers scan a
 * grade's classes for a subject or teacher, and the list-view helpers fill the timetable update
 * form. encText and decText are an inverse pair of character shifts.
 */
using System;
using System.Windows.Forms;
using SchoolTimeTable.OtherClasses;
using System.Collections;

namespace SchoolMgt
{
	public class UtilProvider
	{
		private School s;
		public UtilProvider(School s)
		{
			this.s= s;
		}
		//---------------------------------------------------------------
//		used to remove and add teachers to grade
		public void syncGradeTeacherListWith(ListBox l,ref System.Collections.ArrayList a)
		{
			//remove items from a that are not in l
			for(int i=0;i<a.Count;i++)
			{
				// Looks for a list item whose trimmed text equals this teacher's trimmed ID; if
				// the scan reaches the end, no item matched.
				int j=0;
				while(j<l.Items.Count)
				{
					if( ((Teacher)a[i]).ID.Trim() == l.Items[j].ToString().Trim())
						break;
					j++;
				}
				if(j >= l.Items.Count)
				{
					a.Remove(a[i]);
					// Steps back because Remove shifts later teachers down one place, and the next
					// loop increment must land on the one that moved into this slot.
					i--;
				}
			}

			////copy new checked items from l to a

			for(int i=0;i<l.Items.Count ;i++)
			{
				int j=0;
				while(j < a.Count)
				{
					if( ((Teacher)a[j]).ID.Trim() == l.Items[i].ToString().Trim())
						break;
					j++;
				}
				// No teacher in a has this item's ID, so the Teacher is looked up in the school by
				// ID and appended.
				if(j>= a.Count)
					a.Add(this.s.getTeacher(l.Items[i].ToString().Trim()));
			}
		}
		//--------------
		//used to synchronise listboxes

		public void syncListBoxWithTeachers(ref CheckedListBox l , System.Collections.ArrayList a)
		{
			// Any exception, such as a null list or an entry that is not a Teacher, is swallowed
			// and leaves the control with whatever was added before it.
			try
			{
				l.Items.Clear();
				for(int i=0;i<a.Count;i++)
					l.Items.Add(new CListItem(((Teacher)a[i]).ID.Trim(),((Teacher)a[i]).outTeacherName()));
			}
			catch{}
		}
	
		public void syncListBoxWithGrades(ref CheckedListBox l ,System.Collections.ArrayList a)
		{
			try
			{
				l.Items.Clear();
				for(int i=0;i<a.Count;i++)
					l.Items.Add(((Grade) a[i]).name.Trim() );
			}
			catch{}

		}
		public void syncListBoxWithTeachers(ref CheckedListBox l , Grade g)
		{
			try
			{
				l.Items.Clear();
				for(int i=0;i< g.TeacherList.Count;i++)
					l.Items.Add(new CListItem(((Teacher)g.TeacherList[i]).ID.Trim() ,((Teacher)g.TeacherList[i]).outTeacherName() ));
			}
			catch{}
		}

		public void syncListBoxWithGradeSubjects(ref CheckedListBox l, string grade)
		{
			try
			{
				l.Items.Clear();
				// getGradeSubjects returns the grade's own subjectList after adding its class
				// subject IDs to it, so filling this control also changes the grade.
				System.Collections.ArrayList subjectList = getGradeSubjects(s.getGrade(grade));
				for(int i=0;i<subjectList.Count;i++)
					l.Items.Add(subjectList[i]);
					
			}
			catch{}
		}
		//	used to get class subjects
		public void syncListBoxWithClassSubjects(ref CheckedListBox l , Class cla)
		{
			try
			{
				l.Items.Clear();
				for(int i=0;i<cla.classSubjects.Count;i++)
					l.Items.Add(((ClassSubject)cla.classSubjects[i]).outSubjectID());
			}
			catch{}
		}
		public void syncListBoxWithSchoolSubjects(ref CheckedListBox l)
		{
			try
			{
				l.Items.Clear();
				System.Collections.ArrayList IDs = SchoolTimeTable.FormMainMDIForm.school.subRef.getSubjectIDs();
				for(int i=0;i<IDs.Count;i++)
					l.Items.Add( ((string)IDs[i]).Trim() );
			}
			catch{}
		}

		//---------------------------------------------------------------
		public void putGradesIn(ref ComboBox a, System.Collections.ArrayList b)
		{
			a.Items.Clear();
			for(int i=0;i< b.Count;i++)
				a.Items.Add(((Grade)b[i]).name.Trim());
		}
		//------------------------------------------------------------
		//used in constructors of subject , teacher , grade to transfer subjects
		public void transferSelectedValues(CheckedListBox a,ref CheckedListBox b)
		{
			// Only checked items not already in b are copied, so running it twice adds nothing
			// new.
			for(int i=0;i<a.Items.Count;i++)
				if(a.GetItemChecked(i) && !b.Items.Contains(a.Items[i]))
					b.Items.Add(a.Items[i]);
		}
		//used in constructor of teacher
		public void transferSelectedValues(CheckedListBox a,ref CheckedListBox b,Grade g)
		{
			for(int i=0;i<a.Items.Count;i++)
				if(a.GetItemChecked(i) && !b.Items.Contains(a.Items[i]))
				{
					b.Items.Add(a.Items[i]);
					// The subject is added to the grade for each item copied to b, and not for
					// items b already held.
					moveSubjectToGrade(a.Items[i].ToString(),g);

				}
		}
		//used in constructor of grade
		public void transferSelectedTeachers(CheckedListBox a,ref CheckedListBox b, Grade g)
		{
			for(int i=0;i<a.Items.Count;i++)
				if(a.GetItemChecked(i) && !b.Items.Contains(a.Items[i]))
				{
					b.Items.Add(a.Items[i]);
					moveTeacherToGrade(a.Items[i].ToString(),g);

				}
		}
		//to copy the class subjets to another class from a class
		//subject class will not be the same reference
		public void copyClassSubjects(Class c1,Class c2)
		{
			// Replaces c2's previous subjects outright; each entry is a new ClassSubject with the
			// same ID, period counts and teacher, so later edits to one class do not reach the
			// other.
			c2.classSubjects = new System.Collections.ArrayList();
			for(int i=0;i<c1.classSubjects.Count;i++)
			{
				ClassSubject cs = (ClassSubject)c1.classSubjects[i];
				c2.classSubjects.Add( new ClassSubject(cs.outSubjectID(),cs.nOfPrd,cs.nDblPrd,cs.teacher));
			}
		}
		//---------------------------------------------------------------
		public void removeSelItems(CheckedListBox a)
		{
			for(int i=0;i<a.Items.Count;i++)
				if(a.GetItemChecked(i))
				{
					a.Items.Remove(a.Items[i]);
					// Removing shifts the remaining items up, so the index is stepped back to
					// examine the item that moved into position i.
					i--;
				}
		}

		//used in grade
		public void removeSelectedTeachers(CheckedListBox a, Grade g)
		{
			for(int i= 0;i < a.Items.Count ; i++)
				if(a.GetItemChecked(i))
				{
					// The Teacher is found by the item's trimmed text, which must be the teacher
					// ID, and removed from the grade before the item leaves the control.
					g.TeacherList.Remove(this.s.getTeacher(a.Items[i].ToString().Trim()));
					a.Items.Remove(a.Items[i]);
					i--;
				}
		}

		//-------------------------------------------------------------
		//used in grade
		//		make sure the grade.subjectList is updated
		public void removeSelItems(CheckedListBox a, Grade g)
		{
			for(int i= 0;i < a.Items.Count ; i++)
				if(a.GetItemChecked(i))
				{
					// The subject is looked up from the item text before the item is removed; the
					// grade's subjectList holds subject IDs.
					g.subjectList.Remove(this.s.getClassSubjects(a.Items[i].ToString().Trim()).outSubjectID());
					a.Items.Remove(a.Items[i]);
					i--;
				}
		}
		//used in class
		//		make sure the class.classSubjects are assigned
		public void removeSelItems(CheckedListBox a,Class c)
		{
			for(int i=0;i<a.Items.Count ; i++)
				if(a.GetItemChecked(i))
				{
					// The ClassSubject is found in the class by the item's trimmed text and
					// removed from classSubjects, keeping the class in step with the control.
					c.classSubjects.Remove(c.getClassSuject(a.Items[i].ToString().Trim()));
					a.Items.Remove(a.Items[i]);
					i--;
				}
		}
				
		//-----------------------------------------------------------------
		private System.Collections.ArrayList getGradeSubjects(Grade g)
		{
			System.Collections.ArrayList subjectList = g.subjectList;
			// Each class subject ID is trimmed and added only if not present, so a subject taught
			// in several classes appears once.
			for(int cl =0; cl < g.classList.Count;cl++)//classes in the grade
				for(int s =0; s < ((Class)g.classList[cl]).classSubjects.Count;s++)//subjects in the class
					if(!subjectList.Contains(((ClassSubject)((Class)g.classList[cl]).classSubjects[s]).outSubjectID().Trim()))
						subjectList.Add(((ClassSubject)((Class)g.classList[cl]).classSubjects[s]).outSubjectID().Trim());

			return subjectList;
		}

		//used to decide valid classsubject selections
		public bool checkCompleatenessOfClassSubject(ClassSubject cs)
		{
			// For example 5 periods with 0 doubles is complete, while 0 periods with 2 doubles is
			// not; a negative double count also fails.
			if(cs.nDblPrd>=0 && cs.nOfPrd >0)
				return true;
			else
				return false;
		}
		//used to move a subject to a grade from subject and teacher entry forms
		public void moveSubjectToGrade(string ID, Grade g)
		{
			// The ID is resolved through the school's class subjects and appended even if the
			// grade already lists it.
			g.subjectList.Add(SchoolTimeTable.FormMainMDIForm.school.getClassSubjects(ID.Trim()).outSubjectID());
				
		}

		//used to move a teacher to a grade from teacher entry form
		public void moveTeacherToGrade(string ID, Grade g)
		{
			g.TeacherList.Add(this.s.getTeacher(ID));
				
		}
		//--------------------------------------------------------------
		public System.Collections.ArrayList searchSubjectInClasses(string SubID,Grade g)
		{
			// The passed grade may be a separate copy, so it is swapped for the school's grade of
			// the same trimmed name before searching.
			g =s.getGrade(g.name.Trim());//this is the real grade object from the school 

			Class cs;
			System.Collections.ArrayList classNameList = new System.Collections.ArrayList();

			for(int c =0; c < g.classList.Count ;c++)
				for(int sub=0;sub < ((Class)g.classList[c]).classSubjects.Count ;sub++)
				{
						cs = s.getClass(((Class)g.classList[c]).className);
						// SubID is compared untrimmed against a trimmed ID, so callers must pass
						// it without padding; a class name is added once for each matching entry.
						if(((ClassSubject)cs.classSubjects[sub]).outSubjectID().Trim()==SubID)
							classNameList.Add(((Class)g.classList[c]).className);
				}

			return classNameList;
		}
		public System.Collections.ArrayList searchTeacherInGradeClassSubjects(System.Collections.ArrayList TeacherID,Grade g)
		{
			//search all the class subjects for the teacher	
			ClassSubject cs;
			System.Collections.ArrayList classNameList = new System.Collections.ArrayList();

			for(int t=0; t<TeacherID.Count ; t++)//teachers
				for(int c =0; c < g.classList.Count ;c++)//classes
					for(int sub=0;sub < ((Class)g.classList[c]).classSubjects.Count ;sub++)//class subjects
					{
						cs = (ClassSubject)((Class)g.classList[c]).classSubjects[sub];
						// Teacher names that the school cannot resolve give null and are skipped,
						// and each class name is added only once across all teacher IDs.
						if( (s.getTeacher(cs.teacher.Trim()) != null) && (s.getTeacher(cs.teacher.Trim()).ID.Trim()==TeacherID[t].ToString().Trim()))
							if( !classNameList.Contains(((Class)g.classList[c]).className.Trim()) )
							classNameList.Add(((Class)g.classList[c]).className.Trim());
					}

			return classNameList;
		}
		//get teacher list for a grade with a given subject ID
		public System.Collections.ArrayList getGradeTeacherForSubject(string SubID,Grade g)
		{
			// Every TeacherList entry must be an ExtTeacher; a failed cast or lookup makes the
			// whole call return an empty list.
			try
			{
				System.Collections.ArrayList teacherIDList = new System.Collections.ArrayList();
				ExtTeacher t;
				string ID;
				ClassSubject cs;
				for(int tr=0; tr< g.TeacherList.Count ; tr++)
				{
					t = (ExtTeacher)g.TeacherList[tr];
					for(int sub = 0 ; sub < t.subList.Count ; sub ++)
					{
						// Each subject of the teacher is resolved through the school's class
						// subjects, and its ID is compared with the trimmed SubID; a teacher ID is
						// listed once.
						cs = s.getClassSubjects(((Subject)t.subList[sub]).outSubjectID().Trim());
						 ID = cs.outSubjectID().Trim();
						if(ID == SubID.Trim())
							if( !teacherIDList.Contains(((ExtTeacher)g.TeacherList[tr]).ID.Trim()))
								 teacherIDList.Add(((ExtTeacher)g.TeacherList[tr]).ID.Trim());
					}
				}
				return teacherIDList;
			}
			catch
			{
				return new ArrayList();
			}
		}
		//--------------------------------------------------------------
		//------utils for FormTimeTableUpdate
		public void addClassTeacherToListView(ref ListView l , Class cla)
		{
			string teacherID="";
			l.Clear();
			for(int t=0;t< cla.classSubjects.Count;t++)
			{
				teacherID = ((ClassSubject)cla.classSubjects[t]).teacher;
				// The non-short-circuit | evaluates all four tests, which is harmless because ==
				// on strings does not throw on null; a teacher is listed again for each subject
				// taught.
				if( !(teacherID=="" | teacherID==SchoolTimeTable.FormSubjects.NO_TEACHER_ASSIGNED | teacherID== null |teacherID ==TimeTable.UNASSIGNED))
					l.Items.Add(((ClassSubject)cla.classSubjects[t]).teacher.ToString().Trim(),7);
			}
		}

		public void addTimeTableErrorsListView(ListView l,Class cla)
		{
			ListViewItem lvi;
			Day d;
			int prdCount;
			// The control is not cleared here, so messages are added after anything already in it.
			for(int i=0;i < cla.timeTable.days.Count ;i++)//days
			{
				d=(Day)cla.timeTable.days[i];
				for(int j=0;j <d.periods.Count ;j++)//periods
				{
					if(d.getPeriod(j).tracherID == TimeTable.UNASSIGNED)
					{
						// The period number shown is one-based, so index 0 is reported as period
						// 1.
						string err = "No teacher is assigned to the period number " +(j+1) + " of "+ d.outFullDay();
						lvi = new ListViewItem(err,1);
						l.Items.Add(lvi);
					}

				}
			}
			for(int i=0;i < cla.classSubjects.Count ;i++)
			{
				ClassSubject clas=(ClassSubject)cla.classSubjects[i];
				prdCount= cla.timeTable.countPeriodsForSubject((ClassSubject)cla.classSubjects[i]);
				// For example, a subject set to 5 periods but found 4 times in the timetable gives
				// one message naming both counts and the class.
				if(prdCount!=clas.nOfPrd)
				{
					string err= "Allocated number of periods for " + this.s.subRef.outSubName(clas.outSubjectID()) + " is "+ clas.nOfPrd + " ; in the time table " +prdCount +" allocated in class "+ cla.className.Trim();
					lvi = new ListViewItem(err,1);
					l.Items.Add(lvi);
				}
			}
		}
		public void addTimeTableUpdateInfoToListView(ListView l , string s, int imgIndex)
		{
			ListViewItem lvi = new ListViewItem(s,imgIndex);
			l.Items.Add(lvi);
		}
		public string encText(string s)
		{
			char ch;
			string t ="";
			int n ;
			// Every character is shifted by its code's parity: odd codes gain 4 and even codes
			// gain 2, so 'A' (65) becomes 'E' (69) and 'B' (66) becomes 'D' (68).
			for(int i=0;i<s.Length;i++)
			{
				ch = Convert.ToChar(s.Substring(i,1));
				n = Convert.ToInt16(ch);
				if(n%2==1)
					n+=4;
				else
					n+=2;
				ch = Convert.ToChar( n);
				t+= Convert.ToString(ch);
			}
			return t;
		}
		public string decText(string s)
		{
		
			char ch;
			string t ="";
			int n ;
			for(int i=0;i<s.Length;i++)
			{
				ch = Convert.ToChar(s.Substring(i,1));
				n = Convert.ToInt16(ch);
				// Adding an even amount keeps parity, so the parity seen here is the original one
				// and subtracting 4 or 2 restores each character, turning "ED" back into "AB".
				if(n%2==1)
					n-=4;
			else
					n-=2;
				ch = Convert.ToChar( n);
				t+= Convert.ToString(ch);
			}
			return t;
		}
	}
}
