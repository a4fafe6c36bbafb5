/*
 * Builds a school database file in a chosen folder and runs GarleNo calls against it from start to
 * end. It first creates an empty file and runs each order of the shipped schema script. It then
 * creates and re-reads a user and a parameter, and counts users by pseudo. Finally it writes a log
 * line. Each step's result or message is printed to the console, so the steps must run in this
 * order on one database path.
 */
using System;
using System.IO;
using GarleNo;

namespace ExempleGarleNo
{
    /// <summary>
    /// Exemple : créer une DB d'école avec le schéma livré, un utilisateur et un paramètre, les relire, compter, écrire un log
    /// usage : mono ExempleGarleNo.exe [répertoire]
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            // Without an argument, the folder is created under the system temp directory.
            string strRepertoire = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "exemple-garleno");
            string strMessage = "";
            // Passing false writes UTF-8 without a byte-order mark, so the accented text prints
            // with no leading marker bytes.
            Console.OutputEncoding = new System.Text.UTF8Encoding(false);
            Directory.CreateDirectory(strRepertoire);

            // DB d'école 2025-2026 : un fichier vide, puis les ordres SQL du schéma
            ClDB.AttPathEtNomDB = Path.Combine(strRepertoire, ClDB.cstDBGIPS252026);
            // Writing zero bytes truncates any file already at this path, so every run starts from
            // an empty database before the schema runs.
            File.WriteAllBytes(ClDB.AttPathEtNomDB, new byte[0]);
            foreach (string strOrdre in File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "DBEcole.sql")).Split(';'))
            {
                // Each ';' ends an order, so the blank pieces are skipped, such as the one after
                // the last ';' or between two ';'.
                if (strOrdre.Trim() != "")
                    ClDB.ExecuterSQLGenerique(ref strMessage, strOrdre);
            }
            Console.WriteLine("DB " + ClDB.AttNomDB + " (" + ClDB.AttAnneScolaireDB_9Positions + ") : " + strMessage);

            ClUtilisateur objUtilisateur = new ClUtilisateur { AttNom = "Dupont Jean", AttPseudo = "jdu" };
            objUtilisateur.AttPassword = objUtilisateur.CrypterMotDePasse("jdu", "secret");
            Console.WriteLine("Utilisateur créé : " + objUtilisateur.CreerUtilisateur(ref strMessage));
            // Concatenation is evaluated left to right, so Charger runs before the static AttNom
            // and AttId are read; moving those reads before Charger would show stale values.
            Console.WriteLine("Utilisateur relu : " + ClUtilisateurLogge.Charger("jdu") + " - " + ClUtilisateurLogge.AttNom + " (id " + ClUtilisateurLogge.AttId + "), mot de passe correct : " + ClUtilisateurLogge.VerifierMotDePasse("jdu", "secret"));

            ClParametre objParametre = new ClParametre(ClParametre.cstGroupeGipsForms, ClParametre.cstCodeGipsFormsPath, "Chemin de Gips Forms", strRepertoire, 1);
            Console.WriteLine("Paramètre créé : " + objParametre.Creer(ref strMessage, ClDB.AttPathEtNomDB));
            // Only the group and code are given, so the label and value come from Charger.
            ClParametre objParametreLu = new ClParametre(ClParametre.cstGroupeGipsForms, ClParametre.cstCodeGipsFormsPath);
            // As with the user, Charger runs before AttLibelle and AttParametreAlpha are read in
            // this expression.
            Console.WriteLine("Paramètre relu : " + objParametreLu.Charger(ref strMessage) + " - " + objParametreLu.AttLibelle + " = " + objParametreLu.AttParametreAlpha);

            // The brackets are needed because the table name contains a space; the second argument
            // is a raw SQL condition text.
            Console.WriteLine("Utilisateurs comptés : " + ClDB.CompterAvecRequeteGenerique("[TA Utilisateurs]", "UtilisateurPseudo = 'jdu'"));

            ClLog.AjouterLigneAuLogGipsForms("EXEMPLE", "Exemple GarleNo", "Utilisateur et paramètre créés");
            Console.WriteLine("Log écrit dans : " + ClLog.AttPathLogGipsForms);
        }
    }
}
