// 026 sets a parameter's expression (CyParam.Expression's internal setter), as the schematic's automation does.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NorleNo.Gde")]
