/*
 * Exposes one process-wide ClUtilisateur instance through static properties and methods, so the
 * signed-in user's data can be read anywhere without passing an object around. Every property
 * reads or writes that shared instance directly, and Charger refills it in place from the
 * database.
 */
namespace GarleNo
{
    using System;

    public static class ClUtilisateurLogge
    {
        #region ➡ Attributs
        /// <summary>
        /// Created empty, so the properties return default values until Charger or a setter fills
        /// them.
        /// </summary>
        private static ClUtilisateur objUtilisateur = new ClUtilisateur();
        #endregion
        #region ➡ Fonction d'accès

        public static int AttId
        {
            set { objUtilisateur.AttId = value; }
            get { return objUtilisateur.AttId; }
        }


        public static string AttNom
        {
            set { objUtilisateur.AttNom = value;}
            get { return objUtilisateur.AttNom;}
        }

        public static DateTime AttDiagnosticDate
        {
            set { objUtilisateur.AttDiagnosticDate = value; }
            get { return objUtilisateur.AttDiagnosticDate; }
        }


        public static string AttMail
        {
            set { objUtilisateur.AttMail = value; }
            get { return objUtilisateur.AttMail; }
        }


        public static string AttPseudo
        {
            set { objUtilisateur.AttPseudo = value; }
            get { return objUtilisateur.AttPseudo; }
        }


        public static string AttSMTP_Server
        {
            set { objUtilisateur.AttSMTP_Server = value; }
            get { return objUtilisateur.AttSMTP_Server; }
        }


        public static string AttSMTP_Port
        {
            set { objUtilisateur.AttSMTP_Port = value; }
            get { return objUtilisateur.AttSMTP_Port; }
        }


        public static bool AttEID_Impression
        {
            set { objUtilisateur.AttEID_Impression = value; }
            get { return objUtilisateur.AttEID_Impression; }
        }


        public static bool AttEID_SauvegardePDF
        {
            set { objUtilisateur.AttEID_SauvegardePDF = value; }
            get { return objUtilisateur.AttEID_SauvegardePDF; }
        }

        public static string AttPassword
        {
            set { objUtilisateur.AttPassword = value; }
            get { return objUtilisateur.AttPassword; }
        }


        #endregion

        #region ➡ Méthode
        public static bool Charger(string strNomOuPseudo_in)
        {
            // Uses the default search on both name and pseudo and the default ClDB connection. A
            // failed load leaves the previous user's values in place.
            return objUtilisateur.Charger(strNomOuPseudo_in);
        }

        public static bool VerifierMotDePasse(string strMatriculeNettoye_in, string strMotDePasse_in)
        {
            return objUtilisateur.VerifierMotDePasse(strMatriculeNettoye_in, strMotDePasse_in);
        }


        /// <summary>
        /// Returns the loaded name cut to at most the given length, or the Windows user name when
        /// no name is set; a negative length counts as zero. For example, the name "abcdefgh" with
        /// a length of 5 gives "abcde". The default of 25 matches the cut that ClTemplate applies
        /// to user names.
        /// </summary>
        public static string DonnerNomLogge(int intNombreCaractere_in = 25)
        {
            int intNombreCaractere = Math.Max(0, intNombreCaractere_in);
            if (string.IsNullOrEmpty(AttNom))
            {
                return Environment.UserName.Substring(0, Math.Min(intNombreCaractere, Environment.UserName.Length));
            }

            return AttNom.Substring(0, Math.Min(intNombreCaractere, AttNom.Length));
        }

        #endregion

    }
}
