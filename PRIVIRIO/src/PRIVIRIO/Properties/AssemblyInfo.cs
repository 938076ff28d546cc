using System.Runtime.CompilerServices;

// The balance screen's view models and the agreement loader are internal: the tests run them.
[assembly: InternalsVisibleTo("PRIVIRIO.Tests")]
