/*
 * Compares two dot-separated numeric version strings segment by segment and returns 1, 0 or -1.
 */
using System.Text.RegularExpressions;

namespace ZenreVex.Installer.Launcher.DataStorage.Windows.Helpers
{
    /// <summary>
    /// Vergleicht Versionsangaben.
    /// </summary>
    public static class VersionComperator
    {
        /// <summary>
        /// Both inputs are validated against this pattern before they are split.
        /// </summary>
        private static readonly Regex regex = new Regex(@"\d+\.\d+\.\d+\.\d+");

        /// <summary>
        /// Vergleicht zwei Versionsangaben.
        /// </summary>
        /// <param name="version1">Erste Version.</param>
        /// <param name="version2">Zweite Version.</param>
        /// <returns>Ergebnis des Vergleichs (1, 0 oder -1).</returns>
        public static int Compare(string version1, string version2)
        {
            if (string.IsNullOrEmpty(version1) || string.IsNullOrWhiteSpace(version2))
            {
                throw new ArgumentNullException("Die Versionsangaben dürfen nicht null oder leer sein.");
            }

            if (!regex.Match(version1).Success || !regex.Match(version2).Success)
            {
                throw new ArgumentException("Die Versionsangaben müssen dem Muster \\d+\\.\\d+\\.\\d+\\.\\d+ entsprechen.");
            }

            string[] parts1 = version1.Split('.', StringSplitOptions.None);
            string[] parts2 = version2.Split('.', StringSplitOptions.None);
            int count = Math.Max(parts1.Length, parts2.Length);

            for (int i = 0; i < count; i++)
            {
                if (parts1.Length < i + 1)
                {
                    return -1;
                }

                if (parts2.Length < i + 1)
                {
                    return 1;
                }

                if (parts1[i] == parts2[i])
                {
                    continue;
                }

                int number1 = int.Parse(parts1[i]);
                int number2 = int.Parse(parts2[i]);

                return number1 >= number2 ? 1 : -1;
            }

            // Reached only when both strings have the same number of segments and all of them are
            // textually equal.
            return 0;
        }
    }
}
