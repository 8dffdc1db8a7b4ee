namespace LIN_v5_0
{
       /// <summary>
        /// Specifies the drag-and-drop result for a signal.
        /// </summary>
        public enum SignalDropResults
        {
            /// <summary>
            /// The drop was successful
            /// </summary>
            Ok,
            /// <summary>
            /// This is not in use any more since we drag an inpact on the data-frame itself.
            /// </summary>
            ErrUnknownObject,
            /// <summary>
            /// The signal that you are trying to drop does not fit in the selected empty bytes.
            /// </summary>
            ErrOutOfFrame,
            /// <summary>
            /// The place where you are trying to drop the signal is not free.
            /// </summary>
            ErrPlaceIsNotFree,
            /// <summary>
            /// There isn't enough room from drop point and top limit.
            /// </summary>
            ErrReachedEndOfFrame,
            /// <summary>
            /// There isn't enough room from drop point and top lower signals.
            /// </summary>
            ErrDoesntFitBetweenNeighbours,
            /// <summary>
            /// Due to current signal lengeths only byte aligned signals are allowed.
            /// </summary>
            ErrByteArrayMustBeByteAligned,
            /// <summary>
            /// There already is a signal with the same name in this data-frame.
            /// </summary>
            ErrDupSignalsNamesInDataFrame,
            /// <summary>
            /// There is already a signal with the same name over a non publish node.
            /// </summary>
            ErrDupSignalsOverNonPublishFrame,
            /// <summary>
            /// The signal that you are dragging does not fit the drop frame's direction.
            /// </summary>
            ErrNotAllowedFrameDirection
        };
}
