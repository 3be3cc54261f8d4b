// Stand-in for the SciCom serial port component, with only what the client calls. Mono's
// SerialPort can't open a pseudo-terminal and never raises DataReceived, so this reads the
// port's device path as a stream on a reader thread. The line settings are taken, not applied:
// the device (or the pseudo-terminal standing in for it) is set up outside the program.
using System;
using System.IO;
using System.Threading;

namespace SciCom
{
    public class PortController
    {
        public enum StopBitsValue
        {
            One,
            OnePAR,
            Two
        }

        public enum ParityValue
        {
            None,
            Odd,
            Even,
            Mark,
            Space
        }

        /// <summary>
        /// Raised on the reader thread with the bytes of each read.
        /// </summary>
        public event Action<byte[]> DataReceived;

        private FileStream m_stream = null;

        /// <summary>
        /// Throws when the port can't be opened. The line settings are taken and not applied.
        /// </summary>
        public void Open(string strPortName, int nBaudRate, short nDataBits, StopBitsValue eStopBits, ParityValue eParity)
        {
            FileStream stream = new FileStream(strPortName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            m_stream = stream;
            Thread thrd = new Thread(delegate () { readPort(stream); });
            thrd.IsBackground = true;
            thrd.Start();
        }

        public void Close()
        {
            if (m_stream != null)
            {
                m_stream.Dispose();
                m_stream = null;
            }
        }

        private void readPort(FileStream stream)
        {
            byte[] buffer = new byte[256];
            try
            {
                int nRead;
                while ((nRead = stream.Read(buffer, 0, buffer.Length)) > 0 && stream == m_stream)
                {
                    byte[] data = new byte[nRead];
                    Array.Copy(buffer, data, nRead);
                    Action<byte[]> handler = DataReceived;
                    if (handler != null)
                    {
                        handler(data);
                    }
                }
            }
            catch (Exception)
            {
                // The stream was closed under the read.
            }
        }
    }
}
