using System;
using System.IO;

namespace GarleNo
    {
    public class ClRepertoire
        {
        /// <summary>
        /// W:\
        /// </summary>
        public const string cstRepertoireEcoleW = @"W:\";
        /// <summary>
        /// C:\Gips\
        /// </summary>
        public const string cstRepertoireGips_C = @"C:\Gips\";
        public const string cstRepertoireLocal = @"C:\local\"; //local local
        /// <summary>
        /// BRINEBEX
        /// </summary>
        public const string cstSousRepertoireBRINEBEX = @"BRINEBEX";
        public const string cstSousRepertoireMcip = @"Mcip";
        public const string cstSousRepertoireMecol = @"Mecol";
        /// <summary>
        /// LogUpdate
        /// </summary>
        public const string cstSousRepertoireLogUpdate = "LogUpdate";
        public const string cstSousRepertoireBackup = "Backup";
        public const string cstSousRepertoireLocal = "local";
        public const string cstSousRepertoireModuleGips = "20xx-200xy";

        /// <summary>
        /// Permet de créee un répertoire avec un path complet (avec C:\  ou  \\....\Divers\ ou ...variation...)
        /// </summary>
        public static bool CreerRepertoireSiPossible(string strNomPath_in, string strNomRepertoire_in, ref string strMessage_out)
            {
            // This is a plain concatenation, so strNomPath_in must already end with a separator.
            // For example, @"C:\Gips\" + "Backup" gives @"C:\Gips\Backup". Without the separator
            // the name is glued onto the last folder name.
            string strHypothetisRepertoire = strNomPath_in + strNomRepertoire_in;
            // Only the text shown in the message is de-doubled. The Directory calls use the raw
            // path.
            string strHypothetisRepertoireSansDoubleAntiSlash = strHypothetisRepertoire.Replace(@"\\", @"\");
            try
                {
                if (!Directory.Exists(strHypothetisRepertoire))
                    {
                    Directory.CreateDirectory(strHypothetisRepertoire);
                    // strMessage_out is appended to and never reset, so one string can collect the
                    // report of several calls.
                    strMessage_out += "Le répertoire " + strHypothetisRepertoireSansDoubleAntiSlash + " a été créé." + Environment.NewLine;
                    }
                else
                    {
                    strMessage_out += "Le répertoire " + strHypothetisRepertoireSansDoubleAntiSlash + " existe bien." + Environment.NewLine;
                    }
                // An already existing directory also counts as success.
                return true;
                }
            catch (UnauthorizedAccessException)
                {
                strMessage_out += "Vous n'avez pas les droits nécessaires pour créer le répertoire " + strHypothetisRepertoireSansDoubleAntiSlash + "." + Environment.NewLine;
                return false;
                }
            catch (System.Security.SecurityException)
                {
                strMessage_out += "Erreur de sécurité lors de la création du répertoire " + strHypothetisRepertoireSansDoubleAntiSlash + "." + Environment.NewLine;
                return false;
                }
            catch (Exception ex)
                {
                strMessage_out += "Erreur lors de la création du répertoire " + strHypothetisRepertoireSansDoubleAntiSlash + " : " + ex.Message + "." + Environment.NewLine;
                return false;
                }
            }

        public static string BackuperRepertoire(string strPathRepertoireABackuper_in, string strNomBackup = "_backup_", bool blnDeplacerRepertoire_in = false)
            {
            // Trimming the final separator lets GetDirectoryName return the parent and GetFileName
            // return the folder name. With @"C:\Gips\BRINEBEX\" these are @"C:\Gips" and
            // "BRINEBEX". A drive root such as @"C:\" has no parent, and the Combine below then
            // throws.
            strPathRepertoireABackuper_in = strPathRepertoireABackuper_in.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); // répertoire donné avec son séparateur final (comme les constantes)
            string strCheminDossierSource = System.IO.Path.GetDirectoryName(strPathRepertoireABackuper_in);
            string strDateHeure = DateTime.Now.ToString("yyyyMMdd-HHmmss");
            // Chemin du répertoire de sauvegarde
            // Créer le répertoire de sauvegarde s'il n'existe pas
            string strDossierBackup = System.IO.Path.Combine(strCheminDossierSource, cstSousRepertoireBackup);
            // The Backup folder sits beside the source, not inside it, so the copy never descends
            // into its own output.
            System.IO.Directory.CreateDirectory(strDossierBackup);

            // Définir le chemin de destination pour la sauvegarde
            string strCheminDestination = System.IO.Path.Combine(strDossierBackup,
                                          System.IO.Path.GetFileName(strPathRepertoireABackuper_in) +
                                          strNomBackup + strDateHeure);
            // The destination is, for example, @"C:\Gips\Backup\BRINEBEX_backup_" followed by
            // yyyyMMdd-HHmmss. The stamp only goes down to the second. A second backup within the
            // same second reuses the same folder: Move then throws, while the copy overwrites the
            // files.
            if (blnDeplacerRepertoire_in)
                {
                System.IO.Directory.Move(strPathRepertoireABackuper_in, strCheminDestination);
                }
            else
                {
                DupliquerRepertoire(strPathRepertoireABackuper_in, strCheminDestination);
                }

            return strCheminDestination;
            }

        /// <summary>
        /// This is a recursive copy. Files with the same name in the destination are overwritten,
        /// and other files there are kept. It returns true or throws; it never returns false.
        /// </summary>
        public static bool DupliquerRepertoire(string strNomRepertoireOld_in, string strNomRepertoireNew_in)
            {
            // Vérifier si le répertoire source existe
            if (!Directory.Exists(strNomRepertoireOld_in))
                {
                throw new DirectoryNotFoundException("Source introuvable : " + strNomRepertoireOld_in);
                }

            // Créer le nouveau répertoire s'il n'existe pas
            Directory.CreateDirectory(strNomRepertoireNew_in);

            // Copier tous les fichiers du répertoire source vers le nouveau répertoire
            foreach (string strFichier in Directory.GetFiles(strNomRepertoireOld_in))
                {
                string strNomFichier = Path.GetFileName(strFichier);
                string strCheminFichierDestination = Path.Combine(strNomRepertoireNew_in, strNomFichier);
                File.Copy(strFichier, strCheminFichierDestination, overwrite: true);
                }

            // Copier récursivement tous les sous-répertoires du répertoire source vers le nouveau répertoire
            foreach (string strSousRepertoire in Directory.GetDirectories(strNomRepertoireOld_in))
                {
                string strNomSousRepertoire = Path.GetFileName(strSousRepertoire);
                string strCheminSousRepertoireDestination = Path.Combine(strNomRepertoireNew_in, strNomSousRepertoire);
                DupliquerRepertoire(strSousRepertoire, strCheminSousRepertoireDestination);
                }

            return true; // Succès
            }

        /// <summary>
        /// Only the character "‚" is replaced, not the ASCII comma, and only in top-level file
        /// names; subfolders are not visited. File.Move throws if a file with the new name already
        /// exists. The method returns true or throws.
        /// </summary>
        public static bool RemplacerVirguleParE(string strPathDossier_in)
            {
            // Parcourir les fichiers d'un dossier
            foreach (string strFichier in Directory.GetFiles(strPathDossier_in))
                {
                // Obtenez le nom de base du fichier (sans le chemin du dossier)
                string strNomFichierBase = Path.GetFileName(strFichier);

                // Remplacez la virgule par la lettre "e" dans le nom du fichier de base
                string strNomFichierRenome = strNomFichierBase.Replace("‚", "é");

                // Vérifiez si le nom du fichier a changé
                if (strNomFichierBase != strNomFichierRenome)
                    {
                    // Créez le nouveau chemin complet avec le nom renommé
                    string strCheminFichierRenome = Path.Combine(strPathDossier_in, strNomFichierRenome);

                    // Renommez le fichier avec le nouveau nom
                    File.Move(strFichier, strCheminFichierRenome);
                    }
                }
            return true;
            }

        #region fonctions


        #endregion
        }
    }
