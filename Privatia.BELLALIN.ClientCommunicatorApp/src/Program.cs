/*
 * Entry point and plugin discovery. Main allows only one running instance through a named global
 * mutex, starts ClientServiceAppStartup, and blocks on a stop event until CommunicatorApp's exit
 * path sets it; it then stops the app. PluginLoader runs inside a separate AppDomain and collects
 * plugin types from the assemblies in a folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privatia.BELLALIN.ClientCommunicatorLib;
using System.Threading;
using System.Reflection;
using System.IO;

namespace Privatia.BELLALIN.ClientCommunicatorApp
{
    /// <summary>
    /// Parsed from the Direction field of a GetContactsPage request.
    /// </summary>
    public enum PagingDirection
    {
        None,
        Previous,
        Next
    }

    public class PluginLoader : MarshalByRefObject
    {
        private List<Type> _loadedTypes = new List<Type>();

        public List<Type> LoadedTypes
        {
            get
            {
                return _loadedTypes;
            }
        }

        /// <summary>
        /// Matches the interface by its simple name through GetInterface rather than by type
        /// identity, and takes at most one type per assembly.
        /// </summary>
        public void LoadPlugin(string interfaceName, string searchPath)
        {
            // Both DLL and EXE files are scanned, and files that fail to load are skipped by the
            // empty catch.
            foreach (string file in Directory.GetFiles(searchPath, "*?.dll").Concat(Directory.GetFiles(searchPath, "*?.exe")).ToArray())
            {
                try
                {
                    // Load assembly into temp domain
                    var ass = Assembly.LoadFrom(file);
                    // Take the first type in the assembly that implements the requested interface.
                    foreach (var type in ass.GetTypes())
                    {
                        if (type.GetInterface(interfaceName) != null)
                        {
                            LoadedTypes.Add(type);
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    // silent
                }
            }
        }
    }

    static class Program
    {
        /// <summary>
        /// Held in a static field, so the mutex stays referenced for the life of the process.
        /// </summary>
        private static Mutex instanceMutex;

        static void Main(string[] args)
        {
            bool result = true;

            // Use a named mutex to ensure only one instance is running
            instanceMutex = new Mutex(true, @"Global\Privatia.BELLALIN.CommunicatorApp.Mutex", out result);
            
            // result is false when another process already created the mutex, and Main then
            // returns at once.
            if (result)
            {
                ManualResetEvent stopEvent = new ManualResetEvent(false);

                ClientServiceAppStartup appStartup = new ClientServiceAppStartup(stopEvent);
                appStartup.Start();
                // Blocks until ExitCommunicator sets the event.
                stopEvent.WaitOne();
                appStartup.Stop();
            }
        }
    }
}
