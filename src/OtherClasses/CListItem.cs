namespace SchoolTimeTable.OtherClasses
{
	/// <summary>
	/// A list box item for a teacher: its text is the ID, which UtilProvider reads back; the list
	/// shows Name when its DisplayMember is "Name".
	/// </summary>
	public class CListItem
	{
		string id, name;

		public CListItem(string id, string name)
		{
			this.id = id;
			this.name = name;
		}

		public string Name
		{
			get { return id + " - " + name; }
		}

		public override string ToString()
		{
			return id;
		}

		// Items of one teacher are the same, so a list holds a teacher once.
		public override bool Equals(object o)
		{
			return o is CListItem && o.ToString() == id;
		}

		public override int GetHashCode()
		{
			return id.GetHashCode();
		}
	}
}
