using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyProduct("JalvoNix License Manager")]
[assembly: InternalsVisibleTo("JalvoNix.Desktop.LicenseManager.Tests")]
