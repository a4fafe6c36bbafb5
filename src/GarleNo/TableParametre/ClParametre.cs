using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Data.OleDb;
using System.Linq;


namespace GarleNo
{
    /// <summary>
    /// Classe d'une constante FIXE
    /// Lien avec tbl_paramtre de App
    /// </summary>
    public class ClParametre : ClBRINEBEX
    {
        #region TABLE POUR LA DB LOCAL DES FORMULAIRES
        //Nom de la table des paramètres
        public const string cstDBTableTemplate = "[TBL_PARAMETRE_DETAIL]";

        #endregion

        #region STRUCTURES FIXES de la DB
        /// <summary>
        /// Codes such as "PATH" repeat across groups, so a row is identified only by the pair group
        /// + code.
        /// </summary>
        public const String cstGroupeEcoleEmplacementLocalGips = "LOCAL_GIPS";
        public const String cstCodeEcoleEmplacementLocalGipsPath = "PATH";

        /// <summary>
        /// These 14 characters fit within the 15 allowed for CD_PARAMETRE_GROUPE.
        /// </summary>
        public const String cstGroupeFrontGips = "GIPS_xxxx-xxxx";
        public const String cstGroupeFrontGipsAnnee = "xxxx-xxxx";

        public const String cstGroupeGipsForms = "GIPSFORMS";
        public const String cstCodeGipsFormsPath = "PATH";

        public const String cstGroupeRepertoireLocal = "REP_local";
        public const String cstCodeRepertoireLocalPath = "PATH";

        public const String cstGroupeVersionLocal = "VERSION";
        public const String cstCodeVersionLocalGips = "GIPS_ALL";
        public const String cstCodeVersionLocalModule = "MODULE";

        #endregion

        #region ATTRUBUTS de classe
        /// <summary>
        /// Liste des groupes de paramètres.
        /// </summary>
        [Key]
        [Where]
        [Column("CD_PARAMETRE_GROUPE")]
        [MaxLength(15)]
        public String AttGroupeParametre { get; set; }

        /// <summary>
        /// Indique le code du paramètre - Clé technique obligatoire
        /// </summary>
        [Key]
        [Where]
        [Column("CD_PARAMETRE")]
        [MaxLength(15)]
        public String AttCode { get; set; }

        /// <summary>
        /// Numéro d'ordre pour trié les paramètres d'un même groupe
        /// Non obligatoire, Numérique
        /// </summary>
        [Column("NO_ORDRE")]
        public int AttNoOrdre { get; set; }

        /// <summary>
        /// Libellé du contenu - A analyser pour l'application cible
        /// Attention les clés principales ne peuvent pas être changées
        /// </summary>
        [UpdateIgnore]
        [Column("TX_PARAMETRE_LIBELLE")]
        [MaxLength(40)]
        public String AttLibelle { get; set; }

        /// <summary>
        /// Explique le paramètre - Attention maximum 240 caractères
        /// </summary>
        [UpdateIgnore]
        [Column("TX_PARAMETRE_EXPLICATION")]
        [MaxLength(240)]
        public String AttExplication { get; set; }

        /// <summary>
        /// Mot de paramètre non obligatoire
        /// Attention 80 caractères
        /// </summary>
        [Column("TX_PARAMETRE")]
        [MaxLength(80)]
        public String AttParametreAlpha { get; set; }

        /// <summary>
        /// Paramètre numérique
        /// Non obligatoire. En cas de besoin
        /// </summary>
        [Column("NB_PARAMETRE")]
        public int AttParametreNumerique { get; set; }

        /// <summary>
        /// Début de l'année scolaire
        /// Non obligatoire
        /// </summary>
        [Column("DT_PARAMETRE_DEBUT")]
        public DateTime AttParametreDateDebut { get; set; }

        /// <summary>
        /// Fin de l'année scolaire
        /// Non obligatoire
        /// </summary>
        [Column("DT_PARAMETRE_FIN")]
        public DateTime AttParametreDateFin { get; set; }

        /// <summary>
        /// Date début pour le paramètrage (facultatif - au début des temps)
        /// </summary>
        [Column("DT_VALIDITE_DEBUT")]
        [Required]
        public DateTime AttDateValiditeDebut { get; set; }

        /// <summary>
        /// Date fin pour le paramètrage (facultatif maximum)
        /// </summary>
        [Column("DT_VALIDITE_FIN")]
        [Required]
        public DateTime AttDateValiditeFin { get; set; }
        #endregion

        #region CONSTRUCTEURS
        /// <summary>
        /// Constructeur - Attributs de la classe à null
        /// </summary>
        public ClParametre() : base()
        {
        }

        /// <summary>
        /// Constructeur - Keys
        /// </summary>
        public ClParametre(string strGroupeParametre_in, string strCode_in)
        {
            // Only the two key fields are set, which is enough for Charger. All other attributes
            // keep their default values.
            this.AttGroupeParametre = strGroupeParametre_in;
            this.AttCode = strCode_in;
        }

        /// <summary>
        /// Constructeur - Paramètres texte
        /// </summary>
        public ClParametre(string strGroupeParametre_in, string strCode_in, string strLibelle_in,
                            string strParametreAlpha_in, int intParametreNumerique_in)
        {
            this.AttGroupeParametre = strGroupeParametre_in;
            this.AttCode = strCode_in;

            this.AttLibelle = strLibelle_in;
            this.AttParametreAlpha = strParametreAlpha_in;
            this.AttParametreNumerique = intParametreNumerique_in;
        }

        /// <summary>
        /// Constructeur par DataRow
        /// AttBlnDBEcole pas pertinent pour cette classe
        /// </summary>
        public ClParametre(DataRow dataRecords_In, Boolean blnDBEcole_in = true)
        {
            // The columns of the row are mapped onto the attributes by
            // ClDB.CompleterAvecAttributs.
            Completer(dataRecords_In);
        }
        #endregion CONSTRUCTEURS

        // ___________________________________________________________________________________________________________
        #region METHODES
        /// <summary>
        /// Compléter par aurtre classe
        /// </summary>
        public void Completer(DataRow dataRecords_in)
        {
            ClDB.CompleterAvecAttributs(this, dataRecords_in);
        }

        /// <summary>
        /// Charger un record de la DB à partir des clés
        /// Complèter les attributs de la classe
        /// </summary>
        public bool Charger(ref string strMessage_out, string strConnectionDB_in = "", Boolean blnDBProtege_in = false)
        {
            //Méthode
            string strCommand;
            DataRow dataRecords_in = null;

            //Compteurs
            int intNoRecord = 0;

            //Où stocker les infos / Path de la DB?
            if (String.IsNullOrEmpty(strConnectionDB_in))
                strConnectionDB_in = ClDB.AttConnection;

            // Charger defaults to ClDB.AttConnection, whereas Creer and SauverLibelleEtParametre
            // default to ClDB.AttPathEtNomDB. The password part is appended after the default is
            // chosen, so it also applies to that default.
            if (blnDBProtege_in)
                strConnectionDB_in = strConnectionDB_in + ";Jet OLEDB:Database Password =<MOT_DE_PASSE_DB>";

            //Préparer le DATASET / record unique (clé parfaite)
            strCommand = " SELECT *  FROM TBL_PARAMETRE_DETAIL" +
                                    " WHERE CD_PARAMETRE_GROUPE  = ?" +
                                    "   AND CD_PARAMETRE         = ?";
            DataTable dtbDB = new DataTable();

            try
            {
                using (OleDbConnection connectionLocal = new OleDbConnection(ClDB.cstConnectionDansPath + strConnectionDB_in))
                {
                    //Source de données - Préparer le datadapter
                    connectionLocal.Open();
                    using (OleDbDataAdapter dataAdapter = new OleDbDataAdapter(strCommand, connectionLocal))
                    {
                        // OleDb binds "?" placeholders by position and ignores the parameter
                        // names, so these adds must follow the WHERE order: group, then code. A
                        // null key is sent as an empty string.
                        dataAdapter.SelectCommand.Parameters.AddWithValue("@groupe", this.AttGroupeParametre ?? string.Empty);
                        dataAdapter.SelectCommand.Parameters.AddWithValue("@code", this.AttCode ?? string.Empty);
                        dataAdapter.Fill(dtbDB);
                    }
                    connectionLocal.Close();
                }

                // This loop counts the rows and keeps the last one. Only an exact single match
                // fills the object.
                foreach (DataRow dataRecord in dtbDB.Rows)
                {
                    intNoRecord = intNoRecord + 1;
                    dataRecords_in = dataRecord;
                }

                if (intNoRecord == 1)
                {
                    //Compléter avec les attributs
                    Completer(dataRecords_in);
                    return true;
                }
                else if (intNoRecord == 0)
                {
                    // When the key is absent the method returns false without touching
                    // strMessage_out, unlike the duplicate and exception cases.
                    return false;
                }
                else
                {
                    // The message reads, for example, "2 record(s) lu(s)". The object is left
                    // unfilled.
                    strMessage_out = intNoRecord.ToString() + " record(s) lu(s)";
                    return false;
                }

            }
            catch (Exception ex)
            {
                // The message carries the connection as rendered by ClDB.AfficherConnection and
                // the SQL text.
                strMessage_out = ex.Message + " (" + ClDB.AfficherConnection(strConnectionDB_in) + "/" + strCommand + ")";
                return false;
            }
        }

        /// <summary>
        /// Créer le paramètre en DB
        /// Permet de créer des paramètres à partir de templates
        /// </summary>
        public bool Creer(ref string strMessageError_out, string strConnectionDB_in = "")
        {
            //Path de la DB
            if (String.IsNullOrEmpty(strConnectionDB_in))
                strConnectionDB_in = ClDB.AttPathEtNomDB;
            using (OleDbConnection connection = new OleDbConnection(ClDB.cstConnectionDansPath + strConnectionDB_in))
            {
                // Open is outside the try, so a failure to open throws to the caller instead of
                // returning false.
                connection.Open();

                // A copy is inserted, so the monitoring stamps go on the copy and this object's
                // monitoring fields stay unchanged. The user name is cut to 25 characters, so a
                // 30-character name keeps its first 25. Creation and modification stamps both take
                // the same client time.
                ClParametre oParametre = new ClParametre
                {
                    AttGroupeParametre = this.AttGroupeParametre,
                    AttCode = this.AttCode,
                    AttNoOrdre = this.AttNoOrdre,
                    AttLibelle = this.AttLibelle,
                    AttExplication = this.AttExplication,
                    AttParametreAlpha = this.AttParametreAlpha,
                    AttParametreNumerique = this.AttParametreNumerique,
                    AttParametreDateDebut = this.AttParametreDateDebut,
                    AttParametreDateFin = this.AttParametreDateFin,
                    AttDateValiditeDebut = this.AttDateValiditeDebut,
                    AttDateValiditeFin = this.AttDateValiditeFin,
                    AttMonitoringCreationDate = DateTime.Now,
                    AttMonitoringCreationUtilisateur = Environment.UserName.Substring(0, Math.Min(25, Environment.UserName.Length)),
                    AttMonitoringModificationDate = DateTime.Now,
                    AttMonitoringModificationUtilisateur = Environment.UserName.Substring(0, Math.Min(25, Environment.UserName.Length))
                };

                try
                {
                    // The key pair is the primary key, so inserting an existing group + code ends
                    // in the catch and returns false.
                    ClDB.InsertAvecAttributs(oParametre, cstDBTableTemplate, connection);
                    return true;
                }
                catch (Exception ex)
                {
                    strMessageError_out = "Problème DB - Aucun record a été mis à jour (" + ex.Message + " - " + ClDB.AfficherConnection(strConnectionDB_in) + ")";
                    return false;
                }
            }
        }

        /// <summary>
        /// Sauver via UPDATE
        /// </summary>
        public bool SauverLibelleEtParametre(ref string strMessageError_out, string strConnectionDB_in = "")
        {
            //Path de la DB
            if (String.IsNullOrEmpty(strConnectionDB_in))
                strConnectionDB_in = ClDB.AttPathEtNomDB;
            // The message is cleared first, so a successful call leaves it empty.
            strMessageError_out = "";

            //Préparer le DATASET / record unique (clé parfaite)
            string strCommand = " UPDATE " + cstDBTableTemplate + " SET ";
            // Only the libellé, TX_PARAMETRE and NB_PARAMETRE change. Explication, order and dates
            // are not written. The libellé is written here despite its [UpdateIgnore] attribute.
            strCommand += "  TX_PARAMETRE_LIBELLE = ?, ";
            strCommand += "  TX_PARAMETRE = ?, ";
            strCommand += "  NB_PARAMETRE = ?, ";

            strCommand += "  USR_MONITORING_MODIFICATION = ?, ";
            // The modification date comes from the database's NOW(), not from the client clock as
            // in Creer.
            strCommand += "  DT_MONITORING_MODIFICATION = NOW()  ";

            strCommand += " WHERE [CD_PARAMETRE_GROUPE] = ? ";
            strCommand += " AND   [CD_PARAMETRE] = ? ";

            try
            {
                using (OleDbConnection connectionLocal = new OleDbConnection(ClDB.cstConnectionDansPath + strConnectionDB_in))
                {
                    //Source de données
                    connectionLocal.Open();

                    //Préparer la commande
                    int intCountUpdateRecord = 0;
                    using (OleDbCommand command = new OleDbCommand(strCommand, connectionLocal))
                    {
                        // These adds must follow the "?" order in the SQL: the three values, then
                        // the user, then group and code. Swapping two of them binds the values to
                        // the wrong columns without any error.
                        command.Parameters.AddWithValue("@libelle", AttLibelle ?? string.Empty);
                        command.Parameters.AddWithValue("@parametre", AttParametreAlpha ?? string.Empty);
                        command.Parameters.AddWithValue("@numerique", AttParametreNumerique);
                        command.Parameters.AddWithValue("@utilisateur", ClUtilisateurLogge.DonnerNomLogge(25) ?? string.Empty);
                        command.Parameters.AddWithValue("@groupe", AttGroupeParametre ?? string.Empty);
                        command.Parameters.AddWithValue("@code", AttCode ?? string.Empty);
                        intCountUpdateRecord = command.ExecuteNonQuery();
                        connectionLocal.Close();
                    }

                    //Controle du record : 1 seul record dois êre impacté pr l'UPDATE car clé primaire
                    if (intCountUpdateRecord == 1)
                    {
                        return true;
                    }
                    else if (intCountUpdateRecord == 0)
                    {
                        // Zero rows means no row has this group and code. The problem is logged
                        // and false is returned; nothing is thrown.
                        strMessageError_out = "Problème DB - Aucun record a été mis à jour (Annéee absent en DB)";
                        ClDebug.GererErreurType(new Exception(strMessageError_out),
                            "DB 414", "ClParametre.Sauver", "Try-catch - lors de l'update", ClDebug.cstLogLIGHT, false);
                        return false;
                    }
                    else
                    {
                        strMessageError_out = "Problème DB - Plusieurs records présents en DB)";
                        ClDebug.GererErreurType(new Exception(strMessageError_out),
                            "DB 422", "ClParametre.Sauver", "Try-catch - lors de l'update", ClDebug.cstLogLIGHT, false);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failure to open, becomes false plus a logged message.
                strMessageError_out = "Problème DB - Aucun record a été mis à jour (" + ex.Message + " - " + ClDB.AfficherConnection(strConnectionDB_in) + ")";
                ClDebug.GererErreurType(ex, "DB 432", "ClParametre.Sauver",
                    "Try-catch - lors de l'update", ClDebug.cstLogLIGHT, false);
                return false;
            }
        }
        #endregion METHODES
    }
}
