/*
 * Orders two objects by one property read through a PropertyDescriptor, ascending or descending.
 * When y's value is comparable, x's value's CompareTo decides. Otherwise values that Equals
 * reports equal give 0, and the rest compare x's string form against y.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DFB_v1_30
{
    public class CyPropertyComparer<T> : IComparer<T>
    {
        private PropertyDescriptor m_property;
        private ListSortDirection m_direction;

        public CyPropertyComparer(PropertyDescriptor property, ListSortDirection direction)
        {
            m_property = property;
            m_direction = direction;
        }

        #region IComparer<T> Members

        /// <summary>
        /// Returns 0 when no property is set or when any read or comparison throws, for example on
        /// a null x value, so such pairs count as equal.
        /// </summary>
        public int Compare(T xValue, T yValue)
        {
            if (m_property == null)
            {
                return 0;
            }

            try
            {
                object objY = m_property.GetValue(yValue);

                if (objY is IComparable)
                {
                    IComparable componentX = m_property.GetValue(xValue) as IComparable;
                    // The sign is flipped for descending order.
                    return componentX.CompareTo(objY) *
                                   (m_direction == ListSortDirection.Ascending ? 1 : -1);
                }
                else
                {
                    object direccion1 = m_property.GetValue(xValue);
                    if (direccion1.Equals(objY))
                    {
                        return 0;
                    }
                    else
                    {
                        return direccion1.ToString().CompareTo(objY) *
                            (m_direction == ListSortDirection.Ascending ? 1 : -1);
                    }

                }
            }
            catch
            {
            }

            return 0;
        }

        #endregion
    }
}
