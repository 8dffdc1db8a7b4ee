/*
 * Defines two event-argument types that carry a selection action: one names the sensor involved,
 * the other the receive and transmit indices of a matrix-button node. Action has a private setter,
 * so only the full constructors set it, and the parameterless ones leave it at its default.
 */
using System;

namespace CapSense.Tuner
{
    #region Class CySensorEventArgs

    public class CySensorEventArgs : EventArgs
    {
        #region Public Properties

        public CySensor Sensor { get; set; }
        public CyESensorSelectAction Action { get; private set; }

        #endregion Public Properties

        #region Constructor/Destructor

        public CySensorEventArgs()
        {
        }

        /// <summary>
        /// CySensorControl raises this on every mouse down, passing its sensor with the
        /// WidgetControl action.
        /// </summary>
        public CySensorEventArgs(CySensor sensor, CyESensorSelectAction action)
        {
            Sensor = sensor;
            Action = action;            
        }

        #endregion Constructor/Destructor
    }

    #endregion Class CySensorEventArgs

    #region Class CyMatrixButtonNodeEventArgs

    public class CyMatrixButtonNodeEventArgs : EventArgs
    {
        #region Public Properties

        public int RxIndex { get; set; }
        public int TxIndex { get; set; }        
        public CyESensorSelectAction Action { get; private set; }

        #endregion Public Properties

        #region Constructor/Destructor

        public CyMatrixButtonNodeEventArgs()
        {
        }

        public CyMatrixButtonNodeEventArgs(int rxIndex, int txIndex, CyESensorSelectAction action)
        {
            RxIndex = rxIndex;
            TxIndex = txIndex;
            Action = action;
        }

        #endregion Constructor/Destructor
    }

    #endregion Class CyMatrixButtonNodeEventArgs
}
