using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows;
using Microsoft.Phone.Controls;
using PhoneHost;
using SYVANEX.Express.Data;
using SYVANEX.Express.View;
using Xunit;

namespace ExpressAssistant.Tests
{
    [CollectionDefinition("phone", DisableParallelization = true)]
    public class PhoneCollection { }

    /// <summary>
    /// Each test starts from an empty isolated store, with stubs/Services answering on a loopback port
    /// from a parcels file of its own.
    /// </summary>
    [Collection("phone")]
    public abstract class PhoneTest
    {
        protected static readonly string Parcels = Path.GetTempFileName();
        private static int port;

        protected PhoneTest()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                foreach (string file in store.GetFileNames()) store.DeleteFile(file);
            IsolatedStorageSettings.ApplicationSettings.Clear();
            // On the phone every start is a new process: the courier list it fills once starts empty.
            typeof(AllPeople).GetField("_personLookup", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            WriteParcels("shunfeng\t912345678901\t0\t2026-12-15 18:20:00\t已收取快件",
                         "shunfeng\t912345678901\t3\t2026-12-17 10:32:00\t已签收",
                         "yuantong\tYT100\t2\t2026-12-18 08:45:00\t正在派送");
            if (port == 0)
            {
                port = FreePort();
                Services.Server.Start(port, Parcels);
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            }
        }

        /// <summary>A loopback port that nothing listens on.</summary>
        protected static int FreePort()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return port;
        }

        protected static void WriteParcels(params string[] rows)
        {
            File.WriteAllLines(Parcels, rows);
        }

        /// <summary>Starts the app as the host does; the output of the start is dropped.</summary>
        protected static Phone Start()
        {
            var phone = new Phone();
            Run(phone, null);
            return phone;
        }

        /// <summary>Runs the host's commands, one a line, with the answers to questions among them; returns what it printed.</summary>
        protected static string Run(Phone phone, string script)
        {
            TextWriter output = Console.Out;
            TextReader input = Console.In;
            var printed = new StringWriter();
            Console.SetOut(printed);
            Console.SetIn(new StringReader(script ?? ""));
            try
            {
                if (script == null) phone.Start();
                string line;
                while ((line = Console.ReadLine()) != null && phone.Execute(line)) { }
            }
            finally
            {
                Console.SetOut(output);
                Console.SetIn(input);
            }
            return printed.ToString();
        }

        protected static PanoramaPage Page
        {
            get { return (PanoramaPage)((PhoneApplicationFrame)Application.Current.RootVisual).Content; }
        }

        protected static T Element<T>(string name)
        {
            return (T)Page.FindName(name);
        }
    }
}
