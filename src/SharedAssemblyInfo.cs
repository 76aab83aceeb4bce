using System.Reflection;
//Versionning for all projects

[assembly: AssemblyDescription("Obbelix Altavex")]
[assembly: AssemblyProduct("Altavex")]
[assembly: AssemblyCopyright("Dradavex")]
[assembly: AssemblyVersion("1.8.8.27256")]
[assembly: AssemblyFileVersion("1.8.8.27256")]
