/*
 * Runs the IxsaBex update program inside the test process and checks its window, its log and the
 * arguments passed to the executor. ClProgramme first resets Program's static fields and the
 * MngModule paths. It then writes an ini into a fresh working directory and starts the non-public
 * static Main through reflection on an STA thread, waiting until a visible frmLoginIxsaBex appears
 * or the thread ends. Its helpers read and click controls through Invoke on the form's thread.
 * TestsProgramme shares the ClSiteMiseAJour fixture of the "Site" collection, and some tests
 * instead run a copied program under Mono, driven with xdotool or inspected through /proc.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GarleNo;
using Xunit;

namespace IxsaBex.Tests
{
    /// <summary>
    /// IxsaBex dans ce processus : Program.Main sur son propre thread, la fenêtre pilotée par ses boutons.
    /// Le répertoire du programme est celui des tests (BRINEBEX y est créé), IxsaBex.ini est lu dans le répertoire de travail.
    /// </summary>
    public class ClProgramme
    {
        /// <summary>
        /// Thread running Main; the form is created on it, so its controls are only touched through
        /// Invoke, and Termine joins it.
        /// </summary>
        private readonly Thread thread;
        /// <summary>
        /// Stays null when the thread ends before a visible login form appears, as when the launch
        /// is refused in P1_LancementIncorrectRefuse.
        /// </summary>
        public Form AttFenetre { get; private set; }
        public static string AttRepertoireBRINEBEX { get { return Path.Combine(Outils.AttRepertoireTests, "BRINEBEX"); } }

        public ClProgramme(string strIni_in, params string[] tblArguments_in)
        {
            // Un nouveau processus part des valeurs initiales des statiques
            Type typProgramme = typeof(frmLoginIxsaBex).Assembly.GetType("IxsaBex.Program");
            // Statics keep their values between tests in the same process, so they are set back to
            // what a new process would start with; otherwise one test's state would leak into the
            // next.
            typProgramme.GetField("blnPremiereMiseAJourAFaire_prg").SetValue(null, true);
            typProgramme.GetField("blnMiseAJourAutomatique_prg").SetValue(null, false);
            // Clears paths that an earlier delocalised or server launch may have left set.
            MngModule.AttPathDBEcole = MngModule.AttPathDBAnnuel = MngModule.AttPathModuleLocal = "";

            // The ini is written into a new directory, which becomes the working directory where
            // the program reads IxsaBex.ini.
            Environment.CurrentDirectory = Outils.EcrireIni(Outils.CreerRepertoire(), strIni_in);
            // The argument array is wrapped in an object[] so that it reaches Main as its single
            // string[] parameter instead of being spread into separate arguments.
            thread = new Thread(() => typProgramme.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { tblArguments_in }));
            // Windows Forms needs a single-threaded apartment, and the state must be set before
            // Start.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // The wait ends when the thread has died or a visible login form exists; the
            // assignment inside the lambda records that form, and because of the short-circuit it
            // is skipped once the thread is dead.
            Outils.Attendre(() => !thread.IsAlive || (AttFenetre = Application.OpenForms.OfType<frmLoginIxsaBex>().FirstOrDefault(f => f.Visible)) != null);
        }

        /// <summary>
        /// Copies the executor from the site's .exe folder into BRINEBEX so the program starts with
        /// an installed executor; File.Copy throws if the target already exists, which the test
        /// constructor prevents by deleting BRINEBEX.
        /// </summary>
        public static void InstallerExecuteur(ClSiteMiseAJour site_in)
        {
            Directory.CreateDirectory(AttRepertoireBRINEBEX);
            File.Copy(Path.Combine(site_in.AttRepertoire, ".exe", "IxsaBexExecutor.exe"), Path.Combine(AttRepertoireBRINEBEX, "IxsaBexExecutor.exe"));
        }

        /// <summary>
        /// Looks only among the form's direct child controls, so a nested control yields null.
        /// </summary>
        public Control this[string strNom_in] { get { return AttFenetre.Controls[strNom_in]; } }

        public string Texte(string strNom_in)
        {
            // Invoke blocks until the lambda has run on the form's thread and returns its result
            // boxed, hence the cast.
            return (string)AttFenetre.Invoke(new Func<string>(() => this[strNom_in].Text));
        }

        public bool Visible(string strNom_in)
        {
            return (bool)AttFenetre.Invoke(new Func<bool>(() => this[strNom_in].Visible));
        }

        public void Cliquer(string strNom_in)
        {
            // The cast throws if the named control is not a Button; Invoke returns only after the
            // click handler has returned.
            AttFenetre.Invoke(new Action(() => ((Button)this[strNom_in]).PerformClick()));
        }

        public bool Termine(int intAttenteMs_in = 10000)
        {
            // Join returns false if Main is still running after the timeout, true once it has
            // returned.
            return thread.Join(intAttenteMs_in);
        }

        public void Fermer()
        {
            // Cancel is expected to end Main within the default 10 s, otherwise the assertion
            // fails.
            Cliquer("btnAnnuler");
            Assert.True(Termine());
        }
    }

    /// <summary>
    /// P1-P8 : le programme de mise à jour, sur les stand-ins du site et de IxsaBexExecutor
    /// </summary>
    [Collection("Site")]
    public class TestsProgramme
    {
        private readonly ClSiteMiseAJour site;

        public TestsProgramme(ClSiteMiseAJour site_in)
        {
            site = site_in;
            site.EcrireVersion("1.0.0.0");
            // Removing BRINEBEX means no executor is installed at the start of a test, and
            // InstallerExecuteur can copy without a conflict.
            if (Directory.Exists(ClProgramme.AttRepertoireBRINEBEX))
                Directory.Delete(ClProgramme.AttRepertoireBRINEBEX, true);
        }

        [Fact]
        public void P1_FenetreNormale()
        {
            ClProgramme programme = new ClProgramme(site.AttIni);
            Assert.Equal("BRINEBEX Update/Gips Update - Etape 1", programme.AttFenetre.Text);
            Assert.Equal("Première installation", programme.Texte("btnPremierInstallation"));
            Assert.True(programme.Visible("btnPremierInstallation"));
            Assert.False(programme.Visible("btnMettreAJour"));
            Assert.Equal("", programme.Texte("txtlog"));
            // Without path arguments or a GIPS version in the ini, neither the server flag nor the
            // delocalised flag is set.
            Assert.False(MngModule.FlagPathVersionServeur || MngModule.FlagPathVersionDelocalise);
            // Status item 0 holds the user name, a newline and the program directory in
            // parentheses; item 2 holds the assembly version in parentheses.
            Assert.Equal(Environment.UserName + "\n(" + Outils.AttRepertoireTests + ")", ((StatusStrip)programme["statusStrip"]).Items[0].Text);
            Assert.Equal("(" + typeof(frmLoginIxsaBex).Assembly.GetName().Version + ")", ((StatusStrip)programme["statusStrip"]).Items[2].Text);
            programme.Fermer();
        }

        [Fact]
        public void P1_VersionServeurEtDelocalisee()
        {
            // The mode is followed by the three paths and VERSION_RDP; this sets the server flag,
            // and the log lists the three paths.
            ClProgramme programme = new ClProgramme(site.AttIni, "CLASSIQUE", "/srv/ecole", "/srv/annuel", "/srv/module", "VERSION_RDP");
            Assert.True(MngModule.FlagPathVersionServeur);
            // The expected text is written with \r\n and converted to the platform newline.
            Assert.Equal(" - RDS|Délocalisation/DB Ecole : /srv/ecole\r\n - RDS|Délocalisation/DB Annuel : /srv/annuel\r\n - RDS|Délocalisation/Module : /srv/module\r\n".Replace("\r\n", Environment.NewLine), programme.Texte("txtlog"));
            programme.Fermer();

            // The second launch takes the same settings from ini sections instead of arguments.
            programme = new ClProgramme(site.AttIni + "[GIPS]\nVERSION=VERSION_DELOCALISEE\n[SUBSTITUT_W]\nPATH=/w\n[SUBSTITUT_W_DBECOLE]\nPATH=/w/ecole\n[SUBSTITUT_C_GIPS]\nPATH=%USERPROFILE%/Gips\n");
            Assert.True(MngModule.FlagPathVersionDelocalise && !MngModule.FlagPathVersionServeur);
            // Expected mapping: DB Ecole from SUBSTITUT_W_DBECOLE, DB Annuel from SUBSTITUT_W, and
            // the local module from SUBSTITUT_C_GIPS with %USERPROFILE% expanded to the user
            // profile folder.
            Assert.Equal(new[] { "/w/ecole", "/w", Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "/Gips" }, new[] { MngModule.AttPathDBEcole, MngModule.AttPathDBAnnuel, MngModule.AttPathModuleLocal });
            Assert.Contains(" - RDS|Délocalisation/Module : " + MngModule.AttPathModuleLocal, programme.Texte("txtlog"));
            programme.Fermer();
        }

        [Fact]
        public void P1_LancementIncorrectRefuse()
        {
            // The constructor runs inside AppelerEtRepondre, and the message box with that title
            // has its text returned; the unknown VERSION value makes the program refuse to start.
            string strMessage = Outils.AppelerEtRepondre(() => new ClProgramme(site.AttIni + "[GIPS]\nVERSION=AUTRE\n"), "BRINEBEX Update/Gips Update");
            Assert.Equal("Le programme n'est pas lancé correctement.  Le .ini doit sûrement être revu.", strMessage);
            // A refused launch leaves no login form open and creates no BRINEBEX directory.
            Assert.Empty(Application.OpenForms.OfType<frmLoginIxsaBex>());
            Assert.False(Directory.Exists(ClProgramme.AttRepertoireBRINEBEX));
        }

        [Fact]
        public void P2_P5_MiseAJourAutomatiqueSousMono()
        {
            // Première installation au chargement (MAJ_AUTO), puis mise à jour au lancement suivant
            string strRepertoire = Outils.EcrireIni(Outils.CopierProgramme(), site.AttIni);
            // A separate Mono process runs from a copied program directory; MAJ_AUTO installs at
            // load, and the executor receives only CLASSIQUE.
            Process process = Outils.LancerProgrammeMono(strRepertoire, "MAJ_AUTO");
            Assert.Equal(new[] { "CLASSIQUE" }, Outils.AttendreArgumentsExecuteur(strRepertoire));
            // After installation the downloaded zip is no longer present.
            Assert.False(File.Exists(Path.Combine(strRepertoire, "BRINEBEX", "IxsaBexExecutor.zip")));
            Outils.Arreter(process);

            // Deleting the arguments file means the next wait reads only what the second launch
            // writes.
            File.Delete(Path.Combine(strRepertoire, "BRINEBEX", "IxsaBexExecutor.args.txt"));
            // In the forwarded arguments MAJ_AUTO is replaced by CLASSIQUE, and the remaining
            // arguments follow unchanged.
            process = Outils.LancerProgrammeMono(strRepertoire, "MAJ_AUTO /srv/ecole /srv/annuel /srv/module VERSION_RDP");
            Assert.Equal(new[] { "CLASSIQUE", "/srv/ecole", "/srv/annuel", "/srv/module", "VERSION_RDP" }, Outils.AttendreArgumentsExecuteur(strRepertoire));
            Assert.True(File.Exists(Path.Combine(strRepertoire, "BRINEBEX", "BRINEBEX_OBRILIX.brinebex")));
            Outils.Arreter(process);
        }

        [Fact]
        public void P2_PremiereInstallation()
        {
            ClProgramme programme = new ClProgramme(site.AttIni);
            programme.Cliquer("btnPremierInstallation");
            // The program runs in-process, so its directory, and the place where the executor's
            // arguments are read, is the tests directory.
            Assert.Equal(new[] { "CLASSIQUE" }, Outils.AttendreArgumentsExecuteur(Outils.AttRepertoireTests));
            Assert.Contains("IxsaBexExecutor.exe installé." + Environment.NewLine + "Lancement de IxsaBexExecutor.exe.", programme.Texte("txtlog"));
            Assert.EndsWith("est bien lancé" + Environment.NewLine + Environment.NewLine + "Fin de IxsaBex.exe." + Environment.NewLine, programme.Texte("txtlog"));
            programme.Fermer();
        }

        [Fact]
        public void P3_MettreAJour()
        {
            // Même version : rien à télécharger
            ClProgramme.InstallerExecuteur(site);
            ClProgramme programme = new ClProgramme(site.AttIni);
            Assert.True(programme.Visible("btnMettreAJour") && programme.Visible("btnForcerMiseAJour"));
            programme.Cliquer("btnMettreAJour");
            Assert.Equal(new[] { "CLASSIQUE" }, Outils.AttendreArgumentsExecuteur(Outils.AttRepertoireTests));
            Assert.Contains("No version attendu pour IxsaBexExecutor.exe : 1.0.0.0" + Environment.NewLine, programme.Texte("txtlog"));
            Assert.Contains("Mise à jour inutile.", programme.Texte("txtlog"));
            programme.Fermer();

            // Autre version : l'exe est supprimé, téléchargé et dézippé à nouveau
            site.EcrireVersion("2.0.0.0");
            // Removed so that the wait reads the arguments of the second launch, not those left by
            // the first.
            File.Delete(Path.Combine(ClProgramme.AttRepertoireBRINEBEX, "IxsaBexExecutor.args.txt"));
            programme = new ClProgramme(site.AttIni);
            programme.Cliquer("btnMettreAJour");
            Assert.Equal(new[] { "CLASSIQUE" }, Outils.AttendreArgumentsExecuteur(Outils.AttRepertoireTests));
            Assert.Contains("Mise à jour nécessaire de " + Path.Combine(ClProgramme.AttRepertoireBRINEBEX, "IxsaBexExecutor.exe") + "." + Environment.NewLine
                            + "Ancien fichier (IxsaBexExecutor.exe) supprimé avec succès." + Environment.NewLine
                            + "IxsaBexExecutor.zip chargé, dézippé, supprimé.", programme.Texte("txtlog"));
            programme.Fermer();
        }

        [Fact]
        public void P3_SiteInaccessible()
        {
            ClProgramme.InstallerExecuteur(site);
            // The only setting is a download root on a free local port where nothing listens, so
            // the update fails and the executor is never launched.
            ClProgramme programme = new ClProgramme("[FTP]\nPATH_PRINC=http://127.0.0.1:" + Outils.DonnerPortLibre() + "/\n");
            programme.Cliquer("btnMettreAJour");
            Assert.StartsWith("=== DEBUT DE LA MISE A JOUR ===", programme.Texte("txtlog"));
            Assert.EndsWith("INSTALLATION IMPOSSIBLE", programme.Texte("txtlog"));
            Assert.False(File.Exists(Path.Combine(ClProgramme.AttRepertoireBRINEBEX, "IxsaBexExecutor.args.txt")));
            programme.Fermer();
        }

        [Fact]
        public void P4_ForcerMiseAJour()
        {
            ClProgramme.InstallerExecuteur(site);
            ClProgramme programme = new ClProgramme(site.AttIni);
            programme.Cliquer("btnForcerMiseAJour");
            // A forced update passes FORCE to the executor instead of CLASSIQUE.
            Assert.Equal(new[] { "FORCE" }, Outils.AttendreArgumentsExecuteur(Outils.AttRepertoireTests));
            Assert.StartsWith("=== DEBUT DE LA MISE A JOUR FORCEE ===", programme.Texte("txtlog"));
            programme.Fermer();
        }

        [Fact]
        public void P6_ManuelUpdate()
        {
            // Sous Mono, comme l'utilisateur le lance : "Manuel Update", ses deux boîtes par leur titre, puis "Fermer" termine le processus
            string strRepertoire = Outils.EcrireIni(Outils.CopierProgramme(), site.AttIni);
            Process process = Outils.LancerProgrammeMono(strRepertoire, "");
            // Restricts xdotool searches to visible windows of this process, matched by name.
            string strFenetre = " --onlyvisible --pid " + process.Id + " --name ";
            // The title is anchored with ^ and $ so that only the exact box title matches.
            Func<string, Func<bool>> fncBoiteVisible = strTitre => () => Outils.Xdotool("search" + strFenetre + "\"^" + strTitre + "$\"");
            // Clicking at a fixed point in the main window should open the Manuel box.
            Assert.True(Outils.XdotoolJusqua(fncBoiteVisible("Gips Forms - Manuel"), "search --sync" + strFenetre + "\"Gips Update - Etape 1\" windowraise %1 sleep 0.5 mousemove --window %1 214 452 click 1"));
            // Return in the Manuel box should bring up the Message box; the next step presses
            // Return there until it disappears.
            Assert.True(Outils.XdotoolJusqua(fncBoiteVisible("Gips Forms - Message"), "search --sync" + strFenetre + "\"^Gips Forms - Manuel$\" windowfocus --sync %1", "key Return"));
            Assert.True(Outils.XdotoolJusqua(() => !fncBoiteVisible("Gips Forms - Message")(), "search --sync" + strFenetre + "\"^Gips Forms - Message$\" windowfocus --sync %1", "key Return"));
            // A click at another fixed point, the Close button per the comment above, must make
            // the process exit.
            Assert.True(Outils.XdotoolJusqua(() => process.HasExited, "search --sync" + strFenetre + "\"Gips Update - Etape 1\" windowraise %1 mousemove --window %1 323 452 click 1"));
        }

        [Fact]
        public void P7_RelancerSousMono()
        {
            string strRepertoire = Outils.EcrireIni(Outils.CopierProgramme(), site.AttIni);
            Process process = Outils.LancerProgrammeMono(strRepertoire, "CLASSIQUE /srv/ecole /srv/annuel /srv/module VERSION_RDP");
            // This click makes the program exit and start a new IxsaBex, with the same arguments,
            // from the copied directory.
            Assert.True(Outils.XdotoolJusqua(() => process.HasExited, "search --sync --onlyvisible --pid " + process.Id + " --name \"Gips Update - Etape 1\" windowraise %1 sleep 0.5 mousemove --window %1 79 452 click 1"));

            // Le nouveau IxsaBex : /proc/<pid>/cmdline
            string[] tblLigneCommande = null;
            // Each /proc entry's cmdline is its NUL-separated argv; entries that cannot be read,
            // such as vanished processes, give an empty array.
            Assert.True(Outils.Attendre(() => (tblLigneCommande = Directory.GetDirectories("/proc").Select(p => { try { return File.ReadAllText(Path.Combine(p, "cmdline")).Split('\0'); } catch (Exception) { return new string[0]; } })
                                                                             .FirstOrDefault(c => c.Contains(Path.Combine(strRepertoire, "IxsaBex.exe")))) != null));
            // Only the arguments after the exe path are kept; the trailing empty string comes from
            // the NUL that ends cmdline.
            Assert.Equal(new[] { "CLASSIQUE", "/srv/ecole", "/srv/annuel", "/srv/module", "VERSION_RDP", "" }, tblLigneCommande.SkipWhile(a => !a.EndsWith("IxsaBex.exe")).Skip(1));
            // Stops every process whose command line mentions the copied directory, so the
            // relaunched program does not outlive the test.
            foreach (Process processNouveau in Process.GetProcesses().Where(p => { try { return File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains(strRepertoire); } catch (Exception) { return false; } }))
                Outils.Arreter(processNouveau);
        }

        [Fact]
        public void P8_FermetureRefuseePendantLaMiseAJour()
        {
            // LancerExe demande Application.Exit pendant la mise à jour : refusé tant que "Fermer" est grisé
            ClProgramme.InstallerExecuteur(site);
            ClProgramme programme = new ClProgramme(site.AttIni);
            programme.Cliquer("btnMettreAJour");
            Assert.Contains("est bien lancé", programme.Texte("txtlog"));
            // One second after the exit request, Main is still running and the window is still
            // visible, so the close was refused during the update.
            Assert.False(programme.Termine(1000));
            Assert.True(programme.AttFenetre.Visible);
            programme.Fermer();
        }
    }
}
