using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GarleNo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxsaBex.Tests
{
    /// <summary>
    /// Outils des tests : répertoires, DB d'école, boîtes de message, programme lancé (dans ce processus ou sous Mono)
    /// </summary>
    public static class Outils
    {
        public static string AttRepertoireTests { get { return AppDomain.CurrentDomain.BaseDirectory; } }

        public static string AttRepertoireProjet
        {
            get
            {
                string strRepertoire = AttRepertoireTests;
                // BaseDirectory ends with a separator, and GetDirectoryName of "a/b/" gives "a/b",
                // so the separator is trimmed first to really climb one level. If no ancestor
                // holds "stubs", the climb reaches null at the root and Path.Combine throws.
                while (!Directory.Exists(Path.Combine(strRepertoire, "stubs")))
                    strRepertoire = Path.GetDirectoryName(strRepertoire.TrimEnd('/'));
                return strRepertoire;
            }
        }

        public static string CreerRepertoire()
        {
            // A new GUID folder per call, so tests never share files.
            string strRepertoire = Path.Combine(Path.GetTempPath(), "ixsabex-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strRepertoire);
            return strRepertoire;
        }

        /// Une DB d'école (fichier vide = DB vide du stand-in Jet) faite avec le schéma livré, par ClDB.ExecuterSQLGenerique
        public static string CreerDBEcole(string strRepertoire_in, string strNomDB_in = "ec252026.mdb")
        {
            string strPathDB = Path.Combine(strRepertoire_in, strNomDB_in);
            File.WriteAllBytes(strPathDB, new byte[0]);
            // Splitting on ';' means the schema must not use ';' except between statements.
            // Whitespace-only pieces, such as the one after the last ';', are skipped.
            foreach (string strOrdre in File.ReadAllText(Path.Combine(AttRepertoireTests, "Schema", "DBEcole.sql")).Split(';').Where(s => s.Trim() != ""))
            {
                string strMessage = "";
                // Any failing statement stops the test, and the error text from
                // ExecuterSQLGenerique becomes the assertion message.
                Assert.True(ClDB.ExecuterSQLGenerique(ref strMessage, strOrdre, ClDB.cstConnectionDansPath + strPathDB), strMessage);
            }
            return strPathDB;
        }

        /// Répondre à la boîte de message qui porte ce titre ; rend son texte
        public static string RepondreMessage(string strTitre_in, DialogResult reponse_in = DialogResult.OK, int intAttenteMs_in = 20000)
        {
            Stopwatch chrono = Stopwatch.StartNew();
            while (chrono.ElapsedMilliseconds < intAttenteMs_in)
            {
                // The dialog is matched by the Mono WinForms type name "MessageBoxForm" and by its
                // exact title. Another open form with the same title is not taken.
                Form frmMessage = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Text == strTitre_in);
                if (frmMessage != null)
                {
                    // The text is read from a private field through reflection. If that field is
                    // absent, GetField returns null and this line throws.
                    string strTexte = (string)frmMessage.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frmMessage);
                    // DialogResult is set on the form's own UI thread. Setting it closes the modal
                    // box and returns that answer to the caller of MessageBox.Show.
                    frmMessage.Invoke(new Action(() => frmMessage.DialogResult = reponse_in));
                    return strTexte;
                }
                Thread.Sleep(50);
            }
            throw new TimeoutException("Pas de message \"" + strTitre_in + "\"");
        }

        /// Lancer une action qui montre une boîte de message, y répondre ; rend le texte du message
        public static string AppelerEtRepondre(Action action_in, string strTitre_in, DialogResult reponse_in = DialogResult.OK)
        {
            // Any result the action assigns is only safe to read after the Join below succeeds.
            Thread thread = new Thread(() => action_in());
            // WinForms dialogs need an STA thread. The caller's thread stays free to poll and
            // answer the box.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            string strTexte = RepondreMessage(strTitre_in, reponse_in);
            // The action must finish within 20 s of the answer, or the test fails.
            Assert.True(thread.Join(20000));
            return strTexte;
        }

        public static bool Attendre(Func<bool> fncCondition_in, int intAttenteMs_in = 20000)
        {
            Stopwatch chrono = Stopwatch.StartNew();
            // The condition is checked before the time limit, so one that is already true returns
            // true even with a zero wait.
            while (!fncCondition_in())
            {
                if (chrono.ElapsedMilliseconds > intAttenteMs_in)
                    return false;
                Thread.Sleep(100);
            }
            return true;
        }

        public static int DonnerPortLibre()
        {
            // Port 0 lets the OS pick a free loopback port. It is released before returning, so
            // the caller can bind it afterwards.
            TcpListener ecoute = new TcpListener(IPAddress.Loopback, 0);
            ecoute.Start();
            int intPort = ((IPEndPoint)ecoute.LocalEndpoint).Port;
            ecoute.Stop();
            return intPort;
        }

        public static string EcrireIni(string strRepertoire_in, string strContenu_in)
        {
            File.WriteAllText(Path.Combine(strRepertoire_in, "IxsaBex.ini"), strContenu_in);
            // Returns the directory so the call can be chained into LancerProgrammeMono.
            return strRepertoire_in;
        }

        /// Copie du programme construit (IxsaBex.exe et ses dll) dans un répertoire temporaire
        public static string CopierProgramme()
        {
            string strRepertoire = CreerRepertoire();
            // The "IxsaBex.exe" prefix also catches files named after the exe, such as its
            // .config. Only these three prefixes are copied.
            foreach (string strFichier in Directory.GetFiles(AttRepertoireTests).Where(f => Path.GetFileName(f).StartsWith("IxsaBex.exe") || Path.GetFileName(f).StartsWith("System.") || Path.GetFileName(f).StartsWith("Mono.")))
                File.Copy(strFichier, Path.Combine(strRepertoire, Path.GetFileName(strFichier)));
            return strRepertoire;
        }

        /// IxsaBex.exe sous Mono, comme l'utilisateur le lance, depuis le répertoire qui contient son IxsaBex.ini
        public static Process LancerProgrammeMono(string strRepertoire_in, string strArguments_in)
        {
            // Arguments are appended unquoted, so a value containing spaces splits into several
            // arguments. The working directory is where the program looks for IxsaBex.ini.
            return Process.Start(new ProcessStartInfo("mono", "IxsaBex.exe " + strArguments_in) { WorkingDirectory = strRepertoire_in, UseShellExecute = false });
        }

        public static void Arreter(Process process_in)
        {
            if (!process_in.HasExited)
                process_in.Kill();
            // Kill returns before the process is gone. Waiting ensures it has exited before the
            // caller removes its files.
            process_in.WaitForExit();
        }

        /// Arguments reçus par le stand-in de IxsaBexExecutor, installé dans strRepertoire_in/BRINEBEX
        public static string[] AttendreArgumentsExecuteur(string strRepertoire_in)
        {
            string strFichier = Path.Combine(strRepertoire_in, "BRINEBEX", "IxsaBexExecutor.args.txt");
            Assert.True(Attendre(() => File.Exists(strFichier) && new FileInfo(strFichier).Length > 0), "IxsaBexExecutor non lancé");
            // The file may still be being written once it becomes non-empty. The pause lets the
            // remaining lines arrive before reading.
            Thread.Sleep(200);
            return File.ReadAllLines(strFichier);
        }

        /// Fichiers ouverts par ce processus-ci (liens de /proc/self/fd)
        public static string[] DonnerFichiersOuverts()
        {
            byte[] tblLien = new byte[4096];
            // readlink writes no terminating NUL and returns a byte count, or -1 on failure.
            // Math.Max turns a failure into an empty string, and links longer than 4096 bytes come
            // back truncated. This only works where /proc exists (Linux).
            return Directory.GetFiles("/proc/self/fd").Select(f => Encoding.UTF8.GetString(tblLien, 0, Math.Max(0, readlink(f, tblLien, tblLien.Length)))).ToArray();
        }

        [DllImport("libc")]
        private static extern int readlink(string strChemin_in, byte[] tblLien_out, int intTaille_in);

        /// xdotool, arrêté au bout de 5 s (un "search --sync" dont la fenêtre ne vient pas) ; vrai s'il a réussi
        public static bool Xdotool(string strArguments_in)
        {
            using (Process process = Process.Start(new ProcessStartInfo("xdotool", strArguments_in) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }))
            {
                if (process.WaitForExit(5000))
                    return process.ExitCode == 0;
                process.Kill();
                return false;
            }
        }

        /// Répéter les ordres xdotool (un clic envoyé avant que la fenêtre le prenne) jusqu'à la condition, 20 s en tout.
        /// Une touche est un ordre à part, sans fenêtre : dans la chaîne d'un "search", son relâchement va à la boîte déjà fermée (BadWindow)
        /// et un Return arrivait plus tard à une boîte de ce processus-ci (L10).
        public static bool XdotoolJusqua(Func<bool> fncCondition_in, params string[] tblOrdres_in)
        {
            // Each round sends every order, then gives the condition 3 s; rounds repeat for up to
            // 20 s in total. All stops at the first failing order, so the remaining orders are
            // skipped for that round.
            return Attendre(() => { tblOrdres_in.All(o => Xdotool(o)); return Attendre(fncCondition_in, 3000); });
        }
    }

    /// <summary>
    /// Le stand-in du site de mise à jour (stubs/site/site.sh), servi sur 127.0.0.1 pour tous les tests
    /// </summary>
    public class ClSiteMiseAJour : IDisposable
    {
        /// <summary>
        /// Property initializers run before the constructor body, so the directory and port exist
        /// when site.sh is started.
        /// </summary>
        public string AttRepertoire { get; } = Outils.CreerRepertoire();
        public int AttPort { get; } = Outils.DonnerPortLibre();
        private readonly Process processSite;

        public ClSiteMiseAJour()
        {
            processSite = Process.Start(new ProcessStartInfo("bash", Path.Combine(Outils.AttRepertoireProjet, "stubs", "site", "site.sh") + " " + AttRepertoire + " " + AttPort) { UseShellExecute = false });
            // Up to 120 s for the first TCP connection to succeed. Failing to connect raises
            // SocketException, which counts as not started yet.
            Assert.True(Outils.Attendre(() => { try { using (new TcpClient("127.0.0.1", AttPort)) return true; } catch (SocketException) { return false; } }, 120000), "site non démarré");
        }

        /// <summary>
        /// An INI section pointing the program at this local site, with REP naming the BRINEBEX
        /// folder written by EcrireVersion.
        /// </summary>
        public string AttIni { get { return "[FTP]\nPATH_PRINC=http://127.0.0.1:" + AttPort + "/\nREP=BRINEBEX\n"; } }

        public void EcrireVersion(string strVersion_in)
        {
            // WriteAllText does not create folders, so AttRepertoire/BRINEBEX must already exist.
            File.WriteAllText(Path.Combine(AttRepertoire, "BRINEBEX", "BRINEBEX_OBRILIX.brinebex"), "[VERSION]\nIxsaBexExecutor=" + strVersion_in + "\n");
        }

        public void Dispose()
        {
            Outils.Arreter(processSite);
        }
    }

    /// <summary>
    /// One site process is shared by every test class in the "Site" collection and is disposed
    /// after the last of them.
    /// </summary>
    [CollectionDefinition("Site")]
    public class ClCollectionSite : ICollectionFixture<ClSiteMiseAJour> { }
}
