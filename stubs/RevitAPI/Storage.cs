// Stand-in for Revit's API (RevitAPI.dll): not the real library. Extensible storage: process-wide schemas of simple
// fields, and entities that elements keep by value.
using System;
using System.Collections.Generic;
using System.Linq;
using RevitArgumentException = Autodesk.Revit.Exceptions.ArgumentException;

namespace Autodesk.Revit.DB.ExtensibleStorage {
    internal class Field {
        internal Field(Schema schema, string name, Type valueType) { Schema = schema; FieldName = name; ValueType = valueType; }
        internal Schema Schema { get; }
        internal string FieldName { get; }
        internal Type ValueType { get; }
    }

    public class Schema {
        private static readonly Dictionary<Guid, Schema> s_schemas = new Dictionary<Guid, Schema>();
        internal readonly List<Field> m_fields = new List<Field>();

        internal Schema(Guid guid) { GUID = guid; }

        internal Guid GUID { get; }
        public static Schema Lookup(Guid guid) {
            lock (s_schemas) return s_schemas.TryGetValue(guid, out Schema s) ? s : null;
        }
        internal Field GetField(string fieldName) => m_fields.FirstOrDefault(f => f.FieldName == fieldName);

        internal static Schema Register(Schema schema) {
            lock (s_schemas) {
                if (s_schemas.ContainsKey(schema.GUID)) throw new RevitArgumentException("A schema with this GUID already exists.");
                return s_schemas[schema.GUID] = schema;
            }
        }
    }

    public class FieldBuilder {
        internal FieldBuilder() { }
    }

    public class SchemaBuilder {
        private readonly Guid m_guid;
        private readonly List<(string name, Type type)> m_fields = new List<(string, Type)>();

        public SchemaBuilder(Guid guid) { m_guid = guid; }
        /// <summary>
        /// The name is ignored in this stub; Revit keeps it as the schema's SchemaName.
        /// </summary>
        public SchemaBuilder SetSchemaName(string schemaName) => this;
        /// <summary>
        /// Any field type is accepted in this stub; Revit throws for a type outside its supported
        /// simple field types and for a name that is not a valid identifier.
        /// </summary>
        public FieldBuilder AddSimpleField(string fieldName, Type fieldType) {
            if (string.IsNullOrEmpty(fieldName) || m_fields.Any(f => f.name == fieldName)) throw new RevitArgumentException("The field name is empty or already used.");
            m_fields.Add((fieldName, fieldType));
            return new FieldBuilder();
        }
        /// <summary>Registers the schema (process-wide); a GUID can be registered once.</summary>
        public Schema Finish() {
            Schema s = new Schema(m_guid);
            s.m_fields.AddRange(m_fields.Select(f => new Field(s, f.name, f.type)));
            return Schema.Register(s);
        }
    }

    public class Entity {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        internal Entity() { }
        public Entity(Schema schema) { Schema = schema; }

        internal Schema Schema { get; }
        public bool IsValid() => Schema != null;

        public void Set<T>(string fieldName, T value) => Set(FieldOf<T>(fieldName), value);
        private void Set<T>(Field field, T value) {
            Check<T>(field);
            m_values[field.FieldName] = value;
        }
        /// <summary>The stored value; "" for a string never set, default(T) for others.</summary>
        public T Get<T>(string fieldName) => Get<T>(FieldOf<T>(fieldName));
        private T Get<T>(Field field) {
            Check<T>(field);
            if (m_values.TryGetValue(field.FieldName, out object v)) return (T)v;
            return typeof(T) == typeof(string) ? (T)(object)"" : default(T);
        }

        internal Entity Copy() {
            Entity e = new Entity(Schema);
            foreach (var kv in m_values) e.m_values[kv.Key] = kv.Value;
            return e;
        }

        private Field FieldOf<T>(string fieldName) {
            if (Schema == null) throw new RevitArgumentException("The entity is not valid.");
            return Schema.GetField(fieldName) ?? throw new RevitArgumentException("The schema has no field " + fieldName + ".");
        }

        private void Check<T>(Field field) {
            if (Schema == null || field == null || field.Schema != Schema) throw new RevitArgumentException("The field does not belong to the entity's schema.");
            if (field.ValueType != typeof(T)) throw new RevitArgumentException("The field " + field.FieldName + " holds " + field.ValueType.Name + ", not " + typeof(T).Name + ".");
        }
    }
}
