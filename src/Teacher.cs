using System.Windows.Forms;

namespace SchoolMgt
{
    public class Teacher
    {
        private string name;
        /// <summary>
        /// The constructor never sets this, so it stays null until assigned.
        /// </summary>
        public string ID;

        public Teacher(string name)
        {
            this.name = name;
        }
        public void setTeacherName(string n)
        {
            name = n;
        }

        public string outTeacherName()
        {
            return name;
        }
    }
}
