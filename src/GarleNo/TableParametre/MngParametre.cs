/*
 * Summarises one parameter group of TBL_PARAMETRE_DETAIL, with its row count and its lowest and
 * highest parameter codes. The caller first sets AttGroupeParametre, usually through the
 * constructor that takes a group. ChargerRecapitulatifAnnee then runs a grouped query filtered on
 * that group. It fills the object through ClDB.CompleterAvecAttributs only when exactly one row
 * comes back, and reports errors through its message parameter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Data.OleDb;

namespace GarleNo
    {
    /// <summary>
    /// Maps its properties by Column attribute and inherits the audit columns of ClBRINEBEX.
    /// </summary>
    public class MngParametre : ClBRINEBEX
        {
        /// <summary>
        /// The group code is both the key and the filter. It is limited to 15 characters, as are
        /// the two code properties below.
        /// </summary>
        [Key]
        [Where]
        [MaxLength(15)]
        [Column("CD_PARAMETRE_GROUPE")]
        public String AttGroupeParametre { get; set; }

        /// <summary>
        /// Lowest CD_PARAMETRE of the group, from the MIN in the query.
        /// </summary>
        [MaxLength(15)]
        [Column("CD_PARAMETRE_MIN")]
        public String AttCodeMinimum { get; set; }

        /// <summary>
        /// Highest CD_PARAMETRE of the group, from the MAX in the query.
        /// </summary>
        [MaxLength(15)]
        [Column("CD_PARAMETRE_MAX")]
        public String AttCodeMaximum { get; set; }

        /// <summary>
        /// Column filled by the COUNT(*) of the query, under the alias NB_RECORDS.
        /// </summary>
        [Column("NB_RECORDS")]
        public int AttNombreRecords { get; set; }

        /// <summary>
        /// Parameterless constructor.
        /// </summary>
        public MngParametre()
            {
            // Constructeur obligatoire pour ClDB
            }

        /// <summary>
        /// Sets the group that ChargerRecapitulatifAnnee will look up.
        /// </summary>
        public MngParametre(String strGroupeParametre_in)
            {
            // The value is stored without any check.
            AttGroupeParametre = strGroupeParametre_in;
            }

        /// <summary>
        /// Copies the columns of the row into the properties through ClDB.CompleterAvecAttributs.
        /// </summary>
        public void Completer(DataRow dataRecords_in)
            {
            // Delegates the copy to ClDB.
            ClDB.CompleterAvecAttributs<MngParametre>(this, dataRecords_in);
            }

        /// <summary>
        /// Charger les groupes de paramètres avec le nombre de record de ce groupe de paramètres. 
        /// </summary>
        public bool ChargerRecapitulatifAnnee(ref String strMessage_out, String strConnectionDB_in = "")
            {
            // AttNombreRecords first counts the result rows. The query filters on one group and
            // groups by it, so that count can only be 0 or 1.
            AttNombreRecords = 0;
            // Kept outside the try block so the catch can include the SQL in its message.
            string strSql = string.Empty;
            // Keeps the last row read, to pass to Completer.
            System.Data.DataRow ligne = null;

            // Lire connexion BD annuel.
            if (string.IsNullOrEmpty(strConnectionDB_in))
                {
                // With no connection given, the default ClDB connection is used.
                strConnectionDB_in = ClDB.AttConnection;
                }

            // Sql
            strSql = " SELECT CD_PARAMETRE_GROUPE,   " +
                     "        count(*)                                 AS NB_RECORDS,  " +
                     "        min([TBL_PARAMETRE_DETAIL].CD_PARAMETRE) AS CD_PARAMETRE_MIN,  " +
                     "        max([TBL_PARAMETRE_DETAIL].CD_PARAMETRE) AS CD_PARAMETRE_MAX" +
                     " FROM [TBL_PARAMETRE_DETAIL]  " +
                     " WHERE CD_PARAMETRE_GROUPE  = ? " +
                     " GROUP BY CD_PARAMETRE_GROUPE ";

            // Executer sql
            System.Data.DataTable dt = new System.Data.DataTable();
            try
                {
                // The connection string is ClDB.cstConnectionDansPath followed by the given
                // connection value.
                using (OleDbConnection objConnection = new OleDbConnection(ClDB.cstConnectionDansPath + strConnectionDB_in))
                    {
                    // The connection is opened before the adapter fills the table.
                    objConnection.Open();
                    // The adapter runs the SQL as a select command.
                    using (OleDbDataAdapter objDataAdapter = new OleDbDataAdapter(strSql, objConnection))
                        {
                        // OLE DB binds ? placeholders by position, not by name, so this single
                        // parameter fills the single ?. A null group is sent as an empty string.
                        objDataAdapter.SelectCommand.Parameters.AddWithValue("@CD_PARAMETRE_GROUPE", AttGroupeParametre ?? "");
                        // Fills the table with the rows found.
                        objDataAdapter.Fill(dt);
                        }
                    // The connection is closed before the rows are read.
                    objConnection.Close();
                    }

                // Envoyer le results dans une liste de type MngParametre
                foreach (DataRow rowCurrent in dt.Rows)
                    {
                    // Counts the rows returned.
                    AttNombreRecords = AttNombreRecords + 1;
                    // Remembers the last row, so Completer has something to work with.
                    ligne = rowCurrent;
                    }

                // Remplir les attributs de l'objet avec le results
                if (AttNombreRecords == 1)
                    {
                    // When one row comes back, the copy fills the codes and the record count from
                    // the row.
                    this.Completer(ligne);
                    // Reports that the group was found and loaded.
                    return true;
                    }
                // Returns false when the group has no rows. strMessage_out is left unchanged, so
                // the caller can tell this case apart from an error.
                return false;
                }
            catch (Exception objException)
                {
                // The message includes the exception text, the connection as shown by
                // ClDB.AfficherConnection and the SQL. Returns false.
                strMessage_out = objException.Message + " (" + ClDB.AfficherConnection(strConnectionDB_in) + "/" + strSql + ")";
                // Returns false after an error.
                return false;
                }
            }
        }

    }
