using System;
using System.Collections.Generic;

namespace Utilities
{
    /// <summary>
    /// One instance per type, registered by the start; an unregistered type resolves to default.
    /// </summary>
    public static class DependencyManager
    {
        private static readonly Dictionary<Type, object> Instances = new Dictionary<Type, object>();

        public static void Register<T>(T instance)
        {
            Instances[typeof(T)] = instance;
        }

        public static T Resolve<T>()
        {
            return Instances.TryGetValue(typeof(T), out var instance) ? (T)instance : default(T);
        }
    }
}
