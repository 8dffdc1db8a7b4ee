/*
 * Marker attribute with no members; it carries no data.
 */
using System;

namespace NorleNo.Extensions.Gde
{
    public class CyCompDevCustomizerAttribute : Attribute
    {
    }
}
