using System.Reflection;
using System.Runtime.CompilerServices;

// Application.ProductName: the licence's EULA and update message name the product as its About box does.
[assembly: AssemblyProduct("DSM")]

// The tests reach the console form's commands.
[assembly: InternalsVisibleTo("DSM.Tests")]
