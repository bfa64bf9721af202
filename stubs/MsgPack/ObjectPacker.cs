// Stand-in for the old msgpack-cli MsgPack.ObjectPacker; hands the work on to NuGet MessagePack (contractless).
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using MessagePack;
using MessagePack.Formatters;
using MessagePack.Resolvers;

namespace MsgPack
{
    public class ObjectPacker
    {
        static readonly MessagePackSerializerOptions options = MessagePackSerializerOptions.Standard.WithResolver(
            CompositeResolver.Create(NoDefaultConstructorResolver.Instance, ContractlessStandardResolver.Instance));

        public byte[] Pack(object o)
        {
            Type type = o == null ? typeof(object) : o.GetType();
            return MessagePackSerializer.Serialize(type, o, options);
        }

        public T Unpack<T>(byte[] buf)
        {
            return MessagePackSerializer.Deserialize<T>(buf, options);
        }
    }

    // Classes with no parameterless constructor and structs with constructors (the old packer built
    // objects without one): packed as a map of their public fields, rebuilt without a constructor.
    sealed class NoDefaultConstructorResolver : IFormatterResolver
    {
        public static readonly NoDefaultConstructorResolver Instance = new NoDefaultConstructorResolver();

        public IMessagePackFormatter<T> GetFormatter<T>()
        {
            return Cache<T>.Formatter;
        }

        static class Cache<T>
        {
            public static readonly IMessagePackFormatter<T> Formatter = Create();

            static IMessagePackFormatter<T> Create()
            {
                Type t = typeof(T);
                bool noDefault = t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(IEnumerable).IsAssignableFrom(t)
                    && t.GetConstructor(Type.EmptyTypes) == null;
                bool structWithConstructors = t.IsValueType && !t.IsEnum && !t.IsPrimitive && t.GetConstructors().Length > 0;
                if ((!noDefault && !structWithConstructors) || (t.Namespace ?? "").StartsWith("System"))
                {
                    return null;
                }
                return new PublicFieldsFormatter<T>();
            }
        }
    }

    sealed class PublicFieldsFormatter<T> : IMessagePackFormatter<T>
    {
        readonly FieldInfo[] fields = Array.FindAll(typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public), f => !f.IsNotSerialized && !f.IsInitOnly);

        public void Serialize(ref MessagePackWriter writer, T value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }
            writer.WriteMapHeader(fields.Length);
            foreach (FieldInfo f in fields)
            {
                writer.Write(f.Name);
                MessagePackSerializer.Serialize(f.FieldType, ref writer, f.GetValue(value), options);
            }
        }

        public T Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return default(T);
            }
            object o = RuntimeHelpers.GetUninitializedObject(typeof(T));
            int count = reader.ReadMapHeader();
            for (int i = 0; i < count; i++)
            {
                string name = reader.ReadString();
                FieldInfo f = Array.Find(fields, x => x.Name == name);
                if (f == null)
                {
                    reader.Skip();
                    continue;
                }
                f.SetValue(o, MessagePackSerializer.Deserialize(f.FieldType, ref reader, options));
            }
            return (T)o;
        }
    }
}
