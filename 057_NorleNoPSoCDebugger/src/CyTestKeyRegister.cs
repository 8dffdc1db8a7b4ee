/*
 * Supplies a fixed register address and several four-byte values used for protection settings, as
 * static read-only properties with no state and no call order.
 */
using System;

namespace NorleNo.PSoC.Debugger
{
    /// <summary>
    /// Returns keys for protection settings.
    /// </summary>
    public static class CyTestKeyRegister
    {
        // Address for the test key register
        private const uint TEST_KEY_ADDRESS = 0x00050210;

        // 0x00000000 
        private const byte CLEAR_KEY = 0x00;

        // 0xEA7E30A9 
        private const byte TEST_KEY_0 = 0xA9;
        private const byte TEST_KEY_1 = 0x30;
        private const byte TEST_KEY_2 = 0x7E;
        private const byte TEST_KEY_3 = 0xEA;

        // 0x7B0C06DB
        private const byte PORT_ACQUIRE_0 = 0xDB;
        private const byte PORT_ACQUIRE_1 = 0x06;
        private const byte PORT_ACQUIRE_2 = 0x0C;
        private const byte PORT_ACQUIRE_3 = 0x7B;

        // 0xDB6AE5B1
        private const byte DEBUG_KEY_0 = 0xB1;
        private const byte DEBUG_KEY_1 = 0xE5;
        private const byte DEBUG_KEY_2 = 0x6A;
        private const byte DEBUG_KEY_3 = 0xDB;


        public static UInt32 TestKeyAddress
        {
            get { return TEST_KEY_ADDRESS; }
        }

        /// <summary>
        /// Each array property allocates a new array on every read, so a caller that changes the
        /// returned bytes does not change what later reads return.
        /// </summary>
        public static byte[] TestKey
        {
            get { return new byte[] { TEST_KEY_0, TEST_KEY_1, TEST_KEY_2, TEST_KEY_3 }; }
        }

        public static byte[] DebugKey
        {
            get { return new byte[] { DEBUG_KEY_0, DEBUG_KEY_1, DEBUG_KEY_2, DEBUG_KEY_3 }; }
        }

        public static byte[] PortAcquire
        {
            get { return new byte[] { PORT_ACQUIRE_0, PORT_ACQUIRE_1, PORT_ACQUIRE_2, PORT_ACQUIRE_3 }; }
        }

        /// <summary>
        /// Returns four zero bytes, the same length as the other key arrays.
        /// </summary>
        public static byte[] ClearRegister
        {
            get { return new byte[4]; }
        }
    }    
}
