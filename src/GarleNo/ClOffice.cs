/*
 * Finds whether the installed Office is 32- or 64-bit by reading registry values under HKLM, and
 * returns "32", "64" or "UNK". DonnerNbrDeBits asks the private helper about Access first, then
 * about Outlook. Only if both give an empty string does it fall back to the ClickToRun Platform
 * value. The helper's empty string means "not found" and is turned into "UNK" only by the public
 * method.
 */
using System;
using Microsoft.Win32;

namespace GarleNo
{
    public static class ClOffice
    {
        // le résultat
        public const string cstOfficeBits32 = "32";
        public const string cstOfficeBits64 = "64";
        public const string cstOfficeBitsInconnu = "UNK";

        public static string DonnerNbrDeBits()
        {
            string strNbrDeBits;

            // Access is tried before Outlook, and the first product with a recognised value
            // decides, even if the other product would report a different bitness.
            strNbrDeBits = DonnerNbrDeBitsAPartirProduitOffice("Access");
            if (!String.IsNullOrEmpty(strNbrDeBits)) { return strNbrDeBits; }

            strNbrDeBits = DonnerNbrDeBitsAPartirProduitOffice("Outlook");
            if (!String.IsNullOrEmpty(strNbrDeBits)) { return strNbrDeBits; }

            // dernier recours
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\ClickToRun\Configuration"))
            {
                if (key != null)
                {
                    // The ?. turns a missing Platform value into null, which matches neither x86
                    // nor x64 and falls through to the unknown result.
                    string platform = key.GetValue("Platform")?.ToString();
                    if (platform == "x86")
                    { 
                        return cstOfficeBits32;
                    }
                    else if (platform == "x64")
                    { 
                        return cstOfficeBits64;
                    }
                }
            }

            return cstOfficeBitsInconnu;
        }

        private static string DonnerNbrDeBitsAPartirProduitOffice(string appName)
        {
            // Versions are scanned newest first, and within each version the native path is read
            // before the WOW6432Node path. The first key whose Bitness reads x86 or x64 wins,
            // while a key that is absent or holds any other value is skipped.
            foreach (string version in new[] { "16.0", "15.0", "14.0"})
            {
                foreach (string basePath in new[] {
                    @"SOFTWARE\Microsoft\Office\" + version + "\\" + appName,
                    @"SOFTWARE\WOW6432Node\Microsoft\Office\" + version + "\\" + appName
                })
                {
                    using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(basePath))
                    {
                        if (registryKey != null)
                        {
                            string Bitness = registryKey.GetValue("Bitness")?.ToString();
                            if (Bitness == "x86")
                            {
                                return cstOfficeBits32;
                            }
                            else if (Bitness == "x64")
                            {
                                return cstOfficeBits64;
                            }
                        }
                    }
                }
            }
            // Returns an empty string rather than cstOfficeBitsInconnu, so the caller can tell
            // "not found" apart and try the next source.
            return "";
        }
    }
}
