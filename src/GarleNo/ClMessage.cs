/*
 * Holds the fixed prompt texts for the RN, RNBis, certificate and enrolment screens, and three
 * MessageBox wrappers: an OK message with an exclamation icon, an informative OK message and a
 * Yes/No/Cancel question. Each wrapper shows its dialog first and then, if asked, writes the text
 * to the SIEL daily log through ClLog.AjouterLigneAuLogSIEL. The log ID is a prefix (MSG or QST),
 * followed by the local time to the second in yyyyMMddHHmmss form and a random number from 1000 to
 * 9998. Two entries logged in the same second can therefore still get distinct IDs, but this is
 * not guaranteed. The title defaults to ClLibelle.cstTitreMessageGipsForm unless the caller passes
 * another one.
 */
using System;
using System.Windows.Forms;

namespace GarleNo
    {
    /// <summary>
    /// These texts are public static fields, not constants, so any code can change them at run
    /// time.
    /// </summary>
    public static class ClMessage
        {
        // consts pour toutes les fenêtres de curriculum
        public static String MsgPreventionRNBis = "Attention : une personne ne peut avoir qu'un no de RN et \n" +
                                                  "vous êtes tenu de lui signaler le numéro national que vous lui avez créé au Registre National. \n";

        /// <summary>
        /// Confirmation text shown before creating RNBis numbers for students who have none.
        /// </summary>
        public static String MsgPreventionRNBisAnnexe = "Voulez-vous vraiment créer un no RN Bis pour les étudiants qui n'ont pas de no de Registre National ?  \n\n" +
                                                        "(nous vous listerons les noms, prénoms, email de ces personnes)";

        /// <summary>
        /// Shown when the certificates are not installed correctly.
        /// </summary>
        public static String MsgCertificatsKO = "Vos certificats ne sont pas installés convenablement.  Veuillez y remédier pour avoir cette fonctionnalité.";

        /// <summary>
        /// Confirmation text for sending students without a national register number.
        /// </summary>
        public static String MsgEnvoiEtudiantSansRN = "Voulez-vous vraiment envoyer les étudiants sans no de Registre National (sans passer par la création de RNBis) ?";
        /// <summary>
        /// Confirmation text for sending the selected registrations.
        /// </summary>
        public static String MsgEnvoiInscriptions = "Voulez-vous envoyer les inscriptions (\"A créer\", \"A Mettre à jour\") sélectionnées ? ";
        /// <summary>
        /// The \n in this text adds a line break inside the dialog.
        /// </summary>
        public static String MsgEnvoiSanctions = "Voulez-vous envoyer les sanctions des inscriptions (\"A Créer\", \"A mettre à jour\") sélectionnées ? \n" +
                                                 "(Plus précisément, envoyer les sanctions et les autres données sauf les données \"Régulier\" 1/10, 5/10e)";
        /// <summary>
        /// Confirmation text for deleting the selected registrations.
        /// </summary>
        public static String MsgSupprimerInscriptions = "Voulez-vous supprimer les inscriptions (\"A supprimer\") sélectionnées ? \n" +
                                                        "(Ils passeront à \"Annulés\" sur SIEL)";
        /// <summary>
        /// Confirmation text for swapping the status of the selected registrations.
        /// </summary>
        public static String MsgPermuterInscriptions = "Voulez-vous permuter le statut des inscriptions (\"Définitif\"/\"Annulé\") sélectionnées dans GIPS ? \n" +
                                                       "(n'oubliez pas après de les [Vérifier avec SIEL] et de les [Envoyer à SIEL])";
        /// <summary>
        /// Affiche un message OK avec un point d'exclamation.  On peut décider de l'écrire dans le .log .
        /// </summary>
        public static void AfficherMessageOKExclamation(String strMsg_in, bool inAMettreDansLog = false, string strTitreGipsFormsBRINEBEX = ClLibelle.cstTitreMessageGipsForm)
            {
            // MessageBox.Show blocks until the user closes the dialog, so the log line is written
            // afterwards.
            MessageBox.Show(strMsg_in, strTitreGipsFormsBRINEBEX, MessageBoxButtons.OK, MessageBoxIcon.Exclamation); // OK et point d'exclamation

            // Example ID: MSG followed by 14 timestamp digits and 4 random digits, 21 characters
            // in all.
            if (inAMettreDansLog)
                ClLog.AjouterLigneAuLogSIEL("MSG" + DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(1000, 9999).ToString(),
                                             "Message OK-Exclamation",
                                             strMsg_in);
            }

        /// <summary>
        /// Affiche un message OK avec ?.  On peut décider de l'écrire dans le .log .
        /// </summary>
        public static void AfficherMessageOKInformatif(String strMsg_in, bool inAMettreDansLog = false, string strTitreGipsFormsBRINEBEX = ClLibelle.cstTitreMessageGipsForm)
            {
            // Remplacer les " - Description Erreur " par des sauts de lignes pour que soit plus lisible 
            strMsg_in = strMsg_in.Replace(ClLibelle.cstLibelleDescriptionErreur, "\n" + ClLibelle.cstLibelleDescriptionErreur);
            // Collapses doubled separators left by empty message parts, so that "A / / B" becomes
            // "A / B". This runs after the line break has been inserted before each
            // error-description label.
            strMsg_in = strMsg_in.Replace(" / / ", " / ");
            // Handles the same case when the empty part is a tab.
            strMsg_in = strMsg_in.Replace(" / \t / ", " / ");

            // MessageBoxIcon.Asterisk shows the information icon.
            MessageBox.Show(strMsg_in, strTitreGipsFormsBRINEBEX, MessageBoxButtons.OK, MessageBoxIcon.Asterisk); // OK et ?

            // The logged text is the reworked message, with its added line breaks and collapsed
            // separators.
            if (inAMettreDansLog)
                ClLog.AjouterLigneAuLogSIEL("MSG" + DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(1000, 9999).ToString(),
                                             "Message OK-Informatif",
                                             strMsg_in);
            }

        /// <summary>
        /// Affiche un message yes/no/cancel avec un ?.  On peut décider de l'écrire dans le .log.
        /// </summary>
        public static DialogResult AfficherQuestion(String strMsg_in, bool inAMettreDansLog = false, string strTitreGipsFormsBRINEBEX = ClLibelle.cstTitreMessageGipsForm)
            {
            // The caller must handle all three answers, Yes, No and Cancel.
            DialogResult varReponse = MessageBox.Show(strMsg_in, strTitreGipsFormsBRINEBEX, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question); // yes/no/cancel et ?

            // The answer is added to the logged text by its enum name, for example " - Réponse :
            // Yes".
            if (inAMettreDansLog)
                ClLog.AjouterLigneAuLogSIEL("QST" + DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(1000, 9999).ToString(),
                                             "Question",
                                             strMsg_in + " - Réponse : " + varReponse);
            // The answer is returned unchanged, whether or not it was logged.
            return varReponse;
            }
        }
    }
