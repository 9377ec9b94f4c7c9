using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("AppUpdate.Tests")]
