// ===========================================================
//
// STAND-IN (remplaçant) du catalogue ADOX (bibliothèque COM Windows)
//
// ADOX n'est pas disponible ici. Ce Catalog fait le travail par les
// mêmes appels System.Data.OleDb que ClDB (voir stubs/OleDb), sur la
// chaîne de connexion reçue : suppression de colonne, lecture et
// ajout de requêtes (vues).
//
// ===========================================================

using System;
using System.Data;
using System.Data.OleDb;
using System.Runtime.InteropServices;

namespace ADOX
{
    public class Catalog
    {
        private string strConnection = "";

        public void let_ActiveConnection(object objConnection_in)
        {
            strConnection = objConnection_in.ToString();
        }

        public Tables Tables { get { return new ClTables(strConnection); } }

        public Views Views { get { return new ClViews(strConnection); } }

        internal static int ExecuterSQL(string strConnection_in, string strSql_in)
        {
            using (OleDbConnection conn = new OleDbConnection(strConnection_in))
            {
                conn.Open();
                using (OleDbCommand cmd = new OleDbCommand(strSql_in, conn))
                    return cmd.ExecuteNonQuery();
            }
        }

        private class ClTables : Tables
        {
            private readonly string strConnection;
            public ClTables(string strConnection_in) { strConnection = strConnection_in; }
            /// <summary>
            /// The key is compared by its text as a table name. ADOX also accepts an ordinal, but
            /// here a number selects a table of that name.
            /// </summary>
            public Table this[object Item] { get { return new ClTable(strConnection, Item.ToString()); } }
        }

        private class ClTable : Table, Columns
        {
            private readonly string strConnection;
            private readonly string strNomTable;
            public ClTable(string strConnection_in, string strNomTable_in) { strConnection = strConnection_in; strNomTable = strNomTable_in; }
            public Columns Columns { get { return this; } }
            public void Delete(object Item)
            {
                ExecuterSQL(strConnection, "ALTER TABLE [" + strNomTable + "] DROP COLUMN [" + Item + "]");
            }
        }

        private class ClViews : Views
        {
            private readonly string strConnection;
            public ClViews(string strConnection_in) { strConnection = strConnection_in; }

            /// Requête absente : COMException, comme ADOX
            public View this[object Item]
            {
                get
                {
                    using (OleDbConnection conn = new OleDbConnection(strConnection))
                    {
                        conn.Open();
                        // The key is matched by name only. ADOX also accepts an ordinal index, but
                        // here a number finds only a view with that name.
                        foreach (DataRow row in conn.GetOleDbSchemaTable(OleDbSchemaGuid.Views, null).Rows)
                            if (string.Equals(row["TABLE_NAME"].ToString(), Item.ToString(), StringComparison.OrdinalIgnoreCase))
                                return new ClView { Name = row["TABLE_NAME"].ToString(), Command = row["VIEW_DEFINITION"].ToString() };
                    }
                    throw new COMException("Item cannot be found in the collection corresponding to the requested name or ordinal.", unchecked((int)0x800A0CC1));
                }
            }

            public void Append(string Name, object Command)
            {
                // Command's text is inserted straight into the SQL. ADOX expects an ADO Command
                // object.
                ExecuterSQL(strConnection, "CREATE VIEW [" + Name + "] AS " + Command);
            }
        }

        private class ClView : View
        {
            public object Command { get; set; }
            public string Name { get; set; }
        }
    }
}
