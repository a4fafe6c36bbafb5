/*
 * Appends text entries to log files, one set per area: SIEL, GipsForms, RNBis, batch, resumption
 * and update. The three folder properties resolve their folder only once, by reading the [LOG]
 * section of the GipsForms ini file. If that section has no entry, they use a subfolder next to
 * the database file instead. They then check that the folder exists on every read and return an
 * empty string if it cannot be created. Each writer builds a file name from the current date or
 * time, combines it with a folder and calls File.AppendAllText. Failures go to ClDebug.GererErreur
 * and are never rethrown, so logging cannot interrupt the calling process.
 */
using System;
using System.IO;
using System.Linq;

namespace GarleNo
    {
    public class ClLog
        {
        /// <summary>
        /// Cached folder paths: an empty string means not resolved yet. Only the getters below
        /// assign them, and only while they are empty, so a changed ini value is read again only
        /// after the process restarts.
        /// </summary>
        private static string strPathLogSiel = "";
        private static string strPathLogRNBis = "";
        private static string strPathLogGipsForms = "";
        


        /// <summary>
        /// Fallback subfolder names, used only when the ini file has no entry for that area.
        /// </summary>
        private const string cstReperLogSIEL = "LogSIEL";
        /// <summary>
        /// Holds the same value as cstReperLogSIEL, so without an RNBis ini entry the RNBis and
        /// SIEL files fall back to one shared folder.
        /// </summary>
        private const string cstReperLogRNbis = "LogSIEL";
        private const string cstReperLogGipsForms = "LogGIPSFORMS";

        /// <summary>
        /// Retourne le répertoire \\WORKSPACEDIR:Divers:cstSubDirLog:SIEL\
        /// </summary>
        public static string AttPathLogSiel
            {
            // Resolves the path on the first read, then makes sure the folder exists on every
            // read.
            get
                {
                // Lire location log dans GipsForms.ini
                if (String.IsNullOrEmpty(strPathLogSiel))
                    {
                    // The empty default makes a missing ini key look like an empty value, which
                    // sends the code to the fallback below.
                    string strPathLogSielIni = ClFichier.LectureValeurParamIni(ClFichier.cstIniGipsForms, "[LOG]", "SIEL", "");
                    if (!String.IsNullOrEmpty(strPathLogSielIni))
                        {
                        strPathLogSiel = strPathLogSielIni;
                        }
                    else
                        {
                        // Fallback next to the database file: for a database at D:\Data\Base.mdb
                        // this gives D:\Data\LogSIEL.
                        strPathLogSiel = Path.Combine(Path.GetDirectoryName(ClDB.AttPathEtNomDB), cstReperLogSIEL);
                        }
                    }

                // The existence check runs even when the path is cached, so a folder deleted while
                // the program runs is created again on the next read.
                try
                    {
                    if (!Directory.Exists(strPathLogSiel))
                        {
                        Directory.CreateDirectory(strPathLogSiel);
                        }
                    return strPathLogSiel;
                    }
                catch (Exception objException)
                    {
                    // Eventuel problème de droits. On ne fait rien. 
                    ClDebug.GererErreur(objException, "LOG 075", "SauverLog SIEL", "Problème avec le répertoire Log SIEL" + (false).ToString(), false, true);
                    // The cached path is kept, so the next read tries the creation again. Callers
                    // still combine this empty string with their file name, which gives a path
                    // relative to the current working directory.
                    return "";
                    }
                }
            }

        /// <summary>
        /// Retourne le répertoire \\WORKSPACEDIR:Divers:cstSubDirLog:GIPSFORMS\
        /// </summary>
        public static string AttPathLogGipsForms
            {
            // Same resolution as AttPathLogSiel, but with the GIPSFORMS ini key and the
            // LogGIPSFORMS fallback folder.
            get
                {
                // Lire location log dans GipsForms.ini
                if (String.IsNullOrEmpty(strPathLogGipsForms))
                    {
                    // A missing or empty GIPSFORMS key leads to the fallback folder beside the
                    // database file.
                    string strPathLogGipsFormsIni = ClFichier.LectureValeurParamIni(ClFichier.cstIniGipsForms, "[LOG]", "GIPSFORMS", "");
                    if (!String.IsNullOrEmpty(strPathLogGipsFormsIni))
                        {
                        strPathLogGipsForms = strPathLogGipsFormsIni;
                        }
                    else
                        {
                        // The fallback is computed from ClDB.AttPathEtNomDB, so that path must be
                        // set before the first read when the ini file has no entry.
                        strPathLogGipsForms = Path.Combine(Path.GetDirectoryName(ClDB.AttPathEtNomDB), cstReperLogGipsForms);
                        }
                    }

                // Runs on every read, recreating the folder if it has gone.
                try
                    {
                    if (!Directory.Exists(strPathLogGipsForms))
                        {
                        Directory.CreateDirectory(strPathLogGipsForms);
                        }
                    // Returns the cached path once the folder is known to exist.
                    return strPathLogGipsForms;
                    }
                catch (Exception objException)
                    {
                    // Eventuel problème de droits. On ne fait rien. 
                    ClDebug.GererErreur(objException, "LOG 120", "SauverLog GIPSFORMS", "Problème avec le répertoire Log GIPSFORMS" + (false).ToString(), false, true);
                    // An empty result makes the writers append to a relative file name instead of
                    // failing.
                    return "";
                    }
                }
            }

        /// <summary>
        /// Retourne le répertoire \\WORKSPACEDIR:Divers:cstSubDirLog:RNBis\ 
        /// </summary>
        public static string AttPathLogRNbis
            {
            // Same resolution as the other two folders, using the RNBis ini key.
            get
                {
                // Lire location log dans GipsForms.ini
                if (String.IsNullOrEmpty(strPathLogRNBis))
                    {
                    // The key read here is RNBis, in the same [LOG] section of the GipsForms ini
                    // file.
                    string strPathLogRNBisIni = ClFichier.LectureValeurParamIni(ClFichier.cstIniGipsForms, "[LOG]", "RNBis", "");
                    if (!String.IsNullOrEmpty(strPathLogRNBisIni))
                        {
                        strPathLogRNBis = strPathLogRNBisIni;
                        }
                    else
                        {
                        // Uses cstReperLogRNbis, whose value matches the SIEL folder name.
                        strPathLogRNBis = Path.Combine(Path.GetDirectoryName(ClDB.AttPathEtNomDB), cstReperLogRNbis);
                        }
                    }

                // Checks for the folder and creates it, in the same way as the SIEL and GipsForms
                // properties.
                try
                    {
                    if (!Directory.Exists(strPathLogRNBis))
                        {
                        Directory.CreateDirectory(strPathLogRNBis);
                        }
                    return strPathLogRNBis;
                    }
                catch (Exception objException)
                    {
                    // Eventuel problème de droits. On ne fait rien. 
                    ClDebug.GererErreur(objException, "LOG 119", "SauverLogRNBis", "Problème avec le répertoire Log RNBis" + (false).ToString(), false, true);
                    // Returns an empty string on failure and keeps the cache, so the next read
                    // tries again.
                    return "";
                    }
                }
            }

        /// <summary>
        /// Enregistre une ligne dans le .log des SIEL (\\WORKSPACEDIR\Divers\LogSIEL\) 
        /// </summary>
        public static void AjouterLigneAuLogSIEL(string strID_in, string strTraitement_in, string strDetail_in)
            {
            // One file per calendar day, named yyyy-MM-dd.log, so every call made on the same day
            // appends to the same file.
            string strNomFichierLog = DateTime.Now.ToString("yyyy-MM-dd") + ".log";
            // Reading AttPathLogSiel here resolves the folder and creates it if needed, before the
            // write is attempted.
            string strPath = Path.Combine(AttPathLogSiel, strNomFichierLog);
            try
                {
                // Fields are joined by tab-dash-tab: ID, timestamp, logged-in user, processing
                // step and detail. In the timestamp, seconds are followed directly by milliseconds
                // (ssfff), so 08:05, 7 s and 42 ms reads 08:05 07042. Line breaks inside the
                // detail are written as they are.
                File.AppendAllText(strPath, strID_in
                                          + "\t-\t" + DateTime.Now.ToString("yyyy-MM-dd HH:mm ssfff")
                                          + "\t-\t" + ClUtilisateurLogge.AttNom
                                          + "\t-\t" + strTraitement_in
                                          + "\t-\t" + strDetail_in
                                          + Environment.NewLine);
                }
            catch (Exception objException)
                {
                // Eventuel problème de droits. On ne fait rien. 
                ClDebug.GererErreur(objException, "LOG 147", "SauverLog", "Problème avec la svg du log SIEL" + strPath, false, false);
                }
            }

        /// <summary>
        /// Enregistre une ligne dans le .log des BRINEBEX-UPDATE (\\WORKSPACEDIR\LogUpdate\)
        /// </summary>
        public static void AjouterLigneAuLogUpdate(string strPathDBEtUpdate_in, string strDetail_in)
            {
            // The file name is daily, as in the SIEL log, but the folder comes from the caller
            // rather than from the ini file.
            string strNomFichierLog = DateTime.Now.ToString("yyyy-MM-dd") + ".log";

            // The LogUpdate subfolder is placed under the path given by the caller, for example
            // Base\LogUpdate.
            string strPathrepertoire = Path.Combine(strPathDBEtUpdate_in, ClRepertoire.cstSousRepertoireLogUpdate);
            // Full path of today's update log file.
            string strPath = Path.Combine(strPathrepertoire, strNomFichierLog);
            // Becomes true when the folder or the file did not exist yet. It is passed only to the
            // error handler, to mark a failure on the very first line.
            bool blnPremiereLigne = false;
            // Holds the user name that will be written on the line.
            string strLogUtilisateurLogge = "";
            // Holds the detail with its line breaks removed, so that each entry stays on one line.
            string strDetailSansCRLF = "";

            // The folder is created here, inside the try block, unlike the three folder properties
            // that the other writers rely on.
            try
                {
                // Créer répertoire si n'existe pas
                if (!Directory.Exists(strPathrepertoire))
                    {
                    // A new folder also means a new file.
                    blnPremiereLigne = true;
                    // Created before the append, because File.AppendAllText creates a missing file
                    // but not a missing folder.
                    Directory.CreateDirectory(strPathrepertoire);
                    }

                // Créer fichier si n'existe pas
                if (!File.Exists(strPath))
                    {
                    // Same flag when only the file is new.
                    blnPremiereLigne = true;
                    }

                // Lire user
                strLogUtilisateurLogge = ClUtilisateurLogge.AttNom;
                // When no application user is logged in, as can happen during an update, the
                // Windows account name is used instead.
                if (string.IsNullOrEmpty(strLogUtilisateurLogge))
                    {
                    // Environment.UserName gives the account running the process.
                    strLogUtilisateurLogge = Environment.UserName;
                    }

                // Traiter texte
                strDetailSansCRLF = strDetail_in.Replace(Environment.NewLine, "");

                // Ecrire ligne
                File.AppendAllText(strPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm ssfff")
                                          + "\t-\t" + strLogUtilisateurLogge
                                          + "\t-\t" + strDetailSansCRLF
                                          + Environment.NewLine);
                }
            catch (Exception objException)
                {
                // Eventuel problème de droits. On ne fait rien. 
                ClDebug.GererErreur(objException, "LOG 255", "SauverLog", "Problème avec la svg du log BRINEBEX-UPDATE " + strPath, blnPremiereLigne, false, false, true);
                }
            }

        /// <summary>
        /// Enregistre une ligne dans le .log des GipsForms (\\Divers\LogGIPSFORMS\)  
        /// </summary>
        public static void AjouterLigneAuLogGipsForms(string strID_in, string strTraitement_in, string strDetail_in)
            {
            // Daily file in the GipsForms folder, named in the same way as the SIEL log.
            string strNomFichierLog = DateTime.Now.ToString("yyyy-MM-dd") + ".log";
            // Reading AttPathLogGipsForms here resolves the folder and creates it if needed.
            string strPath = Path.Combine(AttPathLogGipsForms, strNomFichierLog);
            // Any write failure is handed to the error handler and not thrown.
            try
                {
                // Same five-field, tab-dash-tab line format as the SIEL log.
                File.AppendAllText(strPath, strID_in
                                                + "\t-\t" + DateTime.Now.ToString("yyyy-MM-dd HH:mm ssfff")
                                                + "\t-\t" + ClUtilisateurLogge.AttNom
                                                + "\t-\t" + strTraitement_in
                                                + "\t-\t" + strDetail_in
                                                + Environment.NewLine);
                }
            catch (Exception objException)
                {
                // Eventuel problème de droits. On ne fait rien. 
                ClDebug.GererErreur(objException, "LOG 225", "SauverLog", "Problème avec la svg du log GIPSFORMS" + strPath, false, false);
                }
            }

        /// <summary>
        /// Enregistre une ligne dans le .logXML des SIEL (\\WORKSPACEDIR\Divers\LogSIEL\) 
        /// </summary>
        public static void AjouterXMLAuLogInSIEL(string strID_in, string strTraitement_in, string strDetail_in)
            {
            // Incoming XML goes to a separate daily file with the _XML_IN suffix, in the SIEL
            // folder.
            string strNomFichierLog = DateTime.Now.ToString("yyyy-MM-dd") + "_XML_IN.log";
            string strPath = Path.Combine(AttPathLogSiel, strNomFichierLog);

            // Separator lines that frame each XML block, so that multi-line documents can be told
            // apart in the file.
            string strLig1 = "============================================================";
            // The dashes separate the header line from the raw XML.
            string strLig2 = "------------------------------------------------------------";
            try
                {
                // Each block is written as follows: a line of equals signs, a header line with ID,
                // timestamp, user and processing step, a line of dashes, then the detail as given,
                // followed by a line break.
                File.AppendAllText(strPath, strLig1 +
                                           Environment.NewLine + strID_in
                                          + "\t-\t" + DateTime.Now.ToString("yyyy-MM-dd HH:mm ssfff")
                                          + "\t-\t" + ClUtilisateurLogge.AttNom
                                          + "\t-\t" + strTraitement_in
                                          + Environment.NewLine + strLig2
                                          + Environment.NewLine + strDetail_in
                                          + Environment.NewLine);
                }
            catch (Exception objException)
                {
                // Eventuel problème de droits. On ne fait rien. 
                ClDebug.GererErreur(objException, "LOG 176", "SauverLog", "Problème avec la svg du log " + strPath, false, false);
                }
            }

        /// <summary>
        /// Enregistre une ligne dans le .logXML des SIEL (\\WORKSPACEDIR\Divers\LogSIEL\)  
        /// </summary>
        public static void AjouterXMLAuLogOutSIEL(string strID_in, string strTraitement_in, string strDetail_in)
            {
            // Outgoing XML goes to a daily file with the _XML_OUT suffix, with the same block
            // layout as the incoming file.
            string strNomFichierLog = DateTime.Now.ToString("yyyy-MM-dd") + "_XML_OUT.log";
            string strPath = Path.Combine(AttPathLogSiel, strNomFichierLog);

            // Same separator lines as the incoming XML log.
            string strLig1 = "============================================================";
            // Dashes placed between the header and the XML body.
            string strLig2 = "------------------------------------------------------------";
            // Failures are reported to ClDebug.GererErreur and not rethrown.
            try
                {
                // Writes the same block layout as AjouterXMLAuLogInSIEL.
                File.AppendAllText(strPath, strLig1 +
                                           Environment.NewLine + strID_in
                                          + "\t-\t" + DateTime.Now.ToString("yyyy-MM-dd HH:mm ssfff")
                                          + "\t-\t" + ClUtilisateurLogge.AttNom
                                          + "\t-\t" + strTraitement_in
                                          + Environment.NewLine + strLig2
                                          + Environment.NewLine + strDetail_in
                                          + Environment.NewLine);
                }
            catch (Exception objException)
                {
                // Eventuel problème de droits. On ne fait rien. 
                ClDebug.GererErreur(objException, "LOG 205", "SauverLog", "Problème avec la svg du log " + strPath, false, false);
                }
            }

        /// <summary>
        /// Enregistre une ligne dans le .log des RN Bis (\\WORKSPACEDIR:Divers:cstSubDirLog:RNBis:)  
        /// </summary>
        public static void AjouterLigneAuLogRNBis(string strDetail_in)
            {
            // The name includes the hour and minute, so calls made within the same minute share
            // one file and a new file starts each minute.
            string strNomFichierLog = DateTime.Now.ToString("yyyy-MM-dd-HH-mm") + "-RNBis.log";
            // The folder comes from AttPathLogRNbis, which creates it if needed.
            string strPath = Path.Combine(AttPathLogRNbis, strNomFichierLog);
            // A failure is reported and then ignored.
            try
                {
                // Only the detail and a line break are written: no ID, timestamp or user.
                File.AppendAllText(strPath, strDetail_in + Environment.NewLine);
                }
            catch (Exception objException)
                {
                // Eventuel problème de droits. On ne fait rien. 
                ClDebug.GererErreur(objException, "LOG 226", "SauverLog", "Problème avec la svg du log RN Bis " + strNomFichierLog, false, false);
                }
            }

        /// <summary>
        /// Enregistre une ligne dans le .log des reprise BD
        /// </summary>
        public static void AjouterLigneAuLogReprise(string strDetail_in, string strDB_in)
            {
            // One file per day and per database, with spaces removed from the database name:
            // "Ecole A" gives a name ending in _REPRISE_EcoleA.log, stored in the SIEL folder.
            string strNomFichierLog = DateTime.Now.ToString("yyyy-MM-dd") + "_REPRISE_" + strDB_in.Replace(" ", "") + ".log";
            // The folder comes from AttPathLogSiel, which creates it if needed.
            string strPath = Path.Combine(AttPathLogSiel, strNomFichierLog);
            // A failure is reported and then ignored.
            try
                {
                // No line break is added, so the caller must include its own separators.
                File.AppendAllText(strPath, strDetail_in);
                }
            catch (Exception objException)
                {
                // Eventuel problème de droits. On ne fait rien. 
                ClDebug.GererErreur(objException, "LOG 247", "SauverLog", "Problème avec la svg du log Reprise " + strNomFichierLog, false, false);
                }
            }

        /// <summary>
        /// Enregistre une ligne dans le .log des Batch  (\\WORKSPACEDIR:Divers:cstSubDirLog:SIEL:)  
        /// </summary>
        public static void AjouterLigneAuLogBatch(string strDetail_in, ref string strNomFichierLog_in, string strIDBatch_in = "", bool blnAAjouterAuLogSIEL_in = false, bool blnAjouterHeureEtSautLigne_in = false)
            {
            // strNomFichierLog_in is passed by ref: the first call, made with an empty name,
            // builds the name and hands it back, so later calls that pass it in append to the same
            // file.
            string strID_Session_local = "";
            // A file name is built only when the caller passes none.
            if (String.IsNullOrEmpty(strNomFichierLog_in))
                {
                // Créer un identifiant unique pour la session
                if (String.IsNullOrEmpty(strIDBatch_in))
                    {
                    // With no batch ID, a random 10-character ID is made from letters and digits,
                    // which keeps batches started on the same day apart.
                    const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
                    // A new Random is created on each call.
                    var random = new Random();
                    strID_Session_local = new string(Enumerable.Repeat(chars, 10)
                                                              .Select(s => s[random.Next(s.Length)])
                                                              .ToArray());
                    }
                else
                    {
                    // A batch ID given by the caller is used as it is.
                    strID_Session_local = strIDBatch_in;
                    }
                // Example: batch ID X1 gives a file named with today's date followed by
                // _BATCH_X1.log.
                strNomFichierLog_in = DateTime.Now.ToString("yyyy-MM-dd") + "_BATCH_" + strID_Session_local + ".log";
                }

            // The batch file is placed in the SIEL log folder.
            string strPath = Path.Combine(AttPathLogSiel, strNomFichierLog_in);

            // Optionally repeats the entry in the SIEL daily log, using BATCH_ plus the file name
            // as its ID.
            if (blnAAjouterAuLogSIEL_in)
                {
                // The detail is passed in the processing-step position and the detail field is
                // left empty.
                AjouterLigneAuLogSIEL("BATCH_" + strNomFichierLog_in,
                                       strDetail_in + Environment.NewLine,
                                       "");
                }
            // By default the text is written exactly as given.
            string strTexteALoguer = strDetail_in;
            // With the flag set, each entry starts on a new line that begins with the local date
            // and time.
            if (blnAjouterHeureEtSautLigne_in)
                {
                // DateTime.ToString() without a format uses the current culture, so this timestamp
                // looks different from the fixed formats used elsewhere in the file.
                strTexteALoguer = Environment.NewLine + DateTime.Now.ToString() + " : " + strDetail_in;
                }

            // A write failure is reported and does not stop the batch.
            try
                {
                // No line break is added at the end, so without the flag successive entries run
                // together.
                File.AppendAllText(strPath, strTexteALoguer);
                }
            catch (Exception objException)
                {
                // Eventuel problème de droits. On ne fait rien. 
                ClDebug.GererErreur(objException, "LOG 302", "SauverLog", "Problème avec la svg du log Batch " + strNomFichierLog_in, false, false);
                }
            }
        }
    }
