/*
 * Runs a two-step update from a WinForms window: on load, two Program flags choose between first
 * installation and a regular update, and in automatic mode the matching click handler is called
 * directly instead of waiting for the user. First installation creates the BRINEBEX subfolder and
 * downloads the executor zip. An update first downloads a config file, compares the executor
 * version it expects with the one read from the installed exe, and downloads again only on a
 * mismatch. Both paths then build a quoted argument string from the MngModule path flags and
 * launch the executor, appending each step's outcome to the log box. While a run is busy, the
 * close button is disabled, and FormClosing uses that state to refuse closing.
 */
using GarleNo;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace IxsaBex
{
    public partial class frmLoginIxsaBex : Form
    {
        #region [Constructeur(s)]

        /// <summary>
        /// The status labels show the Windows user with the base directory, and the assembly
        /// version. AfficherParametrePath logs non-default paths right away, but every run handler
        /// later replaces txtlog.Text with its header, so those lines are wiped and only come back
        /// when LancerUpdateExecutor logs them again.
        /// </summary>
        public frmLoginIxsaBex()
        {
            InitializeComponent();

            toolStripStatusLabelGauche.Text = Environment.UserName + "\n(" + AppDomain.CurrentDomain.BaseDirectory + ")";
            toolStripStatusLabelDroite.Text = "(" + Assembly.GetExecutingAssembly().GetName().Version.ToString() + ")";
            AfficherParametrePath();
        }

        #endregion

        #region [Event(s)]

        /// <summary>
        /// The four branches cover every combination of the two flags, so exactly one runs. In
        /// automatic mode the button is shown but left disabled, and its handler is called
        /// directly, because Enabled does not gate a direct call. Load fires before the form is
        /// first shown, and the handler blocks on its downloads, so in automatic mode the window
        /// appears only after the run has finished.
        /// </summary>
        private void Login_Load(object sender, EventArgs e)
        {
            if (Program.blnPremiereMiseAJourAFaire_prg && !Program.blnMiseAJourAutomatique_prg)
            {
                btnPremierInstallation.Enabled = true;
                btnPremierInstallation.Visible = true;
            }
            else if (Program.blnPremiereMiseAJourAFaire_prg && Program.blnMiseAJourAutomatique_prg)
            {
                btnPremierInstallation.Visible = true;
                btnPremierInstallation_Click(sender, e); // appel en fonction du param avec blnMiseAJourAutomatique_prg 
            }
            else if (!Program.blnPremiereMiseAJourAFaire_prg && !Program.blnMiseAJourAutomatique_prg)
            {
                btnMettreAJour.Enabled = true;
                btnMettreAJour.Visible = true;
                btnForcerMiseAJour.Enabled = true;
                btnForcerMiseAJour.Visible = true;
            }
            else if (!Program.blnPremiereMiseAJourAFaire_prg && Program.blnMiseAJourAutomatique_prg)
            {
                btnMettreAJour.Visible = true;
                btnMettreAJour_Click(sender, e);
            }
        }

        /// <summary>
        /// Starts from the generic manual's URL and switches to the alternative file only when
        /// CheckSIPdfSurLeWeb returns true for it. Any exception from Process.Start is caught and
        /// reported together with the URL that was tried.
        /// </summary>
        private void btnManuel_Click(object sender, EventArgs e)
        {
            string strUrl = @"https://www.docs-server.example/sites/default/files/from_client/divers/gips/update/" + ClFichier.cstManuelGipsForms;
            string strUrlLocal = @"https://www.docs-server.example/sites/default/files/from_client/divers/gips/update/" + ClFichier.cstManuelGipsFormsIxsaBex;

            if (ClFichier.CheckSIPdfSurLeWeb(strUrlLocal))
            {
                strUrl = strUrlLocal;
            }

            // Pour éviter de devoir attendre (p.e. en RDP) :
            // mettre un message bloquant qui pourra s'obtenir pendant l'ouverture du PDF
            ClMessage.AfficherMessageOKInformatif("Si le manuel s'ouvre dans votre navigateur, \nrafraichissez le document chargé \navec p.e. la touche [F5].", false, "Gips Forms - Manuel");

            try
            {
                Process.Start(strUrl);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Erreur lors de l'ouverture du PDF (" + strUrl + ") : " + ex.Message, ClLibelle.cstTitreMessageGipsForm);
            }
        }

        /// <summary>
        /// Application.Exit raises FormClosing, which lets the form close here because this button
        /// is enabled whenever it can be clicked.
        /// </summary>
        private void btnAnnuler_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Every exit path restores the cursor and re-enables Fermer and Relancer. Without this,
        /// FormClosing would block closing for good. btnPremierInstallation itself stays disabled
        /// afterwards, so a second attempt has to go through Relancer.
        /// </summary>
        private void btnPremierInstallation_Click(object sender, EventArgs e)
        {
            string strErreur = "";
            string strErreurTelechargement = "";

            this.Cursor = Cursors.WaitCursor;

            btnPremierInstallation.Enabled = false;
            btnAnnuler.Enabled = false;
            btnRelancer.Enabled = false;

            txtlog.Text = "=== PREMIERE INSTALLATION ===" + Environment.NewLine + Environment.NewLine;

            // If the folder cannot be created, the reason comes back through the ref string and is
            // logged before giving up.
            if (!ClRepertoire.CreerRepertoireSiPossible(Program.strPathGips_prg, ClRepertoire.cstSousRepertoireBRINEBEX, ref strErreur))
            {
                txtlog.Text += strErreur + Environment.NewLine + Environment.NewLine;
                txtlog.Text += "INSTALLATION IMPOSSIBLE";
                this.Cursor = Cursors.Default;
                btnAnnuler.Enabled = true;
                btnRelancer.Enabled = true;
                return;
            }

            txtlog.Text += "Début du téléchargement de " + ClFichier.cstZipIxsaBexExecutor + "." + Environment.NewLine;
            // The download task is waited on synchronously on the UI thread, so the window does
            // not respond until it completes. A non-empty returned string is treated as the error
            // message.
            strErreurTelechargement = ClFichier.Telecharger(ClFichier.cstZipIxsaBexExecutor, Program.strPathGips_prg, ClRepertoire.cstSousRepertoireBRINEBEX,
                                                            true, true, Program.strSiteOBRILIX_prg, Program.strSiteOBRILIX_SousRepBRINEBEX_prg,
                                                            true, false).GetAwaiter().GetResult();
            if (!string.IsNullOrEmpty(strErreurTelechargement))
            {
                txtlog.Text += strErreurTelechargement + Environment.NewLine + Environment.NewLine;
                txtlog.Text += "INSTALLATION IMPOSSIBLE";
                this.Cursor = Cursors.Default;
                btnAnnuler.Enabled = true;
                btnRelancer.Enabled = true;
                return;
            }

            txtlog.Text += ClFichier.cstZipIxsaBexExecutor + " chargé, dézippé, supprimé (dans (" + Program.strPathGips_prg + "/" + ClRepertoire.cstSousRepertoireBRINEBEX + ")." + Environment.NewLine;
            txtlog.Text += ClFichier.cstExeIxsaBexExecutor + " installé." + Environment.NewLine;
            txtlog.Text += "Lancement de " + ClFichier.cstExeIxsaBexExecutor + "." + Environment.NewLine;

            // No version check is made on first installation. The freshly downloaded executor is
            // launched straight away in the classic mode.
            LancerUpdateExecutor(sender, e, ClConstante.cstIxsaBexClassique);

            txtlog.Text += "Fin de " + ClFichier.cstExeIxsaBex + "." + Environment.NewLine;

            this.Cursor = Cursors.Default;
            btnAnnuler.Enabled = true;
            btnRelancer.Enabled = true;
        }

        /// <summary>
        /// Shares MettreAJourUpdateExecutor with the forced variant and differs only in the install
        /// type constant passed to the launch. The executor is launched only when that check
        /// returns true, but the cursor and the two closing buttons are restored either way. The
        /// two update buttons stay disabled afterwards.
        /// </summary>
        private void btnMettreAJour_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            btnMettreAJour.Enabled = false;
            btnForcerMiseAJour.Enabled = false;
            btnAnnuler.Enabled = false;
            btnRelancer.Enabled = false;

            txtlog.Text = "=== DEBUT DE LA MISE A JOUR ===" + Environment.NewLine + Environment.NewLine;

            if (MettreAJourUpdateExecutor(sender, e))
            {
                txtlog.Text += "Lancement de " + ClFichier.cstExeIxsaBexExecutor + "." + Environment.NewLine;
                LancerUpdateExecutor(sender, e, ClConstante.cstIxsaBexClassique);
                txtlog.Text += "Fin de " + ClFichier.cstExeIxsaBex + "." + Environment.NewLine;
            }

            this.Cursor = Cursors.Default;
            btnAnnuler.Enabled = true;
            btnRelancer.Enabled = true;
        }

        /// <summary>
        /// Same sequence as btnMettreAJour_Click, but it launches the executor with cstIxsaBexForce
        /// instead of the classic constant.
        /// </summary>
        private void btnForcerMiseAJour_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            btnMettreAJour.Enabled = false;
            btnForcerMiseAJour.Enabled = false;
            btnAnnuler.Enabled = false;
            btnRelancer.Enabled = false;

            txtlog.Text = "=== DEBUT DE LA MISE A JOUR FORCEE ===" + Environment.NewLine + Environment.NewLine;

            if (MettreAJourUpdateExecutor(sender, e))
            {
                txtlog.Text += "Lancement de " + ClFichier.cstExeIxsaBexExecutor + "." + Environment.NewLine;
                LancerUpdateExecutor(sender, e, ClConstante.cstIxsaBexForce);
                txtlog.Text += "Fin de " + ClFichier.cstExeIxsaBex + "." + Environment.NewLine;
            }

            this.Cursor = Cursors.Default;
            btnAnnuler.Enabled = true;
            btnRelancer.Enabled = true;
        }

        /// <summary>
        /// Returns true when the installed executor already matches the expected version or has
        /// just been replaced. On failure it returns false after logging the reason and
        /// "INSTALLATION IMPOSSIBLE". The checks run in order: config download, expected version,
        /// installed version, then the optional redownload.
        /// </summary>
        private bool MettreAJourUpdateExecutor(object sender, EventArgs e)
        {
            bool blnOk = false;
            string strErreur = "";
            string strNoVersionAttendue = "";
            string strNoVersionTrouvee = "";

            // The version is read from, and the file deleted in, strPathBRINEBEXExecutor_prg,
            // while the downloads target strPathGips_prg combined with cstSousRepertoireBRINEBEX.
            string strPathCompletUpdateExecutor = Path.Combine(Program.strPathBRINEBEXExecutor_prg, ClFichier.cstExeIxsaBexExecutor);

            txtlog.Text += "Début du téléchargement de " + ClFichier.cstBRINEBEXConfigOBRILIX + "." + Environment.NewLine;
            strErreur = ClFichier.Telecharger(ClFichier.cstBRINEBEXConfigOBRILIX, Program.strPathGips_prg, ClRepertoire.cstSousRepertoireBRINEBEX,
                                              true, false, Program.strSiteOBRILIX_prg, Program.strSiteOBRILIX_SousRepBRINEBEX_prg,
                                              false, false).GetAwaiter().GetResult();
            if (!string.IsNullOrEmpty(strErreur))
            {
                txtlog.Text += strErreur + Environment.NewLine + Environment.NewLine;
                txtlog.Text += "INSTALLATION IMPOSSIBLE";
                return blnOk;
            }
            txtlog.Text += ClFichier.cstBRINEBEXConfigOBRILIX + " a été chargé." + Environment.NewLine;

            // Reads the IxsaBexExecutor key of the [VERSION] section from the config file in
            // strPathBRINEBEXExecutor_prg. An empty result means the value is missing and stops
            // the update.
            strNoVersionAttendue = ClFichier.LectureValeurParamIni(ClFichier.cstBRINEBEXConfigOBRILIX, "[VERSION]",
                                                                   "IxsaBexExecutor", Program.strPathBRINEBEXExecutor_prg);
            if (string.IsNullOrEmpty(strNoVersionAttendue))
            {
                txtlog.Text += "No version attendu pour " + ClFichier.cstExeIxsaBexExecutor + " non trouvé dans " + ClFichier.cstBRINEBEXConfigOBRILIX + Environment.NewLine + Environment.NewLine;
                txtlog.Text += "INSTALLATION IMPOSSIBLE";
                return blnOk;
            }
            txtlog.Text += "No version attendu pour " + ClFichier.cstExeIxsaBexExecutor + " : " + strNoVersionAttendue + Environment.NewLine;

            // An empty version string aborts before the comparison, so the redownload branch is
            // reached only when a version could actually be read from the exe.
            strNoVersionTrouvee = ClFichier.DonnerNoVersionExe(strPathCompletUpdateExecutor);
            if (string.IsNullOrEmpty(strNoVersionTrouvee))
            {
                txtlog.Text += "No version actuel " + ClFichier.cstExeIxsaBexExecutor + " non lisible dans l'exe." + Environment.NewLine + Environment.NewLine;
                txtlog.Text += "INSTALLATION IMPOSSIBLE";
                return blnOk;
            }

            if (strNoVersionTrouvee == strNoVersionAttendue)
            {
                txtlog.Text += "No version actuel de " + ClFichier.cstExeIxsaBexExecutor + " sur cette machine : " + strNoVersionTrouvee + Environment.NewLine;
                txtlog.Text += "Mise à jour inutile." + Environment.NewLine;
                blnOk = true;
            }
            else // version différente -> faire un download update
            {
                txtlog.Text += "No version actuel de " + ClFichier.cstExeIxsaBexExecutor + " sur cette machine : " + strNoVersionTrouvee + Environment.NewLine;
                txtlog.Text += "Mise à jour nécessaire de " + strPathCompletUpdateExecutor + "." + Environment.NewLine;

                // supprimer l'ancien pour ne pas pouvoir lancer en cas d'échec du remplacement
                File.Delete(strPathCompletUpdateExecutor);
                txtlog.Text += "Ancien fichier (" + ClFichier.cstExeIxsaBexExecutor + ") supprimé avec succès." + Environment.NewLine;

                // charger le nouveau update
                strErreur = ClFichier.Telecharger(ClFichier.cstZipIxsaBexExecutor, Program.strPathGips_prg, ClRepertoire.cstSousRepertoireBRINEBEX,
                                                  true, true, Program.strSiteOBRILIX_prg, Program.strSiteOBRILIX_SousRepBRINEBEX_prg,
                                                  false, false).GetAwaiter().GetResult();
                // When this download fails, the old exe has already been deleted. The method
                // returns false, so nothing is launched.
                if (!string.IsNullOrEmpty(strErreur))
                {
                    txtlog.Text += strErreur + Environment.NewLine + Environment.NewLine;
                    txtlog.Text += "INSTALLATION IMPOSSIBLE";
                    return blnOk;
                }
                txtlog.Text += ClFichier.cstZipIxsaBexExecutor + " chargé, dézippé, supprimé." + Environment.NewLine;
                txtlog.Text += ClFichier.cstExeIxsaBexExecutor + " installé." + Environment.NewLine;
                blnOk = true;
            }

            return blnOk;
        }

        /// <summary>
        /// Logs the non-default paths again just before launching, because the run's header
        /// overwrote them. The executor is started only when the argument string could be built,
        /// and whatever LancerExe returns is appended to the log.
        /// </summary>
        private void LancerUpdateExecutor(object sender, System.EventArgs e, string strTypeInstall_in)
        {
            string strParametres = "";

            AfficherParametrePath();
            if (DonnerParametresUpdateExecutor(ref strParametres, strTypeInstall_in))
            {
                txtlog.Text += ClFichier.LancerExe(Program.strPathBRINEBEXExecutor_prg, ClFichier.cstExeIxsaBexExecutor, strParametres, 1000, true) + Environment.NewLine;
            }
            else
            {
                txtlog.Text += Environment.NewLine + Environment.NewLine + "ERREUR UpdateExecutor non lancé : ";
                txtlog.Text += "pas pu déterminer si on était dans un cas normal (C:\\Gips), un cas RDP/RDQ, un cas particulier (non C:\\Gips)." + Environment.NewLine + Environment.NewLine;
            }
        }

        /// <summary>
        /// Starts a new instance of this same executable with the executor's argument string, then
        /// exits the current one. It always uses the classic install type, even after a forced run.
        /// Relancer and Fermer are enabled and disabled together throughout this form, so the
        /// Application.Exit here is never cancelled by FormClosing.
        /// </summary>
        private void btnRelancer_Click(object sender, System.EventArgs e)
        {
            string strParametresUpdateExecutor = "";

            AfficherParametrePath();
            if (DonnerParametresUpdateExecutor(ref strParametresUpdateExecutor, ClConstante.cstIxsaBexClassique))
            {
                Process.Start(new ProcessStartInfo
                {
                    FileName = Application.ExecutablePath,
                    UseShellExecute = true,
                    Arguments = strParametresUpdateExecutor
                });
                Application.Exit();
            }
            else
            {
                txtlog.Text += Environment.NewLine + Environment.NewLine + "ERREUR UpdateExecutor non lancé : ";
                txtlog.Text += "pas pu déterminer si on était dans un cas normal (C:\\Gips), un cas RDP/RDQ, un cas particulier (non C:\\Gips)." + Environment.NewLine + Environment.NewLine;
            }
        }

        /// <summary>
        /// Each value is wrapped in double quotes, and the paths are first stripped of trailing
        /// backslashes. For example, C:\Data\Ecole\ becomes "C:\Data\Ecole", because a backslash
        /// right before the closing quote would escape it when Windows splits the command line. The
        /// server flag is tested first, so it wins when both flags are set.
        /// </summary>
        private bool DonnerParametresUpdateExecutor(ref string strParametres, string strTypeInstall_in)
        {
            bool blnOk = true;
            string strPathDBEcole = MngModule.AttPathDBEcole.TrimEnd('\\');
            string strPathDBAnnuel = MngModule.AttPathDBAnnuel.TrimEnd('\\');
            string strPathModule = MngModule.AttPathModuleLocal.TrimEnd('\\');
            string strModeBRINEBEX = "";

            // ## EN FONCTION DES PATHS
            if (MngModule.FlagPathVersionServeur)
            {
                strModeBRINEBEX = MngModule.cstVersionRDP;
            }
            else if (MngModule.FlagPathVersionDelocalise)
            {
                strModeBRINEBEX = MngModule.cstVersionDelocalise;
            }

            // In the normal case, with neither flag set, only the install type is passed.
            if ((!MngModule.FlagPathVersionServeur) && (!MngModule.FlagPathVersionDelocalise))
            {
                // NET vert : NORMAL
                strParametres = "\"" + strTypeInstall_in + "\"";
            }
            else if (MngModule.FlagPathVersionServeur)
            {
                // The server mode requires all three paths to be non-empty and not flagged as
                // defaults. Otherwise it returns false and the executor is not launched. The
                // delocalised mode below passes the paths without this check.
                if (!string.IsNullOrEmpty(MngModule.AttPathDBEcole)
                 && !MngModule.AttFlagPathDBEcoleParDefaut
                 && !string.IsNullOrEmpty(MngModule.AttPathDBAnnuel)
                 && !MngModule.AttFlagPathDBAnnuelParDefaut
                 && !string.IsNullOrEmpty(MngModule.AttPathModuleLocal)
                 && !MngModule.AttPathFlagModuleLocalParDefaut)
                // NET vert : RDP/RDS
                {
                    strParametres = "\"" + strTypeInstall_in + "\" \"" + strPathDBEcole + "\" \"" + strPathDBAnnuel + "\" \"" + strPathModule + "\" \"" + strModeBRINEBEX + "\"";
                }
                else
                {
                    blnOk = false;
                }
            }
            else if (MngModule.FlagPathVersionDelocalise)
            {
                // NET vert : DELOCALISE
                strParametres = "\"" + strTypeInstall_in + "\" \"" + strPathDBEcole + "\" \"" + strPathDBAnnuel + "\" \"" + strPathModule + "\" \"" + strModeBRINEBEX + "\"";
            }
            else
            {
                blnOk = false;
            }
            return blnOk;
        }

        /// <summary>
        /// Closing is refused while Fermer is disabled, which is exactly while a run is in
        /// progress. This covers both the title bar's close box and Application.Exit.
        /// </summary>
        private void frmLoginIxsaBex_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!btnAnnuler.Enabled)
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Fonctionnement :
        /// On n'affiche QUE si ParametrePathsStandards n'est pas VERT, SORT DU BLEU (=C:\Gips), du VERT (RDP/RDS->Serveur), du VIOLET (Délocalisé)
        /// </summary>
        private void AfficherParametrePath()
        {
            // Each path is logged only when it is non-empty and not marked as a default. The lines
            // are appended, so calling this twice without a header reset in between logs them
            // twice.
            if (!string.IsNullOrEmpty(MngModule.AttPathDBEcole)
             && !MngModule.AttFlagPathDBEcoleParDefaut)
            {
                txtlog.Text += " - RDS|Délocalisation/DB Ecole : " + MngModule.AttPathDBEcole + Environment.NewLine;
            }

            if (!string.IsNullOrEmpty(MngModule.AttPathDBAnnuel)
             && !MngModule.AttFlagPathDBAnnuelParDefaut)
            {
                txtlog.Text += " - RDS|Délocalisation/DB Annuel : " + MngModule.AttPathDBAnnuel + Environment.NewLine;
            }

            if (!string.IsNullOrEmpty(MngModule.AttPathModuleLocal)
             && !MngModule.AttPathFlagModuleLocalParDefaut)
            {
                txtlog.Text += " - RDS|Délocalisation/Module : " + MngModule.AttPathModuleLocal + Environment.NewLine;
            }
        }
        #endregion
    }
}
