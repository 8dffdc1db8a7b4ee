/*
 * Exception that carries the CyRegister whose value could not be converted to the requested type.
 */
using System;

namespace CapSense_P4_v3_0.RegisterMap
{
    public class CyRegisterValueException : Exception
    {
        public CyRegister Reg { get; private set; }

        public CyRegisterValueException(CyRegister reg)
        {
            this.Reg = reg;
        }
    }
}
