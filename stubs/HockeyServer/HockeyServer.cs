// Stand-in for the score bug graphics server, a renderer that is not part of this project. It
// publishes an IHockeyRemote at http://<IP Address>:<Port>/HockeyServer, from the Network section
// of the client's settings.ini, and prints each call it gets. A property reads back what was last
// set. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Threading;
using HockeyRemote;
using MineRia;

namespace HockeyServer
{
    public class HockeyServer : MarshalByRefObject, IHockeyRemote
    {
        private Dictionary<string, object> m_values = new Dictionary<string, object>();

        static void Main()
        {
            Globals.ReadInitPreferences();
            Publish(Globals.IPaddress, Globals.Port);
            Console.WriteLine("HockeyServer at http://" + Globals.IPaddress + ":" + Globals.Port.ToString() + "/HockeyServer");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Registers a channel of its own on the port, bound to the address, and publishes a new
        /// server there.
        /// </summary>
        public static HockeyServer Publish(string strIPaddress, int nPort)
        {
            Hashtable props = new Hashtable();
            props["name"] = "HockeyServer";
            props["port"] = nPort;
            props["bindTo"] = strIPaddress;
            ChannelServices.RegisterChannel(new HttpChannel(props, null, null), false);

            HockeyServer server = new HockeyServer();
            RemotingServices.Marshal(server, "HockeyServer");
            return server;
        }

        /// <summary>
        /// The server lives as long as the program.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        private T get<T>([CallerMemberName] string strName = "")
        {
            object value;
            return m_values.TryGetValue(strName, out value) ? (T)value : default(T);
        }

        private void set(object value, [CallerMemberName] string strName = "")
        {
            m_values[strName] = value;
            Console.WriteLine(strName + " = " + value);
        }

        public bool Open(int nVersion, string strClientID, ref string strErrMsg)
        {
            Console.WriteLine("Open(" + nVersion.ToString() + ", \"" + strClientID + "\")");
            return true;
        }

        public bool Close(string strClientID)
        {
            Console.WriteLine("Close(\"" + strClientID + "\")");
            return true;
        }

        public void BugOn(bool bWait)
        {
            Console.WriteLine("BugOn(" + bWait.ToString() + ")");
        }

        public void BugOff()
        {
            Console.WriteLine("BugOff()");
        }

        public void Refresh(bool bWait)
        {
            Console.WriteLine("Refresh(" + bWait.ToString() + ")");
        }

        public string league
        {
            get { return get<string>(); }
            set { set(value); }
        }

        public string leagueLogo
        {
            get { return get<string>(); }
            set { set(value); }
        }

        public bool animateOff
        {
            get { return get<bool>(); }
            set { set(value); }
        }

        public bool clockCountUp
        {
            get { return get<bool>(); }
            set { set(value); }
        }

        public string vteam
        {
            get { return get<string>(); }
            set { set(value); }
        }

        public string vteamFull
        {
            get { return get<string>(); }
            set { set(value); }
        }

        public string vteamCity
        {
            get { return get<string>(); }
            set { set(value); }
        }

        public string vteamName
        {
            get { return get<string>(); }
            set { set(value); }
        }

        public string hteam
        {
            get { return get<string>(); }
            set { set(value); }
        }

        public string hteamFull
        {
            get { return get<string>(); }
            set { set(value); }
        }

        public string hteamCity
        {
            get { return get<string>(); }
            set { set(value); }
        }

        public string hteamName
        {
            get { return get<string>(); }
            set { set(value); }
        }

        public int vscore
        {
            get { return get<int>(); }
            set { set(value); }
        }

        public int hscore
        {
            get { return get<int>(); }
            set { set(value); }
        }

        public int periodNum
        {
            get { return get<int>(); }
            set { set(value); }
        }

        public int vshots
        {
            get { return get<int>(); }
            set { set(value); }
        }

        public int hshots
        {
            get { return get<int>(); }
            set { set(value); }
        }

        public string clock
        {
            get { return get<string>(); }
            set { set(value); }
        }

        public int vPen1
        {
            get { return get<int>(); }
            set { set(value); }
        }

        public int vPen2
        {
            get { return get<int>(); }
            set { set(value); }
        }

        public int hPen1
        {
            get { return get<int>(); }
            set { set(value); }
        }

        public int hPen2
        {
            get { return get<int>(); }
            set { set(value); }
        }

        public string vPen1Player
        {
            get { return get<string>(); }
            set { set(value); }
        }

        public string vPen2Player
        {
            get { return get<string>(); }
            set { set(value); }
        }

        public string hPen1Player
        {
            get { return get<string>(); }
            set { set(value); }
        }

        public string hPen2Player
        {
            get { return get<string>(); }
            set { set(value); }
        }
    }
}
