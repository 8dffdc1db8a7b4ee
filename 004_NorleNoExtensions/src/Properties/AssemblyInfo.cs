using System.Runtime.CompilerServices;

// The IDE registers the installed-tools lookup (CyCustUtils.GetInstalledToolsDelegate) from its
// symbol and schematic factory.
[assembly: InternalsVisibleTo("NorleNo.Common.Db.GarreTec")]
[assembly: InternalsVisibleTo("Tests")]
