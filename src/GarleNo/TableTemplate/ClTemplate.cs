/*
 * Maps one row of [TBL_xxx] to an object whose properties carry column names and marker
 * attributes, and reads, inserts or updates that row. Charger runs a parameterised SELECT on
 * ClDB.AttConnection and hands the single matching row to Completer. Creer and Sauver instead
 * build a fresh copy of the object, stamped with the current time and the truncated Windows user
 * name, and pass it with the table name to ClDB's attribute-based insert or update. Creer and
 * Sauver build their connection from a database path rather than a full connection string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Data.OleDb;
using System.Linq;

namespace GarleNo
{
    class ClTemplate : ClBRINEBEX
    {
        /// <summary>
        /// This table name is passed to the ClDB insert and update helpers, so it must name the
        /// same table as Charger's SQL.
        /// </summary>
        public const string cstDBTableTemplate = "[TBL_xxx]";

        
        #region ➡ Attributs

        /// <summary>
        /// PK
        /// </summary>
        [Key]
        [Where]
        [InsertIgnore]
        [Column("KKK")][MaxLength(99)]
        public string AttKKK { get; set; }

        [Column("SSS")][MaxLength(99)]
        [InsertIgnore]
        [UpdateIgnore]
        public string AttSSS { get; set; }

        [Column("III")]
        public Int32 AttIII { get; set; }

        /// <summary>
        /// Creer and Sauver overwrite this with DateTime.Now on the copy they write, so a value the
        /// caller sets here is not what gets stored.
        /// </summary>
        [Column("DDD")]
        [Required]
        public DateTime AttDDD { get; set; }

        [Column("ZZZ")]
        [Required]
        public object AttZZZ { get; set; }


        #endregion
        #region ➡ Constructeur

        /// <summary>
        /// Constructeur
        /// </summary>
        public ClTemplate(){}

        /// <summary>
        /// Constructeur avec un datarecord dataset
        /// </summary>
        /// <param name="dataRecords_In">DataRow du Resultat d'une recherche</param>
        public ClTemplate(DataRow dataRecords_In, bool blnDBEcole_in = true)
        {
            this.Completer(dataRecords_In);
        }

        /// <summary>
        /// Complétion de l'objet d'après une réponse d'une recherche
        /// </summary>
        /// <param name="dataRecords_in">DataRow du Resultat d'une recherche</param>
        public void Completer(DataRow dataRecords_in)
        {
            // complétion via les attributs
            ClDB.CompleterAvecAttributs(this, dataRecords_in);

        }

        #endregion

        /// <summary>
        /// Charger un record
        /// </summary>
        /// <param name="strMessage_out"></param>
        /// <returns></returns>
        public bool Charger(ref string strMessage_out)
        {
            int intRows = 0;
            DataRow dataRecord = null;
            string strSqlCmd = " SELECT *" +
                               " FROM [TBL_xxx]" +
                               " WHERE KKK  = ?";
            DataTable dt = new DataTable();
            try
            {
                // création de la connection
                using (OleDbConnection connexionDonnees = new OleDbConnection(ClDB.AttConnection))
                {
                    connexionDonnees.Open();
                    // générer un dataset avec un data adapter
                    using (OleDbDataAdapter myDataAdapter = new OleDbDataAdapter(strSqlCmd, connexionDonnees))
                    {
                        // A null key is sent as an empty string, which matches only rows whose KKK
                        // is empty. The single ? is bound by position, so this must stay the only
                        // parameter.
                        myDataAdapter.SelectCommand.Parameters.AddWithValue("KKK", AttKKK ?? string.Empty);
                        // recharger
                        myDataAdapter.Fill(dt);
                    }
                    connexionDonnees.Close();
                }

                // Counts the rows while keeping only the last one, so the check below can insist
                // on exactly one match.
                foreach (DataRow rw in dt.Rows)
                {
                    intRows++;
                    dataRecord = rw; 
                }

                // Only exactly one row loads the object. Zero or several rows leave it unchanged
                // and report the count; for example, two matches give "2 record(s) lu(s)".
                if (intRows == 1)
                {
                    this.Completer(dataRecord);
                    return true;
                }
                else
                {
                    strMessage_out = intRows.ToString() + " record(s) lu(s)";
                    return false;
                }
            }
            catch (Exception except)
            {
                // Failures from opening, filling or completing all end here, with the connection
                // string and SQL text appended to the message.
                strMessage_out = except.Message + " (" + ClDB.AttConnection + "/" + strSqlCmd + ")";
                return false;
            }
        }

        #region ➡ Méthode public Créer

        /// <summary>
        /// création d'un record dans la DB
        /// </summary>
        /// <returns>true si réussite</returns>
        public Boolean Creer(ref string strMessageError_out, string strConnectionDB_in = "")
        {
            // An empty strConnectionDB_in falls back to ClDB.AttPathEtNomDB. Either way the value
            // is appended to cstConnectionDansPath, so it must be a database path, not a full
            // connection string.
            using (OleDbConnection objConnexionDonnees = new OleDbConnection(ClDB.cstConnectionDansPath + (String.IsNullOrEmpty(strConnectionDB_in) ? ClDB.AttPathEtNomDB : strConnectionDB_in)))
            {
                // Open sits outside the try, so a failure to connect throws to the caller instead
                // of returning false.
                objConnexionDonnees.Open();

                // l'objet représentant le record à insérer dan sla table
                ClTemplate recordAInserer = new ClTemplate
                {
                    AttKKK = this.AttKKK,
                    AttSSS = this.AttSSS,
                    AttIII = this.AttIII,
                    AttDDD = DateTime.Now,
                    AttZZZ = this.AttZZZ,

                    AttMonitoringCreationDate = DateTime.Now,
                    AttMonitoringCreationUtilisateur = Environment.UserName.Substring(0, Math.Min(25, Environment.UserName.Length)),
                    AttMonitoringModificationDate = DateTime.Now,
                    AttMonitoringModificationUtilisateur = Environment.UserName.Substring(0, Math.Min(25, Environment.UserName.Length))
                };

                // The copy built above, not this object, is inserted. It keeps the key and data
                // from this object but stamps AttDDD and all four monitoring fields with the
                // current time and the Windows user name cut to 25 characters; a 30-character name
                // keeps its first 25.
                try
                {
                    ClDB.InsertAvecAttributs(recordAInserer, cstDBTableTemplate, objConnexionDonnees);
                    return true;
                }
                catch (Exception except)
                {
                    // Only insert failures are caught here. The message names the path argument,
                    // which is empty when the default database was used.
                    strMessageError_out = "Problème DB - Aucun record a été mis à jour (" + except.Message + " - "  + strConnectionDB_in + ")";
                    ClDebug.GererErreurType(except, "DB 222", "ClTemplate.Creer", "Try-catch - lors de l'insert (" + strConnectionDB_in + ")", ClDebug.cstLogLIGHT, false);
                    return false;
                }
            }
        }

        #endregion

        #region ➡ Méthode public Sauver
        
        /// <summary>
        /// modifications des données du record (le Key ne peut pas changer pour un record déjà existant)
        /// </summary>
        /// <returns>true si réussite</returns>
        public Boolean Sauver(ref string strMessageError_out, string strConnectionDB_in = "")
        {
            // Follows the same connection rule as Creer: a path appended to cstConnectionDansPath,
            // defaulting to ClDB.AttPathEtNomDB, and opened outside the try.
            using (OleDbConnection objConnexionDonnees = new OleDbConnection(ClDB.cstConnectionDansPath + (String.IsNullOrEmpty(strConnectionDB_in) ? ClDB.AttPathEtNomDB : strConnectionDB_in)))
            {
                objConnexionDonnees.Open();

                // l'objet représentant le record à inserer dan sla table
                ClTemplate recordAInserer = new ClTemplate
                {
                    AttKKK = this.AttKKK,
                    AttSSS = this.AttSSS,
                    AttIII = this.AttIII,
                    AttDDD = DateTime.Now,
                    AttZZZ = this.AttZZZ,

                    AttMonitoringModificationDate = DateTime.Now,
                    AttMonitoringModificationUtilisateur = Environment.UserName.Substring(0, Math.Min(25, Environment.UserName.Length))
                };

                // Unlike in Creer, the copy carries only the modification date and user, so its
                // creation fields stay at their defaults. AttDDD is again replaced by the current
                // time.
                try
                {
                    // The helper's bool is returned as is, so a false from it comes back with
                    // strMessageError_out untouched.
                    return ClDB.UpdateAvecAttributs(recordAInserer, cstDBTableTemplate, objConnexionDonnees);
                }
                catch (Exception except)
                {
                    strMessageError_out = "Problème DB - Aucun record a été mis à jour (" + except.Message + ")";
                    ClDebug.GererErreurType(except, "DB 278", "ClTemplate.Sauver", "Try-catch - lors de l'update", ClDebug.cstLogLIGHT, false);
                    return false;
                }
            }
        }

        #endregion
    }
}
