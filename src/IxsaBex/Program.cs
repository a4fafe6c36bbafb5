/*
 * Sets up and starts the update program by choosing one of three path modes (server, delocalized,
 * or application-local) from the command-line arguments and the IxsaBex .ini, then opening the
 * login form. First the update site address and subfolder are read from the .ini, then the
 * arguments are parsed, then the mode flags are set on MngModule. In server mode, paths passed as
 * arguments overwrite MngModule's path attributes; in delocalized mode, .ini substitution sections
 * overwrite them instead. A final check can exit before the login form, and the presence of the
 * executor program decides whether a first update is still needed.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GarleNo;
using System.IO;

namespace IxsaBex
{
    static class Program
    {
        public static string strSiteOBRILIX_prg = "";
        public static string strSiteOBRILIX_SousRepBRINEBEX_prg = "";
        public static string strPathGips_prg = "";
        public static string strPathBRINEBEXExecutor_prg = "";
        public static string strPathDBEcole_prg = "";

        /// <summary>
        /// Starts true and is cleared only when the executor folder and its exe are both found,
        /// just before the login form starts.
        /// </summary>
        public static bool blnPremiereMiseAJourAFaire_prg = true;
        /// <summary>
        /// Set only when the first argument contains the automatic-update marker.
        /// </summary>
        public static bool blnMiseAJourAutomatique_prg = false;



        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {

            #region Récupération args & .ini
            bool flagPathParam = false;
            bool flagVersion = false;

            string strPathDBEcoleParam = "";
            string strPathDBAnnuelParam = "";
            string strPathModuleLocalParam = "";

            string strVersionParam = "";

            string strVersionGipsIni = "";
            bool flagVersionGips = false;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);


            // The .ini value wins; the built-in address is used only when the key is missing or
            // empty.
            strSiteOBRILIX_prg = ClFichier.LectureValeurParamIni(ClFichier.cstIniIxsaBex, "[FTP]", "PATH_PRINC", "");
            if (String.IsNullOrEmpty(strSiteOBRILIX_prg))
            {
                strSiteOBRILIX_prg = "https://www.updates-site.example/sites/default/files/from_client/divers/gips/update/";
            }
            strSiteOBRILIX_SousRepBRINEBEX_prg = ClFichier.LectureValeurParamIni(ClFichier.cstIniIxsaBex, "[FTP]", "REP", "");
            if (String.IsNullOrEmpty(strSiteOBRILIX_SousRepBRINEBEX_prg))
            {
                strSiteOBRILIX_SousRepBRINEBEX_prg = ClConstante.cstSiteOBRILIX_SousRepBRINEBEX;
            }
            // This check runs after the fallback, so writing this marker in the .ini is how an
            // empty subfolder is requested.
            if (strSiteOBRILIX_SousRepBRINEBEX_prg == "#ABSENT#")
            {
                strSiteOBRILIX_SousRepBRINEBEX_prg = "";
            }
                

            if (args.Length !=0)
            {
                // Contains is a substring match, so the marker may be embedded in a longer first
                // argument.
                if (args[0].Contains(ClConstante.cstIxsaBexAutomatique))
                {
                    blnMiseAJourAutomatique_prg = true;
                }
            }

            // Expected argument order is marker, DBEcole path, DBAnnuel path, module-local path,
            // version. Having a second argument at all turns on path mode, even if it is an empty
            // string.
            if (args.Length > 1)
            {
                flagPathParam = true;
                strPathDBEcoleParam = args[1];
            }
            if (args.Length > 2)
            {  
                    strPathDBAnnuelParam = args[2];
            }
            if (args.Length > 3)
            {
                strPathModuleLocalParam = args[3];
            }


            if (args.Length > 4)
            {
                flagVersion = true;
                strVersionParam = args[4];
            }
            strVersionGipsIni = ClFichier.LectureValeurParamIni(ClFichier.cstIniIxsaBex, "[GIPS]", "VERSION", "");
            if (!String.IsNullOrEmpty(strVersionGipsIni))
            {
                flagVersionGips = true;
            }


            // Mode table, for example: 3 arguments and no version means server mode. No arguments
            // and an .ini version equal to the delocalized constant means delocalized mode. No
            // arguments and no .ini version means local mode. Any other mix, such as a version
            // argument that is neither RDP nor delocalized, or an unknown .ini version without
            // arguments, falls to the error branch.
            if ((flagPathParam && !flagVersion) ||(flagPathParam && strVersionParam == MngModule.cstVersionRDP))
            {
                GarleNo.MngModule.FlagPathVersionServeur = true;
                GarleNo.MngModule.FlagPathVersionDelocalise = false;
            }
            else if ((flagPathParam && strVersionParam == MngModule.cstVersionDelocalise) || (!flagPathParam &&flagVersionGips && strVersionGipsIni == MngModule.cstVersionDelocalise))
            {
                GarleNo.MngModule.FlagPathVersionServeur = false;
                GarleNo.MngModule.FlagPathVersionDelocalise = true;
            }
            else if (!flagPathParam && !flagVersionGips)
            {
                GarleNo.MngModule.FlagPathVersionServeur = false;
                GarleNo.MngModule.FlagPathVersionDelocalise = false;
            }
            else
            {
                // The return, not Application.Exit, is what stops Main before Application.Run is
                // reached.
                MessageBox.Show("Le programme n'est pas lancé correctement.  Le .ini doit sûrement être revu.", "BRINEBEX Update/Gips Update", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
                return;
            }

            #endregion

            #region On définit temporairement les paths et on préconfigure les envs entre AppLocale/Server/Delocalise
            // Both paths are based on the running exe's folder; the executor lives in a subfolder
            // of it.
            strPathGips_prg = AppContext.BaseDirectory;
            strPathBRINEBEXExecutor_prg = Path.Combine(AppContext.BaseDirectory, ClRepertoire.cstSousRepertoireBRINEBEX);

            //On est sur une version serveur
            if (GarleNo.MngModule.FlagPathVersionServeur)
            {
                //Puisqu'il y a eu du changement, on doit le sauvegarder dans les attributs static
                if (!String.IsNullOrEmpty(strPathDBEcoleParam))
                {
                    GarleNo.MngModule.AttPathDBEcole = strPathDBEcoleParam;
                }
                if (!String.IsNullOrEmpty(strPathDBAnnuelParam))
                {
                    GarleNo.MngModule.AttPathDBAnnuel = strPathDBAnnuelParam;
                }
                if (!String.IsNullOrEmpty(strPathModuleLocalParam))
                {
                    GarleNo.MngModule.AttPathModuleLocal = strPathModuleLocalParam;
                }
            }
            //On est sur une version locale m'ais les paths seront différents.
            else if (GarleNo.MngModule.FlagPathVersionDelocalise)
            {
                string strPath = "";

                // The sections are read in order and later ones overwrite earlier ones.
                // [SUBSTITUT_W] sets both the module-local and annual paths,
                // [SUBSTITUT_W_DBANNUEL] can then replace the annual path, and for the
                // module-local path [SUBSTITUT_L_LOCAL] wins over [SUBSTITUT_C_GIPS] when both are
                // filled.
                strPath = ClFichier.LectureValeurParamIni(ClFichier.cstIniIxsaBex, "[SUBSTITUT_W]", "PATH", "");
                if (!String.IsNullOrEmpty(strPath))
                {
                    GarleNo.MngModule.AttPathModuleLocal = strPath;
                    GarleNo.MngModule.AttPathDBAnnuel = strPath;
                }
                strPath = "";
                strPath = ClFichier.LectureValeurParamIni(ClFichier.cstIniIxsaBex, "[SUBSTITUT_W_DBECOLE]", "PATH", "");
                if (!String.IsNullOrEmpty(strPath))
                {
                    GarleNo.MngModule.AttPathDBEcole = strPath;
                }
                strPath = "";
                strPath = ClFichier.LectureValeurParamIni(ClFichier.cstIniIxsaBex, "[SUBSTITUT_W_DBANNUEL]", "PATH", "");
                if (!String.IsNullOrEmpty(strPath))
                {
                    GarleNo.MngModule.AttPathDBAnnuel = strPath;
                }
                strPath = "";
                strPath = ClFichier.LectureValeurParamIni(ClFichier.cstIniIxsaBex, "[SUBSTITUT_C_GIPS]", "PATH", "");
                if (!String.IsNullOrEmpty(strPath))
                {
                    // Replace is case-sensitive, so only these exact uppercase placeholders are
                    // expanded.
                    strPath = strPath.Replace("%USERNAME%", Environment.UserName);
                    strPath = strPath.Replace("%USERPROFILE%", Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
                    GarleNo.MngModule.AttPathModuleLocal = strPath;
                }
                strPath = "";
                strPath = ClFichier.LectureValeurParamIni(ClFichier.cstIniIxsaBex, "[SUBSTITUT_L_LOCAL]", "PATH", "");
                if (!String.IsNullOrEmpty(strPath))
                {
                    strPath = strPath.Replace("%USERNAME%", Environment.UserName);
                    strPath = strPath.Replace("%USERPROFILE%", Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
                    GarleNo.MngModule.AttPathModuleLocal = strPath;
                }
            }
            #endregion


            #region Derniers tests et sorties éventuelles
            // Applies only in local mode when MngModule reports both default-path flags. The base
            // directory is compared case-insensitively with strPathGips_prg, and a mismatch shows
            // the install-location error and exits.
            if (!MngModule.FlagPathVersionDelocalise && !MngModule.FlagPathVersionServeur && AppContext.BaseDirectory.ToUpper() != strPathGips_prg.ToUpper() && GarleNo.MngModule.AttFlagPathDBEcoleParDefaut && GarleNo.MngModule.AttPathFlagModuleLocalParDefaut)
            {
                MessageBox.Show("Le programme doit se trouver dans le répertoire "+ strPathGips_prg + "." + Environment.NewLine + "(Il trouve actuellement dans "+ AppContext.BaseDirectory + ")" + Environment.NewLine + Environment.NewLine + "Veuillez installer IxsaBex dans ce répertoire "+ strPathGips_prg + " ou le lancer avec le lanceur d'application Gips"+ Environment.NewLine + "(Si ce n'est pas possible configurez un .ini - détails dans le manuel)", "BRINEBEX Update/Gips Update", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
                return;
            }
            // Both the folder and the executor exe must exist; if either is missing, the
            // first-update flag stays true.
            if (Directory.Exists(strPathBRINEBEXExecutor_prg) && File.Exists(Path.Combine(strPathBRINEBEXExecutor_prg, ClFichier.cstExeIxsaBexExecutor)))
            {
                blnPremiereMiseAJourAFaire_prg = false;
            }

            #endregion

            // Blocks until the login form closes; all the statics above must be set before this
            // line.
            Application.Run(new frmLoginIxsaBex());
        }
    }
}
