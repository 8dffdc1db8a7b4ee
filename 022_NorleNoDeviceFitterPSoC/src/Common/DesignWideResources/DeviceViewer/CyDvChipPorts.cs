/*
 * Lays out a chip's physical pins as shapes around a package outline for the device viewer, and
 * later marks which of them are used. The constructor sorts pins onto four sides, then sizes and
 * places each one with GetPinLocation. CreatePin builds each shape and reads the chip's IO boxes
 * through m_portNumMap. At the end, the constructor rewrites that map so each port number points
 * to its rank among the sorted ports. UpdateUsed relies on this final map to fetch each pin's IO
 * box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb;


namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    class CyDvChipPorts : CyDvElementContainer<CyPkChip, CyPkIOBox>
    {

        private const int PIN_SIDES = 4;

        /// <summary>
        /// Keyed by package port number. Values stay 0 while the constructor gathers keys; at its
        /// end they become each port's ascending rank.
        /// </summary>
        private Dictionary<int, int> m_portNumMap;

        public CyDvChipPorts(

            CyPkPinModel pinModel,
            CyPkChip chip, 
            RectangleF bounds,
            float pinHeight) : base()
        {

            // CreatePin fills slot idx in layout order, one side after another.
            Elements = new CyDvPinShape[pinModel.PinPackage.Pins.Count];

            m_portNumMap = new Dictionary<int, int>();

            List<CyPin>[] pinSides = new List<CyPin>[] {
                new List<CyPin>(),
                new List<CyPin>(),
                new List<CyPin>(),
                new List<CyPin>()
            };

            int pinNum = 0;
            int pinSidesIdx;

            foreach (CyPin pin in pinModel.PhysicalPins)
            {
                foreach (CyPad pad in pin.Pads)
                {
                    if (pad.Port >= 0 && !m_portNumMap.ContainsKey(pad.Port))
                    {
                        m_portNumMap.Add(pad.Port, 0);
                    }
                }

                // Pin sides are single-bit flags, so log2 turns them into side indices 0 to 3; a
                // result outside that range falls through to the fallbacks below.
                pinSidesIdx = (int)Math.Log((int)pin.Side, 2);

                if (pinSidesIdx >= 0 && pinSidesIdx < PIN_SIDES)
                {
                    pinSides[pinSidesIdx].Add(pin);
                }
                else if (Elements.Length == pinModel.PinPackage.XPins * pinModel.PinPackage.YPins)
                {
                    pinSides[(PIN_SIDES * pin.Number - 1) / Elements.Length].Add(pin);
                }
                else
                {
                    // Otherwise pins go by visiting order in runs of the count divided by four,
                    // rounded up. With 10 pins the run is 3, so positions 0-2, 3-5, 6-8 and 9 land
                    // on sides 0 to 3.
                    pinSides[pinNum / ((Elements.Length + (PIN_SIDES-1)) / PIN_SIDES)].Add(pin);
                }

                pinNum++;
            }

            float pinSize;
            float pinSpacing;
            float pinMargin = 2.0f * (pinHeight + 30.0f);

            pinNum = 0;

            for (int sideIdx = 0; sideIdx < pinSides.Length; sideIdx++)
            {
                List<CyPin> pins = pinSides[sideIdx];
                // Sorting by number makes positions along each side follow pin numbering.
                pins.Sort(delegate(CyPin p1, CyPin p2) { return p1.Number.CompareTo(p2.Number); });

                int pinSideIdx = 0;
                foreach (CyPin pin in pins)
                {
                    CyPinLocation side = (CyPinLocation)(1 << sideIdx);

                    // Each pin gets an equal share of the side length left after the margin,
                    // capped at pinHeight. For example, height 1000 and pinHeight 20 give a margin
                    // of 100, so 30 pins get min(900/30, 20) = 20.
                    pinSize = ((side == CyPinLocation.EAST || side == CyPinLocation.WEST) ?
                            (bounds.Height - pinMargin) / pins.Count :
                            (bounds.Width - pinMargin) / pins.Count);
                    pinSize = Math.Min(pinSize, pinHeight);

                    // The leftover length is spread over the gaps between pins: (1000 - (100 +
                    // 30*20)) / 29 ≈ 10.34 in the example above.
                    pinSpacing = ((side == CyPinLocation.EAST || side == CyPinLocation.WEST) ? 
                        (bounds.Height - (pinMargin + pins.Count * pinSize)) / (pins.Count - 1) : 
                        (bounds.Width - (pinMargin + pins.Count * pinSize)) / (pins.Count - 1));

                    RectangleF pinBounds = GetPinLocation(side, pinSideIdx, bounds, pinSize, pinSpacing);

                    CreatePin(chip, pin, side, pinBounds, pinNum++);

                    pinSideIdx++;
                }
            }

            //Assign port indexes.
            {
                // Sparse port numbers become consecutive chip port indices, so ports 0, 2 and 12
                // map to 0, 1 and 2.
                List<int> ports = new List<int>(m_portNumMap.Keys);
                ports.Sort();

                m_portNumMap = new Dictionary<int, int>();
                for (int i = 0; i < ports.Count; i++)
                {
                    m_portNumMap.Add(ports[i], i);
                }
            }
        }

        private static RectangleF GetPinLocation(CyPinLocation side, int idx, RectangleF fullBounds, float pinSize, float pinSpacing)
        {
            // Offset along the side starts at 105 and advances by size plus spacing per pin. NORTH
            // and EAST count from the right and bottom edges, SOUTH and WEST from the left and
            // top. Every shape is 75 deep.
            float x = 105.0f + idx * (pinSize + pinSpacing);

            switch (side)
            {
                case CyPinLocation.NORTH:
                    return new RectangleF(fullBounds.Right - x - pinSize, fullBounds.Y, pinSize, 75.0f);
                case CyPinLocation.SOUTH:
                    return new RectangleF(fullBounds.X + x, fullBounds.Bottom - 75.0f, pinSize, 75.0f);
                case CyPinLocation.EAST:
                    return new RectangleF(fullBounds.Right - 75.0f, fullBounds.Bottom - x - pinSize, 75.0f, pinSize);
                case CyPinLocation.WEST:
                    return new RectangleF(fullBounds.Left, fullBounds.Y + x, 75.0f, pinSize);
            }

            // Any side value other than the four flags gets an empty rectangle.
            return RectangleF.Empty;
        }

        private void CreatePin(
            CyPkChip chip, 
            CyPin pin, 
            CyPinLocation pinSide, 
            RectangleF bounds,
            int idx)
        {
            // The set keeps each IO kind label once, even when several pads share it; each pad
            // adds only its first matching kind.
            HashSet<String> pinNameSet = new HashSet<String>();
            int portNum = -1;
            int pinNum = -1;
            int jackCount = 0;

            foreach (CyPad pad in pin.Pads)
            {
                if (pad.IsOVTIO)
                {
                    pinNameSet.Add("OVT IO");
                }
                else if (pad.IsGPIO)
                {
                    pinNameSet.Add("GPIO");
                }
                else if (pad.IsSIO)
                {
                    pinNameSet.Add("SIO");
                }
                else if (pad.IsUSBIO)
                {
                    pinNameSet.Add("USB IO");
                }

                // we only care if there is a port to care the io cell and we should only see one
                if (pad.IsPortPin)
                {
                    CyPkIOPort port = chip.GetPortAt(m_portNumMap[pad.Port]);
                    CyPkIOBox io = port.GetIo(pad.PortPin);

                    // Jack counts add up over every port pad, but only the first port pad sets the
                    // shape's port and pin numbers.
                    jackCount += io.OwnedJackCount;
                    if (portNum == -1)
                    {
                        portNum = pad.Port;
                        pinNum = pad.PortPin;
                    }
                }
                
            }

            // Labels are joined with slashes and followed by the pin name; with no labels the name
            // starts with a space.
            String pinName = string.Join("/", pinNameSet) + " " + pin.Name;

            // portNum stays -1 when no pad is a port pin, and UpdateUsed skips such shapes.
            Elements[idx] = new CyDvPinShape(pinName, portNum, pinNum, pin.Number, jackCount, pinSide, bounds);
        }

        public override void UpdateUsed(CyPkChip chip, ref SortedDictionary<String, CyNetInfo> nets) 
        {
            foreach (CyDvElementShape<CyPkIOBox> ele in Elements)
            {
                CyDvPinShape pinShape = (CyDvPinShape)ele;

                // not every GPIO has a port and pin
                if (pinShape.PortNumber < 0)
                    continue;

                // The ranked map turns the package port into a chip port index before the pin's IO
                // box is passed to the shape with the nets.
                CyPkIOPort port = chip.GetPortAt(m_portNumMap[pinShape.PortNumber]);
                pinShape.UpdateUsed(port.GetIo(pinShape.PinNumber), ref nets);

            }
        }
    }
}
