// Written from its callers (absent from the first commit): the phases a fitter front end announces on its output
// as it enters each (022's SellaNia and CyP3Fit, 033's CyFmFitter); a name ends in "..." while the phase runs.
namespace NorleNo.Device.FitLib.Tools
{
    /// <summary>
    /// Pairs a build phase with the text shown for it; the name is the object's only state and is
    /// given at construction.
    /// </summary>
    public class CyBuildPhaseData
    {
        /// <summary>
        /// The name is stored as given, null or empty included, since the constructor does no
        /// check.
        /// </summary>
        public CyBuildPhaseData(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Only the constructor sets this, so a phase's name stays fixed for the object's life.
        /// </summary>
        public string Name { get; private set; }
    }

    /// <summary>
    /// Holds one shared, readonly instance per build phase, so every user of a given field gets the
    /// same object and name; the class is static and cannot be instantiated.
    /// </summary>
    public static class CyFitterFrontEnd
    {
        /// <summary>
        /// Each name here ends in "...", with the ellipsis part of the stored text, so printing
        /// Name shows it exactly as written.
        /// </summary>
        public static readonly CyBuildPhaseData PHASE_HDL_GENERATION = new CyBuildPhaseData("HDL Generation...");
        public static readonly CyBuildPhaseData PHASE_SYNTHESIS = new CyBuildPhaseData("Synthesis...");
        public static readonly CyBuildPhaseData PHASE_ELABORATION = new CyBuildPhaseData("Elaboration...");
        public static readonly CyBuildPhaseData PHASE_TECH_MAPPING = new CyBuildPhaseData("Tech Mapping...");
        public static readonly CyBuildPhaseData PHASE_ANALOG_PLACEMENT = new CyBuildPhaseData("Analog Placement...");
        public static readonly CyBuildPhaseData PHASE_ANALOG_ROUTING = new CyBuildPhaseData("Analog Routing...");
        public static readonly CyBuildPhaseData PHASE_ANALOG_CODE_GEN = new CyBuildPhaseData("Analog Code Generation...");
        public static readonly CyBuildPhaseData PHASE_DIGITAL_PLACEMENT = new CyBuildPhaseData("Digital Placement...");
        public static readonly CyBuildPhaseData PHASE_DIGITAL_ROUTING = new CyBuildPhaseData("Digital Routing...");
        public static readonly CyBuildPhaseData PHASE_BITSTREAM_GENERATION = new CyBuildPhaseData("Bitstream Generation...");
        public static readonly CyBuildPhaseData PHASE_BITSTREAM_VERIFICATION = new CyBuildPhaseData("Bitstream Verification...");
        public static readonly CyBuildPhaseData PHASE_STATIC_TIMING_ANALYSIS = new CyBuildPhaseData("Static timing analysis...");
        public static readonly CyBuildPhaseData PHASE_API_GENERATION = new CyBuildPhaseData("API Generation...");
        public static readonly CyBuildPhaseData PHASE_DEP_GENERATION = new CyBuildPhaseData("Dependency Generation...");
        public static readonly CyBuildPhaseData PHASE_CLEANUP = new CyBuildPhaseData("Cleanup...");
    }
}
