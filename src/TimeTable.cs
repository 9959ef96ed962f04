using System;
using System.Collections;
using System.Windows.Forms;
using SchoolTimeTable;

namespace SchoolMgt
{
	/// <summary>
	/// A class's week: days of periods, each holding a subject and its teacher. An empty slot has
	/// UNASSIGNED as its teacher. Whatever places, moves, swaps or changes a lesson keeps the
	/// teachers' busy periods (ExtTeacher.TTPrdList) in step with the grid.
	/// </summary>
	public class TimeTable
	{
		/// <summary>
		/// Teacher and subject ID of an empty slot.
		/// </summary>
		public static string UNASSIGNED = "none";

		public static bool TimeTableModified = false;

		static Random random = new Random();

		public ArrayList days = new ArrayList();

		int prdPerDay, nOfDays;

		public TimeTable(int prdPerDay, int nOfDays)
		{
			this.prdPerDay = prdPerDay;
			this.nOfDays = nOfDays;
		}

		public int outNumOfDays()
		{
			return nOfDays;
		}

		public int outPeriodsPerDay()
		{
			return prdPerDay;
		}

		/// <summary>
		/// Returns null for a day code that the timetable does not hold.
		/// </summary>
		public Day getDay(string day)
		{
			for(int i=0; i<days.Count; ++i)
				if(((Day)days[i]).outDay() == day.Trim())
					return (Day)days[i];
			return null;
		}

		/// <summary>
		/// Monday is 1, as in Day.ConvToInt.
		/// </summary>
		public Day getDay(int day)
		{
			return getDay(Day.ConvToString(day));
		}

		public void assignTeacherPeriodToDay(TeacherPeriod tp, string day, int prd)
		{
			Period p = getDay(day).getPeriod(prd);
			p.tracherID = tp.teacherID;
			p.sbt = new Subject(tp.subject.outSubjectID());
			p.ClassID = tp.ClassID;
		}

		public static void swapTeacherAndSubject(Period p1, Period p2)
		{
			string tid = p1.tracherID;
			Subject sbt = p1.sbt;
			p1.tracherID = p2.tracherID;
			p1.sbt = p2.sbt;
			p2.tracherID = tid;
			p2.sbt = sbt;
		}

		// Takes the lesson at p off its teacher's busy periods.
		static void releaseTeacher(Period p)
		{
			ExtTeacher t = FormMainMDIForm.school.getTeacher(p.tracherID);
			if(t != null)
				t.removeTTPeriod(p);
		}

		// Puts the lesson at p on its teacher's busy periods.
		static void holdTeacher(Period p)
		{
			ExtTeacher t = FormMainMDIForm.school.getTeacher(p.tracherID);
			if(t != null)
			{
				Period b = Period.buildTTPeriod(p.outStartTime(), p.outEndTime(), Day.ConvToString(p.day));
				b.GraID = p.GraID;
				b.ClassID = p.ClassID;
				t.TTPrdList.Add(b);
			}
		}

		static void swapLessons(Period p1, Period p2)
		{
			releaseTeacher(p1);
			releaseTeacher(p2);
			swapTeacherAndSubject(p1, p2);
			holdTeacher(p1);
			holdTeacher(p2);
		}

		/// <summary>
		/// True when the teacher may take the slot at: it touches none of the teacher's free or
		/// busy periods, and no other slot of any class has the teacher at an overlapping time.
		/// An empty teacher ID is free anywhere.
		/// </summary>
		static bool isTeacherFree(string teacherID, Period at)
		{
			School s = FormMainMDIForm.school;
			ExtTeacher t = s.getTeacher(teacherID);
			if(t == null)
				return true;
			if(!ExtTeacher.checkIsFreeTime(t, at))
				return false;
			foreach(Grade g in s.GradeList)
				foreach(Class c in g.classList)
					if(c.timeTable != null)
						foreach(Day d in c.timeTable.days)
							foreach(Period q in d.periods)
								if(q != at && q.tracherID.Trim() == teacherID.Trim() && !ErrorChecker.checkOverlapingsOfPeriods(at, q))
									return false;
			return true;
		}

		/// <summary>
		/// Swaps the lessons at period p1 of d1 and period p2 of d2 when each teacher is free at
		/// the other's slot; an empty slot takes part too. Returns whether they were swapped.
		/// </summary>
		public bool tryToMovePeriod(ref Day d1, int p1, ref Day d2, int p2)
		{
			if(d1 == null || d2 == null || p1 < 0 || p2 < 0 || p1 >= d1.periods.Count || p2 >= d2.periods.Count)
				return false;
			Period a = d1.getPeriod(p1), b = d2.getPeriod(p2);
			if(a == b || (a.tracherID == UNASSIGNED && b.tracherID == UNASSIGNED))
				return false;
			if(!isTeacherFree(a.tracherID, b) || !isTeacherFree(b.tracherID, a))
				return false;
			swapLessons(a, b);
			return true;
		}

		/// <summary>
		/// A random slot of this timetable where the teacher is free, or any other slot when there
		/// is none.
		/// </summary>
		public Period getRandomEmptyPrd(string teacherID)
		{
			ArrayList free = new ArrayList(), all = new ArrayList();
			foreach(Day d in days)
				foreach(Period p in d.periods)
				{
					all.Add(p);
					if(p.tracherID.Trim() != teacherID.Trim() && isTeacherFree(teacherID, p))
						free.Add(p);
				}
			if(free.Count == 0)
				free = all;
			return (Period)free[random.Next(free.Count)];
		}

		public int countPeriodsForSubject(ClassSubject cs)
		{
			int n = 0;
			foreach(Day d in days)
				foreach(Period p in d.periods)
					if(p.sbt.outSubjectID().Trim() == cs.outSubjectID().Trim())
						n++;
			return n;
		}

		/// <summary>
		/// The subjects of the slot's class (p.ClassID) that still lack periods and whose teacher
		/// is free at the slot.
		/// </summary>
		public ArrayList getAvailableSubjectsForTimeSlot(Period p)
		{
			ArrayList list = new ArrayList();
			Class c = FormMainMDIForm.school.getClass(p.ClassID);
			foreach(ClassSubject cs in c.classSubjects)
				if(cs.teacher != null && FormMainMDIForm.school.getTeacher(cs.teacher) != null
					&& countPeriodsForSubject(cs) < cs.nOfPrd + 2 * cs.nDblPrd && isTeacherFree(cs.teacher, p))
					list.Add(cs);
			return list;
		}

		/// <summary>
		/// Puts the subject and teacher into the slot, or empties it with UNASSIGNED, and writes
		/// the change into the log.
		/// </summary>
		public void changeTTPeriods(Period p, string subjectID, string teacherID, ListView log)
		{
			releaseTeacher(p);
			p.tracherID = teacherID;
			p.sbt = new Subject(subjectID);
			holdTeacher(p);

			UtilProvider u = new UtilProvider(FormMainMDIForm.school);
			string slot = "period no: " + p.pNum + " of " + Day.outFullDay(p.day);
			if(teacherID == UNASSIGNED)
				u.addTimeTableUpdateInfoToListView(log, "Unassigned " + slot, 1);
			else
				u.addTimeTableUpdateInfoToListView(log, FormMainMDIForm.school.subRef.outSubName(subjectID)
					+ " (" + teacherID.Trim() + ") assigned to " + slot, 0);
		}

		/// <summary>
		/// buildTT's way out for a stuck lesson: the teacher's temporary list gets this
		/// timetable's empty slots.
		/// </summary>
		public void injectEmptyPrdIntoTeacherTempPrd(ExtTeacher t)
		{
			t.TempList.Clear();
			foreach(Day d in days)
				foreach(Period p in d.periods)
					if(p.tracherID == UNASSIGNED)
						t.TempList.Add(p);
		}

		/// <summary>
		/// Makes room for the teacher: a lesson of this timetable that stands where the teacher is
		/// free moves to an empty slot of the teacher's temporary list where its own teacher is
		/// free. One such move, chosen at random, is made.
		/// </summary>
		public void Shuffel(ExtTeacher t)
		{
			ArrayList moves = new ArrayList();
			foreach(Period e in t.TempList)
				foreach(Day d in days)
					foreach(Period f in d.periods)
						if(f.tracherID != UNASSIGNED && f.tracherID.Trim() != t.ID.Trim()
							&& ExtTeacher.checkIsFreeTime(t, f) && isTeacherFree(f.tracherID, e))
							moves.Add(new Period[] { f, e });
			if(moves.Count > 0)
			{
				Period[] m = (Period[])moves[random.Next(moves.Count)];
				swapLessons(m[0], m[1]);
			}
		}

		/// <summary>
		/// Swaps random pairs of slots where no clash follows (tryToMovePeriod): one pair, or as
		/// many tries as the timetable has slots when allSlots is set.
		/// </summary>
		public void safeShuffel(bool allSlots)
		{
			int n = allSlots ? nOfDays * prdPerDay : 1;
			for(int i=0; i<n; ++i)
			{
				Day d1 = (Day)days[random.Next(days.Count)];
				Day d2 = (Day)days[random.Next(days.Count)];
				tryToMovePeriod(ref d1, random.Next(d1.periods.Count), ref d2, random.Next(d2.periods.Count));
			}
		}

		/// <summary>
		/// Copies this timetable into the teachers' timetables. A lesson's slot takes the class,
		/// subject, times and day; the other slots of the teachers of this grade (or of no grade)
		/// take the times and day, so that a free period can be marked there.
		/// </summary>
		public void assignValuesToTeacherTT()
		{
			foreach(ExtTeacher t in FormMainMDIForm.school.ExtTeacherList)
			{
				bool inGrade = t.gradeList.Count == 0;
				foreach(Grade g in t.gradeList)
					foreach(Day d in days)
						if(d.periods.Count > 0 && g.name.Trim() == ((Period)d.periods[0]).GraID)
							inGrade = true;

				for(int i=0; i<days.Count && i<t.ttt.days.Count; ++i)
				{
					Day d = (Day)days[i];
					for(int j=0; j<d.periods.Count && j<t.ttt.getday(i).periods.Count; ++j)
					{
						Period p = d.getPeriod(j);
						Period tp = t.ttt.getday(i).getPeriod(j);
						bool own = p.tracherID.Trim() == t.ID.Trim();
						if(own || (inGrade && tp.outStartTime() == null))
						{
							tp.setStartTime(p.outStartTime());
							tp.setEndTime(p.outEndTime());
							tp.day = p.day;
							tp.tracherID = t.ID.Trim();
							tp.ID = p.ID + t.ID.Trim();
						}
						if(own)
						{
							tp.ClassID = p.ClassID;
							tp.sbt = p.sbt;
						}
					}
				}
			}
		}
	}
}
