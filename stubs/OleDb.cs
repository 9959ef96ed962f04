// Stand-in for the System.Data.OleDb classes that src/ calls (Mono's throw NotImplementedException
// and there is no Access/Jet engine here). Compiled into the program, these take the place of
// System.Data's (warning CS0436) and hand on to SQLite through Mono.Data.Sqlite. As in OLE DB,
// parameters bind by position, to `?` and `@name` placeholders alike; database errors come back
// as OleDbException; COUNT(*) and other integer scalars come back as Int32.
using System;
using System.Collections;
using System.Data;
using System.Text;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public enum OleDbType { BigInt, Char, Numeric }

    public class OleDbException : Exception
    {
        public OleDbException(string message, Exception inner) : base(message, inner) { }
    }

    public class OleDbConnection : IDisposable
    {
        internal SqliteConnection inner;
        internal SqliteTransaction transaction;

        /// <summary>
        /// Takes the data file from the "Data Source" entry of an OLE DB connection string.
        /// </summary>
        public OleDbConnection(string connectionString)
        {
            // Only the Data Source entry is read, and Provider and every other key are ignored; a
            // string with no Data Source entry is taken whole as the file name, whereas
            // System.Data.OleDb requires a Provider keyword.
            string file = connectionString;
            foreach (string part in connectionString.Split(';'))
            {
                string[] pair = part.Split(new char[] { '=' }, 2);
                if (pair.Length == 2 && pair[0].Trim().ToLower() == "data source")
                    file = pair[1].Trim();
            }
            inner = new SqliteConnection("Data Source=" + file + ";Version=3");
        }

        public ConnectionState State
        {
            get { return inner.State; }
        }

        public void Open()
        {
            if (inner.State == ConnectionState.Open)
                throw new InvalidOperationException("The connection is already open.");
            try
            {
                inner.Open();
            }
            catch (SqliteException e)
            {
                throw new OleDbException(e.Message, e);
            }
        }

        public void Close()
        {
            transaction = null;
            inner.Close();
        }

        public void Dispose()
        {
            Close();
        }

        public OleDbCommand CreateCommand()
        {
            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = this;
            return cmd;
        }

        public OleDbTransaction BeginTransaction()
        {
            transaction = inner.BeginTransaction();
            return new OleDbTransaction(this, transaction);
        }
    }

    public class OleDbTransaction
    {
        OleDbConnection con;
        SqliteTransaction inner;

        internal OleDbTransaction(OleDbConnection con, SqliteTransaction inner)
        {
            this.con = con;
            this.inner = inner;
        }

        public void Commit()
        {
            inner.Commit();
            con.transaction = null;
        }

        public void Rollback()
        {
            inner.Rollback();
            con.transaction = null;
        }
    }

    public class OleDbParameter
    {
        public string ParameterName;
        public OleDbType OleDbType;
        public int Size;
        public object Value;

        public OleDbParameter(string name, OleDbType type, int size)
        {
            ParameterName = name;
            OleDbType = type;
            Size = size;
        }

        public OleDbParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
        }
    }

    public class OleDbParameterCollection
    {
        internal ArrayList list = new ArrayList();

        public int Count
        {
            get { return list.Count; }
        }

        public OleDbParameter this[int index]
        {
            get { return (OleDbParameter)list[index]; }
        }

        public OleDbParameter this[string name]
        {
            get
            {
                foreach (OleDbParameter p in list)
                    if (p.ParameterName == name)
                        return p;
                throw new IndexOutOfRangeException("No parameter named " + name);
            }
        }

        public OleDbParameter Add(string name, OleDbType type)
        {
            return Add(name, type, 0);
        }

        public OleDbParameter Add(string name, OleDbType type, int size)
        {
            OleDbParameter p = new OleDbParameter(name, type, size);
            list.Add(p);
            return p;
        }

        public OleDbParameter AddWithValue(string name, object value)
        {
            OleDbParameter p = new OleDbParameter(name, value);
            list.Add(p);
            return p;
        }

        public void Insert(int index, OleDbParameter p)
        {
            list.Insert(index, p);
        }

        public void RemoveAt(int index)
        {
            list.RemoveAt(index);
        }
    }

    public class OleDbCommand
    {
        public string CommandText;
        public OleDbConnection Connection;
        public OleDbTransaction Transaction;
        public OleDbParameterCollection Parameters = new OleDbParameterCollection();

        /// <summary>
        /// Rewrites each `?` or `@name` placeholder, outside quotes, to @p0, @p1, ... and binds the
        /// parameters to them in the order they stand in the collection.
        /// </summary>
        internal SqliteCommand build()
        {
            StringBuilder sql = new StringBuilder();
            int n = 0;
            bool quoted = false;
            for (int i = 0; i < CommandText.Length; i++)
            {
                char ch = CommandText[i];
                if (ch == '\'')
                    quoted = !quoted;
                if (!quoted && (ch == '?' || ch == '@'))
                {
                    if (ch == '@')
                        while (i + 1 < CommandText.Length && (char.IsLetterOrDigit(CommandText[i + 1]) || CommandText[i + 1] == '_'))
                            i++;
                    sql.Append("@p" + n++);
                }
                else
                    sql.Append(ch);
            }
            if (n > Parameters.Count)
                throw new OleDbException("No value given for one or more required parameters.", null);

            SqliteCommand cmd = new SqliteCommand(sql.ToString(), Connection.inner);
            // The command's own Transaction field is not used: the connection's open transaction,
            // if any, is always taken. System.Data.OleDb instead throws when a command runs
            // without its Transaction set while its connection has a pending local transaction.
            cmd.Transaction = Connection.transaction;
            for (int i = 0; i < n; i++)
                cmd.Parameters.Add(new SqliteParameter("@p" + i, Parameters[i].Value ?? DBNull.Value));
            return cmd;
        }

        /// <summary>
        /// A failed statement reaches the caller as OleDbException; as in OLE DB, the connection
        /// and its transaction stay open until the caller closes them.
        /// </summary>
        internal OleDbException fail(Exception e)
        {
            return new OleDbException(e.Message, e);
        }

        public int ExecuteNonQuery()
        {
            try
            {
                using (SqliteCommand cmd = build())
                    return cmd.ExecuteNonQuery();
            }
            catch (SqliteException e)
            {
                throw fail(e);
            }
        }

        public object ExecuteScalar()
        {
            try
            {
                using (SqliteCommand cmd = build())
                {
                    object o = cmd.ExecuteScalar();
                    if (o is long)
                        return Convert.ToInt32(o);
                    return o;
                }
            }
            catch (SqliteException e)
            {
                throw fail(e);
            }
        }
    }

    public class OleDbDataAdapter
    {
        public OleDbCommand SelectCommand;

        public int Fill(DataSet ds, string table)
        {
            return fill(delegate(SqliteDataAdapter a) { return a.Fill(ds, table); });
        }

        public int Fill(DataTable t)
        {
            return fill(delegate(SqliteDataAdapter a) { return a.Fill(t); });
        }

        delegate int Filler(SqliteDataAdapter a);

        /// <summary>
        /// Opens a closed connection for the fill and closes it again afterwards.
        /// </summary>
        int fill(Filler filler)
        {
            OleDbConnection con = SelectCommand.Connection;
            bool opened = con.State != ConnectionState.Open;
            try
            {
                if (opened)
                    con.Open();
                using (SqliteDataAdapter a = new SqliteDataAdapter(SelectCommand.build()))
                    return filler(a);
            }
            catch (SqliteException e)
            {
                throw SelectCommand.fail(e);
            }
            finally
            {
                if (opened)
                    con.Close();
            }
        }
    }
}
