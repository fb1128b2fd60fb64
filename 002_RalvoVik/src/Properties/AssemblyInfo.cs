using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("RalvoVik.Tests")]
