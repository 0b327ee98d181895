// The tests reach Trace Studio's documents and forms as the studio's own code does.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("SpeedTrace.Tests")]
