// ===========================================================
//
// STAND-IN (remplaçant) du moteur Jet / Access (System.Data.OleDb)
//
// Jet et le provider OleDb de Windows ne sont pas disponibles ici
// (l'OleDb de Mono lève "OleDb is not implemented").
// Ces classes, compilées dans IxsaBex, prennent la place de celles
// de System.Data.OleDb avec uniquement les membres appelés par le projet.
// Le travail est fait par SQLite (Mono.Data.Sqlite) : une "Data Source"
// .mdb est un fichier SQLite, un fichier vide est une DB vide.
// Comme Jet : le texte est comparé sans la casse (COLLATE NOCASE), les dates
// #MM/dd/yyyy# sont lues, et une requête action enregistrée
// (CREATE PROCEDURE [nom] AS ...) est gardée dans la table cachée MSysProcedures.
//
// ===========================================================

using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public enum OleDbType
    {
        BigInt = 20,
        Boolean = 11,
        DBTimeStamp = 135,
        Decimal = 14,
        Double = 5,
        Integer = 3,
        VarChar = 200
    }

    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
        public static readonly Guid Columns = new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
        public static readonly Guid Views = new Guid("c8b5222b-5cf3-11ce-ade5-00aa0044773d");
    }

    public class OleDbException : ExternalException
    {
        // Erreur SQL de Jet (DB_E_ERRORSINCOMMAND) / table absente (DB_E_NOTABLE) / erreur générale (E_FAIL)
        public const int cstErreurSQL = -2147217900;
        public const int cstErreurTableAbsente = -2147217865;
        public const int cstErreurGenerale = -2147467259;

        /// <summary>
        /// The real OleDbException is sealed, derives from DbException and has no public
        /// constructor; here the code builds one directly, and ErrorCode returns the code passed
        /// in.
        /// </summary>
        public OleDbException(string strMessage_in, int intCode_in, Exception objInterne_in = null)
            : base(strMessage_in, objInterne_in)
        {
            HResult = intCode_in;
        }

        public override int ErrorCode { get { return HResult; } }
    }

    public class OleDbConnection : IDisposable
    {
        private readonly string strFichierDB;
        internal SqliteConnection AttSqlite { get; private set; }

        public OleDbConnection(string strConnection_in)
        {
            // Comme OleDb : si une clé est répétée, la dernière compte
            foreach (string strPartie in strConnection_in.Split(';'))
            {
                int intEgal = strPartie.IndexOf('=');
                // Only Data Source is read and Provider and every other key are ignored, while the
                // real OleDbConnection rejects a connection string that has no Provider.
                if (intEgal > 0 && strPartie.Substring(0, intEgal).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                    strFichierDB = strPartie.Substring(intEgal + 1).Trim();
            }
        }

        public void Open()
        {
            // A second Open on an open connection returns quietly in this stub, while the real
            // class throws InvalidOperationException.
            if (AttSqlite != null)
                return;
            // Jet ne crée pas de DB : un fichier absent est une erreur
            if (string.IsNullOrEmpty(strFichierDB) || !File.Exists(strFichierDB))
                throw new OleDbException("Could not find file '" + strFichierDB + "'.", OleDbException.cstErreurGenerale);
            AttSqlite = new SqliteConnection("Data Source=" + strFichierDB + ";Version=3;FailIfMissing=True;");
            AttSqlite.Open();
        }

        public void Close()
        {
            if (AttSqlite != null)
                AttSqlite.Dispose();
            AttSqlite = null;
        }

        public void Dispose()
        {
            Close();
        }

        public OleDbCommand CreateCommand()
        {
            return new OleDbCommand("", this);
        }

        public DataTable GetSchema(string strCollection_in)
        {
            return GetSchema(strCollection_in, null);
        }

        public DataTable GetSchema(string strCollection_in, string[] tblRestrictions_in)
        {
            // Any collection name other than Columns is answered as Tables here; the real
            // GetSchema knows many named collections and throws ArgumentException on an unknown
            // one.
            Guid guidSchema = strCollection_in == "Columns" ? OleDbSchemaGuid.Columns : OleDbSchemaGuid.Tables;
            return GetOleDbSchemaTable(guidSchema, tblRestrictions_in);
        }

        /// Restrictions OLE DB : { catalogue, schéma, nom de table, type (ou colonne) }
        public DataTable GetOleDbSchemaTable(Guid guidSchema_in, object[] tblRestrictions_in)
        {
            string strNomTable = DonnerRestriction(tblRestrictions_in, 2);
            DataTable dtSchema = new DataTable();
            // The rowsets here hold only TABLE_NAME and the few columns added below, unlike the
            // real ones, which also carry TABLE_CATALOG, TABLE_SCHEMA and more.
            dtSchema.Columns.Add("TABLE_NAME");

            DataTable dtMaster = new DataTable();
            using (SqliteCommand cmd = new SqliteCommand("SELECT name, type, sql FROM sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite_%' AND name <> '" + OleDbCommand.cstTableProcedures + "' ORDER BY name", AttSqlite))
            using (SqliteDataReader reader = cmd.ExecuteReader())
                dtMaster.Load(reader);
            IEnumerable<DataRow> lstObjets = dtMaster.Rows.Cast<DataRow>()
                .Where(r => strNomTable == null || string.Equals(r["name"].ToString(), strNomTable, StringComparison.OrdinalIgnoreCase));

            if (guidSchema_in == OleDbSchemaGuid.Columns)
            {
                string strNomColonne = DonnerRestriction(tblRestrictions_in, 3);
                dtSchema.Columns.Add("COLUMN_NAME");
                dtSchema.Columns.Add("DATA_TYPE");
                foreach (DataRow rowObjet in lstObjets)
                {
                    using (SqliteCommand cmd = new SqliteCommand("PRAGMA table_info([" + rowObjet["name"] + "])", AttSqlite))
                    using (SqliteDataReader reader = cmd.ExecuteReader())
                        while (reader.Read())
                            if (strNomColonne == null || string.Equals(reader["name"].ToString(), strNomColonne, StringComparison.OrdinalIgnoreCase))
                                dtSchema.Rows.Add(rowObjet["name"], reader["name"], reader["type"]);
                }
            }
            else if (guidSchema_in == OleDbSchemaGuid.Views)
            {
                dtSchema.Columns.Add("VIEW_DEFINITION");
                foreach (DataRow rowObjet in lstObjets.Where(r => r["type"].ToString() == "view"))
                    dtSchema.Rows.Add(rowObjet["name"], Regex.Replace(rowObjet["sql"].ToString(), @"^\s*CREATE\s+VIEW\s+(\[[^\]]*\]|\S+)\s+AS\s+", "", RegexOptions.IgnoreCase));
            }
            else
            {
                string strType = DonnerRestriction(tblRestrictions_in, 3);
                dtSchema.Columns.Add("TABLE_TYPE");
                foreach (DataRow rowObjet in lstObjets)
                {
                    string strTypeJet = rowObjet["type"].ToString() == "view" ? "VIEW" : "TABLE";
                    if (strType == null || strType == strTypeJet)
                        dtSchema.Rows.Add(rowObjet["name"], strTypeJet);
                }
            }
            return dtSchema;
        }

        private static string DonnerRestriction(object[] tblRestrictions_in, int intIndex_in)
        {
            if (tblRestrictions_in == null || tblRestrictions_in.Length <= intIndex_in || tblRestrictions_in[intIndex_in] == null)
                return null;
            return tblRestrictions_in[intIndex_in].ToString();
        }
    }

    public class OleDbParameter
    {
        public OleDbType OleDbType { get; set; }
        public object Value { get; set; }
    }

    public class OleDbParameterCollection : List<OleDbParameter>
    {
        public OleDbParameter AddWithValue(string strNom_in, object objValeur_in)
        {
            // The name is dropped and the type is always VarChar here. The real AddWithValue keeps
            // the parameter name and infers the type from the value. Parameters are bound by
            // position only.
            OleDbParameter param = new OleDbParameter { Value = objValeur_in, OleDbType = OleDbType.VarChar };
            Add(param);
            return param;
        }

        public OleDbParameter Add(string strNom_in, OleDbType typType_in)
        {
            OleDbParameter param = new OleDbParameter { OleDbType = typType_in };
            Add(param);
            return param;
        }
    }

    public class OleDbCommand : IDisposable
    {
        internal const string cstTableProcedures = "MSysProcedures";

        public string CommandText { get; set; }
        public CommandType CommandType { get; set; }
        public OleDbConnection Connection { get; set; }
        public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

        public OleDbCommand(string strSql_in, OleDbConnection connection_in)
        {
            CommandText = strSql_in;
            Connection = connection_in;
            CommandType = CommandType.Text;
        }

        public int ExecuteNonQuery()
        {
            return Executer(cmd => cmd.ExecuteNonQuery());
        }

        public object ExecuteScalar()
        {
            return OleDbDataReader.ConvertirValeur(Executer(cmd => cmd.ExecuteScalar()));
        }

        public OleDbDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public OleDbDataReader ExecuteReader(CommandBehavior behavior_in)
        {
            return Executer(cmd => new OleDbDataReader(cmd.ExecuteReader(behavior_in)));
        }

        public void Dispose() { }

        /// Traduire le SQL de Jet en SQL SQLite, lier les paramètres par position, attacher les DB "IN 'fichier'"
        private T Executer<T>(Func<SqliteCommand, T> fncExecution_in)
        {
            if (Connection == null || Connection.AttSqlite == null)
                throw new InvalidOperationException("ExecuteReader: Connection property has not been initialized or is not open.");

            List<string> lstAttachees = new List<string>();
            string strSql = CommandText;
            try
            {
                if (CommandType == CommandType.StoredProcedure)
                    strSql = DonnerRequeteEnregistree(CommandText.Trim('[', ']'));
                Match mtcProcedure = Regex.Match(strSql, @"^\s*CREATE\s+PROC(?:EDURE)?\s+(?:\[([^\]]+)\]|(\w+))\s+AS\s+(.+)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (mtcProcedure.Success)
                {
                    ExecuterSqlite("CREATE TABLE IF NOT EXISTS " + cstTableProcedures + " (Nom TEXT PRIMARY KEY COLLATE NOCASE, Requete TEXT)");
                    ExecuterSqlite("INSERT INTO " + cstTableProcedures + " VALUES (?, ?)", mtcProcedure.Groups[1].Value + mtcProcedure.Groups[2].Value, mtcProcedure.Groups[3].Value);
                    return default(T);
                }
                strSql = Regex.Replace(strSql, @"(\[[^\]]+\]|\w+)\s+IN\s+'([^']+)'", m =>
                {
                    string strAlias = "jetin" + lstAttachees.Count;
                    ExecuterSqlite("ATTACH DATABASE '" + m.Groups[2].Value.Replace("'", "''") + "' AS " + strAlias);
                    lstAttachees.Add(strAlias);
                    return strAlias + "." + m.Groups[1].Value;
                });
                strSql = TraduireSql(strSql);

                using (SqliteCommand cmd = new SqliteCommand(strSql, Connection.AttSqlite))
                {
                    foreach (OleDbParameter param in Parameters)
                        cmd.Parameters.Add(new SqliteParameter { Value = ConvertirParametre(param) });
                    return fncExecution_in(cmd);
                }
            }
            catch (SqliteException ex)
            {
                throw new OleDbException(ex.Message, ex.Message.Contains("no such table") ? OleDbException.cstErreurTableAbsente : OleDbException.cstErreurSQL, ex);
            }
            finally
            {
                foreach (string strAlias in lstAttachees)
                    ExecuterSqlite("DETACH DATABASE " + strAlias);
            }
        }

        private object ExecuterSqlite(string strSql_in, params object[] tblValeurs_in)
        {
            using (SqliteCommand cmd = new SqliteCommand(strSql_in, Connection.AttSqlite))
            {
                foreach (object objValeur in tblValeurs_in)
                    cmd.Parameters.Add(new SqliteParameter { Value = objValeur });
                return cmd.ExecuteScalar();
            }
        }

        /// Requête lancée par son nom : la requête action gardée dans MSysProcedures, sinon la vue (SELECT)
        private string DonnerRequeteEnregistree(string strNom_in)
        {
            object objRequete = null;
            if (Convert.ToInt32(ExecuterSqlite("SELECT count(*) FROM sqlite_master WHERE name = ?", cstTableProcedures)) > 0)
                objRequete = ExecuterSqlite("SELECT Requete FROM " + cstTableProcedures + " WHERE Nom = ?", strNom_in);
            return objRequete as string ?? "SELECT * FROM [" + strNom_in + "]";
        }

        /// Hors des littéraux '...' et des noms [...] : TOP n, NOW(), @@IDENTITY, paramètres @nom, COUNTER, #date#,
        /// et dans CREATE / ALTER TABLE, les colonnes texte comparées sans la casse
        private static string TraduireSql(string strSql_in)
        {
            string strLimite = "";
            bool blnDefinitionTable = Regex.IsMatch(strSql_in, @"^\s*(CREATE|ALTER)\s+TABLE\b", RegexOptions.IgnoreCase);
            string[] tblMorceaux = Regex.Split(strSql_in, @"('(?:[^']|'')*'|\[[^\]]*\])");
            for (int i = 0; i < tblMorceaux.Length; i += 2)
            {
                string strMorceau = tblMorceaux[i];
                strMorceau = Regex.Replace(strMorceau, @"\bSELECT\s+TOP\s+(\d+)\b", m => { strLimite = " LIMIT " + m.Groups[1].Value; return "SELECT"; }, RegexOptions.IgnoreCase);
                strMorceau = Regex.Replace(strMorceau, @"\bNOW\s*\(\s*\)", "(datetime('now','localtime'))", RegexOptions.IgnoreCase);
                strMorceau = Regex.Replace(strMorceau, @"@@IDENTITY", "last_insert_rowid()", RegexOptions.IgnoreCase);
                strMorceau = Regex.Replace(strMorceau, @"@\w+", "?");
                strMorceau = Regex.Replace(strMorceau, @"\b(COUNTER|AUTOINCREMENT)\b(\s+PRIMARY\s+KEY)?", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
                // #MM/dd/yyyy [HH:mm:ss]# : toujours dans l'ordre US, stocké comme les dates de SQLite
                strMorceau = Regex.Replace(strMorceau, @"#(\d{1,2}/\d{1,2}/\d{4}(?:\s+\d{1,2}:\d{2}(?::\d{2})?)?)#", m =>
                    "'" + DateTime.ParseExact(m.Groups[1].Value, new[] { "M/d/yyyy", "M/d/yyyy H:mm", "M/d/yyyy H:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.AllowInnerWhite).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'");
                if (blnDefinitionTable)
                    strMorceau = Regex.Replace(strMorceau, @"\b(TEXT|MEMO|CHAR|VARCHAR|LONGTEXT)\b(\s*\(\s*\d+\s*\))?", "$0 COLLATE NOCASE", RegexOptions.IgnoreCase);
                tblMorceaux[i] = strMorceau;
            }
            return string.Concat(tblMorceaux).TrimEnd().TrimEnd(';') + strLimite;
        }

        /// Comme OleDb : une chaîne donnée à un paramètre date est lue avec la culture courante (#dd/MM/yyyy HH:mm:ss#)
        private static object ConvertirParametre(OleDbParameter param_in)
        {
            object objValeur = param_in.Value ?? DBNull.Value;
            if (param_in.OleDbType == OleDbType.DBTimeStamp && objValeur is string)
                return DateTime.Parse(((string)objValeur).Trim('#'), CultureInfo.CurrentCulture);
            if (objValeur is bool)
                return (bool)objValeur ? 1 : 0;
            return objValeur;
        }
    }

    public class OleDbDataReader : IDisposable
    {
        private readonly SqliteDataReader reader;

        internal OleDbDataReader(SqliteDataReader reader_in)
        {
            reader = reader_in;
        }

        public int FieldCount { get { return reader.FieldCount; } }

        public object this[string strNom_in] { get { return GetValue(reader.GetOrdinal(strNom_in)); } }

        public bool Read()
        {
            return reader.Read();
        }

        public string GetName(int intIndex_in)
        {
            return reader.GetName(intIndex_in);
        }

        public object GetValue(int intIndex_in)
        {
            return ConvertirValeur(reader.GetValue(intIndex_in));
        }

        public Type GetFieldType(int intIndex_in)
        {
            Type typType = reader.GetFieldType(intIndex_in);
            return typType == typeof(long) ? typeof(int) : typType;
        }

        /// Colonnes ColumnName, DataType et IsLong (mémo), comme OleDb
        public DataTable GetSchemaTable()
        {
            DataTable dtSchema = new DataTable();
            dtSchema.Columns.Add("ColumnName", typeof(string));
            dtSchema.Columns.Add("DataType", typeof(Type));
            dtSchema.Columns.Add("IsLong", typeof(bool));
            for (int i = 0; i < reader.FieldCount; i++)
                dtSchema.Rows.Add(reader.GetName(i), GetFieldType(i), Regex.IsMatch(reader.GetDataTypeName(i), @"^(MEMO|LONGTEXT)\b", RegexOptions.IgnoreCase));
            return dtSchema;
        }

        public void Dispose()
        {
            reader.Dispose();
        }

        /// Jet n'a pas d'entier sur 64 bits : les entiers reviennent en Int32
        internal static object ConvertirValeur(object objValeur_in)
        {
            if (objValeur_in is long && (long)objValeur_in >= int.MinValue && (long)objValeur_in <= int.MaxValue)
                return (int)(long)objValeur_in;
            return objValeur_in ?? DBNull.Value;
        }
    }

    public class OleDbDataAdapter : IDisposable
    {
        public OleDbCommand SelectCommand { get; set; }

        public OleDbDataAdapter(string strSql_in, OleDbConnection connection_in)
        {
            SelectCommand = new OleDbCommand(strSql_in, connection_in);
        }

        public int Fill(DataTable dataTable_in)
        {
            int intNbrLignes = 0;
            using (OleDbDataReader reader = SelectCommand.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                    if (!dataTable_in.Columns.Contains(reader.GetName(i)))
                        dataTable_in.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                while (reader.Read())
                {
                    DataRow row = dataTable_in.NewRow();
                    for (int i = 0; i < reader.FieldCount; i++)
                        row[reader.GetName(i)] = reader.GetValue(i);
                    dataTable_in.Rows.Add(row);
                    intNbrLignes++;
                }
            }
            return intNbrLignes;
        }

        public void Dispose() { }
    }
}
