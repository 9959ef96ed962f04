/*
 * Builds a GroupBox grid of TextBox cells, with one column per day and one row per period, and
 * fills it from a class timetable or from a teacher timetable. Cells are stored column-major in
 * coArr, and each cell's Tag holds its index, so a cell maps back to a Day and a Period. The
 * expected order of calls is construct, buildTable, addBorders, fill, then addToFrm. In class
 * mode, a click on a cell lays a ComboBox over it, and the choice is written back through
 * changeTTPeriods. In teacher mode, a click toggles a free period through DataTunnel. The open
 * period and its subject list are held in static fields, so every instance shares them.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;



namespace SchoolMgt
{
	/// <summary>
	/// Summary description for TimeTableMaker.
	/// </summary>
	public class TimeTableMaker
	{
		

		/// <summary>
		/// The subjects listed in the open combo, in the same order as its items, so
		/// cmb_SelectedIndexChanged can index this list by SelectedIndex; UNASSIGNED is added to
		/// the combo last and has no entry here.
		/// </summary>
		static private ArrayList AV_SUB_LIST;

		public Class cla;
		
		protected TeacherTimetable ttt;
		
		
		protected ExtTeacher teacher;
		
		/// <summary>
		/// Vertical room above the cells for the day labels that addBorders places at y=10.
		/// </summary>
		protected int decA=30;
		
		/// <summary>
		/// Defaults give 8 period rows and 5 day columns; rows from cellsBefInterval onward are
		/// pushed down by iWidth to leave a gap for the interval label.
		/// </summary>
		protected int cellW=100, cellH=21, cellHS=4, cellVS=2, numVCells=8, numHCells=5, 
			cellsBefInterval=4, iWidth=30;

        protected ArrayList coArr = new ArrayList();

		protected GroupBox gb = new GroupBox();
		/// <summary>
		/// Class-mode constructor; ttt stays null, and buildTable uses that to attach the dropdown
		/// editor.
		/// </summary>
		public TimeTableMaker(int left, int top, Class cla)
		{
			this.cla = cla;
			gb.Location = new Point(left, top);
		}
		// conmstructor for teacher
		public TimeTableMaker(int left, int top, TeacherTimetable ttt, ExtTeacher teacher)
		{
			this.ttt = ttt;
			gb.Location = new Point(left, top);
			this.teacher = teacher;
		}

		public TimeTableMaker(int numVC, int numHC, int cellsBI, int left, int top, Class cla)
		{
			this.cla = cla;
			numVCells = numVC;
			cellsBefInterval = cellsBI;
			numHCells = numHC;
			gb.Location = new Point(left, top);
		}


		public void buildTable(bool decAdd, bool freePeriods)
		{
			// Passing false clears decA; it is never restored, so later builds on this instance
			// also have no label room.
			if(decAdd != DECORATIONS_TO_BE_ADDED)
                decA=0;
			
			// With the defaults, the width is 5*(100+4)+2*4 = 528 and the height is
			// 8*(21+4)+30+3*2+30 = 266.
			gb.Size = new Size(numHCells*(cellW+cellHS)+2*cellHS, numVCells*(cellH+cellHS)+iWidth+3*cellVS+decA);

            // count is 0 on the first pass and is set to i after each increment, so it always
            // equals i inside the body.
            for(int i=0, count=0; i<numVCells*numHCells; ++i, count=i)
            {
                coArr.Add(new TextBox());
                
                // Only class grids get the dropdown editor; a teacher grid would fail the cast to
                // FormClassTimeTable in cell_MouseDown.
                if(ttt == null)
                    ((TextBox)coArr[count]).MouseDown += new MouseEventHandler(cell_MouseDown);
                // Needs teacher set, because getCellTeacherPrd reads teacher.ttt rather than
                // this.ttt.
                if(freePeriods)
                {
                    ((TextBox)coArr[count]).MouseDown += new MouseEventHandler(freePeriodCell_MouseDown);

                    // Red marks a teacher free period and Wheat a timetabled one;
                    // freePeriodCell_MouseDown decides what a click does from these colours, so
                    // they must stay distinct from White.
                    if(!ExtTeacher.checkIsFreePeriod(teacher, getCellTeacherPrd(count)))
                        ((TextBox)coArr[count]).BackColor = Color.Red;
                    else if(!ExtTeacher.checkIsTTPeriod(teacher, getCellTeacherPrd(count)))
                        ((TextBox)coArr[count]).BackColor = Color.Wheat;
                    else
                        ((TextBox)coArr[count]).BackColor = Color.White;
                }
               

                ((TextBox)coArr[count]).Tag = count.ToString();
            }
			
            // Columns go in the outer loop, matching the column-major index. Example with
            // defaults: column 2, row 5 sits at x = 2*104+5 = 213 and y = 5*23+10+30+30 = 185.
            for(int i=0, count=0; i<numHCells; ++i)
            {
                for(int j=0 ; j<numVCells; ++j)
                {
                    TextBox t = (TextBox)coArr[count];
					
                    t.Size = new Size(cellW, cellH);
                    int extra=0;
                    if(j>=cellsBefInterval) extra=iWidth;

                    t.Location = new Point(i*(cellHS+cellW)+5, j*(cellVS+cellH)+10+extra+decA);
					
                    gb.Controls.Add(t);
                    count++;
                }
            }
		}

		/// <summary>
		/// intMsg labels the interval gap. bA has five names, so numHCells must not exceed five.
		/// </summary>
		public void addBorders(string intMsg)
		{
			ArrayList bA = new ArrayList();
			bA.Add("Mon");
			bA.Add("Tue");
			bA.Add("Wed");
			bA.Add("Thu");
			bA.Add("Fri");

			ArrayList lA = new ArrayList();
			for(int i=0; i<numHCells; ++i)
				lA.Add(new Label());


			for(int i=0; i<numHCells; ++i)
			{
				Label l = (Label)lA[i];

				l.Size = new Size(cellW, cellH);

				l.Location = new Point(i*(cellHS+cellW)+5, 10);

				gb.Controls.Add(l);
				l.Text = bA[i].ToString();
				l.TextAlign = ContentAlignment.MiddleCenter;
			}

			Label l1 = new Label();
				
			l1.Size = new Size((cellW+cellHS)*numHCells, 25);
				
			// With the defaults, y = 4*23+10+30 = 132, which falls in the gap between row 3
			// (ending at 130) and row 4 (starting at 162).
			l1.Location = 
				new Point(5, cellsBefInterval*(cellVS+cellH)+10+decA);
				
			l1.Text = intMsg;
				
			l1.TextAlign = ContentAlignment.MiddleCenter;
			gb.Controls.Add(l1);
		}

		/// <summary>
		/// Also stores gb on the form, and the form's editing logic relies on it.
		/// </summary>
		public void addToFrm(SchoolTimeTable.FormClassTimeTable f)
		{
			f.gb = this.gb;
			f.Controls.Add(gb);
			gb.Show();
		}

		public void addToFrm(SchoolTimeTable.FormTeacherTimeTable f)
		{
			f.Controls.Add(gb);
			gb.Show();
		}

		public TextBox getCell(int col, int row)
		{
			return (TextBox)coArr[col*numVCells+row];
		}

		public TextBox getCell(int n)
		{
			return (TextBox)coArr[n];
		}

		public Period getCellPrd(int col, int row)
		{
			//convert col to day
			Day d = (Day)cla.timeTable.days[col];

			return d.getPeriod(row);
		}

		/// <summary>
		/// Splits the index into column n/numVCells and row n%numVCells. Example with 8 rows: n=13
		/// gives column 1 (TUE), row 5.
		/// </summary>
		public Period getCellPrd(int n)
		{
			int col = (n-n%numVCells)/numVCells;
			Day d = (Day)cla.timeTable.days[col];

			return d.getPeriod(n%numVCells);
		}

		public Period getCellTeacherPrd(int n)
		{
			int col = (n-n%numVCells)/numVCells;
			Day d = (Day)teacher.ttt.days[col];

			return d.getPeriod(n%numVCells);
		}

		static bool EDITING=false;

		/// <summary>
		/// The period behind the combo that is currently open; it is set in cell_MouseDown and read
		/// in cmb_SelectedIndexChanged.
		/// </summary>
		static Period CURRENT_PERIOD=null;

		public void fillCells()
		{
			for(int i=0;i<numHCells;i++)
			{
				Day d = (Day)cla.timeTable.days[i];

				for(int j=0;j<numVCells;j++)
				{
					// The cell first takes the subject ID and then swaps it for the name from
					// subRef.
					getCell(i, j).Text = d.getPeriod(j).sbt.outSubjectID();

					getCell(i, j).Text = SchoolTimeTable.FormMainMDIForm.school.subRef.outSubName(getCell(i, j).Text);

					// The cell is read-only, so edits go only through the dropdown that
					// cell_MouseDown opens.
					getCell(i, j).ReadOnly = true;
					getCell(i, j).BackColor = Color.White;
				}
			}

			gb.BackColor = Color.White;
		}

		public void fillCellsInExtTeacherMode()
		{
			for(int i=0;i<numHCells;i++)
			{
				Day d = ttt.getday(i);

				for(int j=0;j<numVCells;j++)
				{
					// Shows the class, and blanks the "Free Period" marker that buildEmptyPeriods
					// sets.
					getCell(i, j).Text = d.getPeriod(j).ClassID;

					if(getCell(i, j).Text.Trim()=="Free Period")
					{
						getCell(i, j).Text = "";
					}

					// The colours that buildTable gave the cells stay.
					getCell(i, j).ReadOnly = true;
				}
			}

			gb.BackColor = Color.White;
		}

		public static bool DECORATIONS_TO_BE_ADDED = true;

		/// <summary>
		/// These are fixed estimates, not gb.Size: the defaults give 5*100*1.11 = 555 wide and
		/// 8*21*2 = 336 high.
		/// </summary>
		public int getWidth()
		{
			return
				Convert.ToInt32(numHCells*cellW*1.11); 
		}

		public int getHeight()
		{
			return
				numVCells*cellH*2;
		}

		private void cell_MouseDown(object sender, MouseEventArgs e)
		{
			TextBox t = (TextBox)sender;

			// The form is the cell's grandparent (cell, gb, form), and its editing flag stops a
			// second combo from opening while one is active.
			if(((SchoolTimeTable.FormClassTimeTable)t.Parent.Parent).editable && !((SchoolTimeTable.FormClassTimeTable)t.Parent.Parent).editing)
			{
				((SchoolTimeTable.FormClassTimeTable)t.Parent.Parent).editing = true;
						
				// The table is marked modified before the user makes any choice.
				TimeTable.TimeTableModified=true;

				t.SendToBack();
			
				ComboBox s = new ComboBox();
			
				Period p = this.getCellPrd(Convert.ToInt16(t.Tag));
			
				// The period number is 1-based: tag 13 gives 13%8+1 = 6.
				p.pNum = Convert.ToInt16(t.Tag)%numVCells+1;

				p.ClassID = cla.className;

				CURRENT_PERIOD = p;
				
				ArrayList avsbjs = new ArrayList();
				
				// Subjects are offered only for an empty cell; a filled cell offers only
				// UNASSIGNED.
				if(t.Text == "")
				{
					if(((SchoolTimeTable.FormClassTimeTable)t.Parent.Parent).chkAllSubjects.Checked)
					{
						for(int i=0; i<cla.classSubjects.Count; ++i)
							avsbjs.Add(cla.classSubjects[i]);
					}
					else
						avsbjs = cla.timeTable.getAvailableSubjectsForTimeSlot(p);
				}
				
				AV_SUB_LIST = avsbjs;
				
				for(int i=0;i<avsbjs.Count;++i)
					s.Items.Add(((ClassSubject)avsbjs[i]).outSubjectID());
				
				s.Items.Add(TimeTable.UNASSIGNED);

				s.Size = t.Size;
			
				s.Location = t.Location;
			
				s.SelectedIndexChanged += new EventHandler(cmb_SelectedIndexChanged);

				s.LostFocus += new EventHandler(cmb_LostFocus);

				gb.Controls.Add(s);
				s.Show();

				s.BringToFront();

				// DropDownList blocks free typing, so every Text value is one of the listed IDs.
				s.DropDownStyle = ComboBoxStyle.DropDownList;
				s.Tag = t.Tag;
			}
		}

		/// <summary>
		/// Toggles a teacher free period by cell colour, when the user answers Yes: White adds it,
		/// Red removes it, anything else is a timetabled slot.
		/// </summary>
		private void freePeriodCell_MouseDown(object sender, MouseEventArgs e)
		{
			ArrayList tA = new ArrayList();

			TextBox t = (TextBox)sender;
			
			Period p = this.getCellTeacherPrd(Convert.ToInt16(t.Tag));
			
			// The period number is the 1-based row within the day.
			p.pNum = Convert.ToInt16(t.Tag)%numVCells+1;

			DataTunnel d = new DataTunnel();

			if(t.BackColor==Color.White)
			{
				if(MessageBox.Show("Do you want to add to free periods", "", MessageBoxButtons.YesNo) != DialogResult.Yes)
					return;
				tA.Add(p);
							
				string s = "";

				// A return of 0 means the add failed, with the reason placed in s.
				int x = d.addNewFreePeriods(tA, ref s);

				if(x == 0)
				{
					MessageBox.Show(s);
				}
				else
				{
					teacher.prdList.Add(p);

					t.BackColor = Color.Red;
				}
						
			}
			else if(t.BackColor==Color.Red)
			{
				if(MessageBox.Show("Do you want to remove from free periods", "", MessageBoxButtons.YesNo) != DialogResult.Yes)
					return;
							
				// A return of -1 means the delete failed, and the cell stays red.
				int x = d.deleteFreePeriods(p.ID);

				if(x != -1)
				{
					t.BackColor = Color.White;
					// The free period loaded from the data file has the cell's ID.
					for(int i=0; i<teacher.prdList.Count; ++i)
						if(((Period)teacher.prdList[i]).ID == p.ID)
							teacher.prdList.RemoveAt(i--);
				}

			}
			else
			{
				MessageBox.Show("time table period");
			}
		}
		

		private void cmb_SelectedIndexChanged(object sender, EventArgs e)
		{
            ComboBox cb = (ComboBox)sender;

            // Any real subject takes its teacher from AV_SUB_LIST at the same index; UNASSIGNED
            // clears the teacher.
            if(cb.SelectedItem.ToString() != null && cb.SelectedItem.ToString().Trim() != TimeTable.UNASSIGNED)
                cla.timeTable.changeTTPeriods(
                    CURRENT_PERIOD,
                    ((ComboBox)sender).Text,
                    ((ClassSubject)AV_SUB_LIST[((ComboBox)sender).SelectedIndex]).teacher,
                    ((SchoolTimeTable.FormClassTimeTable)cb.Parent.Parent).listChanges);               
            else if(cb.SelectedItem.ToString().Trim() == TimeTable.UNASSIGNED)
                cla.timeTable.changeTTPeriods(CURRENT_PERIOD, ((ComboBox)sender).Text, 
                    TimeTable.UNASSIGNED,
                    ((SchoolTimeTable.FormClassTimeTable)cb.Parent.Parent).listChanges);
			
			
			((ComboBox)sender).Visible = false;

            // The combo is hidden, not removed. The cell shows the chosen subject's name, and the
            // editing flag is cleared so the next click can open a new combo.
            if (cb.Text != null)
            {
                getCell(Convert.ToInt16(((ComboBox)sender).Tag)).Text =
                    SchoolTimeTable.FormMainMDIForm.school.subRef.outSubName(((ComboBox)sender).Text);
            }

			getCell(Convert.ToInt16(((ComboBox)sender).Tag)).BringToFront();
						
			((SchoolTimeTable.FormClassTimeTable)cb.Parent.Parent).editing = false;
		}

		private void cmb_LostFocus(object sender, EventArgs e)
		{

		}
	}
}
