namespace ZenreVex.Installer.Tests
{
    /// <summary>
    /// A temp folder holding service installations made the way DESIGN.md describes.
    /// </summary>
    internal sealed class TestData : IDisposable
    {
        /// <summary>File version 1.0.0.0.</summary>
        public static readonly string OldAssembly = typeof(TestData).Assembly.Location;

        /// <summary>The runtime's file version, newer than 1.0.0.0.</summary>
        public static readonly string NewAssembly = typeof(object).Assembly.Location;

        public string Root { get; } = Directory.CreateTempSubdirectory("zenrevex-").FullName;

        /// <summary>
        /// Writes an installation: the core executable, its appsettings.json and one module folder
        /// per entry, each holding its module DLL.
        /// </summary>
        public string Installation(string name, string core, params (string Name, string Dll)[] modules)
        {
            string path = Path.Combine(Root, name);
            Directory.CreateDirectory(Path.Combine(path, "Modules"));
            File.Copy(core, Path.Combine(path, "ZenreVex.Core.DataStorage.exe"));
            File.WriteAllText(Path.Combine(path, "appsettings.json"), """{"Modules":{"Path":"Modules"}}""");
            foreach (var module in modules)
            {
                string folder = Directory.CreateDirectory(Path.Combine(path, "Modules", module.Name)).FullName;
                File.Copy(module.Dll, Path.Combine(folder, $"ZenreVex.Modules.{module.Name}.DataStorage.dll"));
            }

            return path;
        }

        public void Dispose() => Directory.Delete(Root, true);
    }
}
