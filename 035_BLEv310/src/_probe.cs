namespace NorleNo.Internal { class _p{} } namespace NorleNo.Internal.Xml { class _p{} } namespace NorleNo.Internal.Expressions { class _p{} }
namespace NorleNo.Extensions.Catalog { class _p{} } namespace NorleNo.Extensions.CyEditorComponent { class _p{} } namespace NorleNo.Extensions.CyMapping { class _p{} }
namespace NorleNo.Extensions.CyParameterTypes { class _p{} } namespace NorleNo.Extensions.CyPartGeneration { class _p{} } namespace NorleNo.Extensions.DRCProvider { class _p{} }
namespace NorleNo.Extensions.BLEWizard { class _p{} } namespace NorleNo.Extensions.CyWizard { class _p{} } namespace NorleNo.Extensions.Generators { class _p{} }
namespace NorleNo.Extensions.TestingFramework { class _p{} } namespace NorleNo.Extensions.SystemDiagram { class _p{} } namespace NorleNo.Extensions.PackageManifest { class _p{} }
namespace NorleNo.Extensions.Project { class _p{} } namespace NorleNo.Extensions.ResourceManager { class _p{} } namespace NorleNo.Extensions.Gde.Controls { class _p{} }
namespace CydsExtensions { class _p{} } namespace NorleNo.UI.Common { class _p{} } namespace NorleNo.Common.Address.Constants { class _p{} }
namespace BLE_v3_10.Resources { class _p{} } namespace BLE_v3_10.Generated { class _p{} } namespace BLE_v3_10.Controls.Dialogs { class _p{} } namespace BLE_v3_10.Controls.Editors { class _p{} } namespace BLE_v3_10.Dlg { class _p{} }
