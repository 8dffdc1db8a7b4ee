using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using PP_COM_Wrapper;
using PP_Accessor;

namespace PP_PC_Wrapper
{
    //com pool is used to promote safe access of the same programmer 
    //from various threads - if thread 1 uses a programmer, then
    //thread2 should get a new instance of a programmer via RequestCOM

    static class CyPPCOM_Pool
    {
        /// <summary>
        /// Pairs one programmer object with a flag telling whether some caller currently holds it.
        /// </summary>
        private class CyComStatus
        {
            public PSoCProgrammerCOM_ObjectClass pp;
            public bool IsBusy;
            
            public CyComStatus()
            {
                IsBusy = false;
                pp = null;
            }
        }
        /// <summary>
        /// Stays null until Initialize runs, and Finalize sets it back to null.
        /// </summary>
        private static List<CyComStatus> m_comList = null;
        private static readonly object m_lock = new object();

        //initialization sets the initial number of programmers in pool
        public static bool Initialize( int number )
        {
            try
            {
                m_comList = new List<CyComStatus>();

                for ( int i=0; i<number; i++ )
                {
                    CyComStatus comStatus = new CyComStatus { IsBusy = false, 
                                                              pp = new PSoCProgrammerCOM_ObjectClass() };
                    m_comList.Add( comStatus );
                }
            }
            catch
            {
                return false;
            }

            return true;
        }


        //various threads request c++ COM-organized programmers
        public static bool RequestCOM( ref PSoCProgrammerCOM_ObjectClass pp )
        {
            // The lock keeps two threads from taking the same free entry.
            lock ( m_lock )
            {
                bool foundPP = false;

                for ( int i=0; i<m_comList.Count; i++ )
                {
                    if ( !m_comList[i].IsBusy ) 
                    {
                        pp = m_comList[i].pp;
                        m_comList[i].IsBusy = true;
                        foundPP = true;
                        break;
                    }
                }

                // if no free programmer found - create a new one
                if ( !foundPP ) 
                {    
                    // The pool grows without limit, and a new object is marked busy at once so no
                    // one else receives it.
                    pp = new PSoCProgrammerCOM_ObjectClass(); 
                    CyComStatus comStatus = new CyComStatus { IsBusy = true, pp = pp };
                    m_comList.Add( comStatus );
                }

                // Always true, because a programmer is either reused or created.
                return true;
            }
        }
        


        //releasing the programmer back to the pool for reuse
        public static bool ReleaseCOM( PSoCProgrammerCOM_ObjectClass pp )
        {
            lock ( m_lock )
            {
                for ( int i=0; i<m_comList.Count; i++ )
                {
                    // Matches by reference, so only an object handed out by this pool can be
                    // released.
                    if ( pp == m_comList[i].pp && m_comList[i].IsBusy )
                    {
                        m_comList[i].IsBusy = false;
                        return true;
                    }
                }

                // False when the object is unknown to the pool or was already released.
                return false;
            }
        }

        public static bool Finalize() 
        {
            // Takes no lock, so it should run only after every caller has released its programmer.
            for ( int i = 0; i < m_comList.Count; i++ )
            {
                Marshal.ReleaseComObject( m_comList[i].pp );
                m_comList[i].pp = null;
            }

            m_comList = null; 

            // Forces a full collection so the released COM objects are cleaned up now.
            GC.GetTotalMemory( true );

            return true;
        }



    }
}
