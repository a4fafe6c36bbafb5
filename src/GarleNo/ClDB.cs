using ADOX;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace GarleNo
{
    /// <summary>
    /// Static helpers over Jet/Access databases. The current DB is process-wide state in
    /// AttPathEtNomDB, shared by every caller. The class must stay static and non-generic for
    /// CompleterAvecAttributs to remain an extension method.
    /// </summary>
    public static class ClDB
    {

        // NE PAS MODIFIER 
        public const string cstConnectionDansPath = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=";
        public const string cstConnectionPassword = ";Jet OLEDB:Database Password =DB_PASSWORD_PLACEHOLDER";


        public static string AttPathSoftAccess = "";
        //autre DB....
        public const string cstDBGEACPEONS = "BRINEBEX_CPEONS.mdb";
        public const string cstDBGEAEcole = "BRINEBEX_Ecole.mdb";
        public const string cstDBGEALocal = "BRINEBEX_Local.mdb";
        /// <summary>
        /// This holds a wildcard, so it serves as a file-search pattern, not a file name.
        /// </summary>
        public const string cstDBGIPS = "ec*.mdb";
        public static bool AttBlnRechercheAnneeInferieureDemandee = false;
        public static bool AttBlnRechercheAnneeSuperieureDemandee = false;
        public static bool AttBlnRechercheAutomatique = false;
        public const string cstDBGIPS252026 = "ec252026.mdb";
        public const string cstDBGIPS242025 = "ec242025.mdb";
        public const string cstDBGIPS232024 = "ec232024.mdb";
        public const string cstDBGIPS222023 = "ec222023.mdb";
        public const string cstDBGIPS212022 = "ec212022.mdb";
        public const string cstDBGIPS202021 = "ec202021.mdb";
        public const string cstDBGIPS192020 = "ec192020.mdb";
        public const string cstDBGIPS182019 = "ec182019.mdb";
        public const string cstDBGIPS172018 = "ec172018.mdb";
        public const string cstDBLogSIEL = "Log_SIEL.mdb";
        public const string cstDBFormationSIEL = "QT_SIEL.siel";
        public const string cstJoctan = "DB_PASSWORD_PLACEHOLDER";

        // Colonnes de la table d'analyse des colonnes
        public const string cstAnalyseDB = "DB";
        public const string cstAnalyseTable = "Table";
        public const string cstAnalyseColonne = "Colonnne";
        public const string cstAnalyseStatut = "Statut";
        public const string cstAnalyseNombreUnique = "Unique";
        public const string cstAnalyseValeurMinimum = "Mininimum";
        public const string cstAnalyseValeurMaximum = "Maximum";

        // Statuts d'analyse des colonnes
        public const string cstStatutColonneInexistante = "Inexistante";
        public const string cstStatutColonneUneValeur = "1 valeur";
        public const string cstStatutColonnePlusieursValeurs = "Plusieurs valeurs";
        public const string cstStatutColonneVide = "Vide";

        // Statuts de création de requête
        public const string cstStatutRequeteCreee = "CREA_OK";
        public const string cstStatutRequeteCreationAvecErreur = "CREA_KO";
        public const string cstStatutRequeteDejaPresente = "CREA_INUTILE";

        /// <summary>
        /// Full path of the current DB file. "" means no DB is selected; the properties below then
        /// return "", and AttConnection is the provider prefix alone.
        /// </summary>
        public static string AttPathEtNomDB = "";
        // (Public) - Donner le path ET nom de la DB LogSIEL (Ajouter un \)
        public static string AttPathEtNomDBLogSIEL { get { return (AttPathDBAvecSlash + cstDBLogSIEL); } }
        public static string AttPathEtNomDBFormationSIEL { get { return (AttPathDBAvecSlash + cstDBFormationSIEL); } }

        // (Public) - Donner le path de la DB
        public static string AttPathDB
        {
            get
            {
                if (AttPathEtNomDB != "")
                {
                    return Path.GetDirectoryName(AttPathEtNomDB);
                }
                return "";
            }
        }

        public static string AttPathDBAvecSlash 
        { 
            get 
            {
                // Appends "/" rather than "\", which Windows accepts as well. An empty path stays
                // empty, so AttPathEtNomDBLogSIEL then becomes the bare file name, resolved
                // against the current directory.
                if (AttPathDB.EndsWith("\\") || AttPathDB.EndsWith("/") || AttPathDB == "")
                {
                    return AttPathDB;
                }
                return (AttPathDB + "/"); 
            }
        }

        // (Public) - Donner le nom de la DB
        public static string AttNomDB
        {
            get
            {
                if (AttPathEtNomDB != "")
                {
                    return Path.GetFileName(AttPathEtNomDB);
                }
                return "";
            }
        }

        // (Public) - Donner l'année scolaire DB
        public static string AttAnneScolaireDB_9Positions
        {
            get
            {
                if (AttPathEtNomDB != "")
                {
                    // The year is read from the file name itself: "ec242025.mdb" gives "20" + "24"
                    // + "-" + "2025" = "2024-2025". A name shorter than 8 characters throws
                    // ArgumentOutOfRangeException.
                    return ("20" + AttNomDB.Substring(2,2) + "-" + AttNomDB.Substring(4,4));
                }
                return "";
            }
        }

        // (Public) - Donner l'année scolaire DB sur 4 positions 
        public static string AttAnneScolaireDB_4Positions
        {
            get
            {
                if (AttPathEtNomDB != "")
                {
                    // "ec242025.mdb" gives "2024".
                    return ("20"+AttNomDB.Substring(2,2));
                }
                return "";
            }
        }

        // (Public) - Donner le path ET nom de la DB avec Connection
        public static string AttConnection
        {
            get
            {
                return (cstConnectionDansPath + AttPathEtNomDB);
            }
        }

        // (Public) - Donner le path ET nom de la DB avec Connection
        public static string AttConnectionAnneeInferieure
        {
            get
            {
                // Unlike AttPathEtNomDBAnneeInferieure, there is no check for an empty
                // AttPathEtNomDB here.
                ClFichier clFichier = new ClFichier("", AttPathEtNomDB);
                clFichier.ModifierAnneeFichierDB(-1);
                return (cstConnectionDansPath + clFichier.attNomFichier);
            }
        }

        // (Public) - Donner le path ET nom de la DB
        public static string AttPathEtNomDBAnneeInferieure
        {
            get
            {
                if (AttPathEtNomDB != "")
                {
                    ClFichier clFichier = new ClFichier("", AttPathEtNomDB);
                    clFichier.ModifierAnneeFichierDB(-1);
                    return (clFichier.attNomFichier);
                }
                return "";
            }
        }

        // (Public) - Donner le path ET nom de la DB
        public static string AttConnectionAnneeSuperieure
        {
            get
            {
                ClFichier clFichier = new ClFichier("", AttPathEtNomDB);
                clFichier.ModifierAnneeFichierDB(+1);
                return (cstConnectionDansPath + clFichier.attNomFichier);
            }
        }

        // (Public) - Donner le path ET nom de la DB de LogSIEL avec Connection
        public static string AttConnectionLogSIEL
        {
            get
            {
                return (cstConnectionDansPath + AttPathEtNomDBLogSIEL);
            }
        }

        // (Public) - Donner l'annee du début d'année de la DB, sous forme de string
        public static string AttAnneeDebutDB
        {
            get
            {
                Regex regex = new Regex(@"\d+");
                // Works on the full path and reads the two characters that start 10 from the end.
                // The name must therefore end in six digits plus ".mdb": "...\ec242025.mdb" gives
                // "24", then "2024". Twelve characters is the length of such a name alone.
                if (AttPathEtNomDB.Length >= 12)
                {
                    string strAnnee = AttPathEtNomDB.Substring(AttPathEtNomDB.Length - 10, 2);
                    if (regex.IsMatch(strAnnee))
                    {
                        int intValeur = int.Parse(strAnnee);
                        return ("20" + intValeur.ToString());
                    }
                    else
                    {
                        return ("");
                    }

                }
                else
                {
                    return "";
                }
            }     

        }


        // (Public) - Donner l'annee de la fin d'année de la DB, sous forme de string
        public static string AttAnneeFinDB
        {
            get
            {
                Regex regex = new Regex(@"\d+");
                if (AttPathEtNomDB.Length >= 12)
                {
                    string strAnnee = AttPathEtNomDB.Substring(AttPathEtNomDB.Length - 10, 2);
                    if (regex.IsMatch(strAnnee))
                    {
                        // Takes the same two digits plus one, so "24" gives "2025".
                        int intValeur = int.Parse(strAnnee) + 1;
                        return ("20" + intValeur.ToString());
                    }
                    else
                    {
                        return ("");
                    }
                }
                else
                {
                    return "";
                }
            }

        }

        // (Public) - Donner l'année précédente de début de l'année DB
        public static string AttAnneePrecedenteDebut
        {
            get
            {
                // int.Parse("") throws FormatException when AttAnneeDebutDB found no year.
                return (int.Parse( AttAnneeDebutDB) - 1).ToString();
            }
        }

        /// <summary>
        /// Copies the columns of row into the public writable properties of obj that carry
        /// [Column], matched by the attribute's Name. [NotMapped] properties and names absent from
        /// the row are skipped. Properties come from typeof(T), so those declared only on a type
        /// derived from T are ignored.
        /// </summary>
        public static void CompleterAvecAttributs<T>(this T obj, DataRow row)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            if (row == null) throw new ArgumentNullException(nameof(row));

            var props = typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public);

            foreach (var prop in props)
            {
                if (!prop.CanWrite) continue; // skip si pas de setter
                if (prop.GetCustomAttribute<NotMappedAttribute>() != null) continue; // skip si pas mappé
                var colAttr = prop.GetCustomAttribute<ColumnAttribute>();
                if (colAttr == null) continue; // skip si pas de [Column]

                string colName = colAttr.Name;

                if (!row.Table.Columns.Contains(colName))
                    continue; // si la colonne n'existe pas dans le DataRow → skip

                object value = row[colName];

                if (value == DBNull.Value)
                {
                    // Reflection turns null into the default of a non-nullable value type, so a
                    // NULL read into an int property sets it to 0.
                    prop.SetValue(obj, null);
                    continue;
                }

                // Conversion automatique si besoin
                var targetType = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;

                try
                {
                    var safeValue = Convert.ChangeType(value, targetType);
                    prop.SetValue(obj, safeValue);
                }
                catch (Exception ex)
                {
                    // A conversion failure stops the whole fill and names the column in the
                    // message. Properties set before it keep their new values.
                    throw new InvalidOperationException(
                        $"Erreur conversion colonne '{colName}' vers '{prop.PropertyType.Name}'", ex);
                }
            }
        }



        // (public )- Insérer user avec attributs
        public static bool InsertAvecAttributs<T>(T obj, string strTableNom_in, OleDbConnection connectionDB)
        {
            // Builds the INSERT from the [Column] properties of T, skipping [NotMapped] and
            // [InsertIgnore]. The caller owns the connection, which must be open. Exceptions reach
            // the caller, so true is the only value returned.
            var props = typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public);

            List<string> columns = new List<string>();
            List<string> valuesPlaceholders = new List<string>();
            OleDbCommand command = connectionDB.CreateCommand();

            foreach (var prop in props)
            {
                if (!prop.CanRead) continue;
                if (prop.GetCustomAttribute<NotMappedAttribute>() != null) continue;
                if (prop.GetCustomAttribute<InsertIgnoreAttribute>() != null) continue;

                var colAttr = prop.GetCustomAttribute<ColumnAttribute>();
                if (colAttr == null) continue;

                string colName = colAttr.Name;

                columns.Add(colName);
                // The column name, the "?" marker and the parameter are added in the same pass,
                // which keeps them aligned for positional binding.
                valuesPlaceholders.Add("?");

                // Null properties are sent as DBNull.Value.
                object value = prop.GetValue(obj) ?? DBNull.Value;

                var param = command.Parameters.Add("?", GetOleDbType(prop.PropertyType));
                // Only a non-nullable DateTime takes this path; a DateTime? property is passed
                // through unchanged.
                if (prop.PropertyType == typeof(DateTime))
                {
                    DateTime date = (DateTime)value;
                    param.Value = new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second); // à la seconde, sans passer par un texte dépendant de la culture
                }
                else
                {
                    param.Value = value;
                }


            }

            if (!columns.Any()) throw new InvalidOperationException("Aucune colonne à insérer");

            command.CommandText = $"INSERT INTO {strTableNom_in} ({string.Join(",", columns)}) VALUES ({string.Join(",", valuesPlaceholders)})";

            command.ExecuteNonQuery();

            return true;
        }

        // (public )- Mettre à jour user avec attributs
        public static bool UpdateAvecAttributs<T>(T obj, string strTableNom_in, OleDbConnection connectionDB)
        {
            // [Where] properties form the WHERE clause and are never skipped by [UpdateIgnore];
            // all other mapped properties form the SET list. Any error, including the absence of a
            // [Where] property, is reported through ClDebug and turns into false. The caller owns
            // the connection, which must be open.
            var props = typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public);

            List<string> setClauses = new List<string>();
            List<string> whereClauses = new List<string>();
            // WHERE values are held back because OleDb binds by position: they must follow every
            // SET parameter.
            List<object> whereValeurs = new List<object>();
            OleDbCommand command = connectionDB.CreateCommand();

            try
            {
                foreach (var prop in props)
                {
                    if (!prop.CanRead) continue;
                    if (prop.GetCustomAttribute<NotMappedAttribute>() != null) continue;

                    var colAttr = prop.GetCustomAttribute<ColumnAttribute>();
                    if (colAttr == null) continue;

                    string colName = colAttr.Name;
                    object value = prop.GetValue(obj) ?? DBNull.Value;

                    if (prop.GetCustomAttribute<WhereAttribute>() != null)
                    {
                        whereClauses.Add($"{colName} = ?");
                        whereValeurs.Add(value);
                    }
                    else
                    {
                        if (prop.GetCustomAttribute<UpdateIgnoreAttribute>() != null) continue;
                        setClauses.Add($"{colName} = ?");
                        command.Parameters.AddWithValue("?", value);
                    }
                }

                if (!whereClauses.Any()) throw new InvalidOperationException("Aucune colonne pour le WHERE");
                whereValeurs.ForEach(valeur => command.Parameters.AddWithValue("?", valeur)); // paramètres du WHERE après ceux du SET

                command.CommandText = $"UPDATE {strTableNom_in} SET {string.Join(",", setClauses)} WHERE {string.Join(" AND ", whereClauses)}";
                command.ExecuteNonQuery();

                return true;
            }
            catch (Exception ex)
            {
                ClDebug.GererErreur(ex, "DB 395", "UpdateAvecAttributs", "Try-catch - lors de l'update de " + strTableNom_in + " [" + ex.Message + "]");
                return false;
            }

        }

        // (private)  - Trouver le type DB à partir de type
        private static OleDbType GetOleDbType(Type type)
        {
            // Nullable<T> maps like T. Types not listed, such as short, float, byte or an enum,
            // are sent as VarChar.
            type = Nullable.GetUnderlyingType(type) ?? type;

            if (type == typeof(int)) return OleDbType.Integer;
            if (type == typeof(long)) return OleDbType.BigInt;
            if (type == typeof(string)) return OleDbType.VarChar;
            if (type == typeof(DateTime)) return OleDbType.DBTimeStamp; // pour DateTime officie bien
            if (type == typeof(bool)) return OleDbType.Boolean;
            if (type == typeof(decimal)) return OleDbType.Decimal;
            if (type == typeof(double)) return OleDbType.Double;

            return OleDbType.VarChar; // fallback safe
        }




        // ########  REQUETE GENERIQUE ########
        public static int GestionRequeteGenerique(
    string strQuestion_in,
    string strConcept_in,
    string strTable_in,
    string strCondition_in,
     string strSQLMiseAJour,
     string strConnectionDB_in = "",
    bool blnCompterAvecPopup_in = true,
    bool blnCompterSansPopup_in = false,
    bool blnUpdateAvecPopup_in = true,
    bool blnUpdateSansPopup_in = false)
        {
            // Counts the rows matching strCondition_in, optionally asks for confirmation, then
            // runs the UPDATE. Here strConnectionDB_in is a database file path, not a connection
            // string; the provider prefix is added below. When an update was requested, returns
            // the updated count; otherwise returns the counted rows. It returns 0 on error, when
            // the user declines, and when nothing matches.
            int intNbValeurAvecCompter = 0;
            int intNbValeurAvecUpdate = 0;
            string strRequete = "";
            int intNbrRecords = 0;
            // Starts at Yes so that the update proceeds when no confirmation popup is shown.
            DialogResult result = DialogResult.Yes;

            if (string.IsNullOrEmpty(strConnectionDB_in))
            {
                strConnectionDB_in = AttPathEtNomDB;
            }

            // ➤ Étape 1 : Compter les enregistrements concernés
            if (blnCompterAvecPopup_in | blnCompterSansPopup_in)
            {
                strRequete = "SELECT count(*) FROM " + strTable_in + " WHERE " + strCondition_in;

                try
                {
                    using (OleDbConnection conn = new OleDbConnection(cstConnectionDansPath + strConnectionDB_in))
                    {
                        conn.Open();
                        using (OleDbCommand cmd = new OleDbCommand(strRequete, conn))
                        {
                            // The unboxing cast needs the count to come back as an Int32.
                            intNbrRecords = (int)cmd.ExecuteScalar();
                        }
                    }
                    intNbValeurAvecCompter = intNbrRecords;
                    if (blnCompterAvecPopup_in)
                    {
                        result = ClMessage.AfficherQuestion(strQuestion_in + "\n(" + intNbrRecords.ToString() + " " + strConcept_in + " va/vont être impactés)");
                    }
                }
                catch (Exception ex)
                {
                    ClDebug.GererErreur(ex, "DB 311", "GestionRequeteGenerique", "Try-catch - Prbl lors du count :  \"" + strRequete + "\" [" + ex.Message + "]");
                    return 0;
                }
            }

            // ➤ Étape 2 : Exécuter l'UPDATE
            if ((blnUpdateAvecPopup_in | blnUpdateSansPopup_in) && result == DialogResult.Yes)
            {
                strRequete = " UPDATE " + strTable_in + " SET ";
                strRequete += strSQLMiseAJour;
                strRequete = strRequete + " WHERE " + strCondition_in;
                try
                {
                    // When counting was done and found 0 rows, the UPDATE is skipped; without
                    // counting, it always runs.
                    if (intNbrRecords > 0 || ((!blnCompterAvecPopup_in & !blnCompterSansPopup_in)))
                    {
                        using (OleDbConnection conn = new OleDbConnection(cstConnectionDansPath + strConnectionDB_in))
                        {
                            conn.Open();
                            intNbrRecords = 0;
                            using (OleDbCommand cmd = new OleDbCommand(strRequete, conn))
                            {
                                intNbrRecords = cmd.ExecuteNonQuery();
                            }
                        }
                        intNbValeurAvecUpdate = intNbrRecords;
                        if (blnUpdateAvecPopup_in)
                        {
                            ClMessage.AfficherMessageOKInformatif(intNbrRecords.ToString() + " " + strConcept_in + " a/ont été mis à jours.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ClDebug.GererErreur(ex, "DB 363", "GestionRequeteGenerique", "Try-catch - Prbl lors de l'update :  \"" + strRequete + "\" [" + ex.Message + "]");
                    return 0;
                }
            }

            if (blnUpdateAvecPopup_in | blnUpdateSansPopup_in)
            {
                return intNbValeurAvecUpdate;
            }
            else
            {
                return intNbValeurAvecCompter;
            }


        }


        /// <summary>
        /// Unlike GestionRequeteGenerique, strConnectionDB_in here is a full connection string.
        /// Returning -1 on error lets callers tell a failure from a count of 0.
        /// </summary>
        public static int CompterAvecRequeteGenerique(string strTable_in, string strCondition_in, string strConnectionDB_in="")
        {
            int intCompter = 0;
            string strRequete = "SELECT count(*) FROM " + strTable_in + " WHERE " + strCondition_in;

            try
            {
                if (string.IsNullOrEmpty(strConnectionDB_in))
                {
                    strConnectionDB_in = AttConnection;
                }

                using (OleDbConnection conn = new OleDbConnection(strConnectionDB_in))
                {
                    conn.Open();
                    using (OleDbCommand cmd = new OleDbCommand(strRequete, conn))
                    {
                        intCompter = (int)cmd.ExecuteScalar();
                    }
                }
                return intCompter;
            }
            catch (Exception ex)
            {
                ClDebug.GererErreur(ex, "DB 386", "CompterAvecRequeteGenerique", "Try-catch - Prbl lors du count :  \"" + strRequete + "\" [" + ex.Message + "]");
                return -1;
            }
        }

        /// <summary>
        /// Fills the three ref strings with the distinct values of two key columns and a details
        /// column, one value per line. Values are appended to what the strings already hold, so
        /// pass "" to start empty; a null string makes Split throw and the method returns -1. For
        /// example, rows (A,1,x) and (A,2,x) give "A", "1" + NewLine + "2" and "x". Returns the row
        /// count, not the number of distinct values.
        /// </summary>
        public static int SelectAvecRequeteGenerique(string strTable_in, string strNomColonneCle01_in, string strNomColonneCle02_in, string strNomColonnesDetails_in, string strCondition_in, ref string strResultatCle01_out,  ref string strResultatCle02_out, ref string strResultatDetails_out, string strConnectionDB_in="")
        {
            string strRequete = "SELECT " + strNomColonneCle01_in + " AS COL_CLE_01, " + strNomColonneCle02_in + " AS COL_CLE_02, " + strNomColonnesDetails_in + " AS COL_DETAILS FROM " + strTable_in + " WHERE " + strCondition_in;
            DataTable dtResult = new DataTable();

            try
            {
                if (string.IsNullOrEmpty(strConnectionDB_in))
                {
                    strConnectionDB_in = AttConnection;
                }

                using (OleDbConnection conn = new OleDbConnection(strConnectionDB_in))
                {
                    conn.Open();
                    using (OleDbDataAdapter adapter = new OleDbDataAdapter(strRequete, conn))
                    {
                        adapter.Fill(dtResult);

                    }
                    conn.Close();
                    foreach (DataRow dr in dtResult.Rows)
                    {
                        // A NULL column becomes "" through DBNull.ToString.
                        string col1 = dr["COL_CLE_01"].ToString();
                        string col2 = dr["COL_CLE_02"].ToString();
                        string col3 = dr["COL_DETAILS"].ToString();

                        if (strResultatCle01_out == "")
                        {
                            strResultatCle01_out += col1;
                        }
                        else if (!strResultatCle01_out.Split(new[] { Environment.NewLine }, StringSplitOptions.None).Contains(col1))
                        {
                            strResultatCle01_out += Environment.NewLine + col1;
                        }

                        if (strResultatCle02_out == "")
                        {
                            strResultatCle02_out += col2;
                        }
                        else if (!strResultatCle02_out.Split(new[] { Environment.NewLine }, StringSplitOptions.None).Contains(col2))
                        {
                            strResultatCle02_out += Environment.NewLine + col2;
                        }

                        if (strResultatDetails_out == "")
                        {
                            strResultatDetails_out += col3;
                        }
                        else if (!strResultatDetails_out.Split(new[] { Environment.NewLine }, StringSplitOptions.None).Contains(col3))
                        {
                            strResultatDetails_out += Environment.NewLine + col3;
                        }

                    }
                }

                return dtResult.Rows.Count;
            }
            catch (Exception ex)
            {
                ClDebug.GererErreur(ex, "DB 468", "SelectAvecRequeteGenerique", "Try-catch - Prbl lors du count :  \"" + strRequete + "\" [" + ex.Message + "]");
                return -1;
            }
        }

        /// <summary>
        /// On failure, the returned table is the one Fill was writing into, so an empty table does
        /// not prove that the query matched nothing.
        /// </summary>
        public static DataTable SelectAvecRequeteGenerique(string strRequete_in, string strConnectionDB_in = "")
        {
            DataTable dtResult = new DataTable();

            try
            {
                if (string.IsNullOrEmpty(strConnectionDB_in))
                {
                    strConnectionDB_in = AttConnection;
                }

                using (OleDbConnection conn = new OleDbConnection(strConnectionDB_in))
                {
                    conn.Open();
                    using (OleDbDataAdapter adapter = new OleDbDataAdapter(strRequete_in, conn))
                    {
                        adapter.Fill(dtResult);

                    }
                    conn.Close();
                    return dtResult;
                }

            }
            catch (Exception ex)
            {
                ClDebug.GererErreur(ex, "DB 593", "SelectAvecRequeteGenerique", "Try-catch - Prbl lors du count :  \"" + strRequete_in + "\" [" + ex.Message + "]");
                return dtResult;
            }
        }

        public static int SelectAvecRequeteCount(string strRequete_in, string strConnectionDB_in = "")
        {
            try
            {
                if (string.IsNullOrEmpty(strConnectionDB_in))
                {
                    strConnectionDB_in = AttConnection;
                }

                Int32 count = 0;

                using (OleDbConnection conn = new OleDbConnection(strConnectionDB_in))
                {
                    using (OleDbCommand cmd = new OleDbCommand(strRequete_in, conn))
                    {
                        conn.Open();
                        // Convert.ToInt32 accepts any numeric scalar. A null result gives 0; a
                        // DBNull throws and lands in the catch, which also returns 0.
                        count = Convert.ToInt32(cmd.ExecuteScalar());
                    }
                }

                return count;
            }
            catch (Exception ex)
            {
                ClDebug.GererErreur(ex, "DB 635", "SelectAvecRequeteCount", "Try-catch - Prbl lors du count :  \"" + strRequete_in + "\" [" + ex.Message + "]");
                return 0;
            }
        }

        /// <summary>
        /// The default connection is the same as AttConnection. This method never throws; the
        /// outcome is in the return value and strMessage_out.
        /// </summary>
        public static bool ExecuterSQLGenerique(ref string strMessage_out,string strRequete_in, string strConnectionDB_in = "")
        {
            int intRecordCount = 0;

            try
            {
                if (string.IsNullOrEmpty(strConnectionDB_in))
                {
                    strConnectionDB_in = cstConnectionDansPath + AttPathEtNomDB;
                }

                using (OleDbConnection conn = new OleDbConnection(strConnectionDB_in))
                {
                    conn.Open();
                    intRecordCount = 0;
                    using (OleDbCommand cmd = new OleDbCommand(strRequete_in, conn))
                    {
                        intRecordCount = cmd.ExecuteNonQuery();
                    
                    }
                }
                strMessage_out=string.Format("SQL OK : {0} records impactés", intRecordCount);
                return true;

            }
            catch (Exception ex)
            {
                strMessage_out = "Problème avec l'ordre SQL " + strRequete_in + " : " + ex.Message;
                return false;
            }
        }


        public static int InsertDBRequeteGenerique(string strTable_in, string strColonneINSERT_in, string strValeurINSERT_in, string strConnectionDB_in = "", bool blnRecupererNoAutoIncremente = false)
        {
            string strIgnore="";
            return InsertDBRequeteGenerique(ref strIgnore, strTable_in, strColonneINSERT_in, strValeurINSERT_in, strConnectionDB_in,blnRecupererNoAutoIncremente, true);
        }

        /// <summary>
        /// With blnRecupererNoAutoIncremente, returns the AutoNumber given to the new row;
        /// otherwise returns the affected row count. Returns 0 on error. Passing false for
        /// blnGererErreur leaves reporting to the caller through strMessage_out; the first overload
        /// always reports through ClDebug.
        /// </summary>
        public static int InsertDBRequeteGenerique(ref string strMessage_out, string strTable_in, string strColonneINSERT_in, string strValeurINSERT_in, string strConnectionDB_in = "", bool blnRecupererNoAutoIncremente = false, bool blnGererErreur = true)
        {
            int intAffecte = 0;
            int intRetour = 0;

            string strRequete = " INSERT INTO " + strTable_in + " (" + strColonneINSERT_in + ") VALUES(" + strValeurINSERT_in+ ")";

            try
            {
                if (string.IsNullOrEmpty(strConnectionDB_in))
                {
                    strConnectionDB_in = cstConnectionDansPath + AttPathEtNomDB;
                }
                using (OleDbConnection conn = new OleDbConnection(strConnectionDB_in))
                {
                    conn.Open();
                    intAffecte = 0;
                    using (OleDbCommand cmd = new OleDbCommand(strRequete, conn))
                    {
                        intAffecte = cmd.ExecuteNonQuery();
                        if (blnRecupererNoAutoIncremente)
                        {
                            // @@IDENTITY is scoped to the connection, so it must run on this same
                            // open connection right after the INSERT.
                            cmd.CommandText = "SELECT @@IDENTITY";
                            intRetour = Convert.ToInt32(cmd.ExecuteScalar());
                        }
                        else
                        {
                            intRetour = intAffecte;
                        }
                    }
                    return intRetour;
                }




            }
            catch (Exception ex)
            {
                strMessage_out = "Try-catch - Prbl lors de l'update :  \"" + strRequete + "\" [" + ex.Message + "]";
                if (blnGererErreur)
                {
                    ClDebug.GererErreur(ex, "DB 602", "InsertDBRequeteGenerique", strMessage_out);
                }
                return 0;
            }
           
        }

        /// <summary>
        /// 0 is returned both on error and when no row matches.
        /// </summary>
        public static int UpdateDBRequeteGenerique(string strTable_in, string strCondition_in, string strColonneUPDATE_in, string strConnectionDB_in = "")
        {
            int intAffecte = 0;

            string strRequete = " UPDATE " + strTable_in + " SET ";
            strRequete += strColonneUPDATE_in;
            strRequete = strRequete + " WHERE " + strCondition_in;

            try
            {
                if (string.IsNullOrEmpty(strConnectionDB_in))
                {
                    strConnectionDB_in = cstConnectionDansPath + AttPathEtNomDB;
                }
                using (OleDbConnection conn = new OleDbConnection(strConnectionDB_in))
                {
                    conn.Open();
                    intAffecte = 0;
                    using (OleDbCommand cmd = new OleDbCommand(strRequete, conn))
                    {
                        intAffecte = cmd.ExecuteNonQuery();
                    }
                    return intAffecte;
                }




            }
            catch (Exception ex)
            {
                ClDebug.GererErreur(ex, "DB 519", "UpdateDBRequeteGenerique", "Try-catch - Prbl lors de l'update :  \"" + strRequete + "\" [" + ex.Message + "]");
                return 0;
            }
        }

        /// <summary>
        /// There is no try/catch here, so open and execution errors reach the caller, unlike in the
        /// sibling methods.
        /// </summary>
        public static int DeleteRequeteGenerique(string strTable_in, string strCondition_in, string strConnectionDB_in = "")
        {
            int intAffecte = 0;

            string strRequete = " DELETE FROM " + strTable_in;
            strRequete = strRequete + " WHERE " + strCondition_in;

            if (string.IsNullOrEmpty(strConnectionDB_in))
            {
                strConnectionDB_in = cstConnectionDansPath + AttPathEtNomDB;
            }
            using (OleDbConnection conn = new OleDbConnection(strConnectionDB_in))
            {
                conn.Open();
                intAffecte = 0;
                using (OleDbCommand cmd = new OleDbCommand(strRequete, conn))
                {
                    intAffecte = cmd.ExecuteNonQuery();
                }
                return intAffecte;
            }
           
        }


        /// <summary>
        /// CommandType.StoredProcedure makes strRequete_in the name of a saved Access query, not
        /// SQL text.
        /// </summary>
        public static bool ExecuterRequeteAccessGenerique(ref string strMessage_out, string strRequete_in, string strConnectionDB_in="")
        {
            try
            {
                if (string.IsNullOrEmpty(strConnectionDB_in))
                {
                    strConnectionDB_in = cstConnectionDansPath + AttPathEtNomDB;
                }
                using (OleDbConnection conn = new OleDbConnection(strConnectionDB_in))
                {
                    conn.Open();
                    using (OleDbCommand cmd = new OleDbCommand(strRequete_in, conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.ExecuteNonQuery();
                    }
                }
                strMessage_out = "Requête Access (" + strRequete_in + ") OK ";
                return true;
            }
            catch (Exception ex)
            {
                strMessage_out = "Problème avec la requête Access \"" + strRequete_in + "\" : " + ex.Message;
                return false;
            }
        }

        // (Public) - Vérifier si une table est présente dans la DB
        public static bool VerifierTableExiste(string strDBPath_in, string strNomTable_in)
        {
            // First tries an exact lookup through the schema restriction. When that finds nothing,
            // a second scan compares names case-insensitively and trimmed. Errors opening either
            // connection reach the caller.
            using (OleDbConnection conn = new OleDbConnection(cstConnectionDansPath + strDBPath_in + ";"))
            {
                conn.Open();
                DataTable dt = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, strNomTable_in, "TABLE" });
                if (dt.Rows.Count > 0)
                {
                    return true;
                }
                else
                {
                    if (VeriferTableAccessExiste(strDBPath_in, strNomTable_in))
                    {
                        return true;
                    }
                        return false;
                }
            }
        }

        public static bool VeriferTableAccessExiste(string strDBPath_in, string strNomTable_in)
        {
            // Opens its own connection on strDBPath_in, which is a file path. Only entries of type
            // "TABLE" count, so views and system tables never match. The input name is upper-cased
            // but not trimmed.
            string strNomTableSource = strNomTable_in.ToUpper();
            using OleDbConnection conn = new OleDbConnection(cstConnectionDansPath + strDBPath_in + ";");
            conn.Open();
            DataTable schema = conn.GetSchema("Tables");

            foreach (DataRow row in schema.Rows)
            {
                string tableName = row["TABLE_NAME"].ToString().ToUpper();
                string type = row["TABLE_TYPE"].ToString();
                if (type == "TABLE" && tableName.Trim() == strNomTableSource)
                {
                    return true;
                }
            }
            return false;
        }

        // (Public) - Vérifier si une colonne est présente dans la DB
        public static bool VerifierColonneExiste(string strDBPath_in, string strNomTable_in, string strNomColonne_in)
        {
            // Column names compare case-insensitively. A missing table simply yields no rows, so
            // the result is false.
            using (OleDbConnection conn = new OleDbConnection(cstConnectionDansPath + strDBPath_in + ";"))
            {
                conn.Open();
                DataTable columns = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, strNomTable_in, null });

                foreach (DataRow row in columns.Rows)
                {
                    if (row["COLUMN_NAME"].ToString().Equals(strNomColonne_in, StringComparison.OrdinalIgnoreCase))
                        return true;
                }
            }
            return false;
        }


        // (Public) - Ajouter une colonne à une table de la DB
        public static void AjouterColonne(string strDBPath_in, string strNomTable_in, string strNomColonne_in, string strTypeColonne)
        {
            // Discards both the message and the boolean result.
            string strMessageOublie = "";
            AjouterColonne(ref strMessageOublie, strDBPath_in, strNomTable_in, strNomColonne_in, strTypeColonne);
        }

        // (Public) - Ajouter une colonne à une table de la DB
        public static bool AjouterColonne(ref string strMessage_out,string strDBPath_in, string strNomTable_in, string strNomColonne_in, string strTypeColonne)
        {
            // strTypeColonne is Jet DDL text pasted after the column name, for example "TEXT(255)"
            // or "INTEGER", as DonnerSqlDataType produces.
            try
            {
                using (OleDbConnection connection = new OleDbConnection(cstConnectionDansPath + strDBPath_in + ";"))
                {
                    connection.Open();
                    using (OleDbCommand command = new OleDbCommand("ALTER TABLE [" + strNomTable_in + "] ADD COLUMN [" + strNomColonne_in + "] " + strTypeColonne, connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                strMessage_out =  "Problème lors de la modification de la colonne " + strNomTable_in + "."+ strNomColonne_in + " : "+ex.Message;
                return false;
            }
        }

        /// <summary>
        /// SchemaOnly returns column metadata without reading rows. The name match here is
        /// case-sensitive, unlike VerifierColonneExiste; "" means there is no such column.
        /// </summary>
        public static string DonnerTypeDUneColonne(string strPathDB_in, string strNomTable_in, string strNomColonne_in)
        {
            string strConnection = cstConnectionDansPath + strPathDB_in + ";";
            string strResultat = "";
            using (OleDbConnection conn = new OleDbConnection(strConnection))
            {
                conn.Open();
                using (OleDbCommand cmd = new OleDbCommand($"SELECT TOP 1 * FROM [{strNomTable_in}]", conn))
                {
                    using (OleDbDataReader reader = cmd.ExecuteReader(CommandBehavior.SchemaOnly))
                    {
                        DataTable schemaTable = reader.GetSchemaTable();

                        foreach (DataRow row in schemaTable.Rows)
                        {
                            if (row["ColumnName"].ToString() == strNomColonne_in)
                            {
                                strResultat = DonnerSqlDataType(row["DataType"], (bool)row["IsLong"]);
                            }
                        }
                    }
                }
            }
            return strResultat;
        }

        /// <summary>
        /// Maps a .NET column type to Jet DDL text. A string column becomes MEMO only when IsLong
        /// is set. Other strings, and any unlisted type such as Guid or byte[], fall through to
        /// TEXT(255) whatever their source width.
        /// </summary>
        private static string DonnerSqlDataType(object dataType, bool blnLong_in = false)
        {
            Type type = (Type)dataType;

            if (type == typeof(int)) return "INTEGER";
            if (type == typeof(short)) return "INTEGER";
            if (type == typeof(long)) return "INTEGER"; // INTEGER ou INT en Access
            if (type == typeof(double)) return "DOUBLE";
            if (type == typeof(DateTime)) return "DATETIME";
            if (type == typeof(bool)) return "YESNO";
            if (type == typeof(string) && blnLong_in) return "MEMO";
            if (type == typeof(decimal)) return "CURRENCY";
            if (type == typeof(byte)) return "BYTE";
            if (type == typeof(float)) return "REAL";
            return "TEXT(255)";
        }

        public static int CopierTable(string strSourceDb_in, string strDestDb_in, string strNomTable_in, bool blnCopierData_in = true)
        {
            string strMessageOublie = "";
            return CopierTable(ref strMessageOublie, strSourceDb_in, strDestDb_in, strNomTable_in, blnCopierData_in);
        }

        /// <summary>
        /// Return codes are:
        /// </summary>
        public static int CopierTable(ref string strMessage_out, string strPathEtNomDB_in, string strDestDb_in, string strNomTable_in, bool blnCopierData_in = true, string strNomTableSource_in = "")
        {
            if (string.IsNullOrEmpty(strNomTableSource_in)) 
            {
                strNomTableSource_in = strNomTable_in;
            }

            string sourceConn = cstConnectionDansPath + strPathEtNomDB_in + ";";
            string destConn = cstConnectionDansPath + strDestDb_in + ";";

            try
            {
                using (OleDbConnection sourceCon = new OleDbConnection(sourceConn))
                using (OleDbConnection destCon = new OleDbConnection(destConn))
                {
                    sourceCon.Open();
                    destCon.Open();


                    // This check runs before CREATE TABLE and uses the destination name, so an
                    // existing table is left untouched.
                    if (VerifierTableExiste(strDestDb_in, strNomTable_in))
                    {
                        return 0;
                    }

                    // 1) Créer la table avec le même schéma dans la base de destination
                    string createTableSql = DonnerSchemaTable(sourceCon,strNomTableSource_in,strNomTable_in);

                    using (OleDbCommand createCmd = new OleDbCommand(createTableSql, destCon))
                    {
                        createCmd.ExecuteNonQuery();
                    }

                    // 2) Copier les données si blnCopierData_in est vrai
                    if (blnCopierData_in)
                    {
                        // Jet's IN 'file' clause reads the source table straight from the other
                        // database file, so the copy runs wholly on the destination connection.
                        // SELECT * lines up with the new table because both column lists come from
                        // the same source schema, in the same order.
                        string insertSql = $"INSERT INTO [{strNomTable_in}] SELECT * FROM [{strNomTableSource_in}] IN '" + strPathEtNomDB_in + "'";

                        using (OleDbCommand insertCmd = new OleDbCommand(insertSql, destCon))
                        {
                            return insertCmd.ExecuteNonQuery();
                        }
                    }
                    return 0;
                }
            }
            catch (OleDbException ex) when (ex.ErrorCode == -2147217900)
            {
                strMessage_out = "Table " + strNomTable_in + " non dupliquée : elle existe déjà";
                return -1;
            }
            catch (Exception ex)
            {
                strMessage_out = "Table " + strNomTable_in + " non dupliquée de "+ strPathEtNomDB_in + " à " + strDestDb_in + " : " + ex.Message;
                return -2;
            }
        }

        /// <summary>
        /// Copies one column, row by row, from a table in the source DB into the same table and
        /// column in the destination DB, matching rows on the key column. There is no try/catch: an
        /// exception leaves earlier updates in place and reaches the caller. The result sums
        /// affected rows, so it can exceed the rows read when a key is not unique in the
        /// destination.
        /// </summary>
        public static int TransferDataEntreColonne(string strDBSource_in, string strDBDestination, string strNomTable_in, string strNomColonneClePrimaire_in, string strTypeColonnePrimaire_in, string strNomColonneDestination_in)
        {
            int rowsAffected = 0;
            string strConnectionSource = cstConnectionDansPath + strDBSource_in + ";";
            string strConnectionDestination = cstConnectionDansPath + strDBDestination + ";";
            // S'assurer que les deux bases existent
            using (OleDbConnection sourceConn = new OleDbConnection(strConnectionSource))
            using (OleDbConnection destConn = new OleDbConnection(strConnectionDestination))
            {
                sourceConn.Open();
                destConn.Open();

                // Lire les données existantes dans la table source
                using (OleDbCommand readCmd = new OleDbCommand($"SELECT [{strNomColonneClePrimaire_in}], [{strNomColonneDestination_in}] FROM [{strNomTable_in}]", sourceConn))
                using (OleDbDataReader reader = readCmd.ExecuteReader())
                {
                    while (reader.Read()) 
                    {
                        string cle = reader.GetValue(0).ToString();

                        object value = reader.GetValue(1); // peut être NULL ou vide

                        // Construire la requête dynamique selon le type du champ
                        string updateCmd = $"UPDATE [{strNomTable_in}]  SET [{strNomColonneDestination_in}] =  ? ";
                        updateCmd = updateCmd + $" WHERE [{strNomColonneClePrimaire_in}] = ? ";

                        using (OleDbCommand writeCmd = new OleDbCommand(updateCmd, destConn))
                        {
                            // IMPORTANT : ajouter paramètres selon type
                            if (value is string)
                            {
                                writeCmd.Parameters.AddWithValue("?", (string)value);
                            }
                            else if (value is int)
                            {
                                writeCmd.Parameters.AddWithValue("?", (int)value);
                            }
                            else if (value is double)
                            {
                                writeCmd.Parameters.AddWithValue("?", (double)value);
                            }
                            else if (value is bool)
                            {
                                writeCmd.Parameters.AddWithValue("?", (bool)value);
                            }
                            else 
                            {
                                // NULL, dates, decimals and every other type skip the row. The
                                // using block still disposes writeCmd on continue.
                                continue; // type non pris en charge
                            }

                            // Le champ PAIE est un TEXTE alors qu'il devrait être un INT
                            if (strTypeColonnePrimaire_in == "INT")
                            {
                                writeCmd.Parameters.AddWithValue("?", int.Parse(cle));
                            }
                            else
                            {
                                writeCmd.Parameters.AddWithValue("?", cle);
                            }

                            rowsAffected += writeCmd.ExecuteNonQuery();
                        }
                    }
                }
            }

            return rowsAffected;
        }

        public static  bool SupprimerColonne(ref string strMessage_out, string strDBPath_in, string strNomTable_in, string strNomColonne_in)
        {
            try
            {
               
                    // ADOX is given the connection string directly, so no OleDbConnection is
                    // opened. An unknown table or column ends in the catch with a message.
                    string connectionString = cstConnectionDansPath + strDBPath_in + ";";
                    Catalog catalog = new Catalog();
                    catalog.let_ActiveConnection(connectionString);
                    catalog.Tables[strNomTable_in].Columns.Delete(strNomColonne_in);
                    return true;
            }
            catch (Exception ex)
            {
                strMessage_out = "Problème lors de la suppression de la colonne " + strNomTable_in + "." + strNomColonne_in + " : " + ex.Message;
                return false;
            }
        }


        /// <summary>
        /// Compares every row of the source table with the destination on up to three key columns.
        /// Depending on the flags, it inserts missing rows, updates rows found in both tables, or
        /// deletes rows found in both tables. Update and delete exclude each other: delete runs
        /// only when blnUpdate_in is false. Rows present only in the destination are never
        /// examined. Returns false with a message when either table is missing or any step throws;
        /// the out counters are written only on success.
        /// </summary>
        public static bool SynchroniserTables(ref string strMessage_out,
        string strDBSourcePathSource_in, string strDBDestinationPath_in, 
        string strTableNomInput_in, string strTableNomOutput_in, 
        string strTableClePrimaire01_in, string strTableClePrimaire02_in, string strTableClePrimaire03_in,
        ref int intNbrRecordAbsent_out, ref int intNbrRecordInsere_out, ref int intNbrRecordDejaExistant_out, ref int intNbrRecordMisAJour_out, ref int intNbrRecordSupprime_out,
        bool blnInsert_in = false, bool blnUpdate_in = false, bool blnDelete_in = false)
        {
            string strConnectionSource = cstConnectionDansPath + strDBSourcePathSource_in ;
            string strConnectionDestination = cstConnectionDansPath + strDBDestinationPath_in;
            int intCpt = 0;
            int intNbrRecordInsere = 0;
            int intNbrRecordDejaExistant=0;
            int intNbrRecordAbsent=0;
            int intNbrRecordUpdate=0;
            int intNbrRecordDelete=0;

            string strRequeteCheckExistence = "";

            // Définir le nombre de clé primaire concerné par la réquête
            if (!string.IsNullOrEmpty(strTableClePrimaire03_in))
            {
                intCpt = 3;
            }
            else if(!string.IsNullOrEmpty(strTableClePrimaire02_in))
            {
                intCpt = 2;
            }
            else
            {
                intCpt = 1;
            }

            // No transaction wraps the loop, so rows already inserted, updated or deleted stay
            // written when a later row throws.
            try
            {
                using (OleDbConnection connSource = new OleDbConnection(strConnectionSource))
                using (OleDbConnection connTarget = new OleDbConnection(strConnectionDestination))
                {
                    connSource.Open();
                    connTarget.Open();

                    // Vérifier que la table source existe dans sa DB
                    if (!VeriferTableAccessExiste(strDBSourcePathSource_in, strTableNomInput_in))
                    {
                        strMessage_out = "Table " + strTableNomInput_in + " non trouvée dans la DB source " + strDBSourcePathSource_in;
                        return false;
                    }

                    // Vérifier que la table destination existe dans sa DB
                    if (!VeriferTableAccessExiste(strDBDestinationPath_in, strTableNomOutput_in))
                    {
                        strMessage_out = "Table " + strTableNomOutput_in + " non trouvée dans la DB source " + strDBDestinationPath_in;
                        return false;
                    }

                    // On prends tous les enregistrements d'une DB pour les comparer à l'autre
                    OleDbDataAdapter adapter = new OleDbDataAdapter($"SELECT * FROM [{strTableNomInput_in}]", connSource);
                    DataTable sourceTable = new DataTable();
                    // The whole source table is held in memory. Its column list also drives the
                    // INSERT and UPDATE statements, so the destination must have a column of the
                    // same name for every source column.
                    adapter.Fill(sourceTable);


                    foreach (DataRow sourceRow in  sourceTable.Rows)
                    {
                        strRequeteCheckExistence = $"SELECT COUNT(*) FROM [{strTableNomOutput_in}] WHERE [{strTableClePrimaire01_in}] = ? ";

                        if (intCpt > 1)
                        {
                            strRequeteCheckExistence = strRequeteCheckExistence + $" AND [{strTableClePrimaire02_in}] = ? ";
                        }

                        if (intCpt > 2)
                        {
                            strRequeteCheckExistence = strRequeteCheckExistence + $" AND [{strTableClePrimaire03_in}] = ? ";
                        }


                        using (OleDbCommand checkCmd = new OleDbCommand(strRequeteCheckExistence, connTarget))
                        {
                            // OleDb binds parameters by position, so they are added in the same
                            // 01, 02, 03 order as the "?" markers built above.
                            checkCmd.Parameters.AddWithValue("?", sourceRow[strTableClePrimaire01_in]);

                            if (intCpt > 1)
                            {
                                checkCmd.Parameters.AddWithValue("?", sourceRow[strTableClePrimaire02_in]);
                            }
                            if (intCpt > 2)
                            {
                                checkCmd.Parameters.AddWithValue("?", sourceRow[strTableClePrimaire03_in]);
                            }

                            // The unboxing cast needs COUNT(*) to come back as an Int32.
                            int exists = (int)checkCmd.ExecuteScalar();
                            if (exists == 0)
                            {
                                intNbrRecordAbsent++;
                                if (blnInsert_in)
                                {
                                    SynchroniserRecordAInserer(connTarget, strTableNomOutput_in, sourceTable, sourceRow);
                                    intNbrRecordInsere++;
                                }
                            }
                            else
                            {
                                intNbrRecordDejaExistant++;
                                if (blnUpdate_in)
                                {
                                    SynchroniserRecordAMettreAJour(connTarget, strTableNomOutput_in, sourceTable, sourceRow, intCpt, strTableClePrimaire01_in, strTableClePrimaire02_in,strTableClePrimaire03_in);
                                    intNbrRecordUpdate++;
                                }
                                else if(blnDelete_in)
                                {
                                    SynchroniserRecordASupprimer(connTarget, strTableNomOutput_in, sourceTable, sourceRow, intCpt, strTableClePrimaire01_in, strTableClePrimaire02_in, strTableClePrimaire03_in);
                                    intNbrRecordDelete++;
                                }

                            }
                        }
                    }
                }

                intNbrRecordAbsent_out = intNbrRecordAbsent;
                intNbrRecordInsere_out = intNbrRecordInsere;
                intNbrRecordDejaExistant_out = intNbrRecordDejaExistant;
                intNbrRecordMisAJour_out = intNbrRecordUpdate;
                intNbrRecordSupprime_out = intNbrRecordDelete;

                strMessage_out = "Table " + strTableNomOutput_in + " mis à jour |";
                strMessage_out = strMessage_out + string.Format(@"{0} record(s) absent(s)|",intNbrRecordAbsent);
                if (blnInsert_in)
                {
                    strMessage_out = strMessage_out + string.Format(@"{0} record(s) inséré(s)|", intNbrRecordInsere);
                }
                strMessage_out = strMessage_out + string.Format(@"{0} record(s) déjà présent(s)|", intNbrRecordDejaExistant);

                if (blnUpdate_in)
                {
                    strMessage_out = strMessage_out + string.Format(@"{0} record(s) mis à jour(s)|", intNbrRecordUpdate);
                }
                if (blnDelete_in)
                {
                    strMessage_out = strMessage_out + string.Format(@"{0} record(s) supprimé(s)|",intNbrRecordDelete) ;
                }

                return true;
            }
            catch (Exception ex)
            {
                strMessage_out = "Table " + strTableNomOutput_in + " non mis à jour : " + ex.Message;
                return false;
            }

        }




        /// <summary>
        /// Inserts every source column, keys included. Names and "?" markers come from the same
        /// column sequence, so the values stay aligned.
        /// </summary>
        private static void SynchroniserRecordAInserer(OleDbConnection objConn_in, string strNomTable_in, DataTable objDataTable_in, DataRow objRow_in)
        {
            string columns = string.Join(", ", objDataTable_in.Columns.Cast<DataColumn>().Select(c => $"[{c.ColumnName}]"));
            string values = string.Join(", ", objDataTable_in.Columns.Cast<DataColumn>().Select(c => $"?"));

            using (OleDbCommand insertCmd = new OleDbCommand($"INSERT INTO [{strNomTable_in}] ({columns}) VALUES ({values})", objConn_in))
            {
                foreach (DataColumn col in objDataTable_in.Columns)
                {
                    insertCmd.Parameters.AddWithValue("?", objRow_in[col.ColumnName]);
                }
                insertCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Builds "UPDATE [t] SET [c1] = ?, [c2] = ? WHERE [k1] = ? ..." from every non-key column
        /// of the source row. Key names are matched case-sensitively against the DataTable column
        /// names. A key whose casing differs is treated as an ordinary column and also lands in the
        /// SET list.
        /// </summary>
        private static void SynchroniserRecordAMettreAJour(OleDbConnection objConn_in, string strNomTable_in, DataTable objDataTable_in, DataRow objRow_in, int intNbrColonnesClePrimaire_in, string strClePrimaire01_in, string strClePrimaire02_in = "", string strClePrimaire03_in = "")
        {
            int intNbrColonnePasPrimaire = 0;
            List<string> lstClesPrimaires = new List<string>();
            string strRequete = "";
            // Ajout des éléments à la liste selon leur présence
            if (intNbrColonnesClePrimaire_in >= 1)
                lstClesPrimaires.Add(strClePrimaire01_in);
            if (intNbrColonnesClePrimaire_in >= 2)
                lstClesPrimaires.Add(strClePrimaire02_in);
            if (intNbrColonnesClePrimaire_in >= 3)
                lstClesPrimaires.Add(strClePrimaire03_in);

            // Vérification qu'il y a bien au moins une clé primaire
            if (lstClesPrimaires.Count == 0 || lstClesPrimaires.Count > 3)
            {
                throw new ArgumentException("Le nombre de colonnes de clé primaire doit être compris entre 1 et 3.");
            }

            // Création dynamique de la partie "SET"
            string setClause = "";
            var setParts = objDataTable_in.Columns.Cast<DataColumn>()
                .Where(c => !lstClesPrimaires.Contains(c.ColumnName))
                .Select(c => $"[{c.ColumnName}] = ?");

            setClause = string.Join(", ", setParts);


            // Construction de la condition "WHERE"
            strRequete = $" UPDATE [{strNomTable_in}] SET {setClause} ";

            if (intNbrColonnesClePrimaire_in == 1)
            {
                strRequete += $" WHERE [{strClePrimaire01_in}] = ? ";
            }
            else if (intNbrColonnesClePrimaire_in == 2)
            {
                strRequete += $" WHERE [{strClePrimaire01_in}] = ? AND [{strClePrimaire02_in}] = ?";
            }
            else if (intNbrColonnesClePrimaire_in == 3)
            {
                strRequete += $" WHERE [{strClePrimaire01_in}] = ? AND [{strClePrimaire02_in}] = ? AND [{strClePrimaire03_in}] = ?";
            }
            else
            {
                throw new ArgumentException("Le nombre de colonnes de clé primaire doit être compris entre 1 et 3.");
            }

            using (OleDbCommand updateCmd = new OleDbCommand(strRequete, objConn_in))
            {

                // Paramètres de la clause SET (tous les champs sauf la cle primaire)
                foreach (DataColumn col in objDataTable_in.Columns)
                {
                    // When fewer keys are given, the unused key names are "". No column has an
                    // empty name, so only real key columns are skipped.
                    if (col.ColumnName != strClePrimaire01_in && col.ColumnName != strClePrimaire02_in && col.ColumnName != strClePrimaire03_in)
                    {
                        updateCmd.Parameters.AddWithValue("?", objRow_in[col.ColumnName]);
                        intNbrColonnePasPrimaire++;
                    }
                }

                // Paramètre WHERE pour la cle primaire
                if (intNbrColonnesClePrimaire_in >= 1)
                {
                    updateCmd.Parameters.AddWithValue("?", objRow_in[strClePrimaire01_in]);
                }
                if (intNbrColonnesClePrimaire_in >= 2)
                {
                    updateCmd.Parameters.AddWithValue("?", objRow_in[strClePrimaire02_in]);
                }
                if (intNbrColonnesClePrimaire_in == 3)
                {
                    updateCmd.Parameters.AddWithValue("?", objRow_in[strClePrimaire03_in]);
                }
                // A table made only of key columns would produce "SET  WHERE", so it is refused
                // here. The exception reaches the catch of SynchroniserTables.
                if (intNbrColonnesClePrimaire_in >= 1 && intNbrColonnePasPrimaire >= 1)
                {
                    updateCmd.ExecuteNonQuery();
                }
                else
                {
                    throw new ArgumentException("Mise à jour de " + strNomTable_in + " non faite : il doit y avoir au moins une colonne de clé primaire et une colonne à mettre à jour.");
                }
            }
        }

        /// <summary>
        /// Deletes the destination row that matches the source row's key values. The key-count
        /// checks mirror SynchroniserRecordAMettreAJour.
        /// </summary>
        private static void SynchroniserRecordASupprimer(OleDbConnection objConn_in, string strNomTable_in, DataTable objDataTable_in, DataRow objRow_in, int intNbrColonnesClePrimaire_in, string strClePrimaire01_in, string strClePrimaire02_in = "", string strClePrimaire03_in = "")
        {

            List<string> lstClesPrimaires = new List<string>();
            string strRequete = "";
            // Ajout des éléments à la liste selon leur présence
            if (intNbrColonnesClePrimaire_in >= 1)
                lstClesPrimaires.Add(strClePrimaire01_in);
            if (intNbrColonnesClePrimaire_in >= 2)
                lstClesPrimaires.Add(strClePrimaire02_in);
            if (intNbrColonnesClePrimaire_in >= 3)
                lstClesPrimaires.Add(strClePrimaire03_in);

            // Vérification qu'il y a bien au moins une clé primaire
            if (lstClesPrimaires.Count == 0 || lstClesPrimaires.Count > 3)
            {
                throw new ArgumentException("Le nombre de colonnes de clé primaire doit être compris entre 1 et 3.");
            }

            // Construction de la condition "WHERE"
            strRequete = $" DELETE FROM [{strNomTable_in}] ";

            if (intNbrColonnesClePrimaire_in == 1)
            {
                strRequete += $" WHERE [{strClePrimaire01_in}] = ? ";
            }
            else if (intNbrColonnesClePrimaire_in == 2)
            {
                strRequete += $" WHERE [{strClePrimaire01_in}] = ? AND [{strClePrimaire02_in}] = ?";
            }
            else if (intNbrColonnesClePrimaire_in == 3)
            {
                strRequete += $" WHERE [{strClePrimaire01_in}] = ? AND [{strClePrimaire02_in}] = ? AND [{strClePrimaire03_in}] = ?";
            }
            else
            {
                throw new ArgumentException("Le nombre de colonnes de clé primaire doit être compris entre 1 et 3.");
            }

            using (OleDbCommand deleteCmd = new OleDbCommand(strRequete, objConn_in))
            {

                    // Paramètre WHERE pour la cle primaire
                    if (intNbrColonnesClePrimaire_in >= 1)
                    {
                        deleteCmd.Parameters.AddWithValue("?", objRow_in[strClePrimaire01_in]);
                    }
                    if (intNbrColonnesClePrimaire_in >= 2)
                    {
                        deleteCmd.Parameters.AddWithValue("?", objRow_in[strClePrimaire02_in]);
                    }
                    if (intNbrColonnesClePrimaire_in == 3)
                    {
                        deleteCmd.Parameters.AddWithValue("?", objRow_in[strClePrimaire03_in]);
                    }
                    if (intNbrColonnesClePrimaire_in >= 1)
                    {
                        deleteCmd.ExecuteNonQuery();
                    }
                    else
                    {
                        throw new ArgumentException("Suppression dans " + strNomTable_in + " non faite : il doit y avoir au moins une colonne de clé primaire.");
                    }
            }
        }

        public static bool VerifierRequetePresente(ref string strMessage_out, string strSourceDb_in, string strNomRequete_in)
        {
            try
            {
                // The Views indexer raises a COMException for an unknown name. That case is read
                // as absent without setting strMessage_out; any other exception sets it.
                Catalog catalogSource = new Catalog();
                catalogSource.let_ActiveConnection(cstConnectionDansPath + strSourceDb_in + ";");
                ADOX.View viewSource = catalogSource.Views[strNomRequete_in];
                return true;
            
            }
            catch (COMException)
            {
                return false;
            }
            catch (Exception ex)
            {
                strMessage_out = "Problème lors de la recherche de " + strNomRequete_in + " dans " + strSourceDb_in + " : " + ex.Message;
                return false;
            }

        }

        public static bool CopierRequete(ref string strMessage_out, string strSourceDb_in, string strDestDb_in, string strNomRequete_in)
        {
            try
            {
                 Catalog catalogSource = new Catalog();
                   catalogSource.let_ActiveConnection(cstConnectionDansPath + strSourceDb_in + ";");

                   Catalog catalogDest = new Catalog();
                   catalogDest.let_ActiveConnection(cstConnectionDansPath + strDestDb_in + ";");

                // Copier la requête
                ADOX.View viewSource = catalogSource.Views[strNomRequete_in];
                // Appends the source view's Command to the destination under the same name. This
                // fails, with a message, when the destination already holds that name.
                catalogDest.Views.Append(viewSource.Name, viewSource.Command);
                strMessage_out = "Requête copiée " + strNomRequete_in;
                return true;
            }
            catch (Exception ex)
            {
                strMessage_out = "Problème lors de la copie de " + strNomRequete_in + " de " + strSourceDb_in + " à " + strDestDb_in + " : " + ex.Message;
                return false;
            }

        }


        // (Public) - Supprimer une table d'une DB
        public static bool SupprimerTable(ref string strMessage_out,string strPathEtNomDB, string strNomTable_in)
        {
            string connectionString = cstConnectionDansPath + strPathEtNomDB + ";";

            try
            {
                using (OleDbConnection connection = new OleDbConnection(connectionString))
                {
                    connection.Open();

                    string dropTableQuery = "DROP TABLE [" + strNomTable_in + "]";

                    using (OleDbCommand command = new OleDbCommand(dropTableQuery, connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }
                strMessage_out= "Table " + strNomTable_in + " supprimée.";
                return true;
            }
            catch (Exception ex)
            {
                strMessage_out = "Problème lors de la suppression de la table " +strNomTable_in + " : " + ex.Message;
                return false;
            }
        }

        // (Private)
        private static string DonnerSchemaTable(OleDbConnection conn, string strNomTable , string strNouveauNomTable="")
        {
            // Builds CREATE TABLE from the source schema. For example, columns Id (int) and Nom
            // (short string) give "CREATE TABLE [T] ([Id] INTEGER, [Nom] TEXT(255))".
            if (string.IsNullOrEmpty(strNouveauNomTable)) 
            {
                strNouveauNomTable = strNomTable;
            }

            using (OleDbCommand cmd = new OleDbCommand($"SELECT TOP 1 * FROM [{strNomTable}]", conn))
            {
                using (OleDbDataReader reader = cmd.ExecuteReader(CommandBehavior.SchemaOnly))
                {
                    DataTable schemaTable = reader.GetSchemaTable();

                    string createSql = $"CREATE TABLE [{strNouveauNomTable}] (";

                    foreach (DataRow row in schemaTable.Rows)
                    {
                        string columnName = "[" + row["ColumnName"].ToString() + "]";
                        string dataType = DonnerSqlDataType(row["DataType"], (bool)row["IsLong"]);

                        createSql += $"{columnName} {dataType}, ";
                    }

                    // Removes the ", " left after the last column.
                    createSql = createSql.TrimEnd(',', ' ') + ")";

                    return createSql;
                }
            }
        }

        /// <summary>
        /// Adds one row to dataStatut_inout per requested column, in list order, with the status
        /// Inexistante, Vide, "1 valeur" or "Plusieurs valeurs". The table must already have
        /// columns named by the cstAnalyse* constants. Always returns 1; failures throw to the
        /// caller.
        /// </summary>
        public static int DonnerStatutADesColonnes(string strPathDBATraiter_in, string strNomDBATraiter_in, string strNomTable_in, List<string> lstColonnesAnalyser_in, ref System.Data.DataTable dataStatut_inout)
        {
            string strConnectionSource = cstConnectionDansPath + strPathDBATraiter_in + ";";
                    using (OleDbConnection sourceConn = new OleDbConnection(strConnectionSource))
                    {
                        sourceConn.Open();
                        
                        DataTable dtSchemaTable = sourceConn.GetSchema("Columns", new string[] { null, null, strNomTable_in, null });
                        // Uses the default string comparer, so a requested name whose casing
                        // differs from the schema is reported as Inexistante.
                        HashSet<string> hstListeAnalyserExiste = new HashSet<string>();
                        foreach (DataRow colRow in dtSchemaTable.Rows)
                        {
                            hstListeAnalyserExiste.Add(colRow["COLUMN_NAME"].ToString());
                        }

                        // Traiter chaque colonne, ligne par ligne
                        foreach (string strColonneAnalyser in lstColonnesAnalyser_in)
                        {
                            DataRow objRowTraitement = dataStatut_inout.NewRow();

                            objRowTraitement[cstAnalyseDB] = strNomDBATraiter_in;
                            objRowTraitement[cstAnalyseTable] = strNomTable_in;
                            objRowTraitement[cstAnalyseColonne] = strColonneAnalyser;
                            
                            

                            if (hstListeAnalyserExiste.Contains(strColonneAnalyser))
                            {
                                // 🔹 Récupération des valeurs min et max
                                string strQuery = $"SELECT " +
                                                $"  MIN([{strColonneAnalyser}]) AS MinValue, " +
                                                $"  MAX([{strColonneAnalyser}]) AS MaxValue " +
                                                $"FROM [{strNomTable_in}] " +
                                                $"WHERE [{strColonneAnalyser}] IS NOT NULL";
                                using (OleDbCommand cmd = new OleDbCommand(strQuery, sourceConn))
                                {
                                    using (OleDbDataReader reader = cmd.ExecuteReader())
                                    {
                                        bool blnEstVide = true;
                                        // An aggregate query always returns one row. MinValue is
                                        // DBNull when the column holds only NULLs or the table is
                                        // empty, which is the Vide case.
                                        if (reader.Read() && reader["MinValue"] != DBNull.Value)
                                        {
                                            blnEstVide=false;
                                            string strMin = reader["MinValue"].ToString();
                                            string strMax = reader["MaxValue"].ToString();

                                            // Min and max are compared as text. Values 3 and 3
                                            // give "1 valeur" with both bounds "3"; values 2 and 7
                                            // give "Plusieurs valeurs" with bounds "2" and "7".
                                            if (strMin==strMax)
                                            {
                                                objRowTraitement[cstAnalyseStatut] = cstStatutColonneUneValeur;
                                                objRowTraitement[cstAnalyseValeurMinimum] = strMin;
                                                objRowTraitement[cstAnalyseValeurMaximum] = strMin;
                                            }
                                            else
                                            {
                                            objRowTraitement[cstAnalyseStatut] = cstStatutColonnePlusieursValeurs;
                                            objRowTraitement[cstAnalyseValeurMinimum] = strMin;
                                            objRowTraitement[cstAnalyseValeurMaximum] = strMax;
                                            }
                                            dataStatut_inout.Rows.Add(objRowTraitement);
                                        }
                                        else
                                        {
                                            if(blnEstVide)
                                            { 
                                                objRowTraitement[cstAnalyseStatut] = cstStatutColonneVide;
                                            }
                                            dataStatut_inout.Rows.Add(objRowTraitement);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // 🔸 Colonne absente => statut à "Inexistante"
                                objRowTraitement[cstAnalyseStatut] = cstStatutColonneInexistante;
                                dataStatut_inout.Rows.Add(objRowTraitement);
                            }
                        }
                    }
            

            return 1;
        }

        // (public) - Créer une requête
        public static string CreerRequete(string strPathDB_in, string strNomRequete_in, string strSQLCreateView_in)
        {
            // Returns cstStatutRequeteCreee or cstStatutRequeteDejaPresente. On error, returns
            // cstStatutRequeteCreationAvecErreur followed by " : " and the message, so test for
            // failure with StartsWith rather than equality. Through Jet OLE DB, CREATE VIEW stores
            // a saved query.
            string connectionString = cstConnectionDansPath + strPathDB_in + ";";

            try
            {
                using (OleDbConnection conn = new OleDbConnection(connectionString))
                {
                    conn.Open();
                    if (!ClDB.VerifierRequeteExiste( conn, strNomRequete_in))
                    {
                        using (OleDbCommand cmd = new OleDbCommand("CREATE VIEW [" + strNomRequete_in + "] AS "+ strSQLCreateView_in, conn))
                        {
                            cmd.ExecuteNonQuery();
                        }
                        return (cstStatutRequeteCreee);
                    }
                    else
                    {
                        return(cstStatutRequeteDejaPresente);
                    }
              
                }
            }
            catch (Exception ex)
            {
                return cstStatutRequeteCreationAvecErreur + " : " + ex.Message;
            }
        }

        // Vérifier si une requête existe en utilisant un schéma OleDb pour les vues
        public static bool VerifierRequeteExiste(OleDbConnection dbConnection_in, string strNomRequete_in)
        {
            // The caller owns the connection, which must be open. View names compare
            // case-insensitively.
            System.Data.DataTable schemaTable = dbConnection_in.GetOleDbSchemaTable(OleDbSchemaGuid.Views, null);
            if (schemaTable == null)
            {
                return false;
            }
            foreach (System.Data.DataRow row in schemaTable.Rows)
            {
                string viewName = row["TABLE_NAME"].ToString();
                if (string.Equals(viewName, strNomRequete_in, StringComparison.OrdinalIgnoreCase))
                {
                    return true; // La requête existe
                }
            }
            return false; // La requête n'existe pas
        }


        // (Public) - Signaler la DB en fonction des paramètres
        public static bool SignaleDBAvecReglesParticulieres(int intAnneePivot_in, bool blnAcceptAnneeSuperieure)
        {
            // Throws FormatException when no DB is set, because the year is then "". With a DB
            // year of 2024:
            int intTheoriqueDB = Int32.Parse(AttAnneScolaireDB_4Positions);
            if (intAnneePivot_in >= intTheoriqueDB && blnAcceptAnneeSuperieure == false)
            {
                return true;
            }
            else if (intAnneePivot_in <= intTheoriqueDB &&  blnAcceptAnneeSuperieure == true)
            { 
                return true;
            }
            return false;
        }



        /// <summary>
        /// The result is cached in AttPathSoftAccess. The lookup runs only when the cache is empty
        /// or blnDonnerMessage_in asks for a report. When nothing is found, the previous value,
        /// possibly "", is returned. strMessage_out is replaced, not appended to, at the first file
        /// test, and is left untouched on a cache hit.
        /// </summary>
        public static string DonnerRechercherPathSoftAccess(ref string strMessage_out, bool blnDonnerMessage_in = false)
        {
             string strPathVersSoftAccess = AttPathSoftAccess;
             string strPathVersSoftAccessAUtiliser = AttPathSoftAccess;
             if (string.IsNullOrEmpty(AttPathSoftAccess)||blnDonnerMessage_in)
             {
                 strPathVersSoftAccess = @"C:\Program Files (x86)\Microsoft Office\root\Office16\MSACCESS.EXE";
                 if (File.Exists(strPathVersSoftAccess))
                 {
                     strMessage_out = "- " + strPathVersSoftAccess + " est présent.\n";
                     strPathVersSoftAccessAUtiliser = strPathVersSoftAccess;
                 }
                 else
                 {
                     strMessage_out = strPathVersSoftAccess + " est absent.\n";
                     strPathVersSoftAccess = @"C:\Program Files\Microsoft Office\root\Office16\MSACCESS.EXE";
                     if (File.Exists(strPathVersSoftAccess))
                     {
                         strMessage_out = strMessage_out + "- " + strPathVersSoftAccess + " est présent.\n";
                         strPathVersSoftAccessAUtiliser = strPathVersSoftAccess; 
                     }
                     else
                     {
                         strMessage_out = strMessage_out + "- " + strPathVersSoftAccess + " est absent.\n";
                     }
                 }

                 // The registry is read only when no file was found or when a report is requested.
                 // Each key found overwrites the previous pick, so the WOW6432Node entry wins when
                 // both keys exist.
                 if (string.IsNullOrEmpty(strPathVersSoftAccessAUtiliser) || blnDonnerMessage_in)
                 {
                     string[] regKeys = new[]
                     {
                         //Version 32bits sur Windows 32bits
                         @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\MSACCESS.EXE",

                         //Version 32bits sur Windows 64bits
                         @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\App Paths\MSACCESS.EXE"
                     };
                     foreach (var regKey in regKeys)
                     {
                         using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regKey))
                         {
                             if (key != null)
                             {
                                 // GetValue("") reads the key's default value, which App Paths
                                 // entries use for the executable path.
                                 var working = key.GetValue("") as string;
                                 if (!string.IsNullOrEmpty(working))
                                 {
                                     if (File.Exists(working))
                                     {
                                         strMessage_out = strMessage_out + "- " + working+" (trouvé dans le registre \"" + regKey + "\") est présent.\n";
                                         strPathVersSoftAccessAUtiliser = working;
                                     }
                                     else
                                     {
                                         strMessage_out = strMessage_out + "- " + working + " (trouvé dans le registre \"" + regKey + "\") est absent.\n";
                                     }
                                 }
                             }
                         }
                     }

            }
             }
             

             if (!string.IsNullOrEmpty(strPathVersSoftAccessAUtiliser))
             {
                 AttPathSoftAccess = strPathVersSoftAccessAUtiliser;
             }

            return AttPathSoftAccess;
        }

        public static string AfficherConnection(string strConnection)
        {
            // Replaces every occurrence of cstJoctan's text with "xxxxx" for display; the rest of
            // the string is unchanged.
            return strConnection.Replace(cstJoctan, "xxxxx");
        }

    }
}
