/*
 * Carries an error message, the object it concerns and a severity of ERROR or WORNING.
 */
namespace SchoolMgt
{
	/// <summary>
	/// Summary description for Error.
	/// </summary>
	public class Error
	{
		public static int ERROR=0;

		public static int WORNING=1;
		
		public object errObj;

		public string errMsg, reason;

		public int type;

		public Error()
		{

		}

		/// <summary>
		/// Severity defaults to ERROR; reason stays unset.
		/// </summary>
		public Error(string err, object o)
		{
			errObj=o;
			errMsg=err;
			type=ERROR;
		}

		public Error(string err, object o, int type)
		{
			errObj=o;
			errMsg=err;
			this.type=type;
		}
	}
}
