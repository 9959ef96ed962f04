using System;

namespace SchoolMgt
{
	/// <summary>
	/// A time of day in hours (0 to 23) and minutes; the data file keeps it as the 24-hour text
	/// "HH:MM".
	/// </summary>
	public class Time
	{
		public int hour;
		public int min;

		public Time()
		{
		}

		public Time(int hour, int min)
		{
			this.hour = hour;
			this.min = min;
		}

		public int outMinutes()
		{
			return hour * 60 + min;
		}

		public static Time addMins(Time t, int mins)
		{
			int m = t.outMinutes() + mins;
			return new Time(m / 60, m % 60);
		}

		/// <summary>
		/// -1 when t1 is earlier than t2, 0 when they are the same, 1 when t1 is later.
		/// </summary>
		public static int cmpTimes(Time t1, Time t2)
		{
			return Math.Sign(t1.outMinutes() - t2.outMinutes());
		}

		/// <summary>
		/// Minutes from start to end.
		/// </summary>
		public static int calTimeDiff(Time end, Time start)
		{
			return end.outMinutes() - start.outMinutes();
		}

		/// <summary>
		/// Reads back the text of convTo24HourString.
		/// </summary>
		public static Time convToTime(string s)
		{
			string[] parts = s.Trim().Split(':');
			return new Time(Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]));
		}

		public string convTo24HourString()
		{
			return hour.ToString("00") + ":" + min.ToString("00");
		}
	}
}
