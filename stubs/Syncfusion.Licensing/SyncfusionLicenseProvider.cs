// Stand-in for Syncfusion.Licensing: no key is valid here, so every key is refused and the
// controls run as a trial, saying so once each.
using System;
using System.Collections.Generic;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        private static readonly HashSet<string> Warned = new HashSet<string>();

        public static void RegisterLicense(string licenseKey)
        {
            Console.Error.WriteLine("[Syncfusion] licence key refused");
        }

        /// <summary>Always false; the first call for a control writes that it is unlicensed.</summary>
        public static bool ValidateLicense(string control)
        {
            if (Warned.Add(control))
            {
                Console.Error.WriteLine($"[Syncfusion] {control} is unlicensed; running as a trial");
            }
            return false;
        }
    }
}
