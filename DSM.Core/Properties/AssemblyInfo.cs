using System.Runtime.CompilerServices;

// The wizard's pages read the setting names from DSM.Core's resources.
[assembly: InternalsVisibleTo("DSM.Wizard.DLL")]
