extern alias ixsabex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using GarleNo;
using Xunit;
using OleDbConnectionJet = ixsabex::System.Data.OleDb.OleDbConnection;

namespace IxsaBex.Tests
{
    /// <summary>
    /// L1-L6 : la librairie GarleNo sur des DB d'école faites avec le schéma livré (stand-in Jet)
    /// </summary>
    public class TestsDB
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each Fact, so each test gets its own
        /// temporary directory and files.
        /// </summary>
        private readonly string strRepertoire = Outils.CreerRepertoire();
        private readonly string strDB;
        /// <summary>
        /// Each call that takes it by ref overwrites it, so an assert on it must come right after
        /// the call that set it.
        /// </summary>
        private string strMessage = "";

        public TestsDB()
        {
            strDB = Outils.CreerDBEcole(strRepertoire);
            // This is static, so each test's constructor replaces the database the previous test
            // used.
            ClDB.AttPathEtNomDB = strDB;
        }

        private string CreerDBAvecUtilisateurs(string strNomDB_in, params string[] tblNoms_in)
        {
            string strPathDB = Outils.CreerDBEcole(strRepertoire, strNomDB_in);
            foreach (string strNom in tblNoms_in)
                ClDB.InsertDBRequeteGenerique("[TA Utilisateurs]", "UtilisateurNom, UtilisateurMail", "'" + strNom + "', '" + strNom + "@ecole.be'", ClDB.cstConnectionDansPath + strPathDB);
            return strPathDB;
        }

        [Fact]
        public void L1_RequetesGeneriques()
        {
            // With the trailing true, the expected results 1 and 2 match the ids of the first two
            // rows. The third call, without that flag, expects 1 even though its row gets id 3, as
            // 714 shows.
            Assert.Equal(1, ClDB.InsertDBRequeteGenerique(ref strMessage, "[TA Utilisateurs]", "UtilisateurNom, UtilisateurPseudo", "'Dupont', 'jdu'", ClDB.AttConnection, true));
            Assert.Equal(2, ClDB.InsertDBRequeteGenerique("[TA Utilisateurs]", "UtilisateurNom, UtilisateurPseudo", "'Martin', 'pma'", ClDB.AttConnection, true));
            Assert.Equal(1, ClDB.InsertDBRequeteGenerique("[TA Utilisateurs]", "UtilisateurNom", "'Leroy'"));

            Assert.Equal(1, ClDB.CompterAvecRequeteGenerique("[TA Utilisateurs]", "UtilisateurNom = 'Dupont'"));
            Assert.Equal(3, ClDB.SelectAvecRequeteCount("SELECT count(*) FROM [TA Utilisateurs]"));

            string strCle01 = "", strCle02 = "", strDetails = "";
            // Leroy has no pseudo, so 2 rows match. Keys and details come back joined with
            // Environment.NewLine in id order.
            Assert.Equal(2, ClDB.SelectAvecRequeteGenerique("[TA Utilisateurs]", "UtilisateurId", "UtilisateurNom", "UtilisateurPseudo", "UtilisateurPseudo IS NOT NULL", ref strCle01, ref strCle02, ref strDetails));
            Assert.Equal("1" + Environment.NewLine + "2", strCle01);
            Assert.Equal("jdu" + Environment.NewLine + "pma", strDetails);

            DataTable dtUtilisateurs = ClDB.SelectAvecRequeteGenerique("SELECT TOP 2 UtilisateurId, UtilisateurNom FROM [TA Utilisateurs] ORDER BY UtilisateurId DESC");
            Assert.Equal(2, dtUtilisateurs.Rows.Count);
            Assert.Equal("Leroy", dtUtilisateurs.Rows[0]["UtilisateurNom"]);

            Assert.Equal(1, ClDB.UpdateDBRequeteGenerique("[TA Utilisateurs]", "UtilisateurId = 1", "UtilisateurMail = 'jdu@ecole.be'"));
            Assert.Equal(1, ClDB.DeleteRequeteGenerique("[TA Utilisateurs]", "UtilisateurNom = 'Leroy'"));
            // Leroy is deleted at 719, so the update touches the 2 remaining rows; the message
            // reports that count.
            Assert.True(ClDB.ExecuterSQLGenerique(ref strMessage, "UPDATE [TA Utilisateurs] SET UtilisateurSMTP_Port = '25'"));
            Assert.Equal("SQL OK : 2 records impactés", strMessage);

            // Sans popup : compter puis mettre à jour
            Assert.Equal(2, ClDB.GestionRequeteGenerique("", "utilisateurs", "[TA Utilisateurs]", "UtilisateurSMTP_Port = '25'", "UtilisateurSMTP_Server = 'smtp.ecole.be'", strDB, false, true, false, true));
            Assert.Equal(2, ClDB.CompterAvecRequeteGenerique("[TA Utilisateurs]", "UtilisateurSMTP_Server = 'smtp.ecole.be'"));
            // Mise à jour seule, sur la DB courante
            Assert.Equal(2, ClDB.GestionRequeteGenerique("", "utilisateurs", "[TA Utilisateurs]", "UtilisateurSMTP_Port = '25'", "UtilisateurSMTP_Server = 'smtp2.ecole.be'", "", false, false, false, true));
            Assert.Equal(2, ClDB.CompterAvecRequeteGenerique("[TA Utilisateurs]", "UtilisateurSMTP_Server = 'smtp2.ecole.be'"));

            // Requête Access enregistrée, lancée par son nom
            Assert.Equal(ClDB.cstStatutRequeteCreee, ClDB.CreerRequete(strDB, "RQ_Utilisateurs", "SELECT UtilisateurNom FROM [TA Utilisateurs]"));
            Assert.True(ClDB.ExecuterRequeteAccessGenerique(ref strMessage, "RQ_Utilisateurs"), strMessage);
            // There is neither a view nor a saved action query under this name, so the call is
            // expected to fail.
            Assert.False(ClDB.ExecuterRequeteAccessGenerique(ref strMessage, "RQ_Absente"));
            // Requête action enregistrée (Jet : CREATE PROCEDURE), lancée par son nom
            Assert.True(ClDB.ExecuterSQLGenerique(ref strMessage, "CREATE PROCEDURE [RQ_Port] AS UPDATE [TA Utilisateurs] SET UtilisateurSMTP_Port = '587' WHERE UtilisateurSMTP_Port = '25'"), strMessage);
            // Ports are still '25' after 724 and 727 (only the server changed), so the saved
            // UPDATE moves both rows to '587'.
            Assert.True(ClDB.ExecuterRequeteAccessGenerique(ref strMessage, "RQ_Port"), strMessage);
            Assert.Equal(2, ClDB.CompterAvecRequeteGenerique("[TA Utilisateurs]", "UtilisateurSMTP_Port = '587'"));
        }

        [Fact]
        public void L1_GestionRequeteGeneriqueDemandeEtConfirme()
        {
            CreerDBAvecUtilisateurs("ec242025.mdb", "Dupont", "Martin");
            string strPathDB = Path.Combine(strRepertoire, "ec242025.mdb");
            int intResultat = 0;
            // The action runs on its own STA thread while this thread waits for the box titled
            // "Gips Forms - Message", reads its text and answers Yes. intResultat is written on
            // that thread and read only after Join.
            string strQuestion = Outils.AppelerEtRepondre(() => intResultat = ClDB.GestionRequeteGenerique("Effacer les mails ?", "utilisateurs", "[TA Utilisateurs]", "1 = 1", "UtilisateurMail = NULL", strPathDB, true, false, false, true),
                                                          "Gips Forms - Message", DialogResult.Yes);
            // The question is followed, on a new line, by the count of rows matching the WHERE (2)
            // and the label "utilisateurs".
            Assert.Equal("Effacer les mails ?\n(2 utilisateurs va/vont être impactés)", strQuestion);
            Assert.Equal(2, intResultat);

            // Réponse non : rien n'est mis à jour, le compte est rendu
            Outils.AppelerEtRepondre(() => intResultat = ClDB.GestionRequeteGenerique("Effacer ?", "utilisateurs", "[TA Utilisateurs]", "1 = 1", "UtilisateurNom = NULL", strPathDB, true, false, false, true),
                                     "Gips Forms - Message", DialogResult.No);
            // Answering No is expected to give 0, and 755 checks that no name was set to NULL.
            Assert.Equal(0, intResultat);
            Assert.Equal(0, ClDB.CompterAvecRequeteGenerique("[TA Utilisateurs]", "UtilisateurNom IS NULL", ClDB.cstConnectionDansPath + strPathDB));
        }

        [Fact]
        public void L2_StructureDB()
        {
            string strSource = CreerDBAvecUtilisateurs("ec232024.mdb", "Dupont", "Martin");
            Assert.True(ClDB.VerifierTableExiste(strDB, "TA Utilisateurs"));
            // A lowercase table name is still expected to be found.
            Assert.True(ClDB.VeriferTableAccessExiste(strDB, "ta utilisateurs"));
            // After these checks, no descriptor of this process may still point at strDB, so the
            // connection must be closed, not just left to the collector.
            Assert.DoesNotContain(strDB, Outils.DonnerFichiersOuverts());
            Assert.False(ClDB.VerifierTableExiste(strDB, "TA Absente"));

            Assert.True(ClDB.AjouterColonne(ref strMessage, strDB, "TA Utilisateurs", "UtilisateurActif", "YESNO"));
            // The declared size 20 does not come back: 773 expects the reported type to be
            // TEXT(255).
            ClDB.AjouterColonne(strDB, "TA Utilisateurs", "UtilisateurTel", "TEXT(20)");
            Assert.True(ClDB.VerifierColonneExiste(strDB, "TA Utilisateurs", "UtilisateurTel"));
            Assert.Equal("YESNO", ClDB.DonnerTypeDUneColonne(strDB, "TA Utilisateurs", "UtilisateurActif"));
            Assert.Equal("INTEGER", ClDB.DonnerTypeDUneColonne(strDB, "TA Utilisateurs", "UtilisateurId"));
            Assert.Equal("DATETIME", ClDB.DonnerTypeDUneColonne(strDB, "TA Utilisateurs", "UtilisateurDiagnosticDate"));
            Assert.Equal("TEXT(255)", ClDB.DonnerTypeDUneColonne(strDB, "TA Utilisateurs", "UtilisateurTel"));
            ClDB.AjouterColonne(strDB, "TA Utilisateurs", "UtilisateurSolde", "CURRENCY");
            ClDB.AjouterColonne(strDB, "TA Utilisateurs", "UtilisateurRemarque", "MEMO");
            Assert.Equal(new[] { "CURRENCY", "MEMO" }, new[] { ClDB.DonnerTypeDUneColonne(strDB, "TA Utilisateurs", "UtilisateurSolde"), ClDB.DonnerTypeDUneColonne(strDB, "TA Utilisateurs", "UtilisateurRemarque") });
            Assert.True(ClDB.SupprimerColonne(ref strMessage, strDB, "TA Utilisateurs", "UtilisateurTel"), strMessage);
            Assert.False(ClDB.VerifierColonneExiste(strDB, "TA Utilisateurs", "UtilisateurTel"));
            // The column was removed at 777, so a second removal is expected to fail.
            Assert.False(ClDB.SupprimerColonne(ref strMessage, strDB, "TA Utilisateurs", "UtilisateurTel"));

            // Copie d'une table avec ses données (IN 'fichier'), sous un autre nom
            Assert.Equal(2, ClDB.CopierTable(ref strMessage, strSource, strDB, "TA Copie", true, "TA Utilisateurs"));
            // TA Copie now exists, so this second copy is expected to copy 0 rows.
            Assert.Equal(0, ClDB.CopierTable(strSource, strDB, "TA Copie"));
            Assert.Equal(2, ClDB.SelectAvecRequeteCount("SELECT count(*) FROM [TA Copie] WHERE UtilisateurMail LIKE '%@ecole.be'"));

            string strCible = Path.Combine(strRepertoire, "cible.mdb");
            File.WriteAllBytes(strCible, new byte[0]);
            Assert.Equal(2, ClDB.CopierTable(strSource, strCible, "TA Utilisateurs"));
            ClDB.UpdateDBRequeteGenerique("[TA Utilisateurs]", "1 = 1", "UtilisateurMail = NULL", ClDB.cstConnectionDansPath + strCible);
            // The target mails were blanked at 789. Matching on UtilisateurId brings them back, so
            // Martin (id 2) has his mail again, which 791 checks.
            Assert.Equal(2, ClDB.TransferDataEntreColonne(strSource, strCible, "TA Utilisateurs", "UtilisateurId", "INT", "UtilisateurMail"));
            Assert.Equal(1, ClDB.SelectAvecRequeteCount("SELECT count(*) FROM [TA Utilisateurs] WHERE UtilisateurMail = 'Martin@ecole.be' AND UtilisateurId = 2", ClDB.cstConnectionDansPath + strCible));
            Assert.True(ClDB.SupprimerTable(ref strMessage, strDB, "TA Copie"));
            Assert.Equal("Table TA Copie supprimée.", strMessage);

            // Requêtes (vues) : créer, vérifier, copier par le catalogue ADOX
            Assert.Equal(ClDB.cstStatutRequeteCreee, ClDB.CreerRequete(strSource, "RQ_Mails", "SELECT UtilisateurMail FROM [TA Utilisateurs]"));
            // A name that differs only in case counts as the query already there; a bad SQL text
            // yields a status starting with "CREA_KO : ".
            Assert.Equal(ClDB.cstStatutRequeteDejaPresente, ClDB.CreerRequete(strSource, "rq_mails", "SELECT 1"));
            Assert.StartsWith("CREA_KO : ", ClDB.CreerRequete(strSource, "RQ_Fausse", "SELEC FROM"));
            Assert.True(ClDB.VerifierRequetePresente(ref strMessage, strSource, "RQ_Mails"));
            Assert.False(ClDB.VerifierRequetePresente(ref strMessage, strDB, "RQ_Mails"));
            Assert.True(ClDB.CopierRequete(ref strMessage, strSource, strDB, "RQ_Mails"), strMessage);
            Assert.True(ClDB.VerifierRequetePresente(ref strMessage, strDB, "RQ_Mails"));
            Assert.Equal(2, ClDB.SelectAvecRequeteCount("SELECT count(*) FROM [RQ_Mails]", ClDB.cstConnectionDansPath + strSource));
            Assert.False(ClDB.CopierRequete(ref strMessage, strSource, strDB, "RQ_Absente"));

            // Statut de colonnes
            DataTable dtStatut = new DataTable();
            // The statut table needs these six columns, named by the ClDB constants, before
            // DonnerStatutADesColonnes fills one row per listed column, in list order.
            foreach (string strColonne in new[] { ClDB.cstAnalyseDB, ClDB.cstAnalyseTable, ClDB.cstAnalyseColonne, ClDB.cstAnalyseStatut, ClDB.cstAnalyseValeurMinimum, ClDB.cstAnalyseValeurMaximum })
                dtStatut.Columns.Add(strColonne);
            ClDB.UpdateDBRequeteGenerique("[TA Utilisateurs]", "1 = 1", "UtilisateurSMTP_Port = '25'", ClDB.cstConnectionDansPath + strSource);
            // Expected per row: UtilisateurNom has several values (min Dupont, max Martin); the
            // port has one after 810 set all rows to '25'; UtilisateurAbsente does not exist;
            // UtilisateurPseudo is empty because the helper never fills it.
            ClDB.DonnerStatutADesColonnes(strSource, "ec232024.mdb", "TA Utilisateurs", new List<string> { "UtilisateurNom", "UtilisateurSMTP_Port", "UtilisateurAbsente", "UtilisateurPseudo" }, ref dtStatut);
            Assert.Equal(new object[] { "ec232024.mdb", "TA Utilisateurs", "UtilisateurNom", ClDB.cstStatutColonnePlusieursValeurs, "Dupont", "Martin" }, dtStatut.Rows[0].ItemArray);
            Assert.Equal(ClDB.cstStatutColonneUneValeur, dtStatut.Rows[1][ClDB.cstAnalyseStatut]);
            Assert.Equal(ClDB.cstStatutColonneInexistante, dtStatut.Rows[2][ClDB.cstAnalyseStatut]);
            Assert.Equal(ClDB.cstStatutColonneVide, dtStatut.Rows[3][ClDB.cstAnalyseStatut]);
        }

        [Fact]
        public void L3_SynchroniserTables()
        {
            // The source has ids 1–3 (Dupont, Martin, Leroy); the destination has only id 1, named
            // Ancien.
            string strSource = CreerDBAvecUtilisateurs("ec222023.mdb", "Dupont", "Martin", "Leroy");
            string strDestination = CreerDBAvecUtilisateurs("ec212022.mdb", "Ancien");
            int intAbsent = 0, intInsere = 0, intExistant = 0, intMisAJour = 0, intSupprime = 0;

            Assert.True(ClDB.SynchroniserTables(ref strMessage, strSource, strDestination, "TA Utilisateurs", "TA Utilisateurs", "UtilisateurId", "", "",
                                                ref intAbsent, ref intInsere, ref intExistant, ref intMisAJour, ref intSupprime, true, true, false), strMessage);
            // Ids 2 and 3 are absent and inserted, and id 1 exists and is updated (Ancien becomes
            // Dupont, checked at 829); nothing is deleted with the last flag false.
            Assert.Equal(new[] { 2, 2, 1, 1, 0 }, new[] { intAbsent, intInsere, intExistant, intMisAJour, intSupprime });
            Assert.Equal("Table TA Utilisateurs mis à jour |2 record(s) absent(s)|2 record(s) inséré(s)|1 record(s) déjà présent(s)|1 record(s) mis à jour(s)|", strMessage);
            Assert.Equal("Dupont", ClDB.SelectAvecRequeteGenerique("SELECT UtilisateurNom FROM [TA Utilisateurs] WHERE UtilisateurId = 1", ClDB.cstConnectionDansPath + strDestination).Rows[0][0]);

            // Suppression des records présents des deux côtés, deux clés
            Assert.True(ClDB.SynchroniserTables(ref strMessage, strSource, strDestination, "TA Utilisateurs", "TA Utilisateurs", "UtilisateurId", "UtilisateurNom", "",
                                                ref intAbsent, ref intInsere, ref intExistant, ref intMisAJour, ref intSupprime, false, false, true));
            Assert.Equal(3, intSupprime);
            Assert.Equal(0, ClDB.SelectAvecRequeteCount("SELECT count(*) FROM [TA Utilisateurs]", ClDB.cstConnectionDansPath + strDestination));

            // A source table that does not exist makes the sync fail, with a message naming the
            // source database.
            Assert.False(ClDB.SynchroniserTables(ref strMessage, strSource, strDestination, "TA Absente", "TA Utilisateurs", "UtilisateurId", "", "",
                                                 ref intAbsent, ref intInsere, ref intExistant, ref intMisAJour, ref intSupprime));
            Assert.Equal("Table TA Absente non trouvée dans la DB source " + strSource, strMessage);
        }

        [Fact]
        public void L4_L5_ParametreParAttributs()
        {
            ClParametre objParametre = new ClParametre(ClParametre.cstGroupeGipsForms, ClParametre.cstCodeGipsFormsPath, "Chemin", @"C:\Gips", 3)
            {
                AttDateValiditeDebut = new DateTime(2025, 9, 1),
                AttDateValiditeFin = new DateTime(2026, 8, 31, 23, 59, 0)
            };
            Assert.True(objParametre.Creer(ref strMessage, strDB), strMessage);
            Assert.Equal(1, ClDB.CompterAvecRequeteGenerique("[TBL_PARAMETRE_DETAIL]", "DT_VALIDITE_DEBUT = #09/01/2025# AND DT_VALIDITE_FIN > #08/31/2026 23:58:30#"));
            // Creating the same group and code a second time is expected to update nothing and
            // fail.
            Assert.False(objParametre.Creer(ref strMessage, strDB));
            Assert.StartsWith("Problème DB - Aucun record a été mis à jour", strMessage);
            // Sur un poste dont la culture met le mois en premier : la date reste la même
            CultureInfo cultureUtilisateur = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                Assert.True(new ClParametre("POSTE", "US", "Poste US", "", 0) { AttDateValiditeFin = new DateTime(2026, 8, 31) }.Creer(ref strMessage, strDB), strMessage);
            }
            finally
            {
                // The culture is restored even if the assert throws, so later tests on this thread
                // keep the user's culture.
                Thread.CurrentThread.CurrentCulture = cultureUtilisateur;
            }
            // Only the POSTE row has this end date at midnight; the first parameter ends at 23:59,
            // so it does not match.
            Assert.Equal(1, ClDB.CompterAvecRequeteGenerique("[TBL_PARAMETRE_DETAIL]", "DT_VALIDITE_FIN = #08/31/2026#"));

            ClParametre objLu = new ClParametre(ClParametre.cstGroupeGipsForms, ClParametre.cstCodeGipsFormsPath);
            // Called without a path, it loads from the constructor's database. The monitoring
            // fields are expected to hold the current user and today's date set at creation.
            Assert.True(objLu.Charger(ref strMessage), strMessage);
            Assert.Equal(new object[] { "Chemin", @"C:\Gips", 3, new DateTime(2026, 8, 31, 23, 59, 0) }, new object[] { objLu.AttLibelle, objLu.AttParametreAlpha, objLu.AttParametreNumerique, objLu.AttDateValiditeFin });
            Assert.Equal(Environment.UserName, objLu.AttMonitoringCreationUtilisateur);
            Assert.Equal(DateTime.Today, objLu.AttMonitoringCreationDate.Date);

            // UpdateAvecAttributs : les clés [Where] dans le WHERE, le reste dans le SET
            objLu.AttParametreAlpha = "/opt/gips";
            objLu.AttNoOrdre = 7;
            objLu.AttLibelle = "ignoré à l'update";
            using (OleDbConnectionJet connection = new OleDbConnectionJet(ClDB.AttConnection))
            {
                connection.Open();
                Assert.True(ClDB.UpdateAvecAttributs(objLu, ClParametre.cstDBTableTemplate, connection));
            }
            ClParametre objRelu = new ClParametre(ClParametre.cstGroupeGipsForms, ClParametre.cstCodeGipsFormsPath);
            objRelu.Charger(ref strMessage, strDB);
            // Only the alpha value and order number change; the libellé stays "Chemin", as the
            // comment at 873 states.
            Assert.Equal(new object[] { "/opt/gips", 7, "Chemin" }, new object[] { objRelu.AttParametreAlpha, objRelu.AttNoOrdre, objRelu.AttLibelle });

            // L5 : sauver libellé et paramètre, récapitulatif du groupe
            objRelu.AttLibelle = "Chemin Gips";
            objRelu.AttParametreNumerique = 9;
            Assert.True(objRelu.SauverLibelleEtParametre(ref strMessage), strMessage);
            Assert.True(new ClParametre(ClParametre.cstGroupeGipsForms, "VERSION", "Version", "1.2", 0).Creer(ref strMessage), strMessage);
            MngParametre objRecapitulatif = new MngParametre(ClParametre.cstGroupeGipsForms);
            // The group now holds the first parameter and VERSION, so 2 records are expected, with
            // PATH as the lowest code and VERSION as the highest.
            Assert.True(objRecapitulatif.ChargerRecapitulatifAnnee(ref strMessage), strMessage);
            Assert.Equal(new object[] { 2, "PATH", "VERSION" }, new object[] { objRecapitulatif.AttNombreRecords, objRecapitulatif.AttCodeMinimum, objRecapitulatif.AttCodeMaximum });
            objRelu.Charger(ref strMessage);
            Assert.Equal(new object[] { "Chemin Gips", 9 }, new object[] { objRelu.AttLibelle, objRelu.AttParametreNumerique });

            Assert.False(new ClParametre(ClParametre.cstGroupeGipsForms, "ABSENT").Charger(ref strMessage));
            Assert.False(new MngParametre("ABSENT").ChargerRecapitulatifAnnee(ref strMessage));
            Assert.False(new ClParametre(ClParametre.cstGroupeGipsForms, "ABSENT", "", "", 0).SauverLibelleEtParametre(ref strMessage));
            // The expected message is compared character for character, spelling included.
            Assert.Equal("Problème DB - Aucun record a été mis à jour (Annéee absent en DB)", strMessage);
        }

        [Fact]
        public void L6_Utilisateurs()
        {
            ClUtilisateur objUtilisateur = new ClUtilisateur { AttNom = "Dupont Jean", AttPseudo = "jdu" };
            objUtilisateur.AttPassword = objUtilisateur.CrypterMotDePasse("12345", "secret");
            Assert.True(objUtilisateur.CreerUtilisateur(ref strMessage), strMessage);
            // A second user may take the pseudo jdu when the last argument is true.
            Assert.True(new ClUtilisateur { AttNom = "Martin", AttPseudo = "jdu" }.CreerUtilisateur(ref strMessage, "", true));

            ClUtilisateur objLu = new ClUtilisateur();
            // Loading by name ignores case ("dupont JEAN" finds id 1). The password must verify
            // only with the same matricule and phrase, and the pseudo is expected to read back as
            // empty.
            Assert.True(objLu.Charger("dupont JEAN", false));
            Assert.Equal(new object[] { 1, "", true, false }, new object[] { objLu.AttId, objLu.AttPseudo, objLu.VerifierMotDePasse("12345", "secret"), objLu.VerifierMotDePasse("12345", "autre") });
            // Loading by pseudo jdu is expected to find Martin, the user given jdu at 909.
            Assert.True(objLu.Charger("jdu"));
            Assert.Equal("Martin", objLu.AttNom);
            Assert.False(new ClUtilisateur().Charger("Inconnu"));

            objLu.AttPseudo = "pma";
            objLu.AttPassword = objLu.CrypterMotDePasse("999", "neuf");
            Assert.True(objLu.ModifierPseudoMotDePasseUtilisateur(ref strMessage));
            // After the pseudo becomes pma, the static logged-in user loads by it and gets
            // Martin's id 2 and the new password.
            Assert.True(ClUtilisateurLogge.Charger("pma"));
            Assert.Equal(new object[] { "Martin", 2, true }, new object[] { ClUtilisateurLogge.AttNom, ClUtilisateurLogge.AttId, ClUtilisateurLogge.VerifierMotDePasse("999", "neuf") });
            // The argument 4 keeps the first 4 characters of the name: "Martin" gives "Mart".
            Assert.Equal("Mart", ClUtilisateurLogge.DonnerNomLogge(4));

            // Matricule et mot de passe de plus de 50 caractères ensemble
            objLu.AttPassword = objLu.CrypterMotDePasse("12345678901", "une phrase de passe de plus de quarante caractères");
            Assert.True(objLu.VerifierMotDePasse("12345678901", "une phrase de passe de plus de quarante caractères"));
            // Only the case of the last character differs, so this check must fail.
            Assert.False(objLu.VerifierMotDePasse("12345678901", "une phrase de passe de plus de quarante caractèreS"));

            Assert.False(new ClUtilisateur().CreerUtilisateur(ref strMessage));
            // A user without a name is refused before anything is written.
            Assert.Equal("Problème DB - [TA Utilisateurs] - Nom manquant ou DB absente - Aucun record a été mis à jour", strMessage);
        }

        [Fact]
        public void ErreursDB()
        {
            string strAbsente = Path.Combine(strRepertoire, "absente.mdb");
            Assert.Equal(-1, ClDB.CompterAvecRequeteGenerique("[TA Utilisateurs]", "1 = 1", ClDB.cstConnectionDansPath + strAbsente));
            Assert.False(ClDB.ExecuterSQLGenerique(ref strMessage, "DELETE FROM [TA Utilisateurs]", ClDB.cstConnectionDansPath + strAbsente));
            Assert.Equal("Problème avec l'ordre SQL DELETE FROM [TA Utilisateurs] : Could not find file '" + strAbsente + "'.", strMessage);
            Assert.Equal(0, ClDB.InsertDBRequeteGenerique(ref strMessage, "[TA Utilisateurs]", "UtilisateurNom", "'X'", ClDB.cstConnectionDansPath + strAbsente, false, false));
            Assert.False(new ClParametre("G", "C").Charger(ref strMessage, strAbsente));

            // Table absente
            Assert.Equal(-1, ClDB.CompterAvecRequeteGenerique("[TA Absente]", "1 = 1"));
            Assert.Equal(0, ClDB.SelectAvecRequeteCount("SELECT count(*) FROM [TA Absente]"));
            Assert.Equal(0, ClDB.SelectAvecRequeteGenerique("SELECT * FROM [TA Absente]").Rows.Count);
            Assert.Equal(0, ClDB.UpdateDBRequeteGenerique("[TA Absente]", "1 = 1", "X = 1"));
            Assert.Equal(-2, ClDB.CopierTable(ref strMessage, strDB, Outils.CreerDBEcole(strRepertoire, "ec202021.mdb"), "TA Absente"));
            Assert.StartsWith("Table TA Absente non dupliquée de " + strDB, strMessage);

            // Ordre SQL erroné
            Assert.False(ClDB.ExecuterSQLGenerique(ref strMessage, "UPDAT [TA Utilisateurs]"));
            // UtilisateurNom already exists, so adding it again fails, with a message naming table
            // and column.
            Assert.False(ClDB.AjouterColonne(ref strMessage, strDB, "TA Utilisateurs", "UtilisateurNom", "TEXT(10)"));
            Assert.StartsWith("Problème lors de la modification de la colonne TA Utilisateurs.UtilisateurNom : ", strMessage);
            // The WHERE clause ends at "=", so the count fails and the call is expected to return
            // 0.
            Assert.Equal(0, ClDB.GestionRequeteGenerique("", "", "[TA Utilisateurs]", "UtilisateurNom = ", "", strDB, false, true, false, true));
        }
    }
}
