/*
 * Serializable channel data that holds the pipe name copied from a PipeServerChannel when it is
 * constructed.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Net.Sockets;

namespace NET.Remoting
{
	[Serializable]
	class PipeChannelData
    {
		private String m_pipeName;
		
		internal PipeChannelData(PipeServerChannel server)
		{
			m_pipeName = server.PipeName;
		}

        internal String PipeName
        {
            get {return m_pipeName;}
        }
	}
}
