using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel.Description;
using System.Xml;

namespace Torrozo.Hestia.Common.Interface
{
    /// <summary>
    /// The types that may travel as an object in the service calls: every data contract of this
    /// library with its list, and the arrays of the plain values. Both ends give them to
    /// the serializer of each operation of their endpoints.
    /// </summary>
    public static class KnownTypes
    {
        private static List<Type> _types;

        public static IEnumerable<Type> GetKnownTypes()
        {
            if (_types == null)
            {
                Type[] loaded;
                try
                {
                    loaded = typeof(KnownTypes).Assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // The WPF types of this library can't load where WPF is missing; the data
                    // contracts can.
                    loaded = ex.Types;
                }
                var types = loaded
                    .Where(t => t != null && t.IsPublic && !t.IsGenericTypeDefinition && t.IsDefined(typeof(DataContractAttribute), false))
                    .ToList();
                var all = new List<Type> { typeof(string[]), typeof(bool[]), typeof(int[]), typeof(double[]), typeof(object[]) };
                foreach (var type in types)
                {
                    all.Add(type);
                    all.Add(typeof(List<>).MakeGenericType(type));
                }
                _types = all;
            }
            return _types;
        }

        public static void AddTo(ContractDescription contract)
        {
            foreach (var operation in contract.Operations)
            {
                var behavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (behavior is KnownTypesBehavior)
                    continue;
                if (behavior != null)
                    operation.Behaviors.Remove(behavior);
                operation.Behaviors.Add(new KnownTypesBehavior(operation));
            }
        }

        /// <summary>
        /// Makes each serializer with the known types, which Mono's service side does not take
        /// from the operation's own list.
        /// </summary>
        private class KnownTypesBehavior : DataContractSerializerOperationBehavior
        {
            public KnownTypesBehavior(OperationDescription operation)
                : base(operation)
            {
            }

            public override XmlObjectSerializer CreateSerializer(Type type, XmlDictionaryString name, XmlDictionaryString ns, IList<Type> knownTypes)
            {
                return new DataContractSerializer(type, name, ns, knownTypes.Concat(GetKnownTypes()).Distinct());
            }

            public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
            {
                return new DataContractSerializer(type, name, ns, knownTypes.Concat(GetKnownTypes()).Distinct());
            }
        }
    }
}
