// Stand-in for ADOMD.NET (Microsoft.AnalysisServices.AdomdClient): lets the AMO stand-in share the database store.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Microsoft.AnalysisServices")]
