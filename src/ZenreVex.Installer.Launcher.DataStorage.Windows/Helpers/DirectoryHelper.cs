using System.IO;

namespace ZenreVex.Installer.Launcher.DataStorage.Windows.Helpers
{
    /// <summary>
    /// Helfer für Datei-/Unterordner-Verwaltung.
    /// </summary>
    internal static class DirectoryHelper
    {
        /// <summary>
        /// Kopiert einen Ordner asynchron.
        /// </summary>
        /// <param name="sourceDirName">Ursprung des Ordners.</param>
        /// <param name="destDirName">Ziel des Ordners.</param>
        /// <param name="copySubDirs">Unterordner kopieren?</param>
        public static async Task DirectoryCopyAsync(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // The synchronous copy runs on the thread pool. Exceptions surface at the await.
            await Task.Run(() =>
            {
                DirectoryCopy(sourceDirName, destDirName, copySubDirs);
            });
        }

        /// <summary>
        /// Kopiert einen Ordner synchron.
        /// </summary>
        /// <param name="sourceDirName">Ursprung des Ordners.</param>
        /// <param name="destDirName">Ziel des Ordners.</param>
        /// <param name="copySubDirs">Unterordner kopieren?</param>
        public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo? sourceDirInfo = new DirectoryInfo(sourceDirName);

            if(!sourceDirInfo.Exists)
            {
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);
            }

            // The list is taken before the target is created. A target inside the source therefore
            // does not appear in it.
            DirectoryInfo[] sourceSubDirs = sourceDirInfo.GetDirectories();

            // Dateien des aktuellen Ordners kopieren.
            Directory.CreateDirectory(destDirName);
            FileInfo[] files = sourceDirInfo.GetFiles();
            foreach (FileInfo file in files)
            {
                string targetFilePath = Path.Combine(destDirName, file.Name);
                // No overwrite: an existing target file throws IOException, and the files copied
                // so far stay in place.
                file.CopyTo(targetFilePath, false);
            }

            // Unterordner kopieren.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subDir in sourceSubDirs)
                {
                    string copySubDirPath = Path.Combine(destDirName, subDir.Name);
                    // Recursion depth equals the folder depth of the source.
                    DirectoryCopy(subDir.FullName, copySubDirPath, copySubDirs);
                }
            }
        }
    }
}
