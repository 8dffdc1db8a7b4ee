/*
 * Holds one second-order filter section as six coefficients: three numerator terms (A0–A2) and
 * three denominator terms (B0–B2). DumpSettings copies them into a string map under the keys
 * Num0–Num2 and Den0–Den2, and LoadSettings reads the same keys back.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace SwitchedCapFilter_v1_10
{
    public struct CyFILTBiquadSection
    {
        double m_coeff_a0;
        double m_coeff_a1;
        double m_coeff_a2;
        double m_coeff_b0;
        double m_coeff_b1;
        double m_coeff_b2;

        public double A0 { get { return m_coeff_a0; } set { m_coeff_a0 = value; } }
        public double A1 { get { return m_coeff_a1; } set { m_coeff_a1 = value; } }
        public double A2 { get { return m_coeff_a2; } set { m_coeff_a2 = value; } }
        public double B0 { get { return m_coeff_b0; } set { m_coeff_b0 = value; } }
        public double B1 { get { return m_coeff_b1; } set { m_coeff_b1 = value; } }
        public double B2 { get { return m_coeff_b2; } set { m_coeff_b2 = value; } }

        /// <summary>
        /// No b0 parameter is taken, so B0 is fixed at 1 and a section built here has a leading
        /// denominator term of 1. A later LoadSettings may replace it with any stored Den0 value.
        /// </summary>
        public CyFILTBiquadSection(double a0, double a1, double a2, double b1, double b2)
        {
            m_coeff_a0 = a0;
            m_coeff_a1 = a1;
            m_coeff_a2 = a2;
            m_coeff_b0 = 1;
            m_coeff_b1 = b1;
            m_coeff_b2 = b2;
        }

        public Dictionary<string, string> DumpSettings()
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            map["Num0"] = m_coeff_a0.ToString();
            map["Num1"] = m_coeff_a1.ToString();
            map["Num2"] = m_coeff_a2.ToString();
            map["Den0"] = m_coeff_b0.ToString();
            map["Den1"] = m_coeff_b1.ToString();
            map["Den2"] = m_coeff_b2.ToString();
            return map;
        }

        public void LoadSettings( Dictionary<string, string> coeffMap )
        {
            m_coeff_a0 = Convert.ToDouble(coeffMap["Num0"]);
            m_coeff_a1 = Convert.ToDouble(coeffMap["Num1"]);
            m_coeff_a2 = Convert.ToDouble(coeffMap["Num2"]);
            m_coeff_b0 = Convert.ToDouble(coeffMap["Den0"]);
            m_coeff_b1 = Convert.ToDouble(coeffMap["Den1"]);
            m_coeff_b2 = Convert.ToDouble(coeffMap["Den2"]);
        }
    }
}
