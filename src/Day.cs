/*
 * Holds one weekday's code and its ordered periods, and converts between three-letter day codes,
 * day numbers 1 to 5 and full day names. An index lookup outside the list falls back to an
 * unassigned placeholder instead of failing. The free-slot searches return NO_PRD_AVILABLE when
 * nothing matches, so callers must test for that value before using the result as an index.
 */
using System;
using System.Collections;


namespace SchoolMgt
{
	/// <summary>
	/// Summary description for Day.
	/// </summary>
	public class Day
	{	
		public static int NO_PRD_AVILABLE=1250;
		
		public string day;

		/// <summary>
		/// Kept in period order within the day; getFirstFreeDoublePrd treats adjacent indexes as
		/// back-to-back periods.
		/// </summary>
		public ArrayList periods = new ArrayList();

		public static string MON="MON", TUE="TUE", WED="WED", THU="THU", FRI="FRI";

		public static int NO_SUCH_DAY=0;

		public static string UNDEFINED="UDF";
		
		public Day(string day)
		{
			this.day = day;
		}
		
		public string outDay()
		{
			return day.Trim();
		}

        public string outFullDay()
        {
            // Compares the trimmed code; any code other than the first four, including UDF, falls
            // through to Friday.
            if (day.Trim() == "MON")
            {
                return "Monday";
            }
            else if (day.Trim() == "TUE")
            {
                return "Tuseday";
            }
            else if (day.Trim() == "WED")
            {
                return "Wednesday";
            }
            else if (day.Trim() == "THU")
            {
                return "Thursday";
            }
            else 
            {
                return "Friday";
            }
        }

        public static string outFullDay(int i)
        {
            if (i == 1)
            {
                return "Monday";
            }
            else if (i == 2)
            {
                return "Tuseday";
            }
            else if (i == 3)
            {
                return "Wednesday";
            }
            else if (i == 4)
            {
                return "Thursday";
            }
            else
            {
                return "Friday";
            }
        }

        /// <summary>
        /// An index outside 0..Count-1 gives a new Period with subject and teacher set to
        /// UNASSIGNED; it is not added to periods, so changes made to it are not kept.
        /// </summary>
        public Period getPeriod(int i)
		{
			if(i+1>periods.Count | i<0)
			{
				Period p = new Period();

				p.sbt.setSubjectID(TimeTable.UNASSIGNED);

				p.tracherID = TimeTable.UNASSIGNED;

				return p;
			}
			else
			{
				return (Period)periods[i];
			}
		}

		/// <summary>
		/// Returns the first period whose start and end times both compare equal, or null when none
		/// does.
		/// </summary>
		public Period getPeriod(Time st, Time et)
		{
			for(int i=0; i<periods.Count; ++i)
			{
				if(Time.cmpTimes(((Period)periods[i]).outEndTime(), et)==0 &&
					Time.cmpTimes(((Period)periods[i]).outStartTime(), st)==0)
					return (Period)periods[i];
			}

			return null;
		}

		/// <summary>
		/// Inverse of ConvToString for the five codes; the input is trimmed first, and an unknown
		/// code gives NO_SUCH_DAY (0).
		/// </summary>
		public static int ConvToInt(string day)
		{
			day = day.Trim();

			if(day == "MON") return 1;
			else if(day == "TUE") return 2;
			else if(day == "WED") return 3;
			else if(day == "THU") return 4;
			else if(day == "FRI") return 5;
			else return NO_SUCH_DAY;
		}

		public static string ConvToString(int day)
		{
			if(day == 1) return MON;
			else if(day == 2) return TUE;
			else if(day == 3) return WED;
			else if(day == 4) return THU;
			else if(day == 5) return FRI;
			else return UNDEFINED;
		}
		
		public int getFirstFreePrd()
		{
			for(int i = 0; i < periods.Count; ++i)
			{
				if(((Period)periods[i]).tracherID == TimeTable.UNASSIGNED)
				{
					return i;
				}
			}

			return NO_PRD_AVILABLE;
		}

		/// <summary>
		/// Stopping at Count-1 keeps i+1 in range. Example: teachers T1, UNASSIGNED, UNASSIGNED
		/// returns 1; a day with fewer than two periods returns NO_PRD_AVILABLE.
		/// </summary>
		public int getFirstFreeDoublePrd()
		{
			for(int i = 0; i < periods.Count-1; ++i)
			{
				if(((Period)periods[i]).tracherID == TimeTable.UNASSIGNED && ((Period)periods[i+1]).tracherID == TimeTable.UNASSIGNED)
				{
					return i;
				}
				
			}
            
			return NO_PRD_AVILABLE;
		}
		
	}
}
