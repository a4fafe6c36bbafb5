/*
 * Exercises the library's static helpers through xUnit tests: school-year database names, registry
 * lookups, logging, error and message dialogs, files, .ini and CSV handling, downloads and
 * directories. Results are checked through return values, ref message strings and files written on
 * disk. The constructor points ClDB, the process current directory and ClLog's retained log
 * directories at the directory returned by Outils.CreerRepertoire, so each test can read back what
 * it wrote with LireLog. Much of this state is static, so the order of calls inside a test
 * matters, and xUnit does not run tests of the same "Site" collection in parallel. Dialogs are
 * answered through Outils.AppelerEtRepondre, whose returned string is compared with the expected
 * dialog text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using GarleNo;
using Microsoft.Win32;
using Xunit;

namespace IxsaBex.Tests
{
    /// <summary>
    /// L7-L13 : année scolaire, Access et Office, logs, erreurs, messages, fichiers, répertoires (L14 : par les tests P1)
    /// </summary>
    [Collection("Site")]
    public class TestsLibrairie
    {
        /// <summary>
        /// Shared fixture of the "Site" collection; L12 uses its AttPort to reach the web server on
        /// 127.0.0.1.
        /// </summary>
        private readonly ClSiteMiseAJour site;
        /// <summary>
        /// xUnit builds a new instance for every test, so each test makes its own call to
        /// Outils.CreerRepertoire here.
        /// </summary>
        private readonly string strRepertoire = Outils.CreerRepertoire();
        /// <summary>
        /// Date in the form the tests expect in log file names, e.g. LogSIEL/&lt;date&gt;.log or
        /// &lt;date&gt;_XML_IN.log.
        /// </summary>
        private readonly string strAujourdhui = DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// Receives the ref messages. The assertions show that CopierFichier replaces its content,
        /// while CreerRepertoireSiPossible appends one line per call.
        /// </summary>
        private string strMessage = "";

        public TestsLibrairie(ClSiteMiseAJour site_in)
        {
            site = site_in;
            // Static path from which ClDB derives its other names; the following line makes
            // relative names such as "notes.txt" or "GipsForms.ini" point into the test directory.
            ClDB.AttPathEtNomDB = Path.Combine(strRepertoire, "ec252026.mdb");
            // The loop below sets three private static ClLog fields to "" by name; if one is
            // renamed, GetField returns null and SetValue throws, so every test fails at
            // construction.
            Environment.CurrentDirectory = strRepertoire;
            // Les répertoires de logs sont retenus au premier appel : repartir de zéro
            foreach (string strChamp in new[] { "strPathLogSiel", "strPathLogRNBis", "strPathLogGipsForms" })
                typeof(ClLog).GetField(strChamp, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "");
        }

        private string LireLog(params string[] tblChemin_in)
        {
            // Joins the test directory with the given segments, e.g. ("LogSIEL", strAujourdhui +
            // ".log") reads <dir>/LogSIEL/<date>.log; a missing file throws and fails the test.
            return File.ReadAllText(Path.Combine(new[] { strRepertoire }.Concat(tblChemin_in).ToArray()));
        }

        [Fact]
        public void L7_AnneeScolaireDeLaDB()
        {
            // Trace for ec252026.mdb: the years 25 and 26 give "2025-2026", a start of 2025, an
            // end of 2026 and a previous start of 2024.
            ClDB.AttPathEtNomDB = "/ecole/ec252026.mdb";
            Assert.Equal(new[] { "/ecole", "ec252026.mdb", "2025-2026", "2025", "2025", "2026", "2024" },
                         new[] { ClDB.AttPathDB, ClDB.AttNomDB, ClDB.AttAnneScolaireDB_9Positions, ClDB.AttAnneScolaireDB_4Positions, ClDB.AttAnneeDebutDB, ClDB.AttAnneeFinDB, ClDB.AttAnneePrecedenteDebut });
            // The neighbouring years shift both pairs of digits together: 24/25 below, 26/27
            // above, in the same directory.
            Assert.Equal("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=/ecole/ec242025.mdb", ClDB.AttConnectionAnneeInferieure);
            Assert.Equal("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=/ecole/ec262027.mdb", ClDB.AttConnectionAnneeSuperieure);
            Assert.Equal("/ecole/ec242025.mdb", ClDB.AttPathEtNomDBAnneeInferieure);
            Assert.Equal("/ecole/Log_SIEL.mdb", ClDB.AttPathEtNomDBLogSIEL);
            // With false, 2025 is accepted and 2024 is not; with true, 2024 is accepted and 2026
            // is not.
            Assert.True(ClDB.SignaleDBAvecReglesParticulieres(2025, false));
            Assert.False(ClDB.SignaleDBAvecReglesParticulieres(2024, false));
            Assert.True(ClDB.SignaleDBAvecReglesParticulieres(2024, true));
            Assert.False(ClDB.SignaleDBAvecReglesParticulieres(2026, true));
            // Everything after the password marker is replaced by xxxxx for display.
            Assert.Equal("x;Jet OLEDB:Database Password =xxxxx", ClDB.AfficherConnection("x" + ClDB.cstConnectionPassword));
            Assert.Equal("Gips Forms 2025-2026 - [Elèves]", ClLibelle.DonnerTexteApplicatif(ClLibelle.cstFonctionnaliteGIPS, "Elèves"));
            Assert.Equal("BRINEBEX - Profs", ClLibelle.DonnerTexteApplicatif(ClLibelle.cstFonctionnaliteBRINEBEX, "Profs", false, "", false));

            ClFichier objFichier = new ClFichier("/ecole", "ec252026.mdb");
            // +1 turns ec252026.mdb into ec262027.mdb and updates attNPathEtNomFichier.
            Assert.True(objFichier.ModifierAnneeFichierDB(+1));
            Assert.Equal("/ecole/ec262027.mdb", objFichier.attNPathEtNomFichier);
            // Names without a year pair, and the Log_SIEL database, are refused with false.
            Assert.False(new ClFichier("", "ec.mdb").ModifierAnneeFichierDB(1));
            Assert.False(new ClFichier("", "Log_SIEL.mdb").ModifierAnneeFichierDB(1));
        }

        [Fact]
        public void L8_AccessEtOfficeDansLeRegistre()
        {
            // Mono keeps its registry in files under this variable's path, so the keys created
            // below are written into the test directory.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(strRepertoire, "registre"));
            string strAccess = Path.Combine(strRepertoire, "MSACCESS.EXE");
            File.WriteAllText(strAccess, "");
            ClDB.AttPathSoftAccess = "";
            // Before any key exists, the lookup returns "" and the bitness is reported as unknown.
            Assert.Equal("", ClDB.DonnerRechercherPathSoftAccess(ref strMessage));
            Assert.Equal(ClOffice.cstOfficeBitsInconnu, ClOffice.DonnerNbrDeBits());

            using (RegistryKey cle = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\App Paths\MSACCESS.EXE"))
                cle.SetValue("", strAccess);
            using (RegistryKey cle = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Office\ClickToRun\Configuration"))
                cle.SetValue("Platform", "x86");
            Assert.Equal(strAccess, ClDB.DonnerRechercherPathSoftAccess(ref strMessage));
            // The message records which registry key supplied the path.
            Assert.EndsWith("- " + strAccess + " (trouvé dans le registre \"SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\App Paths\\MSACCESS.EXE\") est présent.\n", strMessage);
            // ClickToRun Platform x86 alone gives 32 bits.
            Assert.Equal(ClOffice.cstOfficeBits32, ClOffice.DonnerNbrDeBits());
            using (RegistryKey cle = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Office\16.0\Outlook"))
                cle.SetValue("Bitness", "x64");
            // Once Office 16.0 Outlook Bitness is x64, it wins over the ClickToRun x86 value.
            Assert.Equal(ClOffice.cstOfficeBits64, ClOffice.DonnerNbrDeBits());
        }

        [Fact]
        public void L9_Logs()
        {
            ClUtilisateurLogge.AttNom = "Martin";
            ClLog.AjouterLigneAuLogSIEL("ID1", "Envoi", "Détail");
            // SIEL line layout: ID, date with a five-character time and five more digits, user,
            // action and detail, separated by tab-dash-tab and ended by a newline.
            Assert.Matches("^ID1\t-\t" + strAujourdhui + " [0-9:]{5} [0-9]{5}\t-\tMartin\t-\tEnvoi\t-\tDétail" + Environment.NewLine + "$", LireLog("LogSIEL", strAujourdhui + ".log"));
            ClLog.AjouterXMLAuLogInSIEL("ID2", "Lecture", "<in/>");
            ClLog.AjouterXMLAuLogOutSIEL("ID3", "Envoi", "<out/>");
            Assert.EndsWith("<in/>" + Environment.NewLine, LireLog("LogSIEL", strAujourdhui + "_XML_IN.log"));
            Assert.EndsWith("<out/>" + Environment.NewLine, LireLog("LogSIEL", strAujourdhui + "_XML_OUT.log"));
            ClLog.AjouterLigneAuLogReprise("reprise", "ec 25");
            // The space in "ec 25" is removed from the file name, and the text is written without
            // a trailing newline.
            Assert.Equal("reprise", LireLog("LogSIEL", strAujourdhui + "_REPRISE_ec25.log"));
            ClLog.AjouterLigneAuLogRNBis("rnbis");
            // Only the suffix of the RNBis file name is checked, and exactly one such file must
            // exist.
            Assert.Single(Directory.GetFiles(Path.Combine(strRepertoire, "LogSIEL"), "*-RNBis.log"));

            string strNomLogBatch = "";
            ClLog.AjouterLigneAuLogBatch("lot 1", ref strNomLogBatch, "B01", true);
            // The first call returns the batch file name through the ref parameter, built from the
            // date and "B01".
            Assert.Equal(strAujourdhui + "_BATCH_B01.log", strNomLogBatch);
            ClLog.AjouterLigneAuLogBatch("lot 2", ref strNomLogBatch, "", false, true);
            // The second call reuses that name; its line carries a prefix ending in " : ", unlike
            // "lot 1".
            Assert.Matches("^lot 1" + Environment.NewLine + ".+ : lot 2$", LireLog("LogSIEL", strNomLogBatch));
            // The main SIEL log must show, after the marker "BATCH_" plus the batch file name, the
            // lot 1 entry followed by a line whose first field is empty.
            Assert.Contains("\t-\tMartin\t-\tlot 1" + Environment.NewLine + "\t-\t", LireLog("LogSIEL", strAujourdhui + ".log").Split(new[] { "BATCH_" + strNomLogBatch }, StringSplitOptions.None)[1]);

            ClLog.AjouterLigneAuLogUpdate(strRepertoire, "ligne" + Environment.NewLine + "suite");
            // Line breaks are removed from the text: "ligne", newline, "suite" is logged as
            // "lignesuite".
            Assert.EndsWith("\t-\tMartin\t-\tlignesuite" + Environment.NewLine, LireLog("LogUpdate", strAujourdhui + ".log"));

            // GipsForms.ini [LOG] donne le répertoire
            File.WriteAllText(Path.Combine(strRepertoire, "GipsForms.ini"), "[LOG]\nGIPSFORMS=" + Path.Combine(strRepertoire, "Logs GF") + "\n");
            // The .ini is written before the first GipsForms log call because the directory is
            // retained from that first call; the constructor's reset is what allows it to be
            // chosen here.
            ClLog.AjouterLigneAuLogGipsForms("ID4", "Ecran", "ouvert");
            Assert.EndsWith("\t-\tEcran\t-\touvert" + Environment.NewLine, LireLog("Logs GF", strAujourdhui + ".log"));
        }

        [Fact]
        public void L10_ErreursEtDebug()
        {
            ClDebug.GererErreurType(new Exception("e1"), "DB 1", "Trt", "léger", ClDebug.cstLogLIGHT);
            // The LIGHT level writes no SIEL log at all.
            Assert.False(Directory.Exists(Path.Combine(strRepertoire, "LogSIEL")));
            ClDebug.GererErreurType(new Exception("e2"), "DB 2", "Trt", "siel", ClDebug.cstLogSIELLight);
            ClDebug.GererErreurType(new Exception("e3"), "DB 3", "Trt", "gips forms", ClDebug.cstLogGipsFormsLight);
            ClDebug.GererErreurType(new Exception("e4"), "DB 4", "Trt", "partout", ClDebug.cstLogFULL);
            // The first field of each line is the DB label: SIELLight goes only to LogSIEL,
            // GipsFormsLight only to LogGIPSFORMS, and FULL to both.
            Assert.Equal(new[] { "DB 2", "DB 4" }, LireLog("LogSIEL", strAujourdhui + ".log").Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split('\t')[0]));
            Assert.Equal(new[] { "DB 3", "DB 4" }, LireLog("LogGIPSFORMS", strAujourdhui + ".log").Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split('\t')[0]));
            Assert.Contains("Erreur : e4 / partout", LireLog("LogGIPSFORMS", strAujourdhui + ".log"));

            // The error dialog offers copying to the clipboard; answering No closes it.
            Assert.Equal("Erreur : e5 / 'DB 5 - affiché' \n Il faut mettre le message dans le presse-papier ?",
                         Outils.AppelerEtRepondre(() => ClDebug.GererErreur(new Exception("e5"), "DB 5", "Trt", "affiché", true, false), "Gips Forms - Message - Error", DialogResult.No));

            string strXml = string.Join("\n", Enumerable.Range(1, 12).Select(i => "<l" + i + "/>"));
            // Twelve tags joined by "\n" give 12, even with two trailing empty lines.
            Assert.Equal(12, ClDebug.DonnerNbrDeLignes(strXml + "\r\n\r\n"));
            // The input is split on "\n", but the result is joined with Environment.NewLine.
            Assert.Equal("<l1/>" + Environment.NewLine + "<l2/>", ClDebug.DonnerPremieresLignes(2, strXml));
            Assert.Equal("<l11/>" + Environment.NewLine + "<l12/>", ClDebug.DonnerDernieresLignes(2, strXml));
            ClDebug.AttBlnAfficherXMLSIELRecu = true;
            // The finally block resets this static flag so that later tests are not blocked by the
            // XML window.
            try
            {
                string strFenetre = Outils.AppelerEtRepondre(() => ClDebug.AfficherXMLSIEL("REQ1", "<in/>", strXml), "Gips Forms - XML", DialogResult.No);
                Assert.StartsWith("\nId : REQ1\n", strFenetre);
                // The twelve-line received XML is shown only partially: a "(xml partiel)" marker,
                // "...", then its last ten lines.
                Assert.EndsWith("\nXML reçu : \n(xml partiel)\n...\n" + ClDebug.DonnerDernieresLignes(10, strXml) + "' \n\nIl faut mettre le(s) XML complet(s) dans le presse-papier ?", strFenetre);
            }
            finally
            {
                ClDebug.AttBlnAfficherXMLSIELRecu = false;
            }

            ClDebug.strParametreModeDebug = ClDebug.cstDEBUGYes;
            // Setting the parameter to cstDEBUGYes turns debug mode on; the setter on the next
            // lines turns it off again.
            Assert.True(ClDebug.AttSignaleModeDebug);
            ClDebug.AttSignaleModeDebug = false;
            Assert.False(ClDebug.AttSignaleModeDebug);
        }

        [Fact]
        public void L11_MessagesAvecLog()
        {
            ClUtilisateurLogge.AttNom = "Martin";
            // With true, the message is also written to the SIEL log as "Message OK-Exclamation".
            Assert.Equal("Attention", Outils.AppelerEtRepondre(() => ClMessage.AfficherMessageOKExclamation("Attention", true), "Gips Forms - Message"));
            // The text is reformatted: a line break is inserted before " - Description Erreur",
            // and "/ /" becomes "/". The false argument keeps it out of the log.
            Assert.Equal("Info\n - Description Erreur x / y", Outils.AppelerEtRepondre(() => ClMessage.AfficherMessageOKInformatif("Info - Description Erreur x / / y", false, "BRINEBEX - Message"), "BRINEBEX - Message"));
            DialogResult reponse = DialogResult.None;
            Assert.Equal("Continuer ?", Outils.AppelerEtRepondre(() => reponse = ClMessage.AfficherQuestion("Continuer ?", true), "Gips Forms - Message", DialogResult.No));
            // The lambda captures the answer given to the dialog, so the question returns No.
            Assert.Equal(DialogResult.No, reponse);

            string[] tblLignes = LireLog("LogSIEL", strAujourdhui + ".log").Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            // Only the two calls made with true are logged.
            Assert.Equal(2, tblLignes.Length);
            // Message IDs are "MSG" followed by 18 digits.
            Assert.Matches("^MSG[0-9]{18}\t-\t.*\t-\tMartin\t-\tMessage OK-Exclamation\t-\tAttention$", tblLignes[0]);
            Assert.EndsWith("\t-\tQuestion\t-\tContinuer ? - Réponse : No", tblLignes[1]);
        }

        [Fact]
        public async Task L12_Fichiers()
        {
            string strFichier = Path.Combine(strRepertoire, "notes.txt");
            File.WriteAllText(strFichier, "notes");
            Assert.True(new ClFichier(strRepertoire, "notes.txt").VerifierPresenceFichier(true));
            // With an empty directory, the file is found through the current directory set in the
            // constructor.
            Assert.True(new ClFichier("", "notes.txt").VerifierPresenceFichier());
            // "_copie" goes before the extension, giving notes_copie.txt.
            Assert.True(ClFichier.CopierFichier(ref strMessage, strFichier, false, "", "_copie"));
            Assert.Equal("Le fichier a été sauvegardé sous le nom : " + Path.Combine(strRepertoire, "notes_copie.txt"), strMessage);
            // A second copy fails because the target already exists.
            Assert.False(ClFichier.CopierFichier(ref strMessage, strFichier, false, "", "_copie"));
            Assert.Equal("Le fichier à sauver (" + Path.Combine(strRepertoire, "notes_copie.txt") + ") existe déjà.", strMessage);
            Assert.False(ClFichier.CopierFichier(ref strMessage, Path.Combine(strRepertoire, "absent.txt")));
            // With true, the file is moved, not copied, into a Backup subdirectory under a name
            // with the suffix and an eight-digit plus six-digit stamp.
            string strBackup = ClFichier.BackuperFicher(strFichier, "_svg_", true);
            Assert.Matches("/Backup/notes_svg_[0-9]{8}-[0-9]{6}\\.txt$", strBackup);
            Assert.True(File.Exists(strBackup) && !File.Exists(strFichier));
            // An empty string means the deletion succeeded.
            Assert.Equal("", ClFichier.Supprimer("notes_copie.txt", strRepertoire));
            Assert.False(File.Exists(Path.Combine(strRepertoire, "notes_copie.txt")));

            // .ini
            File.WriteAllText(Path.Combine(strRepertoire, "GipsForms.ini"), "; commentaire\n[GENERAL]\nMAIL=oui\nDEBUG\n[LOG]\nSIEL = /var/log/siel\n");
            Dictionary<string, string> dicParametres = new Dictionary<string, string>();
            // Returns 1, the number of entries in [LOG]; spaces around "=" are trimmed.
            Assert.Equal(1, ClFichier.LectureFichierIni("GipsForms.ini", "[LOG]", ref dicParametres));
            Assert.Equal("/var/log/siel", dicParametres["SIEL"]);
            // A key without "=" still counts as present, but only within its own section.
            Assert.True(ClFichier.LecturePresenceParamIni("GipsForms.ini", "[GENERAL]", "DEBUG"));
            Assert.False(ClFichier.LecturePresenceParamIni("GipsForms.ini", "[LOG]", "DEBUG"));
            Assert.Equal("oui", ClFichier.LectureValeurParamIni("GipsForms.ini", "[GENERAL]", "MAIL", strRepertoire));
            // A missing .ini gives "", not an exception.
            Assert.Equal("", ClFichier.LectureValeurParamIni("Absent.ini", "[GENERAL]", "MAIL"));

            // CSV
            DataTable dtEleves = new DataTable();
            dtEleves.Columns.Add("Nom");
            dtEleves.Columns.Add("Remarque");
            dtEleves.Rows.Add("Dupont;Jean", "a, \"b\"");
            ClFichier.TransfererDataTableDansCsv(dtEleves, Path.Combine(strRepertoire, "eleves.csv"));
            // CSV uses ";" as separator. Fields containing ";" or quotes are quoted, with inner
            // quotes doubled: a, "b" becomes "a, ""b""".
            Assert.Equal("Nom;Remarque" + Environment.NewLine + "\"Dupont;Jean\";\"a, \"\"b\"\"\"" + Environment.NewLine, File.ReadAllText(Path.Combine(strRepertoire, "eleves.csv")));
            // A BindingContext lets the grid build its rows from the DataSource without being
            // placed on a form.
            using (DataGridView dgvEleves = new DataGridView { DataSource = dtEleves, BindingContext = new BindingContext() })
            {
                Outils.AppelerEtRepondre(() => ClFichier.ExporterDataGridDansCSV(dgvEleves, Path.Combine(strRepertoire, "dgv1.csv"), "Remarque"), "Export");
                Outils.AppelerEtRepondre(() => ClFichier.ExporterDataGridDansCSV(dgvEleves, Path.Combine(strRepertoire, "dgv2.csv"), new Dictionary<string, string> { { "Nom", "Nom de l'élève" } }), "Export");
            }
            // Naming one column exports only that column, unquoted.
            Assert.Equal("Remarque\r\na, \"b\"\r\n".Replace("\r\n", Environment.NewLine), File.ReadAllText(Path.Combine(strRepertoire, "dgv1.csv")));
            // The dictionary renames headers; the ";" inside a value is written as ",".
            Assert.Equal("Nom de l'élève\r\nDupont,Jean\r\n".Replace("\r\n", Environment.NewLine), File.ReadAllText(Path.Combine(strRepertoire, "dgv2.csv")));

            // Site web : présence, téléchargement et dézippage
            string strSite = "http://127.0.0.1:" + site.AttPort + "/";
            Assert.True(ClFichier.CheckSIPdfSurLeWeb(strSite + "BRINEBEX/BRINEBEX_OBRILIX.brinebex"));
            Assert.False(ClFichier.CheckSIPdfSurLeWeb(strSite + "BRINEBEX/absent.pdf"));
            // Downloads and unzips into Maj; the same call repeated also returns "".
            Assert.Equal("", await ClFichier.Telecharger("IxsaBexExecutor.zip", strRepertoire, "Maj", true, true, strSite, "BRINEBEX", true));
            Assert.Equal("", await ClFichier.Telecharger("IxsaBexExecutor.zip", strRepertoire, "Maj", true, true, strSite, "BRINEBEX", true));
            // After extraction, only the executable is left in Maj, not the zip.
            Assert.Equal(new[] { "IxsaBexExecutor.exe" }, Directory.GetFiles(Path.Combine(strRepertoire, "Maj")).Select(Path.GetFileName));
            // With both flags false, an existing target is reported instead of being downloaded.
            Assert.Equal("Le fichier " + Path.Combine(strRepertoire, "Maj", "IxsaBexExecutor.exe") + " existe déjà !", await ClFichier.Telecharger("IxsaBexExecutor.exe", strRepertoire, "Maj", false, false, strSite, "BRINEBEX"));
            Assert.StartsWith("Une erreur s'est produite lors du téléchargement absent.zip", await ClFichier.Telecharger("absent.zip", strRepertoire, "Maj", true, false, strSite));

            string strTrouve = "";
            // The name match ignores case and returns the count along with the full path of the
            // match.
            Assert.Equal(1, ClFichier.RechercherFichier(strRepertoire, "ixsabexexecutor.EXE", ref strTrouve));
            Assert.Equal(Path.Combine(strRepertoire, "Maj", "IxsaBexExecutor.exe"), strTrouve);
            // With false, ".csv" matches the three CSV files written above.
            Assert.Equal(3, ClFichier.RechercherFichier(strRepertoire, ".csv", ref strTrouve, false));
            Assert.Equal(0, ClFichier.RechercherFichier(Path.Combine(strRepertoire, "absent"), "x", ref strTrouve));

            Assert.Equal("1.0.0.0", ClFichier.DonnerNoVersionExe(strTrouve = Path.Combine(strRepertoire, "Maj", "IxsaBexExecutor.exe")));
            Assert.Equal("IxsaBexExecutor.exe (" + strTrouve + ") est bien lancé" + Environment.NewLine, ClFichier.LancerExe(Path.Combine(strRepertoire, "Maj"), "IxsaBexExecutor.exe", "A B"));
            Assert.StartsWith("Impossible de lancer absent.exe", ClFichier.LancerExe(strRepertoire, "absent.exe"));

            // In this environment, creating the shortcut fails with the "erreur inattendue"
            // message.
            Assert.False(ClFichier.CreerRaccourci(ref strMessage, strTrouve));
            Assert.StartsWith("Raccourci non créé pour " + strTrouve + " (erreur inattendue) : ", strMessage);
        }

        [Fact]
        public void L13_Repertoires()
        {
            Assert.True(ClRepertoire.CreerRepertoireSiPossible(strRepertoire + "/", "Module", ref strMessage));
            // A second call succeeds too, so the message holds both the "créé" line and the
            // "existe bien" line.
            Assert.True(ClRepertoire.CreerRepertoireSiPossible(strRepertoire + "/", "Module", ref strMessage));
            Assert.Equal("Le répertoire " + strRepertoire + "/Module a été créé." + Environment.NewLine + "Le répertoire " + strRepertoire + "/Module existe bien." + Environment.NewLine, strMessage);
            // A directory that cannot be created under /proc gives false.
            Assert.False(ClRepertoire.CreerRepertoireSiPossible("/proc/", "interdit", ref strMessage));

            string strModule = Path.Combine(strRepertoire, "Module");
            Directory.CreateDirectory(Path.Combine(strModule, "sous"));
            File.WriteAllText(Path.Combine(strModule, "sous", "a.txt"), "a");
            // RemplacerVirguleParE is expected to turn this name into école.mdb.
            File.WriteAllText(Path.Combine(strModule, "‚cole.mdb"), "");

            Assert.True(ClRepertoire.DupliquerRepertoire(strModule, Path.Combine(strRepertoire, "Copie")));
            Assert.Equal("a", File.ReadAllText(Path.Combine(strRepertoire, "Copie", "sous", "a.txt")));
            // A missing source throws DirectoryNotFoundException rather than returning false.
            Assert.Throws<DirectoryNotFoundException>(() => ClRepertoire.DupliquerRepertoire(Path.Combine(strRepertoire, "absent"), Path.Combine(strRepertoire, "x")));

            // The backup is a copy in a Backup directory next to the module, so strModule is still
            // used on the lines below.
            string strBackup = ClRepertoire.BackuperRepertoire(strModule, "_svg_");
            Assert.Matches("^" + strRepertoire + "/Backup/Module_svg_[0-9]{8}-[0-9]{6}$", strBackup);
            Assert.True(File.Exists(Path.Combine(strBackup, "sous", "a.txt")));
            // A trailing "/" on the source still yields "Module" in the name; the different suffix
            // keeps the two backup names apart even within the same second.
            Assert.Matches("^" + strRepertoire + "/Backup/Module_bis_[0-9]{8}-[0-9]{6}$", ClRepertoire.BackuperRepertoire(strModule + "/", "_bis_"));

            Assert.True(ClRepertoire.RemplacerVirguleParE(strModule));
            Assert.True(File.Exists(Path.Combine(strModule, "école.mdb")));
        }
    }
}
