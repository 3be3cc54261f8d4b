// Stand-in for the Jet OLE DB provider, which is Windows only (Mono's own System.Data.OleDb
// throws "OleDb is not implemented"). It holds only the classes and members that the Datafeed
// uses, in the framework's namespace, and hands on to SQLite through Mono.Data.Sqlite: the
// connection opens the file that its Jet connection string's Data Source names, as an SQLite
// database. OleDbType stays the framework's enum.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        internal SqliteConnection Sqlite = new SqliteConnection();
        private string m_strConnection = String.Empty;

        /// <summary>
        /// Takes the Jet connection string as it is. Like Jet, opening fails when the file is
        /// missing.
        /// </summary>
        public string ConnectionString
        {
            get { return m_strConnection; }
            set
            {
                DbConnectionStringBuilder csb = new DbConnectionStringBuilder();
                csb.ConnectionString = value;
                string strFile = ((string)csb["Data Source"]).Replace('\\', Path.DirectorySeparatorChar);
                Sqlite.ConnectionString = "Data Source=" + strFile + ";FailIfMissing=True";
                m_strConnection = value;
            }
        }

        public ConnectionState State
        {
            get { return Sqlite.State; }
        }

        public void Close()
        {
            Sqlite.Close();
        }
    }

    public class OleDbCommand
    {
        internal SqliteCommand Sqlite;
        private OleDbParameterCollection m_parameters;

        public OleDbCommand(string strSql, OleDbConnection conn)
        {
            Sqlite = new SqliteCommand(strSql, conn.Sqlite);
            m_parameters = new OleDbParameterCollection(Sqlite);
        }

        public OleDbParameterCollection Parameters
        {
            get { return m_parameters; }
        }
    }

    public class OleDbParameterCollection
    {
        private SqliteCommand m_cmd;

        internal OleDbParameterCollection(SqliteCommand cmd)
        {
            m_cmd = cmd;
        }

        /// <summary>
        /// The parameter takes its value from the row's column strSourceColumn when the adapter
        /// writes a row.
        /// </summary>
        public DbParameter Add(string strName, OleDbType eType, int nSize, string strSourceColumn)
        {
            DbType eDbType = DbType.String;
            switch (eType)
            {
                case OleDbType.Integer: eDbType = DbType.Int32; break;
                case OleDbType.Single: eDbType = DbType.Single; break;
                case OleDbType.Double: eDbType = DbType.Double; break;
                case OleDbType.Boolean: eDbType = DbType.Boolean; break;
            }
            SqliteParameter prm = new SqliteParameter(strName, eDbType, nSize, strSourceColumn);
            m_cmd.Parameters.Add(prm);
            return prm;
        }
    }

    public class OleDbDataAdapter
    {
        private SqliteDataAdapter m_adapter = new SqliteDataAdapter();
        private OleDbCommand m_cmdSelect = null;
        private OleDbCommand m_cmdInsert = null;
        private OleDbCommand m_cmdUpdate = null;
        private OleDbCommand m_cmdDelete = null;

        public MissingSchemaAction MissingSchemaAction
        {
            get { return m_adapter.MissingSchemaAction; }
            set { m_adapter.MissingSchemaAction = value; }
        }

        public OleDbCommand SelectCommand
        {
            get { return m_cmdSelect; }
            set { m_cmdSelect = value; m_adapter.SelectCommand = value.Sqlite; }
        }

        public OleDbCommand InsertCommand
        {
            get { return m_cmdInsert; }
            set { m_cmdInsert = value; m_adapter.InsertCommand = value.Sqlite; }
        }

        public OleDbCommand UpdateCommand
        {
            get { return m_cmdUpdate; }
            set { m_cmdUpdate = value; m_adapter.UpdateCommand = value.Sqlite; }
        }

        public OleDbCommand DeleteCommand
        {
            get { return m_cmdDelete; }
            set { m_cmdDelete = value; m_adapter.DeleteCommand = value.Sqlite; }
        }

        public int Fill(DataTable dataTable)
        {
            return m_adapter.Fill(dataTable);
        }

        /// <summary>
        /// Runs the insert, update or delete command for each added, changed or deleted row.
        /// </summary>
        public int Update(DataTable dataTable)
        {
            return m_adapter.Update(dataTable);
        }
    }
}
