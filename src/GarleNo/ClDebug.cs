/*
 * Holds process-wide debug switches as static state and sends error reports to a message box, the
 * clipboard and the ClLog methods. The two string-backed switches read their startup parameter
 * lazily on the first get, so strParametreModeDebug and strParametreDemarrageRapideDebug must be
 * assigned before that first read. GererErreurType turns a log-type key into two logging flags and
 * hands off to GererErreur, which may show a Yes/No dialog and then writes to
 * AjouterLigneAuLogSIEL and/or AjouterLigneAuLogGipsForms. AfficherXMLSIEL builds shortened
 * previews of two XML texts with the line helpers at the end and offers the full texts for the
 * clipboard.
 */
namespace GarleNo
{
    using System;
    using System.Linq;
    using System.Windows.Forms;

    public static class ClDebug
    {
        #region DEBUG - Constantes
        /// <summary>
        /// Values stored in the string-backed switches; comparisons against them are exact and
        /// case-sensitive.
        /// </summary>
        public const string cstDEBUGYes = "Yes";
        public const string cstDEBUGNo = "No";
        public const string cstUserDEBUG01 = "Paul Martin";
        public const string cstUserDEBUG02 = "Luc Bernard";
        /// <summary>
        /// Log-type keys accepted by GererErreurType; any other string matches no case and leaves
        /// both logging flags false.
        /// </summary>
        public const string cstLogLIGHT = "LIGHT";
        public const string cstLogFULL = "FULL";
        public const string cstLogGipsFormsFull = "LOG_GF_FULL";
        public const string cstLogGipsFormsLight = "LOG_GF_LIGHT";
        public const string cstLogSIELFull = "LOG_SIEL_FULL";
        public const string cstLogSIELLight = "LOG_SIEL_LIGHT";
        public const string cstIxsaBexLight = "LOG_BRINEBEX_UPD_LIGHT";
        #endregion DEBUG - Constantes
        #region DEBUG - Variables de classe PRIVATE

        /// <summary>
        /// Display switches read by GererErreur and AfficherXMLSIEL; all start off and change only
        /// through their properties.
        /// </summary>
        private static bool blnAfficherDetailErreur = false;
        private static bool blnAfficherMessageSIEL = false;
        private static bool blnAfficherErreurSIEL = false;
        private static bool blnAfficherXMLSIELEnvoye = false;
        private static bool blnAfficherXMLSIELRecu = false;

        /// <summary>
        /// Forcing switches exposed through their properties; the two FSE ones start on, the others
        /// off.
        /// </summary>
        private static bool blnForcerLogSielDsGips = false;
        private static bool blnForcerValeursFSE = true;
        private static bool blnForcerNonFSE = true;

        /// <summary>
        /// Null until their property is first read or set, then always "Yes" or "No"; the null
        /// state is what makes the getters fall back to the startup parameter.
        /// </summary>
        private static string strModeDebug;
        private static string strDemarrageRapideDebug;

        private static bool blnForcerModeDebug = false;

        #endregion DEBUG - Variables de classe PRIVATE
        #region DEBUG - Variables de classe PUBLIC

        // Cette option sert à récupérer au démarrage le mode debug choisi en paramètre
        public static string strParametreModeDebug = "";
        /// <summary>
        /// Same role as strParametreModeDebug, for the quick-start switch read by
        /// AttSignaleDemarrageRapideDebug.
        /// </summary>
        public static string strParametreDemarrageRapideDebug = "";

        #endregion DEBUG - Variables de classe PUBLIC

        #region DEBUG - PROPERTIES 
        #region DEBUG - PROPERTIES GET

        public static bool AttSignaleModeDebug
        {
            get
            {
                // Only the first read pulls in the startup parameter; afterwards the field is
                // non-empty, so assigning strParametreModeDebug later has no effect.
                if (string.IsNullOrEmpty(strModeDebug))
                {
                    strModeDebug = strParametreModeDebug;
                }

                // Any value other than exactly "Yes" normalizes to "No": a parameter of "yes" or
                // "1" returns false and stores "No" for every later read.
                if (strModeDebug == ClDebug.cstDEBUGYes)
                {
                    strModeDebug = ClDebug.cstDEBUGYes;
                    return true;
                }
                else
                {
                    strModeDebug = ClDebug.cstDEBUGNo;
                    return false;
                }
            }

            set
            {
                // Setting overrides the startup parameter, because the getter consults the
                // parameter only while the field is empty.
                if (value == true)
                {
                    strModeDebug = ClDebug.cstDEBUGYes;
                }
                else
                {
                    strModeDebug = ClDebug.cstDEBUGNo;
                }

            }
        }

        /// <summary>
        /// Mirrors AttSignaleModeDebug for the quick-start flag: lazy read of
        /// strParametreDemarrageRapideDebug on first get, then normalized to Yes or No, with the
        /// setter taking precedence over the parameter.
        /// </summary>
        public static bool AttSignaleDemarrageRapideDebug
        {
            get
            {
                if (string.IsNullOrEmpty(strDemarrageRapideDebug))
                {
                    strDemarrageRapideDebug = strParametreDemarrageRapideDebug;
                }

                if (strDemarrageRapideDebug == ClDebug.cstDEBUGYes)
                {
                    strDemarrageRapideDebug = ClDebug.cstDEBUGYes;
                    return true;
                }
                else
                {
                    strDemarrageRapideDebug = ClDebug.cstDEBUGNo;
                    return false;
                }
            }

            set
            {
                if (value == true)
                {
                    strDemarrageRapideDebug = ClDebug.cstDEBUGYes;
                }
                else
                {
                    strDemarrageRapideDebug = ClDebug.cstDEBUGNo;
                }

            }

        }

        public static bool AttBlnAfficherDetailErreur
        {
            get
            {
                return blnAfficherDetailErreur;
            }
            set
            {
                blnAfficherDetailErreur = value;
            }
        }

        public static bool AttBlnAfficherMessageSIEL
        {
            get
            {
                return blnAfficherMessageSIEL;
            }
            set
            {
                blnAfficherMessageSIEL = value;
            }
        }

        public static bool AttBlnAfficherErreurSIEL
        {
            get
            {
                return blnAfficherErreurSIEL;
            }
            set
            {
                blnAfficherErreurSIEL = value;
            }
        }

        public static bool AttBlnAfficherXMLSIELEnvoye
        {
            get
            {
                return blnAfficherXMLSIELEnvoye;
            }
            set
            {
                blnAfficherXMLSIELEnvoye = value;
            }
        }

        public static bool AttBlnAfficherXMLSIELRecu
        {
            get
            {
                return blnAfficherXMLSIELRecu;
            }
            set
            {
                blnAfficherXMLSIELRecu = value;
            }
        }

        public static bool AttBlnForcerLogSielDsGips
        {
            get
            {
                return blnForcerLogSielDsGips;
            }
            set
            {
                blnForcerLogSielDsGips = value;
            }
        }

        public static bool AttBlnForcerValeursFSE
        {
            get
            {
                return blnForcerValeursFSE;
            }
            set
            {
                blnForcerValeursFSE = value;
            }
        }

        public static bool AttBlnForcerNonFSE
        {
            get
            {
                return blnForcerNonFSE;
            }
            set
            {
                blnForcerNonFSE = value;
            }
        }
        public static bool AttBlnForcerModeDebug
        {
            get
            {
                return blnForcerModeDebug;
            }
            set
            {
                blnForcerModeDebug = value;
            }
        }
        #endregion DEBUG - PROPERTIES GET
        #endregion DEBUG - PROPERTIES

        /// <summary>
        /// Maps a log-type key to the two logging flags: LIGHT and LOG_BRINEBEX_UPD_LIGHT log
        /// nowhere; FULL, LOG_GF_FULL and LOG_SIEL_FULL log to both; LOG_GF_LIGHT only to
        /// AjouterLigneAuLogGipsForms; LOG_SIEL_LIGHT only to AjouterLigneAuLogSIEL. The dialog
        /// flag passes through unchanged.
        /// </summary>
        public static void GererErreurType(Exception ex, string strIdLog_in, string strTraitementLog_in, string strMsg_in, string strTypeLog_in = cstLogLIGHT, bool blnAfficherMsg_in = false)
        {
            bool blnALoggerSIEL = false;
            bool blnALoggerGipsForms = false;

            switch (strTypeLog_in)
            {
                case cstLogLIGHT:
                    //Gestion standard des erreurs
                    break;
                case cstLogFULL:
                    //Gestion MAX des erreurs  = Logger partout !
                    blnALoggerSIEL = true;
                    blnALoggerGipsForms = true;
                    break;
                case cstLogGipsFormsFull:
                    //Gestion de l'erreur en mode FULL uniquement pour Gips (mais light pour tout le reste)
                    blnALoggerGipsForms = true;
                    blnALoggerSIEL = true;
                    break;
                case cstLogGipsFormsLight:
                    //Gestion de l'erreur en mode LIGHT uniquement pour Gips (mais light pour tout le reste)
                    blnALoggerGipsForms = true;
                    break;
                case cstLogSIELFull:
                    //Gestion MAX des erreurs SIEL
                    blnALoggerSIEL = true;
                    blnALoggerGipsForms = true;
                    break;
                case cstLogSIELLight:
                    //Gestion Minimum des erreurs SIEL
                    blnALoggerSIEL = true;
                    break;
                case cstIxsaBexLight:
                    //Gestion LIGHT des erreurs BRINEBEX Update
                    break;
            }

            // Both flags are passed explicitly so GererErreur's own default of logging to SIEL
            // does not apply; with the default cstLogLIGHT no log line is written at all.
            GererErreur(ex, strIdLog_in, strTraitementLog_in, strMsg_in, blnAfficherMsg_in, blnALoggerSIEL, blnALoggerGipsForms, false);
        }

        /// <summary>
        /// Shows, copies and logs one error; ex.Message is read whenever a dialog or a log line is
        /// produced, so a null ex throws in those cases.
        /// </summary>
        public static void GererErreur(Exception ex, string strIdLog_in, string strTraitementLog_in, string strMsg_in, bool blnAfficherMsg_in = false, bool blnALoggerSIEL = true, bool blnALoggerGipsForms = false, bool blnALoggerIxsaBex = false)
        {
            // The global detail switch forces the dialog even when the caller passed false; the
            // modal box blocks the calling thread until it is answered.
            if (AttBlnAfficherDetailErreur || blnAfficherMsg_in)
            {
                if (MessageBox.Show("Erreur : " + ex.Message + " / '" + strIdLog_in + " - " + strMsg_in + "' \n Il faut mettre le message dans le presse-papier ?", "Gips Forms - Message - Error", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                {
                    // The clipboard copy adds a local timestamp that the dialog text lacks;
                    // Clipboard.SetText needs an STA thread, so this path must run on the UI
                    // thread.
                    Clipboard.SetText(DateTime.Now.ToString() + " : " + ex.Message + " / '" + strIdLog_in + " - " + strMsg_in);
                }
            }

            // Suivant le contexte, on log ou non (question de perfs)
            if (blnALoggerSIEL == true)
            {
                // Both log lines share the same "Erreur : message / text" format, keyed by the id
                // and treatment names passed in.
                ClLog.AjouterLigneAuLogSIEL(strIdLog_in, strTraitementLog_in, "Erreur : " + ex.Message + " / " + strMsg_in);
            }

            if (blnALoggerGipsForms == true)
            {
                ClLog.AjouterLigneAuLogGipsForms(strIdLog_in, strTraitementLog_in, "Erreur : " + ex.Message + " / " + strMsg_in);
            }
        }

        /// <summary>
        /// Does nothing unless at least one of the two XML display switches is on.
        /// </summary>
        public static void AfficherXMLSIEL(string strIdRequest_in, string strXmlIN_in, string strXmlOUT_in)
        {
            if (AttBlnAfficherXMLSIELEnvoye || AttBlnAfficherXMLSIELRecu)
            {
                DateTime dtmDateHeure = DateTime.Now;
                string strIDHeureDebutEnvoi = dtmDateHeure.ToString();
                // With an id, the header becomes newline, id, newline, timestamp; without one it
                // is just the timestamp.
                if (!string.IsNullOrEmpty(strIdRequest_in))
                {
                    strIDHeureDebutEnvoi = "\nId : " + strIdRequest_in + "\n" + strIDHeureDebutEnvoi;
                }

                string strLigneSeparation = "\n------------------------------------------------------------------";

                string strPrefixeXMLOut = "\nXML envoyé : \n";
                string strPrefixeXMLIn = "\nXML reçu : \n";

                string strXMLAffichageOut = strXmlIN_in;
                string strXMLAffichageIn = strXmlIN_in;

                // Previews keep the first lines of strXmlIN_in: five for the combined dialog, ten
                // when it is shown alone; a 7-line text gives five lines plus the partial marker
                // in the first and all seven lines in the second.
                if (DonnerNbrDeLignes(strXmlIN_in) > 5)
                {
                    strXMLAffichageOut = DonnerPremieresLignes(5, strXmlIN_in) + "\n... \n(xml partiel)";
                }

                if (DonnerNbrDeLignes(strXmlIN_in) > 10)
                {
                    strXMLAffichageIn = DonnerPremieresLignes(10, strXmlIN_in) + "\n... \n(xml partiel)";
                }

                string strMessageFenetreCommune = "\n------------------------------------------------------------------\n";

                string strXMLRetourSIELAffichage = strXmlOUT_in;
                string strXMLRetourSIELAffichageDernieresLignes = strXmlOUT_in;
                // For strXmlOUT_in the previews keep the last lines instead, with the partial
                // marker placed before them rather than after.
                if (DonnerNbrDeLignes(strXmlOUT_in) > 5)
                {
                    strXMLRetourSIELAffichage = "(xml partiel)\n...\n" + DonnerDernieresLignes(5, strXmlOUT_in);
                }

                if (DonnerNbrDeLignes(strXmlOUT_in) > 10)
                {
                    strXMLRetourSIELAffichageDernieresLignes = "(xml partiel)\n...\n" + DonnerDernieresLignes(10, strXmlOUT_in);
                }

                string strFin = "' \n\nIl faut mettre le(s) XML complet(s) dans le presse-papier ?";
                string strMessageChoixFenetreIN = "";
                string strMessagePressePapierFenetreIN = "";

                // Picks the dialog body from the switch pair: sent only shows the ten-line head of
                // strXmlIN_in, received only the ten-line tail of strXmlOUT_in, and both shows the
                // five-line versions of each separated by a rule. The clipboard text carries the
                // full, untruncated strings in every case.
                if (AttBlnAfficherXMLSIELEnvoye && !AttBlnAfficherXMLSIELRecu)
                {
                    strMessageChoixFenetreIN = strIDHeureDebutEnvoi + strLigneSeparation + strPrefixeXMLOut + strXMLAffichageIn + strFin;
                    strMessagePressePapierFenetreIN = strIDHeureDebutEnvoi + strLigneSeparation + strPrefixeXMLOut + strXmlIN_in;
                }
                else if (!AttBlnAfficherXMLSIELEnvoye && AttBlnAfficherXMLSIELRecu)
                {
                    strMessageChoixFenetreIN = strIDHeureDebutEnvoi + strLigneSeparation + strPrefixeXMLIn + strXMLRetourSIELAffichageDernieresLignes + strFin;
                    strMessagePressePapierFenetreIN = strIDHeureDebutEnvoi + strLigneSeparation + strPrefixeXMLIn + strXmlOUT_in;
                }
                else
                {
                    strMessageChoixFenetreIN = strIDHeureDebutEnvoi + strLigneSeparation + strPrefixeXMLOut + strXMLAffichageOut + strMessageFenetreCommune + strPrefixeXMLIn + strXMLRetourSIELAffichage + strFin;
                    strMessagePressePapierFenetreIN = strIDHeureDebutEnvoi + strLigneSeparation + strPrefixeXMLOut + strXmlIN_in + strMessageFenetreCommune + strPrefixeXMLIn + strXmlOUT_in;
                }

                if (MessageBox.Show(strMessageChoixFenetreIN, "Gips Forms - XML", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                {
                    Clipboard.SetText(strMessagePressePapierFenetreIN);
                }
            }
        }

        /// <summary>
        /// Counts non-blank lines: splitting on CR and LF separately and dropping empty pieces
        /// makes "a\r\n\r\nb" count 2, so CRLF pairs and blank lines add nothing. A null input
        /// throws.
        /// </summary>
        public static int DonnerNbrDeLignes(string strTexteAAnalyser_in)
        {
            char[] carDelimiteurs = { '\r', '\n' };

            return strTexteAAnalyser_in.Split(carDelimiteurs, StringSplitOptions.RemoveEmptyEntries).Length;
        }

        public static string DonnerDernieresLignes(int intNbrLignes_in, string strTexteAAnalyser_in)
        {
            char[] carDelimiteurs = { '\r', '\n' };

            string[] strXMLComplet = strTexteAAnalyser_in.Split(carDelimiteurs, StringSplitOptions.RemoveEmptyEntries);
            string[] strXMLLignes = strXMLComplet.Skip(strXMLComplet.Length - intNbrLignes_in).ToArray();

            // Rejoins with Environment.NewLine, so blank lines and the original line endings are
            // not preserved.
            return string.Join(Environment.NewLine, strXMLLignes);
        }

        public static string DonnerPremieresLignes(int intNbrLignes_in, string strTexteAAnalyser_in)
        {

            char[] carDelimiteurs = { '\r', '\n' };

            string[] strXMLComplet = strTexteAAnalyser_in.Split(carDelimiteurs, StringSplitOptions.RemoveEmptyEntries);
            // Take keeps the first n non-blank lines, or all of them when fewer exist.
            string[] strXMLLignes = strXMLComplet.Take(intNbrLignes_in).ToArray();

            return string.Join(Environment.NewLine, strXMLLignes);
        }
    }
}
