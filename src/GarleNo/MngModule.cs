/*
 * Holds the paths of the school database, the yearly database, the local module folder, the local
 * database and the setup folder, together with two mode flags, all in static fields shared by the
 * whole process. Each path property returns the stored value, or a default constant when that
 * value is empty. The matching flag properties tell whether that default, or a value equal to it,
 * is in effect. AttPathDBLocal and AttPathEtNomDBLocal are built on top of AttPathModuleLocal, so
 * a change to the module path also changes them unless the local path has been set directly.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Runtime.CompilerServices;

namespace GarleNo
    {
    /// <summary>
    /// Contains only static members, so every path set here affects all code in the process.
    /// </summary>
    public class MngModule
        {
        /// <summary>
        /// Chemin vers la BD externe
        /// </summary>
        public const string cstVersionRDP = "VERSION_RDP";
        /// <summary>
        /// locale  (C:\GIPS\)
        /// </summary>
        public const string cstVersionDelocalise = "VERSION_DELOCALISEE";


        #region PATH

        /// <summary>
        /// Empty means not set. The getters compare with "" rather than using IsNullOrEmpty, so a
        /// value set to null is returned as null, while the flag properties treat null as the
        /// default.
        /// </summary>
        private static string strPathDBEcole = "";
        /// <summary>
        /// Yearly database path, empty until set.
        /// </summary>
        private static string strPathDBAnnuel = "";
        /// <summary>
        /// Local module folder path, empty until set.
        /// </summary>
        private static string strPathModuleLocal = "";
        /// <summary>
        /// Local database folder path, empty until set.
        /// </summary>
        private static string strPathDBLocal = "";
        /// <summary>
        /// Setup folder path, empty until set.
        /// </summary>
        private static string strPathSetupM = "";
        /// <summary>
        /// Plain flags with no default logic: they stay false until set.
        /// </summary>
        private static bool blnPathVersionServeur = false;
        /// <summary>
        /// Flag for the relocated version, stored as it is given.
        /// </summary>
        private static bool blnPathVersionDelocalise = false;
        /// <summary>
        /// School database path, defaulting to the W:\ root.
        /// </summary>
        public static string AttPathDBEcole
            {
            // Stores the value as given, without checking it.
            set
                {
                // An empty value brings back the default on the next read.
                strPathDBEcole = value;
                }

            // Returns the stored path, or W:\ when none is set.
            get
                {
                // A null value passes this test and is returned as null.
                if (strPathDBEcole != "")
                    return strPathDBEcole;
                else
                    return ClRepertoire.cstRepertoireEcoleW;
                }
            }

        /// <summary>
        /// Is true when the path is unset, or when it has been set explicitly to W:\.
        /// </summary>
        public static bool AttFlagPathDBEcoleParDefaut
            {
            // Tells whether the default school path is in use.
            get
                {
                // Both null and empty count as the default.
                if (String.IsNullOrEmpty(strPathDBEcole))
                    {
                    // Nothing has been set, so the default is in effect.
                    return true;
                    }
                // An explicit W:\ also counts as the default. The comparison is exact, so "w:\" or
                // a path without the final backslash does not match.
                if (strPathDBEcole == ClRepertoire.cstRepertoireEcoleW)
                    {
                    // Reports the default because the stored value equals it.
                    return true;
                    }

                // Any other stored value is a custom path.
                return false;
                }
            }

        /// <summary>
        /// Yearly database path, which also defaults to W:\.
        /// </summary>
        public static string AttPathDBAnnuel
            {
            // Stores the value as given.
            set
                {
                // An empty value brings back the default.
                strPathDBAnnuel = value;
                }

            // Returns the stored path, or W:\ when none is set.
            get
                {
                // A null value passes this test and is returned as null.
                if (strPathDBAnnuel != "")
                    return strPathDBAnnuel;
                else
                    return ClRepertoire.cstRepertoireEcoleW;
                }
            }

        /// <summary>
        /// Same rule as AttFlagPathDBEcoleParDefaut, applied to the yearly path.
        /// </summary>
        public static bool AttFlagPathDBAnnuelParDefaut
            {
            // Tells whether the default yearly path is in use.
            get
                {
                // Both null and empty count as the default.
                if (String.IsNullOrEmpty(strPathDBAnnuel))
                    {
                    // Nothing has been set.
                    return true;
                    }
                // An explicit W:\ also counts as the default.
                if (strPathDBAnnuel == ClRepertoire.cstRepertoireEcoleW)
                    {
                    // Reports the default because the stored value equals it.
                    return true;
                    }

                // Any other stored value is a custom path.
                return false;
                }
            }

        /// <summary>
        /// Local module folder, defaulting to C:\Gips\. AttPathDBLocal is derived from it.
        /// </summary>
        public static string AttPathModuleLocal
            {
            // Stores the value as given.
            set
                {
                // Changing this value also moves the default AttPathDBLocal.
                strPathModuleLocal = value;
                }

            // Returns the stored folder, or C:\Gips\ when none is set.
            get
                {
                // A null value passes this test and is returned as null.
                if (strPathModuleLocal != "")
                    return strPathModuleLocal;
                else
                    return ClRepertoire.cstRepertoireGips_C;
                }
            }

        /// <summary>
        /// Is true when the module folder is unset or is exactly C:\Gips\.
        /// </summary>
        public static bool AttPathFlagModuleLocalParDefaut
            {
            // Tells whether the default module folder is in use.
            get
                {
                // Both null and empty count as the default.
                if (String.IsNullOrEmpty(strPathModuleLocal))
                    {
                    // Nothing has been set.
                    return true;
                    }
                // The comparison is exact, case and final backslash included.
                if (strPathModuleLocal == ClRepertoire.cstRepertoireGips_C)
                    {
                    // Reports the default because the stored value equals it.
                    return true;
                    }

                // Any other stored value is a custom folder.
                return false;
                }
            }

        /// <summary>
        /// Local database folder: with nothing set anywhere this gives C:\Gips\BRINEBEX.
        /// </summary>
        public static string AttPathDBLocal
            {
            // Stores the value as given.
            set
                {
                // Setting this value makes the folder independent of AttPathModuleLocal.
                strPathDBLocal = value;
                }

            // Returns the stored folder, or the derived default.
            get
                {
                // A null value passes this test and is returned as null.
                if (strPathDBLocal != "")
                    return strPathDBLocal;
                else
                    return Path.Combine(AttPathModuleLocal, ClRepertoire.cstSousRepertoireBRINEBEX);
                }
            }

        /// <summary>
        /// Full path of the local database file, made from AttPathDBLocal and ClDB.cstDBGEALocal.
        /// </summary>
        public static string AttPathEtNomDBLocal // juste besoin de "BRINEBEX_Local.mdb"
            {
            // Computed on each read, so it follows later changes to the folder.
            get
                {
                // Path.Combine adds a separator only when the folder does not already end with
                // one.
                return Path.Combine(AttPathDBLocal, ClDB.cstDBGEALocal);
                }
            }


        /// <summary>
        /// Setup folder, with no default path: it reads as empty until set.
        /// </summary>
        public static string AttPathSetupM
            {
            // Stores the value as given.
            set
                {
                // The value is stored without any check.
                strPathSetupM = value;
                }

            // Both branches give back the stored value when it is empty, so this is an empty
            // string unless set, or null if set to null.
            get
                {
                // Returns the stored value when it is not empty.
                if (strPathSetupM != "")
                    return strPathSetupM;
                else
                    return "";
                }
            }

        /// <summary>
        /// Flag for the server version, false until set.
        /// </summary>
        public static bool FlagPathVersionServeur
            {
            // Stores the flag as given.
            set
                {
                // The value is stored without any check.
                blnPathVersionServeur = value;
                }

            // Returns the stored flag.
            get
                {
                // Nothing here links this flag to cstVersionRDP.
                return blnPathVersionServeur;
                }
            }


        /// <summary>
        /// Flag for the relocated version, false until set.
        /// </summary>
        public static bool FlagPathVersionDelocalise
            {
            // Stores the flag as given.
            set
                {
                // The value is stored without any check.
                blnPathVersionDelocalise = value;
                }

            // Returns the stored flag.
            get
                {
                // Nothing here links this flag to cstVersionDelocalise.
                return blnPathVersionDelocalise;
                }
            }



        #endregion


        #region fonctions



        #endregion
        }
    }
