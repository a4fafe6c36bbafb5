// ===========================================================
//
// FICHIER SOURCE DE DÉFINITIONS ET CLASSES DE BASE
//
// ===========================================================

using System;
using System.ComponentModel.DataAnnotations; //[Key] 
using System.ComponentModel.DataAnnotations.Schema;  //[Column]
using System.Data.OleDb;
using System.IO;  //Fichier texte
using System.Windows.Forms;

namespace GarleNo
{
    /// <summary>
    /// Lien avec le projet d'update
    /// </summary>
    public static class ClConstante
    {
        //Serveur de mise à jour
        public const String cstSiteOBRILIX = @"https://www.mises-a-jour.example/sites/default/files/from_client/divers/gips/update/";
        /// <summary>
        /// The base URL already ends with '/', so this folder name can be appended directly, giving
        /// ".../update/BRINEBEX".
        /// </summary>
        public const String cstSiteOBRILIX_SousRepBRINEBEX = "BRINEBEX";

        //Parametre de l'update automatique dans le même processus
        public const String cstIxsaBexAutomatique = "MAJ_AUTO";
        public const String cstIxsaBexClassique = "CLASSIQUE";
        public const String cstIxsaBexForce = "FORCE";

        //Code des index techniques de la DB
        public const string cstStatutTechniqueRienAFaire = "------";
        /// <summary>
        /// These codes are compared as exact strings, so a changed value no longer matches one
        /// written earlier.
        /// </summary>
        public const string cstStatutTechniqueSauverNoCFDsGips = "----sG";
        public const string cstStatutTechniqueSauverEnvoyerEtuACFEtNoCFDsGips = "--eCsG";
        public const string cstStatutTechniqueCreerRNBisSauverEnvoyerEtuACFEtNoCFDsGips = "RNeCsG";
        public const string cstStatutTechniqueSauverEtudiantSansRN = "SReCsG";
        public const string cstStatutTechniqueErreur = "ERREUR";
        /// <summary>
        /// Unlike the six-character codes above, this code is eleven characters long.
        /// </summary>
        public const string cstStatutTechniquePlusieursRN = "RN-MULTIPLE";

        /// <summary>
        /// Kept as strings, so "030011" would not equal this code.
        /// </summary>
        public const string cstErreurSIEL30011 = "30011";
        public const string cstErreurSIEL30201 = "30201";
        public const string cstErreurSIEL30401 = "30401";
    }
}
