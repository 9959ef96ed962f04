/*
 * Holds the school's external teachers, grades and subjects, and runs timetable building for one
 * grade or for the whole school. Each lookup scans its list in order and compares trimmed
 * identifiers. Each build first clears teacher class periods and timetable periods, then gives
 * every class empty periods. It then runs an error check that leaves out teacher-period errors,
 * and only if that passes assigns class periods to teachers and checks again. If the second check
 * passes and the user confirms, a progress form opens and ExtTeacher.buildTT runs on a new thread;
 * otherwise the teachers' class periods are removed again.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using SchoolTimeTable;

namespace SchoolMgt
{
	
	public class School
	{
		public static String Current_Grade="";
		/// <summary>
		/// Holds the background thread started by the last confirmed build, and is replaced on each
		/// new build.
		/// </summary>
		public Thread thread;
        public SubjectNameRef subRef;

		public School()
		{
		}
		/// <summary>
		/// The given lists themselves become the teacher and grade lists, replacing the empty lists
		/// made by the field initializers.
		/// </summary>
		public School(ArrayList ETList,ArrayList GList)
		{
			ExtTeacherList=ETList;
			GradeList=GList;		
		}

		public ArrayList ExtTeacherList = new ArrayList();
		public ArrayList GradeList = new ArrayList();
		public ArrayList subList = new ArrayList();

		
		
		/// <summary>
		/// Returns the first teacher whose trimmed ID equals the trimmed argument, so " T1 "
		/// matches "T1", or null when none does.
		/// </summary>
		public ExtTeacher getTeacher(string ID)
		{
			ExtTeacher thisTeacher;
		
			for(int aC=0;aC<ExtTeacherList.Count;aC++)
			{
				thisTeacher=(ExtTeacher)(ExtTeacherList[aC]);
				if (thisTeacher.ID.Trim()==ID.Trim())
					return thisTeacher;
			}
			return null;
		}
		
		public Grade getGrade(string ID)
		{
			Grade thisGrade;
		
			for(int aC=0;aC<GradeList.Count;aC++)
			{
				thisGrade=(Grade)(GradeList[aC]);
				if (thisGrade.name.Trim()==ID.Trim())
					return thisGrade;
			}

			return null;
		}

		/// <summary>
		/// Unlike the other lookups this never returns null: an unknown ID gives a new ClassSubject
		/// built with -1 for both numbers, which is not added to subList.
		/// </summary>
		public ClassSubject getClassSubjects(string ID)
		{
			ClassSubject thisSubject;

			for(int aC=0;aC<subList.Count;aC++)
			{
				thisSubject=(ClassSubject)(subList[aC]);
				if (thisSubject.outSubjectID().Trim()==ID.Trim())
					return thisSubject;
			}

			return new ClassSubject(ID,-1,-1);
		}

		/// <summary>
		/// Searches every class of every grade in list order, so when two grades hold a class with
		/// the same trimmed name, the class in the earlier grade is returned.
		/// </summary>
		public Class getClass(string ID)
		{
			Grade thisGrade;
			for(int aC=0;aC<GradeList.Count;aC++)
			{
				thisGrade=(Grade)(GradeList[aC]);
				for(int bC=0;bC<thisGrade.classList.Count;bC++)
				{
					if (((Class)thisGrade.classList[bC]).className.Trim()==ID.Trim())
						return (Class)thisGrade.classList[bC];
				}
			}

			return null;
		}

		/// <summary>
		/// Each teacher is appended to the TeacherList of every grade named in that teacher's own
		/// gradeList. The grade is looked up by name, so the School's own grade object is updated.
		/// Nothing is cleared first, so a second call adds each teacher again.
		/// </summary>
		public void biuldTeacherListsOfGrades()
		{

	
			ArrayList ETList=ExtTeacherList;
			Grade thisGrade;
			for(int aC=0;aC<ETList.Count;aC++)
			{
				ArrayList grd=((ExtTeacher)ETList[aC]).gradeList;
				for(int bC=0;bC<grd.Count;bC++)
				{
					thisGrade=getGrade(((Grade)grd[bC]).name.Trim());
					thisGrade.TeacherList.Add(ETList[aC]);
				}

			}

			
			
		}



		/// <summary>
		/// Rebuilds a single grade: only that grade's timetable periods are cleared, and only its
		/// classes get empty periods.
		/// </summary>
		public void buildSchoolTT(string gradeName)
		{
            ExtTeacher.removeCPperiods();
			Class thisClass;
			Grade thisGrade;
			DialogResult rstl =DialogResult.None;
			thisGrade= getGrade(gradeName);
            ExtTeacher.removeALLTTPeriod(thisGrade);
			for (int ctC=0;ctC<thisGrade.classList.Count;ctC++)
			{
				thisClass=(Class)thisGrade.classList[ctC];		
				thisClass.buildEmptyPeriods();
			}
            ErrorChecker ec = new ErrorChecker(FormMainMDIForm.school, ErrorChecker.WITHOUT_TEACHER_PRD_ERRORS);
            int count_err = ec.checkGradeAndTeacherErrors(FormMainMDIForm.me.emf, gradeName);
			// The error form is shown and moved to position 0,0 whatever the error count.
			FormMainMDIForm.me.emf.Show();
			FormMainMDIForm.me.emf.Left=0;
			FormMainMDIForm.me.emf.Top=0;
			if(count_err==0)
			{
				// Second pass: now that this grade's class periods are assigned to teachers, the
				// check includes teacher-period errors.
				ExtTeacher.addClassPeriodsToTeachers(thisGrade);
                ec = new ErrorChecker(FormMainMDIForm.school, ErrorChecker.WITH_TEACHER_PRD_ERRORS); 
                count_err = ec.checkGradeAndTeacherErrors(FormMainMDIForm.me.emf, gradeName);
				if (count_err==0)
				{
					rstl=MessageBox.Show(FormMainMDIForm.me,"No errors found. Do you want to Continue?","", 
						MessageBoxButtons.YesNo,MessageBoxIcon.Question);
				}
				else
				{
					rstl=MessageBox.Show(FormMainMDIForm.me,count_err+ " Errors found. Process stoped","", 
						MessageBoxButtons.OK,MessageBoxIcon.Hand);
					// Forcing No keeps the build from starting and sends this path into the
					// cleanup branch below.
					rstl=DialogResult.No;
                    ExtTeacher.removeCPperiods();
				}

				if (rstl==DialogResult.Yes)
				{
					FormMainMDIForm.profrm=new FormBuilder();
					FormMainMDIForm.profrm.Show();
					// buildTT runs on a new thread, and this method returns without waiting for
					// it.
					thread = new Thread(new ThreadStart(ExtTeacher.buildTT));
					thread.Start();
				}
				else
				{
                    // A refusal or a failed check undoes the class periods added to teachers.
                    ExtTeacher.removeCPperiods();
				}

			}
		}

		
		/// <summary>
		/// Follows the same two-pass flow, but clears all timetable periods, prepares every grade's
		/// classes, and checks the whole school at once.
		/// </summary>
		public void buildSchoolTT()
		{
            ExtTeacher.removeCPperiods();
            ExtTeacher.removeALLTTPeriod();
			Class thisClass;
			Grade thisGrade;
			DialogResult rstl =DialogResult.None;
			for(int grC=0;grC<GradeList.Count;grC++)
			{
				thisGrade= (Grade)GradeList[grC];		
				for (int ctC=0;ctC<thisGrade.classList.Count;ctC++)
				{
					thisClass=(Class)thisGrade.classList[ctC];		
					thisClass.buildEmptyPeriods();
				}
			}
            ErrorChecker ec = new ErrorChecker(FormMainMDIForm.school, ErrorChecker.WITHOUT_TEACHER_PRD_ERRORS);
            int count_err = ec.checkAllSchoolErrors(FormMainMDIForm.me.emf);
			FormMainMDIForm.me.emf.Show();
			FormMainMDIForm.me.emf.Left=0;
			FormMainMDIForm.me.emf.Top=0;
			if(count_err==0)
			{
				for(int grC=0;grC<GradeList.Count;grC++)
				{
					thisGrade= (Grade)GradeList[grC];
					ExtTeacher.addClassPeriodsToTeachers(thisGrade);
				}
                ec = new ErrorChecker(FormMainMDIForm.school, ErrorChecker.WITH_TEACHER_PRD_ERRORS);
                count_err = ec.checkAllSchoolErrors(FormMainMDIForm.me.emf);
				if (count_err==0)
				{
					rstl=MessageBox.Show(FormMainMDIForm.me,"No errors found. Do you want to Continue?","", 
						MessageBoxButtons.YesNo,MessageBoxIcon.Question);
				}
				else
				{
					rstl=MessageBox.Show(FormMainMDIForm.me,count_err+
						" Errors found. Process stoped","", 
						MessageBoxButtons.OK,MessageBoxIcon.Hand);
					rstl=DialogResult.No;
                    ExtTeacher.removeCPperiods();
				}

				if (rstl==DialogResult.Yes)
				{
					FormMainMDIForm.profrm=new FormBuilder();
					FormMainMDIForm.profrm.Show();
					thread = new Thread(new ThreadStart(ExtTeacher.buildTT));
					thread.Start();
				}
				else
				{
                    ExtTeacher.removeCPperiods();
				}

			}
		}
	}

}
