using System.Reflection;

[assembly: AssemblyProduct("AppUpdate")]
[assembly: AssemblyCompany("Sample Vendor")]
[assembly: AssemblyCopyright("Copyright © 2012 by Sample Vendor")]
[assembly: AssemblyVersion("4.1.1.0")]
[assembly: AssemblyFileVersion("4.1.1.0")]
