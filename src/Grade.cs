/*
 * Holds one grade's classes, subjects, teachers, day times and period layout, and drives timetable
 * generation for it. makeGradeTimeTables first resets every class to empty periods, then runs a
 * school error check that leaves out teacher-period errors and shows the shared error form. Only
 * when that finds nothing are class periods attached to teachers and a second check, now including
 * teacher-period errors, is run. The user must then confirm, and the build runs on a background
 * thread through ExtTeacher.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Threading;

namespace SchoolMgt
{
	public class Grade
	{
		//--------------below are all instance variables------------

		Thread thread;
		//------------------------------------------------------


		public School school;
		/// <summary>
		/// Left null by the name constructor, so it must be assigned before getClass or
		/// makeGradeTimeTables is called.
		/// </summary>
		public ArrayList classList ;
		public System.Collections.ArrayList subjectList = new System.Collections.ArrayList();
		public System.Collections.ArrayList TeacherList = new ArrayList();

		public string name;
		public Time startTime;
		public Time endTime;

		//--to make the time table
		public int noPrdPerDay;	//define the number of periods including intervals
		public int prdLen;		//define the length of a period
		public int intervalLen;	//define the length of the interval
		public int numberOfPrdBefInterval;
		public  int prdLenBeforeInt;

		//---------------------below are all instance mehtods--------------------------
		
		public Grade(School s ,string name)
		{
			this.name = name;
			school=s;
		}
		/// <summary>
		/// classList is the same ArrayList as the source grade's, so class changes show in both;
		/// subjectList and TeacherList start as new empty lists here.
		/// </summary>
		public Grade(Grade g)
		{
			school= g.school;
			classList = g.classList;
			this.name = g.name;
			this.startTime = g.startTime;
			this.endTime = g.endTime;
		}
		/// <summary>
		/// Both names are trimmed before comparing, so "7A " matches "7A"; the first match wins and
		/// null means no class has that name.
		/// </summary>
		public Class getClass(string ID)
		{
			for(int i=0;i<classList.Count;i++)
				if(((Class)classList[i]).className.Trim()==ID.Trim())
					return((Class)classList[i]);
			
			return null;
		}
		public void makeGradeTimeTables()
		{
			Class cla;
			DialogResult dr=DialogResult.None;

			for(int i=0;i<classList.Count;i++)
			{
				cla =(Class)classList[i];
				cla.buildEmptyPeriods();
			}
			

			ErrorChecker ec= new ErrorChecker(SchoolTimeTable.FormMainMDIForm.school,this,ErrorChecker.WITHOUT_TEACHER_PRD_ERRORS);
			int nOfErr = ec.checkAllSchoolGradeErrors(SchoolTimeTable.FormMainMDIForm.me.emf,this);
			SchoolTimeTable.FormMainMDIForm.me.emf.Show();

			if(nOfErr ==0)//grade scheduling should proceede
			{
				//->>now make class relationship in the subject entry
				ExtTeacher.addClassPeriodsToTeachers(this);

				ec= new ErrorChecker(SchoolTimeTable.FormMainMDIForm.school,this,ErrorChecker.WITH_TEACHER_PRD_ERRORS);
				nOfErr = ec.checkAllSchoolGradeErrors(SchoolTimeTable.FormMainMDIForm.me.emf,this);
				if(nOfErr==0)
					dr = MessageBox.Show(SchoolTimeTable.FormMainMDIForm.me,"no errors found. Do you want to Continue?","conferm",MessageBoxButtons.YesNo,MessageBoxIcon.Question);
				else
				{
					dr = MessageBox.Show(SchoolTimeTable.FormMainMDIForm.me,nOfErr + " errors found. can not Continue?","conferm",MessageBoxButtons.OK,MessageBoxIcon.Hand);
					// Forced to No so that the OK-only box can never lead to the build below.
					dr= DialogResult.No;
				}

				if(dr ==DialogResult.Yes)
				{
					// Set before the thread starts because the parameterless ThreadStart delegate
					// cannot carry this grade.
					ExtTeacher.CURR_GRADE = this;
					thread = new Thread(new ThreadStart(ExtTeacher.buildTT));
					thread.Start();
				}
			}
		}
	}
}
