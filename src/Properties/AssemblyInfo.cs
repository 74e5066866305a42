using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("GPS Viewer")]
[assembly: AssemblyVersion("1.0.2.0")]
[assembly: InternalsVisibleTo("GPS_Viewer.Tests")]
