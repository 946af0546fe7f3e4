using System.Runtime.CompilerServices;

// The tests reach the internal forms.
[assembly: InternalsVisibleTo("DSM.Tests")]
