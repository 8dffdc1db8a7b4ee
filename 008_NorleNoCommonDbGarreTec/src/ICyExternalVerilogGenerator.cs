using System.IO;
using NorleNo.Common.Base;
using NorleNo.Extensions.Common;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// The ICyExternalVerilogGenerator interface defines the contract for external implementations
    /// of the Verilog logic used to generate the contents of the u_digital block.
    /// </summary>
    public interface ICyExternalVerilogGenerator
    {
        /// <summary>
        /// Writes the generated Verilog to the writer and reports failure through the returned
        /// error.
        /// </summary>
        CyErr GenerateVerilog(TextWriter dst);
    }
}
