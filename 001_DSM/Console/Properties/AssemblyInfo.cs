using System.Runtime.CompilerServices;

// The tests reach the console form's commands.
[assembly: InternalsVisibleTo("DSM.Tests")]
