/*
 * Wraps a DataSet whose first table pairs SubID values with Name values, and looks up, lists or
 * renames subjects by trimmed ID.
 */
using System;
using System.Collections;
using System.Data;

namespace SchoolMgt
{
	public class SubjectNameRef
	{
		public DataSet ds = new DataSet();

		public SubjectNameRef(DataSet ds)
		{
			this.ds = ds;
		}

		/// <summary>
		/// Returns the first match's trimmed name, or null for an unknown ID.
		/// </summary>
		public string outSubName(string  ID)
		{
			foreach(DataRow row in ds.Tables[0].Rows)
			{
				if (row["SubID"].ToString().Trim()== ID.Trim())
				{
					return row["Name"].ToString().Trim();
				}
			}
			return null;
		}
		
		
		public ArrayList getSubjectIDs()
		{
			ArrayList sr = new ArrayList();
			foreach(DataRow row in ds.Tables[0].Rows)
			{
				// IDs are trimmed and kept in row order, duplicates included.
				sr.Add(row["SubID"].ToString().Trim());			
			}
			return sr;
		}

		public void setSubName(string ID,string Name)
		{
			foreach(DataRow row in ds.Tables[0].Rows)
			{
				// As in the lookup above, surrounding spaces are ignored on both sides.
				if (row["SubID"].ToString().Trim()==ID.Trim())
				{
					// Only the first match is renamed, and the name is stored as given, untrimmed.
					row["Name"]=Name;
					return;
				}
			}
		}
}
}
