using System.Windows.Forms;
using System.Collections;

namespace SchoolMgt
{
	/// <summary>
	/// Summary description for TeacherTimetable.
	/// </summary>
	public class TeacherTimetable
	{
		public int nOfDaysPerWeek;
		public int prdPerDay;
		public ArrayList days = new ArrayList();
		
		
		public TeacherTimetable(int prd, int nDays)
		{
			nOfDaysPerWeek = nDays;
			prdPerDay = prd;
		}

		public Day getday(int i)
		{
			return (Day)days[i];
		}

		/// <summary>
		/// Always builds five days of eight periods whatever nOfDaysPerWeek and prdPerDay hold,
		/// replacing any days built before; each period's ClassID "Free Period" is the marker the
		/// grid treats as empty.
		/// </summary>
		public void buildEmptyPeriods()
		{
			days.Clear();
			days.Add(new Day("MON"));
			days.Add(new Day("TUE"));
			days.Add(new Day("WED"));
			days.Add(new Day("THU"));
			days.Add(new Day("FRI"));


			for(int i=0; i<5; ++i)
			{
				for(int j=0; j<8; ++j)
				{
					((Day)days[i]).periods.Add(new Period());

					((Period)((Day)days[i]).periods[j]).ClassID = "Free Period";
				}
			}

		}
	}
}
