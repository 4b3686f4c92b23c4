using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NortaRa.Tests")]
