/*
 * Holds the fixed labels of the user interface: application and message-box titles, student and
 * teacher list and sort labels, filter captions, and step and question texts for an estimate,
 * validate and send sequence. One helper builds a window caption from an application name, a
 * school year and a screen name. All labels are compile-time constants, and several are built by
 * concatenating others.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace GarleNo
{
    public class ClLibelle
    {
        public const string cstFonctionnaliteGIPS = "Gips Forms";
        public const string cstFonctionnaliteBRINEBEX = "BRINEBEX";
        /// <summary>
        /// The composed titles follow the two base names at compile time, so renaming a base name
        /// updates each title built on it.
        /// </summary>
        public const string cstFonctionnaliteGipsFormBRINEBEX = cstFonctionnaliteGIPS + "/" + cstFonctionnaliteBRINEBEX;
        public const string cstTitreMessageGipsForm = cstFonctionnaliteGIPS + " - Message";
        public const string cstTitreMessageBRINEBEX = cstFonctionnaliteBRINEBEX + " - Message";
        public const string cstTitreMessageGipsFormBRINEBEX = cstFonctionnaliteGipsFormBRINEBEX + " - Message";

        public const string cstElevesInscritsSansNoFWB = "Elèves inscrits sans no FWB";
        public const string cstElevesInscritsSansNoFWBAvecRN = cstElevesInscritsSansNoFWB + " et avec No RN";
        public const string cstElevesInscritsSansNoFWBSansRN = cstElevesInscritsSansNoFWB + " et sans No RN";
        public const string cstElevesInscritsALL = "Elèves inscrits";
        public const string cstElevesALL = cstElevesInscritsALL + " ou sans inscription";
        public const string cstElevesTriAlphabétique = "Nom";
        public const string cstElevesTriNoEtudiant = "No étudiant";

        public const string cstFiltreNom = "Nom de famille (ou partie du nom avec '%')";
        public const string cstFiltreFormation = "No formation";
        public const string cstFiltreFormationOrganisation = "No form./No org. CF";

        public const string cstProfTriAlphabétique = "Nom";
        public const string cstProfTriId = "Id";


        public const string cstEtapeEstimation = "Etape Estimation : ";
        /// <summary>
        /// Every step label except the first and every question starts with two line breaks.
        /// Appended one after another, they form separate paragraphs in a single message.
        /// </summary>
        public const string cstEtapeValidation = "\n\nEtape Validation : ";
        public const string cstEtapeEnvoiSauvegarde = "\n\nEtape Envoie/Sauvegarde : ";
        public const string cstQuestionAEstimer = "\n\nVoulez-vous estimer cette ligne ?";
        public const string cstQuestionAValiderNormal = "\n\nValidez-vous cette situation ?";
        public const string cstQuestionAValiderRNBis = "\n\nValidez-vous cette situation (RNBis) ?";
        public const string cstQuestionAEnvoyerSauverNormal = "\n\nVoulez-vous envoyer/sauver cet étudiant ?";
        public const string cstQuestionAEnvoyerSauverRNBIS = "\n\nVoulez-vous créer un RNbis pour cet étudiant ?";
        public const string cstLibelleDescriptionErreur = " - Description Erreur ";
        /// <summary>
        /// Mettre en text le nom de l'application, l'écarn ainsi que l'année scolaire.
        /// </summary>
        /// <param name="strNomApplication_in"></param>
        /// <param name="strNomEcran_in"></param>
        /// <param name="blnCrochetEcran_in"></param>
        /// <param name="strNomAnneeDB_in"></param>
        /// <param name="blnPresenceAnneeDB_in"></param>
        /// <returns></returns>
        public static string DonnerTexteApplicatif(string strNomApplication_in = "", string strNomEcran_in = "", bool blnCrochetEcran_in = true, string strNomAnneeDB_in = "", bool blnPresenceAnneeDB_in = true)
        {
            // An empty year falls back to ClDB.AttAnneScolaireDB_9Positions. That fallback is read
            // even when the year is then left out.
            string tmpStrAnneeScolaire = strNomAnneeDB_in;
            if (tmpStrAnneeScolaire == "")
                tmpStrAnneeScolaire = ClDB.AttAnneScolaireDB_9Positions;
            // For example, ("Gips Forms", "Élèves", true, "Y") gives "Gips Forms Y - [Élèves]".
            // With the brackets flag off it gives "Gips Forms Y - Élèves", and with the year flag
            // off it gives "Gips Forms - [Élèves]".
            return strNomApplication_in + (blnPresenceAnneeDB_in?" " + tmpStrAnneeScolaire:"") + (blnCrochetEcran_in ? " - [" + strNomEcran_in + "]" : " - " + strNomEcran_in);
        }
    }
}
