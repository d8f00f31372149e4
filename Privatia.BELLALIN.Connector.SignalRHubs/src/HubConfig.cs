/*
 * Finds hub assemblies on disk and turns them into HubConfigData entries whose hub types can then
 * be registered with a SignalR dependency resolver. Both loaders expand environment variables in
 * SearchPath, split it on ';', and resolve each candidate through FoundPath. HubDllLoader takes a
 * single .dll or .exe name, while XMLHubLoader reads hubAssemblyPath attributes from a
 * UserConfiguration/Hubs/Hub configuration file. SearchPath must be set before GetHubs is called.
 * Each call appends to the loader's HubConfigs list and returns that same list, so results build
 * up across calls.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BELLALIN.Frameworks.Logging;
using Microsoft.AspNet.SignalR;

namespace Privatia.BELLALIN.Connector.SignalRHubs
{
    public class HubConfigData
    {
        public string AssemblyPathName { get; private set; }
        public string AssemblyName { get; private set; }
        public List<Type> HubTypes { get; private set; }
        public HubConfigData( string assemblyName, string assemblyPath )
        {
            HubTypes = new List<Type>();
            AssemblyName = assemblyName;
            AssemblyPathName = assemblyPath;
        }

        public void RegisterHubClasses(IDependencyResolver resolver, Type parentType)
        {
            try
            {
                // A failure here, in GetTypes or in registration is rethrown below, wrapped with
                // the assembly name and path. Types added before the failure stay in HubTypes.
                Assembly loadedHubAssembly = Assembly.LoadFrom(AssemblyPathName);
                foreach (var hubType in loadedHubAssembly.GetTypes())
                {
                    // Only the direct base type is compared, so a class deriving from parentType
                    // through an intermediate class is skipped.
                    if (hubType.BaseType == parentType)
                    {
                        HubTypes.Add(hubType);
                        // register a new resolver for our hub type
                        resolver.Register(hubType, () =>
                        {
                            // Each resolve creates a fresh instance through the type's public
                            // parameterless constructor.
                            return Activator.CreateInstance( hubType );
                        });
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("Could not not load types for " + AssemblyName + " from " + AssemblyPathName, e);
            }
        }

        /// <summary>
        /// Returns assemblyPath itself if that file exists as given, otherwise the first search
        /// directory that contains it (joined with a backslash), otherwise an empty string, which
        /// callers test for. For example "Hubs.dll" with search paths "C:\a;C:\b" checks
        /// "Hubs.dll", then "C:\a\Hubs.dll", then "C:\b\Hubs.dll", stopping at the first hit.
        /// </summary>
        public static string FoundPath(string assemblyPath, string[] searchPaths)
        {
            string foundPath = "";
            if (System.IO.File.Exists(assemblyPath))
                foundPath = assemblyPath;
            else
                for (int searchCount = 0; foundPath == "" &&searchCount < searchPaths.Length; ++searchCount)
                    if (System.IO.File.Exists(searchPaths[searchCount] + @"\" + assemblyPath))
                        foundPath = searchPaths[searchCount] + @"\" + assemblyPath;
            return foundPath;
        }
    }

    public class HubDllLoader : IHubLoader
    {
        string searchPath;
        public List<HubConfigData> GetHubs(string source)
        {
            string[] searchPaths = Environment.ExpandEnvironmentVariables(searchPath).Split(';');
            string foundPath;
            // The extension check is case-sensitive, so "Hub.DLL" is ignored. A name that passes
            // but cannot be found adds nothing, and the existing list is returned.
            if ((source.EndsWith(".dll") || source.EndsWith(".exe")) && ((foundPath = HubConfigData.FoundPath(source, searchPaths)) != ""))
            {
                // The assembly name is the file name without its extension, e.g. "C:\a\Hubs.dll"
                // gives "Hubs".
                HubConfigData hub = new HubConfigData(System.IO.Path.GetFileNameWithoutExtension(foundPath), foundPath);
                HubConfigs.Add(hub);
            }
            return HubConfigs;
        }

        public List<HubConfigData> HubConfigs { get; private set; }

        public string SearchPath { get { return this.searchPath; } set { this.searchPath = value; } }

        public HubDllLoader()
        {
            HubConfigs = new List<HubConfigData>();
        }
    }

    public class XMLHubLoader : IHubLoader
    {
        string searchPath;
        string[] searchPaths;
        public string SearchPath { get { return this.searchPath; } set { this.searchPath = value; } }

        public List<HubConfigData> HubConfigs { get; private set; }
        public XMLHubLoader()
        {
            HubConfigs = new List<HubConfigData>();
        }

        public List<HubConfigData> GetHubs(string source)
        {
            // A source file that does not exist leaves HubConfigs unchanged. XML and per-node
            // errors are logged rather than thrown.
            if (System.IO.File.Exists(source))
            {
                searchPaths = Environment.ExpandEnvironmentVariables(searchPath).Split(';');

                Logger.Instance.Write(global::BELLALIN.Interfaces.Logging.DebugLevelType.VERBOSE, "Search Path is " + searchPaths[0]);
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                try
                {
                    xmlDoc.Load(source);
                    System.Xml.XmlNamespaceManager nsmgr = new System.Xml.XmlNamespaceManager(xmlDoc.NameTable);
                    nsmgr.AddNamespace("uhubs", "uhubs:userconnector-hub");
                    System.Xml.XmlNode sscConfig = xmlDoc.SelectSingleNode("UserConfiguration/Hubs");
                    if (sscConfig != null)      // user connector config exists so check for uhubs in the SSC data source
                    {
                        System.Xml.XmlNodeList hubAssemblyNodes = sscConfig.SelectNodes("Hub");
                        foreach (System.Xml.XmlNode hubAssemblyNode in hubAssemblyNodes)
                        {
                            // The per-node try lets one bad Hub element be logged without stopping
                            // the rest.
                            try
                            {
                                // Hub elements without a non-empty hubAssemblyPath attribute are
                                // skipped without logging.
                                if (hubAssemblyNode.Attributes["hubAssemblyPath"] != null && hubAssemblyNode.Attributes["hubAssemblyPath"].Value != string.Empty)
                                {
                                    string hubAssemblyName = hubAssemblyNode.Attributes["hubAssemblyPath"].Value;
                                    // Environment variables in the attribute are expanded before
                                    // the search-path lookup.
                                    hubAssemblyName = Environment.ExpandEnvironmentVariables(hubAssemblyName);
                                    string foundPath = "";
                                    if ((foundPath = HubConfigData.FoundPath(hubAssemblyName, searchPaths)) != "")
                                    {
                                        HubConfigData hub = new HubConfigData(System.IO.Path.GetFileNameWithoutExtension(foundPath), foundPath);
                                        HubConfigs.Add(hub);
                                        Logger.Instance.Write(global::BELLALIN.Interfaces.Logging.DebugLevelType.DEBUG, "Added " + hub.AssemblyName);
                                    }
                                    else
                                        Logger.Instance.Write(global::BELLALIN.Interfaces.Logging.DebugLevelType.DEBUG, "Could not find " + hubAssemblyName);
                                }
                            }
                            catch (Exception e)
                            {
                                Logger.Instance.Write(global::BELLALIN.Interfaces.Logging.DebugLevelType.DEBUG, "Error loading hub information from xml file: " + e.Message);
                            }
                        }

                    }
                }
                catch (Exception e)
                {
                    Logger.Instance.Write(global::BELLALIN.Interfaces.Logging.DebugLevelType.DEBUG, "Error loading XML file: " + e.Message);
                }
            }
            return HubConfigs;
        }

    }

}
