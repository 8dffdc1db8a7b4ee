namespace CapSense
{
    /// <summary>
    /// Defines gesture tab names
    /// </summary>
    public enum CyEGestureGroupId
    {
        /// <summary>
        /// These values identify the gesture tabs. Changing them alters which group a stored or
        /// indexed value refers to.
        /// </summary>
        Click = 0,
        OneFingerScroll = 1,
        TwoFingerScroll = 2,
        OneFingerFlick = 3,
        OneFingerEdgeSwipe = 4,
        TwoFingerZoom = 5,
        OneFingerRotate = 6
    }

    /// <summary>
    /// The defenition of the supported gesture events.
    /// </summary>
    public enum CyEGestureId
    {
        /// <summary>
        /// No action
        /// </summary>
        NoGesture = 0x00,
        /// <summary>
        /// SINGLE-CLICK 
        /// </summary>
        SingleClick = 0x20,
        /// <summary>
        /// DOUBLE - CLICK response
        /// </summary>
        DoubleClick = 0x22,
        /// <summary>
        /// CLICK - AND - DRAG response
        /// </summary>
        ClickAndDrag = 0x24, 
        /// <summary>
        /// TWO - FINGER CLICK response
        /// </summary>
        TwoFingerClick = 0x40,
        /// <summary>
        /// ZOOM IN response
        /// </summary>
        ZoomIn = 0x48,
        /// <summary>
        /// ZOOM OUT response
        /// </summary>
        ZoomOut = 0x49,
        /// <summary>
        /// One-FINGER SCROLL (North direction) reponse
        /// </summary>
        OneFingerScrollNorth = 0xC0,
        /// <summary>
        /// One-FINGER SCROLL (East direction) reponse
        /// </summary>
        OneFingerScrollEast = 0xC6,
        /// <summary>
        /// One-FINGER SCROLL (South direction) reponse
        /// </summary>
        OneFingerScrollSouth = 0xC2,
        /// <summary>
        /// One-FINGER SCROLL (West direction) reponse
        /// </summary>
        OneFingerScrollWest = 0xC4,
        /// <summary>
        /// TWO - FINGER SCROLL (North direction) reponse
        /// </summary>
        TwoFingerScrollNorth = 0xC8,
        /// <summary>
        /// TWO - FINGER SCROLL (East direction) reponse
        /// </summary>
        TwoFingerScrollEast = 0xCE,
        /// <summary>
        /// TWO - FINGER SCROLL (South direction) reponse
        /// </summary>
        TwoFingerScrollSouth = 0xCA,
        /// <summary>
        /// TWO - FINGER SCROLL (West direction) reponse
        /// </summary>
        TwoFingerScrollWest = 0xCC,
        /// <summary>
        /// INERTIAL ONE-FINGER SCROLL (North direction) reponse
        /// </summary>
        InertialOneFingerScrollNorth = 0xB0,
        /// <summary>
        /// INERTIAL ONE-FINGER SCROLL (East direction) reponse
        /// </summary>
        InertialOneFingerScrollEast = 0xB6,
        /// <summary>
        /// INERTIAL ONE-FINGER SCROLL (South direction) reponse
        /// </summary>
        InertialOneFingerScrollSouth = 0xB2,
        /// <summary>
        /// INERTIAL ONE-FINGER SCROLL (West direction) reponse
        /// </summary>
        InertialOneFingerScrollWest = 0xB4,
        /// <summary>
        /// INERTIAL TWO-FINGER SCROLL (North direction) reponse
        /// </summary>
        InertialTwoFingerScrollNorth = 0xB8,
        /// <summary>
        /// INERTIAL TWO-FINGER SCROLL (East direction) reponse
        /// </summary>
        InertialTwoFingerScrollEast = 0xBE,
        /// <summary>
        /// INERTIAL TWO-FINGER SCROLL (South direction) reponse
        /// </summary>
        InertialTwoFingerScrollSouth = 0xBA,
        /// <summary>
        /// INERTIAL TWO-FINGER SCROLL (West direction) reponse
        /// </summary>
        InertialTwoFingerScrollWest = 0xBC,
        /// <summary>
        /// Edge Swipe at the LEFT EDGE reponse
        /// </summary>
        LeftEdgeSwipe = 0xA0,
        /// <summary>
        /// Edge Swipe at the RIGHT EDGE reponse
        /// </summary>
        RightEdgeSwipe = 0xA2,
        /// <summary>
        /// Edge Swipe at the TOP EDGE reponse
        /// </summary>
        TopEdgeSwipe = 0xA4,
        /// <summary>
        /// Edge Swipe at the BOTTOM EDGE reponse
        /// </summary>
        BottomEdgeSwipe = 0xA6,
        /// <summary>
        /// One - FINGER FLICK (north direction) response
        /// </summary>
        FlickNorth = 0x50,
        /// <summary>
        /// One - FINGER FLICK (north-east direction) response
        /// </summary>
        FlickNorthEast = 0x52,
        /// <summary>
        /// One - FINGER FLICK (east direction) response
        /// </summary>
        FlickEast = 0x54,
        /// <summary>
        /// One - FINGER FLICK (south-east direction) response
        /// </summary>
        FlickSouthEast = 0x56,
        /// <summary>
        /// One - FINGER FLICK (south direction) response
        /// </summary>
        FlickSouth = 0x58,
        /// <summary>
        /// One - FINGER FLICK (south-west direction) response
        /// </summary>
        FlickSouthWest = 0x5A,
        /// <summary>
        /// One - FINGER FLICK (west direction) response
        /// </summary>
        FlickWest = 0x5C,
        /// <summary>
        /// One - FINGER FLICK (north-west direction) response
        /// </summary>
        FlickNorthWest = 0x5E,
        /// <summary>
        /// TOUCH-DOWN reponse
        /// </summary>
        TouchDown = 0x2F,
        /// <summary>
        /// LIFT-OFF reponse
        /// </summary>
        LiftOff = 0x4F,
        /// <summary>
        /// ONE - FINGER CLOCKWISE ROTATE response
        /// </summary>
        RotateCW = 0x28,
        /// <summary>
        /// ONE - FINGER COUNTER CLOCKWISE ROTATE response
        /// </summary>
        RotateCCW = 0x29,
        /// <summary>
        /// Unrecognized gesture or current gesture processing is incomplete.
        /// </summary>
        UnrecognizedGesture = 0xFE,
        /// <summary>
        /// Invalid host write parameters.
        /// </summary>
        NonValidParameter = 0xFF
    }
}
