/*
 * Holds one user record of [TA Utilisateurs], reads, inserts or updates it over OLE DB, and checks
 * passwords. Each database method takes an optional full connection string, falls back to
 * ClDB.AttConnection when it is empty, and opens its own connection. Loading goes through
 * CompleterUtilisateur, which copies reader columns into the properties. Creation and modification
 * can first call EffacerPseudo, which sets the pseudo to NULL on every row holding it, so the
 * pseudo ends up on one row only. VerifierMotDePasse compares the stored password text with what
 * CrypterMotDePasse derives from a cleaned matricule and a password.
 */
namespace GarleNo
{
    using System;
    using System.Data;
    using System.Data.OleDb;

    public class ClUtilisateur
    {
        #region ➡ Attributs

        private int intId;
        private string strNom;
        private string strMail;
        private DateTime dtmDiagnosticDate;
        private string strPseudo;
        private string strSMTP_Server;
        private string strSMTP_Port;
        /// <summary>
        /// These two flags are not read from the database by CompleterUtilisateur, so they keep
        /// whatever was set before a load.
        /// </summary>
        private bool blnEID_Impression;
        private bool blnEID_SauvegardePDF;
        /// <summary>
        /// Holds the stored password text, which VerifierMotDePasse expects to equal the output of
        /// CrypterMotDePasse.
        /// </summary>
        private string strPassword;
        #endregion
        #region ➡ Fonction d'accès

        public int AttId
        {
            set { intId = value; }
            get { return intId; }
        }


        public string AttNom
        {
            set { strNom = value; }
            get { return strNom; }
        }

        public DateTime AttDiagnosticDate
        {
            set { dtmDiagnosticDate = value; }
            get { return dtmDiagnosticDate; }
        }


        public string AttMail
        {
            set { strMail = value; }
            get { return strMail; }
        }


        public string AttPseudo
        {
            set { strPseudo = value; }
            get { return strPseudo; }
        }


        public string AttSMTP_Server
        {
            set { strSMTP_Server = value; }
            get { return strSMTP_Server; }
        }


        public string AttSMTP_Port
        {
            set { strSMTP_Port = value; }
            get { return strSMTP_Port; }
        }


        public bool AttEID_Impression
        {
            set { blnEID_Impression = value; }
            get { return blnEID_Impression; }
        }


        public bool AttEID_SauvegardePDF
        {
            set { blnEID_SauvegardePDF = value; }
            get { return blnEID_SauvegardePDF; }
        }


        public string AttPassword
        {
            set { strPassword = value; }
            get { return strPassword; }
        }

        #endregion

        #region ➡ Constructeur

        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public ClUtilisateur()
        {
        }


        /// <summary>
        /// Constructeur avec un datarecord dataset
        /// </summary>
        /// <param name="dataRecords_in">OleDbDataReader </param>
        public ClUtilisateur(OleDbDataReader dataRecords_in)
        {
            // Reads the reader's current row, so the caller must have called Read and got true
            // before constructing.
            CompleterUtilisateur(dataRecords_in);
        }

        #endregion


        #region ➡ Méthode charger

        /// <summary>
        /// Loads the matching user into this object. With blnRechercheNomEtPseudo, the same text is
        /// tried against both the name and the pseudo.
        /// </summary>
        public bool Charger(string strNomOuPseudo_in, bool blnRechercheNomEtPseudo = true, string strConnectionDB_in = "")
        {
            OleDbDataReader dataRecords;
            int intNbrRecords = 0;

            // vérif Connection
            string strConnection = strConnectionDB_in;
            // récup du record
            string strSqlCmd = "SELECT * FROM [TA Utilisateurs] ";
            if (blnRechercheNomEtPseudo)
            {
                strSqlCmd += "WHERE UtilisateurNom = ? OR UtilisateurPseudo = ?";
            }
            else
            {
                strSqlCmd += "WHERE UtilisateurNom = ? ";
            }

            try
            {
                if (String.IsNullOrEmpty(strConnection))
                {
                    strConnection = ClDB.AttConnection;
                }
                // création de la connection
                using (OleDbConnection connexionDonnees = new OleDbConnection(strConnection))
                {

                    OleDbCommand cmd = new OleDbCommand(strSqlCmd, connexionDonnees);
                    // OLE DB binds ? markers by position, so values are added in the order of the
                    // WHERE clause, and the name-or-pseudo search binds the same text twice. A
                    // null input becomes an empty string.
                    cmd.Parameters.AddWithValue("UtilisateurNom", strNomOuPseudo_in ?? "");
                    if (blnRechercheNomEtPseudo)
                    {
                        cmd.Parameters.AddWithValue("UtilisateurPseudo", strNomOuPseudo_in ?? "");
                    }
                    connexionDonnees.Open();
                    // pour chaque record
                    using (dataRecords = cmd.ExecuteReader())
                    {
                        // Every matching row is copied into this object in turn. With several
                        // matches, for example one user's name equal to another's pseudo, the last
                        // row read wins.
                        while (dataRecords.Read())
                        {
                            CompleterUtilisateur(dataRecords);
                            intNbrRecords++;
                        }
                    }
                    connexionDonnees.Close();
                    // No match returns false and leaves the properties as they were before the
                    // call.
                    if (intNbrRecords > 0)
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception except)
            {
                // Connection, command and read errors all end here and return false, with no
                // message handed back to the caller.
                ClDebug.GererErreur(except, "DB 151", "ChargerUtilisateur", "Problème lors chargement d'un utilisateur avec la \"" + strSqlCmd + "\"", false, true, false, false);
                return false;
            }
        }

        #endregion

        #region ➡ Méthode Créer

        /// <summary>
        /// création d'un record Utilisateur dans la DB
        /// </summary>
        /// <returns>true si réussite</returns>
        public bool CreerUtilisateur(ref string strMessageError_out, string strConnectionDB_in = "", bool blnAssurerUnicitePseudo_in = false)
        {
            // Returns true only when exactly one row was inserted. Every failure path sets
            // strMessageError_out and logs it.
            strMessageError_out = "";
            int intNbrRecords = 0;
            // vérif Connection
            string strConnection = strConnectionDB_in;
            string strTableUpdate = "Màj de [T Utilisateurs]";

            if (String.IsNullOrEmpty(strConnection))
            {
                strConnection = ClDB.AttConnection;
            }
            try
            {
                // A null name stops before any database work, but an empty, non-null name still
                // goes ahead.
                if (this.AttNom != null)
                {
                    // on efface le pseudo de l'utilisateur à charger pour s'assurer de son unicité (sauf si c'est l'utilisateur)
                    if (blnAssurerUnicitePseudo_in)
                    {
                        // Its result is not checked here, so the insert goes ahead either way. It
                        // runs before the pseudo defaults to the name, so it clears rows holding
                        // the pseudo as given, not the defaulted one.
                        this.EffacerPseudo(ref strMessageError_out, this.AttPseudo , strConnectionDB_in);
                    }

                    // création de la connection
                    using (OleDbConnection objConnexionDonnees = new OleDbConnection(strConnection))
                    {

                        objConnexionDonnees.Open();
                        // récup du record
                        string strCmd = "INSERT INTO [TA Utilisateurs] ( UtilisateurNom, UtilisateurPseudo, UtilisateurPassword";

                        // The @ names serve only as placeholders: OLE DB binds values in the order
                        // the parameters are added below, which must follow the column list.
                        strCmd += ") VALUES ( @UtilisateurNom, @UtilisateurPseudo, @UtilisateurPassword";
                        strCmd += ")";
                        // pas d'utilisateur, le nom sera le pseudo par défaut
                        if (String.IsNullOrEmpty(this.AttPseudo))
                        {
                            // This changes the object itself, so after the call AttPseudo holds
                            // the name.
                            this.AttPseudo = this.AttNom;
                        }
                        // pas d'utilisateur, le mot de passe n'est vide par défaut
                        if (String.IsNullOrEmpty(this.AttPassword))
                        {
                            // Turns a null password into an empty string so the parameter always
                            // carries a string. The text is stored exactly as held, with no digest
                            // applied here.
                            this.AttPassword = "";
                        }
                        using (OleDbCommand sqlCommand = new OleDbCommand(strCmd, objConnexionDonnees))
                        {
                            sqlCommand.Parameters.AddWithValue("UtilisateurNom", this.AttNom);
                            sqlCommand.Parameters.AddWithValue("UtilisateurPseudo", this.AttPseudo);
                            sqlCommand.Parameters.AddWithValue("UtilisateurPassword", this.AttPassword);

                            intNbrRecords = sqlCommand.ExecuteNonQuery();
                        }
                    }
                    if (intNbrRecords == 1)
                    {
                        return true;
                    }
                    else
                    {
                        strMessageError_out = "Problème DB - [TA Utilisateurs] - Aucun record créé";
                        ClDebug.GererErreur(new Exception(strTableUpdate), "DB 223", "CreerUtilisateur", strMessageError_out + " - " + strTableUpdate, false, true, false, false);
                        return false;
                    }
                }
                else
                {
                    strMessageError_out = "Problème DB - [TA Utilisateurs] - Nom manquant ou DB absente - Aucun record a été mis à jour";
                    ClDebug.GererErreur(new Exception(strTableUpdate), "DB 234", "CreerUtilisateur", strMessageError_out + " - " + strTableUpdate, false, true, false, false);
                    return false;
                }
            }
            catch (Exception except)
            {
                strMessageError_out = "Problème DB - [TA Utilisateurs] - Aucun record a été mis à jour (" + except.Message + ")";
                ClDebug.GererErreur(except, "DB 242", "CreerUtilisateur", "Try-catch - lors de l'update d'un utilisateur - " + strTableUpdate, true, true, false, false);
                return false;
            }
        }

        #endregion

        #region ➡ Méthode Modifier

        /// <summary>
        /// modification d'un record TableUtilisateur dans la DB
        /// </summary>
        /// <returns>true si réussite</returns>
        public bool ModifierPseudoMotDePasseUtilisateur(ref string strMessageError_out, string strConnectionDB_in = "", bool blnAssurerUnicitePseudo_in = false)
        {
            // Updates only the pseudo and/or password of the row whose UtilisateurId equals AttId.
            // An empty field is left out of the SET list rather than cleared.
            strMessageError_out = "";
            string strCmd = "";
            int intNbrRecords = 0;
            // vérif Connection
            string strConnection = strConnectionDB_in;
            string strTableUpdate = "Màj de [T Utilisateurs]";

            if (String.IsNullOrEmpty(strConnection))
            {
                strConnection = ClDB.AttConnection;
            }

            // efface le pseudo de l'utilsateur au cas où l'utilisateur déjà existant porte déjà ce pseudo
            if (blnAssurerUnicitePseudo_in)
            {
                // Here, a failure to clear the pseudo elsewhere stops the update. The clearing
                // also reaches this user's own row, which the update below then sets again.
                this.EffacerPseudo(ref strMessageError_out, this.AttPseudo, strConnectionDB_in);
                if (!String.IsNullOrEmpty(strMessageError_out))
                {
                    return false;
                }
            }



            try
            {
                // création de la connection
                using (OleDbConnection objConnexionDonnees = new OleDbConnection(strConnection))
                {
                    objConnexionDonnees.Open();

                    // récup du record
                    if (!String.IsNullOrEmpty(this.AttPseudo) || !String.IsNullOrEmpty(this.AttPassword))
                    {
                        strCmd = "UPDATE [TA Utilisateurs] SET ";
                        if (!String.IsNullOrEmpty(this.AttPseudo))
                        {
                            strCmd += " UtilisateurPseudo = ? ";
                        }
                        if ((!String.IsNullOrEmpty(this.AttPseudo)) && (!String.IsNullOrEmpty(this.AttPassword)))
                        {
                            strCmd += ", ";
                        }
                        if (!String.IsNullOrEmpty(this.AttPassword))
                        {
                            strCmd += " UtilisateurPassword = ? ";
                        }

                        strCmd += "WHERE UtilisateurId = " + this.AttId.ToString() + " ";
                    }

                    using (OleDbCommand sqlCommand = new OleDbCommand(strCmd, objConnexionDonnees))
                    {
                        // Parameters are added under the same tests and in the same order as the ?
                        // markers above, because binding is by position.
                        if (!String.IsNullOrEmpty(this.AttPseudo))
                        {
                            sqlCommand.Parameters.AddWithValue("UtilisateurPseudo", this.AttPseudo);
                        }
                        if (!String.IsNullOrEmpty(this.AttPassword))
                        {
                            sqlCommand.Parameters.AddWithValue("UtilisateurPassword", this.AttPassword);
                        }
                        intNbrRecords = sqlCommand.ExecuteNonQuery();
                    }
                }
                // For an UPDATE, ExecuteNonQuery returns the number of changed rows, never a
                // negative value, so this is true even when no row has that id.
                if (intNbrRecords >= 0)
                {
                    return true;
                }

                return false;
            }
            catch (Exception except)
            {
                strMessageError_out = "Problème DB - [TA Utilisateurs] - Aucun record a été mis à jour (" + except.Message + ")";
                ClDebug.GererErreur(except, "DB 323", "ModifierPseudoMotDePasseUtilisateur", "Try-catch - lors de l'update d'un utilisateur - " + strTableUpdate, true, true, false, false);
                return false;
            }
        }

        #endregion



        /// <summary>
        /// Sets UtilisateurPseudo to NULL on every row holding the given pseudo and returns how
        /// many rows changed; on error it returns 0 and sets the message. A null pseudo is sent as
        /// an empty string, so only rows with an empty pseudo match, not rows where it is already
        /// NULL.
        /// </summary>
        private int EffacerPseudo(ref string strMessageError_out, string strPseudoARetirer_in, string strConnectionDB_in = "")
        {
            strMessageError_out = "";
            int intNbrRecords = 0;
            // vérif Connection
            string strConnection = strConnectionDB_in;
            string strTableUpdate = "Màj de [T Utilisateurs]";

            if (String.IsNullOrEmpty(strConnection))
            {
                strConnection = ClDB.AttConnection;
            }
            // création de la connection
            try
            {
                using (OleDbConnection objConnexionDonnees = new OleDbConnection(strConnection))
                {
                    objConnexionDonnees.Open();
                    // récup du record
                    string strCmd = "UPDATE [TA Utilisateurs] SET UtilisateurPseudo = NULL WHERE UtilisateurPseudo = ? ";

                    using (OleDbCommand sqlCommand = new OleDbCommand(strCmd, objConnexionDonnees))
                    {
                        sqlCommand.Parameters.AddWithValue("UtilisateurPseudo", strPseudoARetirer_in ?? "");
                        intNbrRecords = sqlCommand.ExecuteNonQuery();
                    }
                }
                return intNbrRecords;
            }
            catch (Exception except)
            {
                strMessageError_out = "Problème DB - [TA Utilisateurs] - Aucun record a été mis à jour (" + except.Message + ")";
                ClDebug.GererErreur(except, "DB 378", "EffacerPseudo", "Try-catch - lors de l'update d'un utilisateur - " + strTableUpdate, true, true, false, false);
                return 0;
            }
        }



        #region ➡ Autres méthodes

        /// <summary>
        /// Copies the current reader row into the properties and always returns true. A column
        /// missing from the SELECT throws, and UtilisateurId must be a non-null integer for the
        /// cast to succeed.
        /// </summary>
        public bool CompleterUtilisateur(OleDbDataReader dataRecords_in)
        {
            AttId = (int)dataRecords_in["UtilisateurId"];
            AttNom = dataRecords_in["UtilisateurNom"].ToString();

            // pour backward compatibility
            if (dataRecords_in["UtilisateurDiagnosticDate"].ToString() != null)
            {
                // A database null becomes an empty string, TryParse fails, and the date is set to
                // DateTime.MinValue; the same happens for any text that does not parse.
                DateTime.TryParse(dataRecords_in["UtilisateurDiagnosticDate"].ToString(), out DateTime dateOut);
                this.AttDiagnosticDate = dateOut;
            }

            // Null columns come back from ToString as empty strings, not null.
            AttMail = dataRecords_in["UtilisateurMail"].ToString();
            AttPseudo = dataRecords_in["UtilisateurPseudo"].ToString();
            AttSMTP_Server = dataRecords_in["UtilisateurSMTP_Server"].ToString();
            AttSMTP_Port = dataRecords_in["UtilisateurSMTP_Port"].ToString();
            AttPassword = dataRecords_in["UtilisateurPassword"].ToString();

            return true;
        }

        /// <summary>
        /// Recomputes the digest from the inputs and compares it as text with AttPassword. For a
        /// match, the stored text must have come from CrypterMotDePasse with the same matricule and
        /// password.
        /// </summary>
        public bool VerifierMotDePasse(string strMatriculeNettoye_in, string strMotDePasse_in)
        {
            if (AttPassword == CrypterMotDePasse(strMatriculeNettoye_in, strMotDePasse_in))
            {
                // mot de passe OK
                return true;
            }
            // mot de passe incorrect
            return false;
        }

        /// <summary>
        /// Turns the matricule plus the password into a decimal number string: a weighted sum of
        /// the character codes, then repeatedly scaled by 3.14 until the next step would pass
        /// int.MaxValue. The same inputs always give the same text.
        /// </summary>
        public string CrypterMotDePasse(string strMatriculeNettoye_in, string strMotDePasse_in)
        {
            string strMotDePasseCrypte;
            // construction d'une phrase de référence (il faudra aussi l'utiliser dew le cryptage)
            string strPhraseRef = strMatriculeNettoye_in + strMotDePasse_in;

            //  coefficients du crypatge
            int[] tblCoeff = new int[51];

            // sous forme de string séparé pas une virgule
            string strCoeff = "127, 58, 36, 74, 12, 45, 12,  3, 63, 51,"
                + "89, 68, 42, 43,124, 32,159,201,255, 48,"
                + "68, 66, 55, 44, 33, 22, 11, 77, 88, 99,"
                + "1,  2,  3,  4,  5,  6,  7,  8,  9, 10,"
                + "10, 22, 34, 46, 58, 60, 72, 84, 96,108,";

            // builder le tableau du cryptage
            int intRow, intPosVrg;
            // Fills slots 1 to 50, leaving slot 0 unused, by cutting the text at each comma in
            // turn. The trailing comma lets the fiftieth number be found, and Trim drops the
            // padding spaces.
            for (intRow = 1; intRow <= 50; intRow++)
            {
                intPosVrg = strCoeff.IndexOf(",");
                tblCoeff[intRow] = int.Parse(strCoeff.Substring(0, intPosVrg).Trim());
                strCoeff = strCoeff.Substring(intPosVrg + 1);
            }




            // cryptage de la phrase exemple : "58.37.41.88.90.43.43.51.10.72.175."
            long lngTotal = 0;
            // Each character code c, with its slot's coefficient k, adds c*k + k, that is (c+1)*k.
            // The slot index (i-1)%50+1 runs from 1 to 50 and wraps, so the 51st character uses
            // slot 1 again. Codes and coefficients are non-negative, so the total never goes below
            // zero.
            for (int intRow2 = 1; intRow2 <= strPhraseRef.Length; intRow2 ++)
            {
                lngTotal += strPhraseRef[intRow2-1] * tblCoeff[(intRow2 - 1) % 50 + 1] + tblCoeff[(intRow2 - 1) % 50 + 1]; // au-delà de 50 caractères, les coefficients reprennent au début
            }

            // répétition du cryptage pour "durcir"
            for (; lngTotal != 0 && (lngTotal * 3.14 < 2147483647); lngTotal = (long)(lngTotal * 3.14))
            {
            }

            // renvoi de la phrase cryptée
            strMotDePasseCrypte = lngTotal.ToString();
            // The empty-bodied loop above multiplies the total by 3.14, truncating to long, while
            // the result stays under 2147483647. For example, 500,000,000 becomes 1,570,000,000
            // and stops there, because 1,570,000,000 × 3.14 is over the limit. A non-zero total
            // therefore ends at or above 683,911,990, a total already that large is kept as is,
            // and an empty phrase gives "0".
            return strMotDePasseCrypte;
        }

        #endregion
    }
}
