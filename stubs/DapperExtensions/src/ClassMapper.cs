// Stand-in for DapperExtensions.Mapper (library not served): entity-to-table mapping declared by ClassMapper<T> subclasses.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace DapperExtensions.Mapper
{
    public enum KeyType
    {
        NotAKey,
        Identity,
        Assigned
    }

    /// <summary>
    /// The mapping read back by the data access code: table name and mapped properties.
    /// </summary>
    public interface IClassMapper
    {
        string TableName { get; }
        IList<IPropertyMap> Properties { get; }
    }

    public interface IPropertyMap
    {
        string Name { get; }
        string ColumnName { get; }
        bool Ignored { get; }
        KeyType KeyType { get; }
        PropertyInfo PropertyInfo { get; }
    }

    /// <summary>
    /// Maps T to a table (default: the type name); only the properties passed to Map are columns.
    /// </summary>
    public class ClassMapper<T> : IClassMapper where T : class
    {
        public ClassMapper()
        {
            Properties = new List<IPropertyMap>();
            Table(typeof(T).Name);
        }

        public string TableName { get; protected set; }

        public IList<IPropertyMap> Properties { get; private set; }

        public virtual void Table(string tableName)
        {
            TableName = tableName;
        }

        /// <summary>
        /// Maps a property to a column of its own name. A property mapped twice keeps its first mapping;
        /// the map returned for the repeat is not registered.
        /// </summary>
        protected PropertyMap Map(Expression<Func<T, object>> expression)
        {
            var body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
            var result = new PropertyMap((PropertyInfo)((MemberExpression)body).Member);
            foreach (var property in Properties)
            {
                if (property.Name == result.Name) return result;
            }
            Properties.Add(result);
            return result;
        }
    }

    public class PropertyMap : IPropertyMap
    {
        public PropertyMap(PropertyInfo propertyInfo)
        {
            PropertyInfo = propertyInfo;
            ColumnName = propertyInfo.Name;
        }

        public string Name => PropertyInfo.Name;
        public string ColumnName { get; private set; }
        public bool Ignored { get; private set; }
        public KeyType KeyType { get; private set; }
        public PropertyInfo PropertyInfo { get; private set; }

        public PropertyMap Column(string columnName)
        {
            ColumnName = columnName;
            return this;
        }

        public PropertyMap Key(KeyType keyType)
        {
            KeyType = keyType;
            return this;
        }

        public PropertyMap Ignore()
        {
            Ignored = true;
            return this;
        }
    }
}
