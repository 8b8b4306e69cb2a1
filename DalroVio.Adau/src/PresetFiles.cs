namespace DalroVio.Adau
{
    /// <summary>
    /// The three SigmaStudio export files a preset is built from.
    /// </summary>
    public class PresetFiles
    {
        public PresetFiles(string programFilePath, string parametersFilePath, string registersFilePath)
        {
            ProgramFilePath = programFilePath;
            ParametersFilePath = parametersFilePath;
            RegistersFilePath = registersFilePath;
        }

        /// <summary>
        /// The *_IC_1.h file: DSP model, program, parameters and registers.
        /// </summary>
        public string ProgramFilePath { get; }

        /// <summary>
        /// The *_IC_1_PARAM.h file: the parameter defines the definition table is built from.
        /// </summary>
        public string ParametersFilePath { get; }

        /// <summary>
        /// The *_IC_1_REG.h file.
        /// </summary>
        public string RegistersFilePath { get; }
    }
}
