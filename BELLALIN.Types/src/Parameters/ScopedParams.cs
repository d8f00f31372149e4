/*
 * Stores named parameters, each with a value, a default value and a scope, in a bag that several
 * threads can use. Names are lowercased for the dictionary key, so lookups ignore case, while each
 * entry keeps the name as first given. Because it derives from DynamicObject, dynamic member reads
 * and writes map onto the indexer, and writing an unknown name adds it with Internal scope.
 * GetExternalParameters, Clone and the CopyFrom overloads build or fill bags from other bags.
 * Every access to the dictionary happens under syncLock.
 */
using BELLALIN.Types.Parameters;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;

namespace BELLALIN.Types.Parameters
{
    public class ScopedParams : DynamicObject
    {
        private object syncLock = new object();
        Dictionary<string, ParameterInfo> _dictionary;

        public ScopedParams()
        {
            this._dictionary = new Dictionary<string, ParameterInfo>();
        }

        /// <summary>
        /// Locks the source while copying its entries so it cannot change mid-copy; the
        /// ParameterInfo objects themselves are shared, so setting a value through one bag's
        /// indexer changes it in the clone as well.
        /// </summary>
        private ScopedParams(ScopedParams src)
        {
            lock (src.syncLock)
            {
                this._dictionary = new Dictionary<string, ParameterInfo>(src._dictionary);
            }
        }

        public int Count
        {
            get
            {
                lock (syncLock)
                {
                    return _dictionary.Count;
                }
            }
        }

        public void AddParameterInfo(ParameterInfo pi)
        {
            AddParameterInfo(pi.Name, pi.DefaultValue, pi.Value, pi.Scope);
        }
        /// <summary>
        /// The value doubles as the default value.
        /// </summary>
        public void AddParameterInfo(string name, object value, ParameterScope scope)
        {
            this.AddParameterInfo(name, value, value, scope);
        }

        public void AddParameterInfo(
            string name, object defaultValue, object value, ParameterScope scope)
        {
            lock (syncLock)
            {

                // Assignment, not Add, so a name that differs only in case replaces the existing
                // entry and its stored Name.
                _dictionary[name.ToLower()] = new ParameterInfo
                {
                    DefaultValue = defaultValue,
                    Value = value,
                    Name = name,
                    Scope = scope
                };
            }
        }

        /// <summary>
        /// Does nothing if the name is absent.
        /// </summary>
        public void Remove(string name)
        {
            lock (syncLock)
            {
                if (_dictionary.ContainsKey(name.ToLower()))
                {
                    _dictionary.Remove(name.ToLower());
                }

            }
        }


        /// <summary>
        /// Returns a new bag with fresh entries. With no scope, it keeps Private and Public
        /// entries; with a scope, it keeps only entries of that scope. Internal and the zero enum
        /// value are rejected with ArgumentException.
        /// </summary>
        public ScopedParams GetExternalParameters(ParameterScope? scope = null)
        {
            ScopedParams filteredScopedParams = new ScopedParams();
            if (scope != null)
            {
                if ((scope.Value == ParameterScope.Internal)
                    || (scope == 0))
                {
                    throw new ArgumentException("Cannot use Internal scope", "ParameterScope");
                }
                lock (syncLock)
                {
                    _dictionary.Values.Where(x => x.Scope == scope.Value).ForEach(x => filteredScopedParams.AddParameterInfo(x));
                }
            }
            else
            {
                lock (syncLock)
                {
                    _dictionary.Values.Where(x => ((x.Scope == ParameterScope.Private)
                        || (x.Scope == ParameterScope.Public))).ForEach(x => filteredScopedParams.AddParameterInfo(x));
                }
            }

            return filteredScopedParams;
        }

        public bool ContainsKey(string name)
        {
            lock (syncLock)
            {
                return _dictionary.ContainsKey(name.ToLower());
            }
        }

        /// <summary>
        /// Reading a missing name gives null, which cannot be told apart from a stored null; use
        /// ContainsKey for that.
        /// </summary>
        public object this[string name]
        {
            get
            {
                lock (syncLock)
                {
                    if (_dictionary.ContainsKey(name.ToLower()))
                    {
                        return _dictionary[name.ToLower()].Value;
                    }
                    return null;
                }
            }
            set
            {
                lock (syncLock)
                {
                    if (_dictionary.ContainsKey(name.ToLower()) == false)
                    {
                        // The nested lock inside AddParameterInfo is fine because C# locks can be
                        // re-entered by the thread that holds them.
                        AddParameterInfo(name, value, ParameterScope.Internal);
                    }
                    else
                    {
                        _dictionary[name.ToLower()].Value = value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the name in its original case, or null when absent.
        /// </summary>
        public string GetParamName(string name)
        {
            lock (syncLock)
            {
                if (_dictionary.ContainsKey(name.ToLower()))
                {
                    return _dictionary[name.ToLower()].Name;
                }
            }
            return null;

        }

        public object GetDefaultValue(string name)
        {
            lock (syncLock)
            {
                if (_dictionary.ContainsKey(name.ToLower()))
                {
                    return _dictionary[name.ToLower()].DefaultValue;
                }

            }
            return null;

        }

        /// <summary>
        /// UnSpecified signals an absent name.
        /// </summary>
        public ParameterScope GetScope(string name)
        {
            lock (syncLock)
            {
                if (_dictionary.ContainsKey(name.ToLower()))
                {
                    return _dictionary[name.ToLower()].Scope;
                }

            }
            return ParameterScope.UnSpecified;
        }

        /// <summary>
        /// Changes scope and default only; the current Value is kept, and a missing name is
        /// ignored.
        /// </summary>
        public void Update(string name, object defaultValue, ParameterScope scope)
        {
            lock (syncLock)
            {
                if (_dictionary.ContainsKey(name.ToLower()))
                {
                    _dictionary[name.ToLower()].Scope = scope;
                    _dictionary[name.ToLower()].DefaultValue = defaultValue;
                }
            }
        }

        #region DynamicObject_Imp

        /// <summary>
        /// Returning false for an unknown name makes the dynamic binder raise an error instead of
        /// yielding null.
        /// </summary>
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            if (ContainsKey(binder.Name))
            {
                result = this[binder.Name];
                return true;
            }
            result = null;
            return false;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            this[binder.Name] = value;
            return true;
        }
        #endregion //DynamicObject_Imp

        /// <summary>
        /// A snapshot of the lowercased keys; later changes to the bag do not affect it.
        /// </summary>
        public List<string> Keys
        {
            get
            {
                lock (syncLock)
                {
                    return new List<string>(_dictionary.Keys);
                }
            }
        }

        public ScopedParams Clone()
        {
            return new ScopedParams(this);
        }

        public void Clear()
        {
            lock (syncLock)
            {
                _dictionary.Clear();
            }
        }

        /// <summary>
        /// Copies src entries by reference, overwriting matching keys and keeping keys that exist
        /// only here. Both bags' locks are taken.
        /// </summary>
        public void CopyFrom(ScopedParams src)
        {
            if (src == null)
            {
                return;
            }
            lock (syncLock)
            lock (src.syncLock)
            {
                foreach (var keyValue in src._dictionary)
                {
                    _dictionary[keyValue.Key] = keyValue.Value;
                }
            }
        }

        /// <summary>
        /// Each key of src is added with its value as both default and current value under the
        /// given scope, replacing any entry of the same name here.
        /// </summary>
        public void CopyFrom(DynamicParams src, ParameterScope scope)
        {
            if (src == null)
            {
                return;
            }
            src.Keys.ForEach(key => AddParameterInfo(key, src[key], scope));
        }

        /// <summary>
        /// Takes only the value from src and keeps this bag's default and scope; if the key is
        /// absent here, the default becomes null and the scope UnSpecified, and if it is absent in
        /// src, the value becomes null.
        /// </summary>
        public void CopyFrom(ScopedParams src, string key)
        {
            if (src == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            // Holding the lock across all four steps keeps other callers from seeing the entry
            // removed; the nested calls re-enter the same lock.
            lock (syncLock)
            {
                var defaultValue = GetDefaultValue(key);
                var scope = GetScope(key);
                // Remove and re-add creates a new ParameterInfo, so clones that shared the old
                // entry keep its old value.
                Remove(key);
                AddParameterInfo(key, defaultValue, src[key], scope);
            }
        }

    }
}
