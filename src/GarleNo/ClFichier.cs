/*
 * Collects file helpers built around a set of program, database, zip, ini and manual file names.
 * An instance holds one folder and one file name. Static routines copy, back up, delete, download
 * and unzip files, launch executables, read ini sections, export tables and grids as
 * semicolon-separated text, search a folder tree and create desktop shortcuts. Only the instance
 * fields hold state; each static routine works from its arguments alone. The ini readers build a
 * temporary instance just to test that the file exists before scanning it line by line. The tree
 * search relies on the private relative-path helpers to choose which match it returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace GarleNo
{
    /// <summary>
    /// Only attPathFichier and attNomFichier depend on an instance; everything else is static and
    /// is called on the class directly.
    /// </summary>
    public class ClFichier
    {
        public const string cstGipsVersionProgrammeMasque = "xxyy";
        /// <summary>
        /// Built at compile time from the mask constant above, so editing the mask changes this
        /// full name as well.
        /// </summary>
        public const string cstGipsVersionProgramme = "VersionPrgBD" + cstGipsVersionProgrammeMasque + ".Gips";
        public const string cstBRINEBEXConfigOBRILIX = "BRINEBEX_OBRILIX.brinebex";
        /// <summary>
        /// The module names below carry this same year text just before their extension.
        /// </summary>
        public const string cstModuleGipsSuffixeAnnee = " xxxx-yyyy";
        public const string cstModuleGipsCipGips = "CipGips xxxx-yyyy.mde";
        public const string cstModuleGipsEcole = "école xxxx-yyyy.mdb";
        public const string cstModuleGipsEtudiant = "étudiants xxxx-yyyy.mdb";
        public const string cstModuleGipsPoint = "points xxxx-yyyy.mdb";
        public const string cstModuleGipsProfesseur = "professeurs xxxx-yyyy.mdb";
        public const string cstModuleGipsRequete = "Requêtes xxxx-yyyy.mdb";
        public const string cstExeGipsForms = "GipsForms.exe";
        public const string cstExeGipsUpdater = "GipsFormsUpdater.exe";
        public const string cstExeIxsaBex = "IxsaBex.exe";
        public const string cstExeIxsaBexExecutor = "IxsaBexExecutor.exe";
        public const string cstExeBRINEBEX_SetupM = "Setup_M.bat";
        public const string cstIniGipsForms = "GipsForms.ini";
        public const string cstIniGipsBatch = "GipsBatch.ini";
        public const string cstIniIxsaBex = "IxsaBex.ini";
        public const string cstIniIxsaBexExecutator = "IxsaBexExecutor.ini";
        public const string cstZipGipsFormatAnnee = "xxxx";
        /// <summary>
        /// Each zip name here is concatenated at compile time from cstZipGipsFormatAnnee, so all
        /// five follow that constant.
        /// </summary>
        public const string cstZipGipsCGips = "cip" + cstZipGipsFormatAnnee + ".zip";
        public const string cstZipGipsEcole = "ecv" + cstZipGipsFormatAnnee + ".zip";
        public const string cstZipGipsEtudiant = "etv" + cstZipGipsFormatAnnee + ".zip";
        public const string cstZipGipsPoint = "pov" + cstZipGipsFormatAnnee + ".zip";
        public const string cstZipGipsProfesseur = "prv" + cstZipGipsFormatAnnee + ".zip";
        public const string cstZipLocal = "local.zip";
        public const string cstZipSetupM = "Setup_M.zip";
        public const string cstZipGipsForms = "GipsForms.zip";
        public const string cstZipUpdater = "GipsFormsUpdater.zip";
        public const string cstZipOrganisationSIEL = "GipsFormsOrganisationSIEL.zip";
        public const string cstZipStatListe = "GipsFormsStatListe.zip";
        public const string cstZipCerticatEtnic = "services-web.etnic.be.zip";
        public const string cstZipIxsaBexExecutor = "IxsaBexExecutor.zip";
        public const string cstZipBRINEBEX_DBCPEONS = "BRINEBEX_DBCPEONS.zip";
        public const string cstZipBRINEBEX_DBEcole = "BRINEBEX_DBEcole.zip";
        public const string cstZipBRINEBEX_DBLocal = "BRINEBEX_DBLocal.zip";
        /// <summary>
        /// These two names contain '*', so they only make sense as search patterns, for example
        /// with Directory enumeration, not as literal file names.
        /// </summary>
        public const string cstZipDB = "ec*.zip";
        public const string cstZipMcip = "mcip*.zip";
        public const string cstManuelGips = "Manuel_Applications_GIPS.pdf";
        public const string cstManuelGipsForms = "Manuel_GIPS_Forms.pdf";
        public const string cstManuelGipsFormsIxsaBex = "Manuel_GIPS_Forms_IxsaBex.pdf";
        public const string cstManuelGipsFormsBRINEBEXEtudiant = "Manuel_GIPS_Forms_BRINEBEX_Etudiant.pdf";
        public const string cstManuelGipsFormsBRINEBEXProfesseur = "Manuel_GIPS_Forms_BRINEBEX_Professeur.pdf";

        /// <summary>
        /// Backing fields for the two public properties; the combined path property reads them
        /// directly.
        /// </summary>
        private string strPathFichier;
        private string strNomFichier;
        public string attPathFichier { get => strPathFichier; set => strPathFichier = value; }
        public string attNomFichier { get => strNomFichier; set => strNomFichier = value; }
        /// <summary>
        /// Joins folder and name into one path. The folder must be non-empty, because its last
        /// character is read before anything else.
        /// </summary>
        public string attNPathEtNomFichier
        {
            get
            {
                // A folder that already ends with a backslash is simply concatenated: "C:\x\" +
                // "a.mdb" gives "C:\x\a.mdb". Otherwise Path.Combine inserts the separator, so
                // "C:\x" gives the same result.
                if (strPathFichier[strPathFichier.Length - 1] == '\\') // le path se termine par \
                    return strPathFichier + strNomFichier;
                else
                    return Path.Combine(strPathFichier, strNomFichier);
            }
        }
        /// <summary>
        /// Both parts default to empty. With an empty folder, the combined path property cannot be
        /// used until a folder is set.
        /// </summary>
        public ClFichier(string inNPathFichier = "", string inNomFichier = "")
        {
            attPathFichier = inNPathFichier;
            attNomFichier = inNomFichier;
        }
        /// <summary>
        /// With false, only the bare name is tested, so a relative name resolves against the
        /// process's current directory. The ini readers depend on this by passing the whole path as
        /// the name.
        /// </summary>
        public bool VerifierPresenceFichier(bool blnAjouterNomRepertoire_in = false)
        {
            if (blnAjouterNomRepertoire_in)
                return File.Exists(attNPathEtNomFichier);
            else
                return File.Exists(attNomFichier);
        }
        /// <summary>
        /// Returns true when a copy was made, or would be made in estimation mode. Returns false
        /// when the source is missing or the target already exists. In every case strMessage_out
        /// explains the result. The target path is passed by value, so a path computed here reaches
        /// the caller only inside the message.
        /// </summary>
        public static bool CopierFichier(ref string strMessage_out, string strPathFichierACopier_in, bool blnEstimation_in = false, string strPathNouveauFichier_inout = "", string strAAjouterALAncienNom_in = "")
        {
            if (!File.Exists(strPathFichierACopier_in))
            {
                strMessage_out = "Le fichier d'origine (" + strPathFichierACopier_in + ") n'existe pas.";
                return false;
            }
            else
            {
                // With no target given, the suffix goes between the name and the extension in the
                // source folder. For example, "C:\d\a.txt" with "_old" becomes "C:\d\a_old.txt".
                if (strPathNouveauFichier_inout == "")
                {
                    string cheminRepertoire = Path.GetDirectoryName(strPathFichierACopier_in);
                    string nomSansExtension = Path.GetFileNameWithoutExtension(strPathFichierACopier_in);
                    string extension = Path.GetExtension(strPathFichierACopier_in);
                    strPathNouveauFichier_inout = Path.Combine(cheminRepertoire, nomSansExtension + strAAjouterALAncienNom_in + extension);
                }
                // This check keeps File.Copy from ever being asked to overwrite. An existing
                // target is reported instead of replaced.
                if (File.Exists(strPathNouveauFichier_inout))
                {
                    strMessage_out = "Le fichier à sauver (" + strPathNouveauFichier_inout + ") existe déjà.";
                    return false;
                }
                else
                {
                    // Estimation mode runs the same checks and builds the same message but leaves
                    // the disk untouched.
                    if (!blnEstimation_in)
                    {
                        File.Copy(strPathFichierACopier_in, strPathNouveauFichier_inout);
                        strMessage_out = "Le fichier a été sauvegardé sous le nom : " + strPathNouveauFichier_inout;
                    }
                    else
                        strMessage_out = "Le fichier va été sauvegardé sous le nom : " + strPathNouveauFichier_inout;
                    return true;
                }
            }
        }
        /// <summary>
        /// Déplacer ou copier une fichier dans un sous-répertoire nommé Backup et lui ajoute la date du jour
        /// </summary>
        /// <param name="strPathNomFichierABackuper_in">Path du fichier à traiter</param>
        /// <param name="strNomBackup">Suffixe à ajouter au nom du fichier ainsi que la date AAAMMMJJ_HHMMSS</param>
        /// <param name="blnDeplacerFichier_in">Le fichier original doit-il être dépalcé où simplement copié</param>
        /// <param name="blnEstimation">Le fichier ne doit pas encore être traité</param>
        /// <returns></returns>
        public static string BackuperFicher(string strPathNomFichierABackuper_in, string strNomBackup = "_backup_", bool blnDeplacerFichier_in = false, bool blnEstimation = false)
        {
            // The backup goes into the backup subfolder beside the file, as name + suffix +
            // timestamp + extension. For example, "C:\x\base.mdb" becomes
            // base_backup_<yyyyMMdd-HHmmss>.mdb in that subfolder. The returned path is computed
            // even in estimation mode.
            string cheminDossierParent = Path.GetDirectoryName(strPathNomFichierABackuper_in); 
            string nomSansExtension = Path.GetFileNameWithoutExtension(strPathNomFichierABackuper_in); 
            string extension = Path.GetExtension(strPathNomFichierABackuper_in); 

            DateTime maintenant = DateTime.Now;
            // The timestamp has one-second resolution. Two backups of the same file within one
            // second get the same name, and File.Copy or File.Move then throws because the target
            // exists.
            string strDateHeure = maintenant.ToString("yyyyMMdd-HHmmss");
            string backUpRepertoire = Path.Combine(cheminDossierParent, ClRepertoire.cstSousRepertoireBackup);
            // The backup folder is created even in estimation mode; CreateDirectory does nothing
            // if it already exists.
            Directory.CreateDirectory(backUpRepertoire);

            string nomSauvegarde = nomSansExtension + strNomBackup + strDateHeure + extension;
            string cheminSauvegarde = Path.Combine(backUpRepertoire, nomSauvegarde);

            if (!blnEstimation)
            {
                // Moving removes the original; copying leaves it in place. Exceptions from either
                // call reach the caller.
                if (blnDeplacerFichier_in)
                    File.Move(strPathNomFichierABackuper_in, cheminSauvegarde);
                else
                    File.Copy(strPathNomFichierABackuper_in, cheminSauvegarde);
            }
            return cheminSauvegarde;
        }
        /// <summary>
        /// An empty string means nothing is left to do: the file was deleted, was already absent,
        /// or its output folder does not exist. Only an exception produces a non-empty error
        /// message.
        /// </summary>
        public static string Supprimer(string strNomFichier_in, string strRepertoireOutput_in = "", string strSousRepertoireOutput_in = "")
        {
            string cheminComplet;
            // With an empty output folder, Path.Combine yields just the file name, which resolves
            // against the current directory.
            if (!string.IsNullOrEmpty(strSousRepertoireOutput_in))
                cheminComplet = Path.Combine(strRepertoireOutput_in, strSousRepertoireOutput_in, strNomFichier_in);
            else
                cheminComplet = Path.Combine(strRepertoireOutput_in, strNomFichier_in);
            try
            {
                if (!string.IsNullOrEmpty(strRepertoireOutput_in) && !Directory.Exists(strRepertoireOutput_in))
                    return "";

                if (File.Exists(cheminComplet))
                    File.Delete(cheminComplet);
                return "";


            }
            catch (Exception ex)
            {
                return "Une erreur s'est produite lors de la suppression de " + strNomFichier_in + " : " + ex.Message;
            }
        }
        /// <summary>
        /// Shifts a database file name ending in "YY20YY.mdb" forward by intNbreAnne_in years;
        /// returns false and keeps the name when the name is too short or no digit is found. For
        /// example, "ec232024.mdb" with 1 reads "23", writes 24 and "20" + 25, giving
        /// "ec242025.mdb".
        /// </summary>
        public bool ModifierAnneeFichierDB(int intNbreAnne_in)
        {
            string strNewNomFichierDB = "";
            Regex regex = new Regex(@"\d+");

            if (attNomFichier.Length >= 12)
            {
                // The two characters sit ten places from the end: two year digits, "20", two more
                // digits and ".mdb" make exactly ten characters.
                string ann = attNomFichier.Substring(attNomFichier.Length - 10, 2);
                if (regex.IsMatch(ann))
                {
                    int annee0_9 = int.Parse(ann);
                    int annee1_10 = annee0_9 + intNbreAnne_in;
                    int annee2_11 = annee0_9 + intNbreAnne_in + 1;

                    // Only the prefix before those ten characters is kept. The new tail is rebuilt
                    // from the parsed first year, and the old second year is never read.
                    strNewNomFichierDB = attNomFichier.Substring(0, attNomFichier.Length - 10);
                    strNewNomFichierDB += annee1_10.ToString();
                    strNewNomFichierDB = strNewNomFichierDB + "20" + annee2_11.ToString() + ".mdb";
                    attNomFichier = strNewNomFichierDB;
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Writes both version strings to the console but returns only the file version. That value
        /// is null when the file carries no version resource. A missing file makes GetVersionInfo
        /// throw to the caller.
        /// </summary>
        public static string DonnerNoVersionExe(string strPathNomFichier_in)
        {
            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(strPathNomFichier_in);

            // Accéder aux informations de version
            string fileVersion = versionInfo.FileVersion;      // ex: "1.2.0.0"
            string productVersion = versionInfo.ProductVersion; // ex: "1.2.0"

            Console.WriteLine("FileVersion : " + fileVersion);
            Console.WriteLine("ProductVersion : " + productVersion);

            return fileVersion;
        }
        /// <summary>
        /// Lance un exécutable.
        /// </summary>
        /// <param name="strNomRepertoire_in">Répertoire où se trouve le fichier exe</param>
        /// <param name="strNomProgramme_in">Nom du fichier exe. Il n'est pas nécessaire de mettre l'extension du fichier.</param>
        /// <param name="strParametreProgramme_in"></param>
        /// <param name="intTempsVerification_in">Temps alloué pour démarrer le programme : £ Dans la foulée, il retourne un message indiquant le succès ou l'échec du chargement</param>
        /// <param name="blnArreterProgrammeEnCours_in">Indique si le programme qui lance l'exe doit être arrêté ou non.</param>
        /// <returns></returns>
        public static string LancerExe(string strNomRepertoire_in, string strNomProgramme_in, string strParametreProgramme_in = "", int intTempsVerification_in = 1000, bool blnArreterProgrammeEnCours_in = false)

        {
            // UseShellExecute lets the shell open batch files and documents as well as
            // executables. Process.Start can then return null when no new process is started.
            string strCheminComplet = Path.Combine(strNomRepertoire_in, strNomProgramme_in);
            try
            {
                using Process process = Process.Start(new ProcessStartInfo
                {
                    FileName = strCheminComplet,
                    UseShellExecute = true,
                    Arguments = strParametreProgramme_in
                });
                if (process != null)
                {
                    try
                    {
                        // WaitForInputIdle only works for a process with a message loop. Otherwise
                        // it throws InvalidOperationException, and the fallback waits for exit for
                        // the same time.
                        process.WaitForInputIdle(intTempsVerification_in);
                    }
                    catch (InvalidOperationException)
                    {
                        process.WaitForExit(intTempsVerification_in); // pas de fenêtre (batch, programme console)
                    }
                    // Success means still running when the wait ends. A program that finishes
                    // normally within intTempsVerification_in is reported as not launched.
                    if (!process.HasExited)
                    {
                        // The calling application is asked to close only after the launch was
                        // confirmed. Disposing the Process object at the end of the using does not
                        // stop the started program.
                        if (blnArreterProgrammeEnCours_in)
                            Application.Exit();
                        return strNomProgramme_in + " (" + strCheminComplet + ") est bien lancé" + Environment.NewLine;
                    }
                    else
                        return strNomProgramme_in + " ne s'est pas lancé ou s'est terminé prématurément." + Environment.NewLine;
                }
                else
                    return "Impossible de lancer " + strNomProgramme_in + " (Process null)." + Environment.NewLine;
            }
            catch (Exception ex)
            {
                return "Impossible de lancer " + strNomProgramme_in + " - Erreur : " + ex.Message + Environment.NewLine;

            }
        }
        /// <summary>
        /// Pour définir les paramètres à lire, il faut utiliser le paramètre dirDictionnaire_out.
        /// </summary>
        /// <param name="strPath_in">Path et nom du fichier .ini</param>
        /// <param name="strSection_in">Dans quelle section du fichier .ini doit-on lire (Général, GipsForms, GipsBatch, ...</param>
        /// <param name="dirDictionnaire_out">Dàns le Dictionnaire, il faut alimenter la liste des paramètre (key) à trouver ainsi que la valeur du paramètre s'il n'est pas trouvé</param>
        /// <returns></returns>
        public static int LectureFichierIni(string strPath_in, string strSection_in, ref Dictionary<string, string> dirDictionnaire_out)
        {
            // Returns the number of key=value lines read in the section, or 0 when the file is
            // missing or an error occurs. Preset dictionary entries that are not found keep their
            // default values.
            bool sectionTrouvee = false;
            int intNbreElement = 0;
            // The whole path is passed as the name, so the presence check tests strPath_in exactly
            // as File.ReadLines will open it.
            ClFichier fichier = new ClFichier(Environment.CurrentDirectory, strPath_in);
            try
            {
                if (!fichier.VerifierPresenceFichier(false))
                    return 0;
                foreach (var ligne in File.ReadLines(strPath_in))
                {
                    string ligneTrimmed = ligne.Trim();
                    // Ignore les lignes vides ou les commentaires
                    if (string.IsNullOrEmpty(ligneTrimmed) || ligneTrimmed.StartsWith(";") || ligneTrimmed.StartsWith("#"))
                        continue;

                    // Détection d'une nouvelle section
                    if (ligneTrimmed.StartsWith("[") && ligneTrimmed.EndsWith("]"))
                    {
                        // The comparison includes the brackets and is case-sensitive, so callers
                        // must pass the section as, for example, "[GipsForms]".
                        sectionTrouvee = (ligneTrimmed == strSection_in);
                        continue;
                    }

                    // Traitement dans la bonne section
                    if (sectionTrouvee && ligneTrimmed.Contains("="))
                    {
                        // Splitting at the first '=' only keeps '=' inside values: "a = b=c" gives
                        // key "a" and value "b=c".
                        string[] parties = ligneTrimmed.Split(new[] { '=' }, 2);
                        // The indexer overwrites preset defaults and also adds keys that were not
                        // asked for. A key repeated in the section keeps its last value but is
                        // counted each time.
                        dirDictionnaire_out[parties[0].Trim()] = parties[1].Trim();
                        intNbreElement++;
                    }
                }

                return intNbreElement;
            }
            catch (Exception ex)
            {
                // The caller still gets 0, so after the message box a failure looks the same as an
                // empty section.
                MessageBox.Show("Erreur dans la lecture du fichier .ini : " + ex.Message, "Erreur (ini 119)", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
        }
        /// <summary>
        /// Permet de lire la présence d'un paramètre ini pour savoir que telle fonctionalité doit être mise à jour, doit-on envoyer vers un mail, ...
        /// </summary>
        /// <param name="strPath_in"></param>
        /// <param name="strSection_in"></param>
        /// <param name="strParam_in"></param>
        /// <returns></returns>
        public static bool LecturePresenceParamIni(string strPath_in, string strSection_in, string strParam_in)
        {
            bool sectionTrouvee = false;
            bool flgParametreTrouvee = false;
            ClFichier fichier = new ClFichier(Environment.CurrentDirectory, strPath_in);
            try
            {
                if (!fichier.VerifierPresenceFichier(false))
                    return flgParametreTrouvee;
                foreach (var ligne in File.ReadLines(strPath_in))
                {
                    string ligneTrimmed = ligne.Trim();
                    // Ignore les lignes vides ou les commentaires
                    if (string.IsNullOrEmpty(ligneTrimmed) || ligneTrimmed.StartsWith(";") || ligneTrimmed.StartsWith("#"))
                        continue;

                    // Détection d'une nouvelle section
                    if (ligneTrimmed.StartsWith("[") && ligneTrimmed.EndsWith("]"))
                    {
                        sectionTrouvee = (ligneTrimmed == strSection_in);
                        continue;
                    }

                    // Traitement dans la bonne section
                    if (sectionTrouvee && ligneTrimmed == strParam_in)
                    {
                        flgParametreTrouvee = true;
                    }
                }

                return flgParametreTrouvee;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Erreur dans la lecture du fichier .ini : " + ex.Message, "Erreur (ini 249)", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return flgParametreTrouvee;
            }
        }
        /// <summary>
        /// Permet de lire et de retourner la valeur d'un paramètre ini pour savoir que telle fonctionalité doit être mise à jour, doit-on envoyer vers un mail, ...
        /// </summary>
        /// <param name="strNomFichierINI_in"></param>
        /// <param name="strSection_in"></param>
        /// <param name="strParam_in"></param>
        /// <param name="strPathFichierINI_in"></param>
        /// <returns></returns>
        public static string LectureValeurParamIni(string strNomFichierINI_in, string strSection_in, string strParam_in, string strPathFichierINI_in = "")
        {
            // Returns the value of the first matching key in the section, or "" when the file,
            // section or key is missing. An empty value also gives "", so that case cannot be told
            // apart.
            bool sectionTrouvee = false;
            string newRepertoire = Environment.CurrentDirectory;
            string newpathAndFileName = strNomFichierINI_in;
            bool blnVerifierFichierAvecPath = false;
            // With a folder given, both the presence check and the read use folder + name. Without
            // one, the bare name resolves against the current directory.
            if (!string.IsNullOrEmpty(strPathFichierINI_in))
            {
                newRepertoire = strPathFichierINI_in;
                newpathAndFileName = Path.Combine(strPathFichierINI_in, strNomFichierINI_in);
                blnVerifierFichierAvecPath = true;
            }

            ClFichier fichier = new ClFichier(newRepertoire, strNomFichierINI_in);
            try
            {
                if (!fichier.VerifierPresenceFichier(blnVerifierFichierAvecPath))
                    return "";
                foreach (var ligne_loc in File.ReadLines(newpathAndFileName))
                {
                    string ligneTrimmed = ligne_loc.Trim();
                    // Ignore les lignes vides ou les commentaires
                    if (string.IsNullOrEmpty(ligneTrimmed) || ligneTrimmed.StartsWith(";") || ligneTrimmed.StartsWith("#"))
                        continue;

                    // Détection d'une nouvelle section
                    if (ligneTrimmed.StartsWith("[") && ligneTrimmed.EndsWith("]"))
                    {
                        sectionTrouvee = (ligneTrimmed == strSection_in);
                        continue;
                    }

                    // Traitement dans la bonne section
                    if (sectionTrouvee)
                    {
                        string[] parties = ligneTrimmed.Split(new[] { '=' }, 2);
                        // A line without '=' yields one part and is skipped by the length test, so
                        // it can never match.
                        if (parties[0].Trim() == strParam_in && parties.Length > 1)
                        {
                            return parties[1].Trim();
                        }
                    }
                }

                return "";

            }
            catch (Exception ex)
            {
                MessageBox.Show("Erreur dans la lecture du fichier .ini : " + ex.Message, "Erreur (ini 314)", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
        }
        /// <summary>
        /// Vérifier l'accès du fichier pdf sur le site web
        /// </summary>
        /// <param name="strUrl_in"></param>
        /// <returns></returns>
        public static bool CheckSIPdfSurLeWeb(string strUrl_in)
        {
            // Only an HTTP 200 answer to the HEAD request counts as available. Error statuses make
            // GetResponse throw WebException, which gives false. Other exceptions, such as from a
            // malformed address, reach the caller.
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(strUrl_in);
                request.Method = "HEAD"; // rapide : HEAD au lieu de GET

                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    return response.StatusCode == HttpStatusCode.OK;
                }
            }
            catch (WebException)
            {
                return false; // fichier non accessible
            }
        }

        /// <summary>
        /// Writes one header line of column names and then one line per row, separated by ';'.
        /// Every field goes through EscapeCsvValue, and an existing file is replaced. Encoding.UTF8
        /// writes a byte-order mark at the start.
        /// </summary>
        public static void TransfererDataTableDansCsv(DataTable table, string filePath)
        {
            StringBuilder sb = new StringBuilder();

            // Définir le séparateur (virgule, point-virgule, etc.)
            string delimiter = ";";

            // Écrire les en-têtes
            var headers = table.Columns
                .Cast<DataColumn>()
                .Select(column => EscapeCsvValue(column.ColumnName))
                .ToArray();
            sb.AppendLine(string.Join(delimiter, headers));

            // Écrire les lignes
            foreach (DataRow row in table.Rows)
            {
                // A null item becomes an empty field; DBNull values also print as empty text.
                var fields = row.ItemArray
                    .Select(field => EscapeCsvValue(field?.ToString() ?? string.Empty))
                    .ToArray();
                sb.AppendLine(string.Join(delimiter, fields));
            }

            // Écrire le fichier CSV
            File.WriteAllText(filePath, sb.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// Doubles every quote first, then wraps the value in quotes if it holds a separator, line
        /// break or quote. For example, He said "hi"; becomes "He said ""hi"";".
        /// </summary>
        private static string EscapeCsvValue(string value)
        {
            if (value.Contains("\""))
                value = value.Replace("\"", "\"\"");

            if (value.Contains(",") || value.Contains(";") || value.Contains("\n") || value.Contains("\r") || value.Contains("\""))
                value = $"\"{value}\"";

            return value;
        }

        /// <summary>
        /// Exports only the named columns, in the given order, and uses the column names themselves
        /// as the header. Values are not quoted; any ';' in them is turned into ',' so the column
        /// count stays fixed.
        /// </summary>
        public static void ExporterDataGridDansCSV(DataGridView dgv, string filePath, params string[] columnNames)
        {
            using (var writer = new StreamWriter(filePath, false, new UTF8Encoding(true))) // avec BOM
            {
                // Écrire l'en-tête
                writer.WriteLine(string.Join(";", columnNames));

                foreach (DataGridViewRow row in dgv.Rows)
                {
                    // The grid's blank entry row for adding data is skipped.
                    if (!row.IsNewRow)
                    {
                        var values = columnNames.Select(col =>
                            row.Cells[col]?.Value?.ToString()?.Replace(";", ",") ?? ""); // éviter conflit
                        writer.WriteLine(string.Join(";", values));
                    }
                }
            }
            MessageBox.Show("Export CSV terminé : " + filePath, "Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        /// <summary>
        /// Map keys name the grid columns to read, and map values are the header labels. Keys and
        /// Values of a Dictionary enumerate in the same order, so each label stays above its
        /// column.
        /// </summary>
        public static void ExporterDataGridDansCSV(DataGridView dgv, string filePath, Dictionary<string, string> columnMap, bool includeHeader = true)
        {
            using (var writer = new StreamWriter(filePath, false, new UTF8Encoding(true))) // avec BOM
            {
                if (includeHeader)
                    writer.WriteLine(string.Join(";", columnMap.Values));

                foreach (DataGridViewRow row in dgv.Rows)
                {
                    if (!row.IsNewRow)
                    {
                        var values = columnMap.Keys.Select(colName =>
                            (row.Cells[colName]?.Value?.ToString() ?? "").Replace(";", ","));
                        writer.WriteLine(string.Join(";", values));
                    }
                }
            }
            MessageBox.Show("Export CSV terminé : " + filePath, "Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        /// <summary>
        /// Downloads strNomFichier_in from a base address, which defaults to a fixed one, plus an
        /// optional subfolder. Returns "" on success or a message on failure. The method has no
        /// await, so the download and any extraction finish before the returned task completes.
        /// </summary>
        public static async Task<string> Telecharger(string strNomFichier_in, string strRepertoireOutput_in = "", string strSousRepertoireOutput_in = "", bool blnEcraserAncienFichier_in = true, bool blnADezipper_in = false, string strUrlSiteRepertoire_in = "", string strUrlSiteSousRepertoire_in = "", bool blnCreerSousRepertoireOutput_in = false, bool blnGestionDesPath_in = false)
        {
            if (string.IsNullOrEmpty(strUrlSiteRepertoire_in))
                strUrlSiteRepertoire_in ="https://www.editeur.example/sites/default/files/from_client/divers/gips/update/";
            if (!string.IsNullOrEmpty(strUrlSiteSousRepertoire_in))
                strUrlSiteRepertoire_in = strUrlSiteRepertoire_in + strUrlSiteSousRepertoire_in + "/";
            string url = strUrlSiteRepertoire_in + strNomFichier_in;
            if (blnGestionDesPath_in)
            {
                // With path handling on, a separator is appended to an output folder that lacks
                // one before the subfolder and file name are combined.
                if (!strRepertoireOutput_in.EndsWith(@"/") && !strRepertoireOutput_in.EndsWith(@"\"))
                    strRepertoireOutput_in = strRepertoireOutput_in + @"//";
            }

            if (!string.IsNullOrEmpty(strSousRepertoireOutput_in))
                strRepertoireOutput_in = Path.Combine(strRepertoireOutput_in, strSousRepertoireOutput_in);

            string cheminComplet = Path.Combine(strRepertoireOutput_in, strNomFichier_in);

            try
            {
                // Without blnCreerSousRepertoireOutput_in, a missing output folder is not created,
                // and the download fails into the error message.
                if (blnCreerSousRepertoireOutput_in && !Directory.Exists(strRepertoireOutput_in))
                    Directory.CreateDirectory(strRepertoireOutput_in);

                // An existing file is deleted first, because it could otherwise block the download
                // to the same path. Without overwrite permission, the method stops here with a
                // message.
                if (File.Exists(cheminComplet))
                {
                    if (blnEcraserAncienFichier_in)
                    {
                        File.Delete(cheminComplet);
                        Console.WriteLine("Ancien fichier supprimé avec succès !");
                    }
                    else
                    {
                        Console.WriteLine("Le fichier " + cheminComplet + " existe déjà et ne sera pas écrasé.");
                        return "Le fichier " + cheminComplet + " existe déjà !";
                    }
                }

                using (WebClient client = new WebClient())
                {
                    Console.WriteLine("Téléchargement du fichier...");
                    client.DownloadFile(url, cheminComplet); // Téléchargement
                    Console.WriteLine("Fichier téléchargé avec succès dans : " + cheminComplet);
                }

                if (blnADezipper_in)
                {
                    Console.WriteLine(Environment.NewLine + "Décompression du zip...");
                    
                    // dézippé à part puis copié en écrasant les fichiers d'une installation précédente
                    string strRepertoireDezip = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                    // Entry names inside the zip are decoded with code page 1252, so accented
                    // names are read as that encoding.
                    ZipFile.ExtractToDirectory(cheminComplet, strRepertoireDezip, Encoding.GetEncoding(1252));
                    ClRepertoire.DupliquerRepertoire(strRepertoireDezip, strRepertoireOutput_in);
                    Directory.Delete(strRepertoireDezip, true);
                    
                    Console.WriteLine(Environment.NewLine + "Fichier décompressé avec succès dans : " + strRepertoireOutput_in);
                    // The zip is deleted only after extraction and duplication have both
                    // completed. If a step throws, the later steps are skipped, and the zip and
                    // temporary folder stay on disk.
                    File.Delete(cheminComplet); // On supprime le fichier zip
                    Console.WriteLine(Environment.NewLine + "Zip " + cheminComplet + " supprimé avec succès.");
                }
                return "";
            }
            catch (Exception ex)
            {
                return "Une erreur s'est produite lors du téléchargement " + strNomFichier_in + " ou de son dézippage : " + ex.Message + "  Vérifiez que le serverur FTP " + strUrlSiteRepertoire_in + " est disponible.";
            }
        }
        /// <summary>
        /// Recherche récursive d'un fichier et retourne le bon chemin complet
        /// </summary>
        /// <param name="strPathRecherche_in"></param> répertoire où recherher le fichier. Le path peut être vide ou ne pas exister
        /// <param name="strNomFichierAChercher_in"></param> nom du fichier
        /// <param name="strPathSelectionne_out"></param> path trouvé. Il est valable UNIQUEMENT si le nombre de fichier trouvé est supérieur à 0
        /// <returns></returns> retourner le nombre de fichier trouvé
        public static int RechercherFichier(string strPathRecherche_in, string strNomFichierAChercher_in, ref string strPathSelectionne_out, bool blnRechercheLitteral_in = true)
        {
            // The out path is assigned only when at least one file matches. On 0 the caller's
            // value is left unchanged.
            string strPathTrouve = "";
            // Vérifier que le chemin racine existe
            if (string.IsNullOrEmpty(strPathRecherche_in) || !Directory.Exists(strPathRecherche_in))
                return 0;

            // Recherche avec gestion des accès refusés
            List<string> fichiersTrouvés;
            try
            {
                // Literal mode needs the whole file name to match, ignoring case. Otherwise any
                // name that contains the text matches, so "ini" finds "GipsForms.ini".
                if (blnRechercheLitteral_in)
                {
                    fichiersTrouvés = Directory
                    .EnumerateFiles(strPathRecherche_in, "*", SearchOption.AllDirectories)
                    .Where(f => string.Equals(Path.GetFileName(f), strNomFichierAChercher_in, StringComparison.OrdinalIgnoreCase))
                    .ToList();

                }
                else
                {
                    fichiersTrouvés = Directory
                    .EnumerateFiles(strPathRecherche_in, "*", SearchOption.AllDirectories)
                    .Where(f => Path.GetFileName(f).IndexOf(strNomFichierAChercher_in, StringComparison.OrdinalIgnoreCase) >= 0)
                    .ToList();
                }

            }
            catch
            {
                return 0; // pas accès à un sous-répertoire → on abandonne proprement
            }

            // Aucun fichier trouvé
            int intNbreFichierTrouves = fichiersTrouvés.Count;
            if (intNbreFichierTrouves == 0)
                return 0;

            // Chercher le plus proche avec chemin relatif
            strPathTrouve = fichiersTrouvés
                .Select(f => DonnerLeCheminRelatif(strPathRecherche_in, f))
                .OrderBy(p => p.Length)
                .First();

            // Retourner le path absolu final 
            strPathSelectionne_out = Path.Combine(strPathRecherche_in, strPathTrouve);
            return intNbreFichierTrouves;
        }

        /// <summary>
        /// Permet de  retourner le path relatif donné
        /// </summary>
        /// <param name="basePath"></param>
        /// <param name="fullPath"></param>
        /// <returns></returns>
        private static string DonnerLeCheminRelatif(string basePath, string fullPath)
        {
            // The base needs a trailing separator so MakeRelativeUri treats it as a folder.
            // Without it, "C:\r" would yield "r/a/x.ini" instead of "a/x.ini".
            Uri baseUri = new Uri(AppendDirectorySeparatorChar(basePath));
            Uri fullUri = new Uri(fullPath);

            if (baseUri.Scheme != fullUri.Scheme)
                return fullPath;

            // URI escaping such as %20 is undone and '/' is turned back into the platform
            // separator, so the result can be combined with the base again.
            string relPath = Uri.UnescapeDataString(baseUri.MakeRelativeUri(fullUri).ToString())
                          .Replace('/', Path.DirectorySeparatorChar);
            return relPath;
        }
        /// <summary>
        /// Ajoute à la fin d'un chemin (rep) le caractère de séparation
        /// </summary>
        /// <param name="strPath_in"></param>
        /// <returns></returns>
        private static string AppendDirectorySeparatorChar(string strPath_in)
        {
            // Only the platform's own separator is tested, so a path ending in the other slash
            // still gets one appended.
            if (!strPath_in.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                return strPath_in + Path.DirectorySeparatorChar;
            }

            return strPath_in;
        }

        /// <summary>
        /// Creates a .lnk on the current user's desktop that points to strPathFichier_in and starts
        /// in its folder. The name defaults to the target's name without extension, and the
        /// description defaults to the name. The message is set only on failure.
        /// </summary>
        public static bool CreerRaccourci(ref string strMessageExecution_out, string strPathFichier_in, string strNomRaccourci_in = "", string strDescription_in = "")
        {
            try
            {
                string tmpstrNomRaccourci = strNomRaccourci_in;
                string tmpStrDescription = strDescription_in;
                if (string.IsNullOrEmpty(tmpstrNomRaccourci))
                    tmpstrNomRaccourci = Path.GetFileNameWithoutExtension(strPathFichier_in);
                if (string.IsNullOrEmpty(tmpStrDescription))
                    tmpStrDescription = tmpstrNomRaccourci;
                if (!tmpstrNomRaccourci.EndsWith(".lnk", StringComparison.OrdinalIgnoreCase))
                    tmpstrNomRaccourci += ".lnk";

                string shortcutPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), tmpstrNomRaccourci);

                // The shell object is created from a fixed CLSID through COM and cast to the
                // interop types; its CreateShortcut returns the shortcut object that is then
                // filled and saved.
                IWshRuntimeLibrary.WshShell shell = (IWshRuntimeLibrary.WshShell)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")));
                IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(shortcutPath);

                shortcut.TargetPath = strPathFichier_in;
                shortcut.WorkingDirectory = Path.GetDirectoryName(strPathFichier_in);
                shortcut.Description = tmpStrDescription;
                shortcut.Save();
                return true;
            }
            catch (UnauthorizedAccessException ex)
            {
                strMessageExecution_out = "Raccourci non créé pour " + strPathFichier_in + " (droits insuffisants) : " + ex.Message;
                return false;
            }
            catch (IOException ex)
            {
                strMessageExecution_out = "Raccourci non créé pour " + strPathFichier_in + " (erreur fichier) : " + ex.Message;
                return false;
            }
            catch (Exception ex)
            {
                strMessageExecution_out = "Raccourci non créé pour " + strPathFichier_in + " (erreur inattendue) : " + ex.Message;
                return false;
            }
        }
    }
}
