/*
 * Directory that maps each IPC address to a host, port and active flag. Application addresses are
 * also grouped by app type so that one concrete address can be picked for a type. Every public
 * member locks on the instance, so the three dictionaries change and are read together. Picking
 * cycles round-robin through a type's addresses, except for IPC_APP_DEF and IPC_APP_MON, which
 * first prefer an active entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELLALIN.Types;

using System.Text;

namespace BELLALIN.IPC
{
	public class ServicesDirectory
	{
        /// <summary>
        /// Stores the specified pair of IPCAddress - hostname:port
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="hostname"></param>
        /// <param name="port"></param>
        /// <param name="active"></param>
        public void storeServiceLocation(IPCAddress addr, string hostname, int port, bool active)
        {
            lock (this)
            {
                NonResolvedAddress nonResolvedAddress = new NonResolvedAddress(hostname, port, active);

                // Storing an address again replaces its host entry; the type list keeps it once.
                _dictionary[addr] = nonResolvedAddress;

				// Only application addresses with a valid app type join the per-type list. A type
				// seen for the first time starts its round-robin position at 0.
				if (addr.AddrType ==  AddrType.APP_ADDR && addr.AppType != ApplicationTypes.APP_INVALID)
				{
					List<IPCAddress> lappTypeAddressess = null;
					if (!_dictionaryAppTypes.ContainsKey(addr.AppType))
					{
						lappTypeAddressess = new List<IPCAddress>();
						_dictionaryAppTypes[addr.AppType] = lappTypeAddressess;
						_dictionaryAppTypesIndexers[addr.AppType] = 0;
					}
					else
					{
						lappTypeAddressess = _dictionaryAppTypes[addr.AppType];
					}

					// Uses IPCAddress equality, so re-storing the same address leaves the list
					// unchanged.
					if (!lappTypeAddressess.Contains(addr))
						lappTypeAddressess.Add(addr);
				}
			}
        }

        public String DumpDirectory()
        {
            StringBuilder sb = new StringBuilder();

            lock (this)
            {
                _dictionary.ForEach(x => sb.AppendLine(String.Format("{0} - {1}:{2} - IsActive: {3}", x.Key.ToString(), x.Value.Hostname, x.Value.Port, x.Value.Active)));
            }

            return sb.ToString();
		}

        /// <summary>
        /// Keeps hostname and port as given, with no lookup done here.
        /// </summary>
        public class NonResolvedAddress
        {
            public NonResolvedAddress(string hostName, int port, bool active)
            {
                this.Hostname = hostName;
                this.Port = port;
                this.Active = active;
            }

            public string Hostname { get; set; }

            public int Port { get; set; }

            public bool Active { get; set; }
        }

        private Dictionary<IPCAddress, NonResolvedAddress> _dictionary = new Dictionary<IPCAddress, NonResolvedAddress>();
		private Dictionary<ApplicationTypes, List<IPCAddress>> _dictionaryAppTypes = new Dictionary<ApplicationTypes, List<IPCAddress>>();
		/// <summary>
		/// Next round-robin position for each app type, stored already reduced modulo the list
		/// length.
		/// </summary>
		private Dictionary<ApplicationTypes, int> _dictionaryAppTypesIndexers = new Dictionary<ApplicationTypes, int>();

		public int Count
		{
			get
			{
				lock (this)
				{
					return _dictionary.Count;
				}
			}
		}

		public NonResolvedAddress getNonResolvedAddress(IPCAddress addr)
		{
			lock (this)
			{
				return _dictionary.ContainsKey(addr) ? _dictionary[addr] : null;
			}

		}
		
		public bool Contains(ApplicationTypes appType)
		{
			lock (this)
			{
				return _dictionaryAppTypes.ContainsKey(appType);
			}
		}

		/// <summary>
		/// Returns null when the type is unknown or its list is empty. For IPC_APP_DEF and
		/// IPC_APP_MON, the first active address in list order is returned without moving the
		/// round-robin position.
		/// </summary>
		public IPCAddress getSpecificAddressForDefaultAddress(ApplicationTypes appType)
		{
			lock (this)
			{
				if (_dictionaryAppTypes.ContainsKey(appType))
				{
					List<IPCAddress> lapp = _dictionaryAppTypes[appType];
					if (lapp.Count > 0)
					{
						int idx, newIdx;

						if (appType == ApplicationTypes.IPC_APP_DEF || appType == ApplicationTypes.IPC_APP_MON)
						{
							//First, try to return a local by default
							IPCAddress foundLocal = lapp.FirstOrDefault(x => _dictionary.ContainsKey(x) && _dictionary[x].Active);
							if (foundLocal != null)
							{
								return foundLocal;
							}
						}

						// Taking the modulo again keeps the index valid if the list grew. Example:
						// with 3 addresses and a stored position of 2, it returns lapp[2] and
						// stores 0.
						idx = (_dictionaryAppTypesIndexers[appType]) % lapp.Count;
						newIdx = (idx + 1) % lapp.Count;

						_dictionaryAppTypesIndexers[appType] = newIdx;

						return lapp[idx];
					}
				}

				return null;
			}
		}
		
		/// <summary>
		/// New dictionary, but the NonResolvedAddress objects are shared, so changing one also
		/// changes the directory's entry.
		/// </summary>
		public Dictionary<IPCAddress, NonResolvedAddress> CloneDictionary()
		{
			
			lock (this)
			{
				return _dictionary.ToDictionary(entry => entry.Key,
			                               entry => entry.Value);
			}
		}

		/// <summary>
		/// Scans every stored address rather than the per-type list and returns a new list, which
		/// is empty when none match.
		/// </summary>
		internal List<IPCAddress> GetActualAddresses(IPCAddress defaultAddress)
		{
			lock (this)
			{
				List<IPCAddress> l = new List<IPCAddress>();
				foreach (var addr in _dictionary.Keys)
				{
					if (addr.AddrType == AddrType.APP_ADDR && addr.AppType == defaultAddress.AppType)
					{
						l.Add(addr);
					}
				}
				return l;
			}
		}

    }
}
