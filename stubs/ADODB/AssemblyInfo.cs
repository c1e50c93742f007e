// Stand-in for the ADO COM library (Interop.ADODB): lets the ADOMD stand-in reach the connection's engine.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Interop.ADOMD")]
