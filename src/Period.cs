/*
 * Represents one timetable slot: its start and end Time, day number, subject, and the teacher,
 * class and grade IDs tied to it. The static builders create slots with no subject name.
 * buildTTPeriod also gives a slot a string key, and deleteTTPeriod rebuilds that same key to find
 * and remove the matching entry from a teacher's TTPrdList.
 */
using System;
using System.Collections;


namespace SchoolMgt
{
	/// <summary>
	/// Summary description for Period.
	/// </summary>
	public class Period
	{
		public static string NO_SUBJECT = "NOS";
		
		public string ID;

		Time startTime, endTime;

		public int day;

		/// <summary>
		/// Constructors that take no subject name keep this NO_SUBJECT placeholder.
		/// </summary>
		public Subject sbt = new Subject(NO_SUBJECT);

		public string tracherID, ClassID, GraID;

		public int pNum;
		/// <summary>
		/// Leaves both times null, so outStartTime and outEndTime return null until the setters are
		/// called.
		/// </summary>
		public Period()
		{
		}
		
		public Period(Time st, Time et, string subName)
		{
			startTime = st;
			endTime = et;
			sbt = new Subject(subName);
		}

		public Period(Time st, Time et, int day, string teacherID)
		{
			startTime = st;
			endTime = et;
			this.day = day;
			tracherID = teacherID;
		}

		public Period(Time st, Time et, int day, string teacherID, string cid, int x)
		{
			startTime = st;
			endTime = et;
			this.day = day;
			tracherID = teacherID;
			ClassID =  cid; 
		}

		public Period(Time st, Time et, int day, string ID, string subName)
		{	
			startTime = st;
			endTime = et;
			this.day = day;
			this.ID = ID;
			sbt = new Subject(subName);
		}

		/// <summary>
		/// Tests the argument p, not this instance; p.tracherID must be non-null because it is
		/// trimmed.
		/// </summary>
		public bool IsThacherAssigned(Period p)
		{	
			if(p.tracherID.Trim() == TimeTable.UNASSIGNED)
			{
				return false;
			}
			else return true;
		}

		public void setStartTime(Time st)
		{
			startTime = st;
		}

		public Time outStartTime()
		{
			return startTime;
		}
		
		public void setEndTime(Time et)
		{
			endTime = et;
		}

		public Time outEndTime()
		{
			return endTime;
		}
		
		public void setSubject(Subject sbt)
		{
			this.sbt =  sbt;
		}
		public Subject getSubject()
		{
			return sbt;
		}
		public static Period buildPeriod(Time st, Time et)
		{
			return new Period(st, et, null);
		}

		public static Period buildPeriod(Time st, Time et, int day, string teacherID)
		{
			return new Period(st, et, day, teacherID);
		}

		public static Period buildTTPeriod(Time st, Time et, string day)
		{
			Period p = new Period(st, et, null);

			p.day = Day.ConvToInt(day);

			// The key is the two 24-hour time strings followed by the day code exactly as passed,
			// not by the converted day number.
			p.ID = st.convTo24HourString() + et.convTo24HourString() + day;

			return p;
		}

		/// <summary>
		/// Removes only the first entry whose ID equals the rebuilt key, and returns false when no
		/// entry matches.
		/// </summary>
		public static bool deleteTTPeriod(Time st, Time et, string day, string teacherID)
		{
			ArrayList arr = SchoolTimeTable.FormMainMDIForm.school.getTeacher(teacherID).TTPrdList;

			for(int i=0; i<arr.Count ; ++i)
			{
				if(((Period)arr[i]).ID == st.convTo24HourString() + et.convTo24HourString() + day)
				{
					arr.RemoveAt(i);

					return true;
				}
			}

			return false;
		}
	}
}
