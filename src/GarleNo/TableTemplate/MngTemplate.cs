/*
 * Lists rows of [TBL_xxx] as ClTemplate objects and returns the list, a success flag and an error
 * message together as a tuple. The SQL is built from an optional LIKE filter and a caller-supplied
 * ORDER BY text. It is filled into a DataTable on ClDB.AttConnection, and each row becomes a
 * ClTemplate through its DataRow constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace GarleNo
{
    class MngTemplate
    {
        public const string cstCCC = "CCC";

        /// <summary>
        /// Extrait une liste de template
        /// </summary> 
        /// <param name="strFiltre_in">filtre pour l'extraction</param>
        /// <param name="strOrderBy_in">colonnes pour le tri de la lecture</param>
        /// <returns> Liste des ClTemplate trouvés, un booléen pour le résultat et le message d'erreur</returns>
        public static (List<ClTemplate>, bool, string) ListerTemplate(string strFiltre_in = "", string strOrderBy_in = " [xxx].[xxx]")
        {
            List<ClTemplate> lstRetour = new List<ClTemplate>();
            string strMessage = string.Empty;
            bool blnSucces;

            int intRows = 0;
            string strSqlCmd = "SELECT *" +
                               " FROM [TBL_xxx]" +
                               "WHERE xxxPKxxx is not null ";
            // The LIKE clause and its parameter are both added only for a non-empty filter, so the
            // single ? always gets exactly one value. The filter text is used as given, so the
            // caller supplies any wildcards.
            if (!String.IsNullOrEmpty(strFiltre_in))
            {
                strSqlCmd += " AND wwww LIKE ?";
            }

            // The order text is appended verbatim, so it must be valid column syntax for the
            // queried table.
            strSqlCmd += " ORDER BY  " + strOrderBy_in;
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
                        if (!String.IsNullOrEmpty(strFiltre_in))
                        {
                            myDataAdapter.SelectCommand.Parameters.AddWithValue("wwww", strFiltre_in);
                        }
                        // recharger
                        myDataAdapter.Fill(dt);
                    }
                    connexionDonnees.Close();
                }

                // Rows are converted after the connection is closed. If a constructor throws, the
                // list keeps the objects built so far, blnSucces is false, and intRows in the log
                // shows how many got through.
                foreach (DataRow rw in dt.Rows)
                {
                    intRows++;
                    lstRetour.Add(new ClTemplate(rw));
                }
                blnSucces = true;
            }
            catch (Exception except)
            {
                blnSucces = false;
                strMessage = except.Message + " (" + strSqlCmd + ")";
                ClDebug.GererErreur(except, "DB 092", "Lister...", "Try-catch lors de la recherche avec la requête \"" + strSqlCmd + "\" - record : " + intRows.ToString(), false, true, false, false);
            }

            return (lstRetour, blnSucces, strMessage);
        }
    }
}
