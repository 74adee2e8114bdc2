using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Dapper;
using DapperExtensions.Mapper;

namespace Quabevo.Core.DapperWrapper
{
    /// <summary>
    /// The mapping of an entity type, found as DapperExtensions finds it: a ClassMapper of the type in
    /// the type's assembly, else the default mapping. Rows read into the type fill the mapped property
    /// of each column, else the property of the column's name.
    /// </summary>
    internal static class EntityMap<TEntity>
    {
        internal static readonly IClassMapper Mapper = Load();

        internal static readonly IPropertyMap[] Columns = Mapper.Properties.Where(p => !p.Ignored).ToArray();

        /// <summary>
        /// The declared key, else the mapped Id.
        /// </summary>
        internal static readonly IPropertyMap Key = Columns.FirstOrDefault(p => p.KeyType != KeyType.NotAKey)
            ?? Columns.FirstOrDefault(p => p.Name == "Id");

        internal static readonly string DeletedColumn = ColumnOf("IsDeleted");

        // Explicit, so the mapping loads on first use: Mono may run an implicit one as soon as a
        // method naming EntityMap<long> is compiled.
        static EntityMap()
        {
        }

        internal static string ColumnOf(string propertyName)
        {
            var map = Columns.FirstOrDefault(p => p.Name == propertyName);
            return map == null ? propertyName : map.ColumnName;
        }

        internal static string ColumnOf(Expression<Func<TEntity, object>> expression)
        {
            var body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
            return ColumnOf(((MemberExpression)body).Member.Name);
        }

        /// <summary>
        /// The mapped columns, each as alias[Column], named after its property where the names differ.
        /// </summary>
        internal static string ColumnList(string alias)
        {
            return string.Join(", ", Columns.Select(p =>
                alias + "[" + p.ColumnName + "]" + (p.ColumnName == p.Name ? "" : " AS [" + p.Name + "]")));
        }

        internal static string Select()
        {
            return "select " + ColumnList("") + " from [" + Mapper.TableName + "]";
        }

        private static IClassMapper Load()
        {
            var type = typeof(TEntity);
            var mapperType = typeof(ClassMapper<>).MakeGenericType(type);
            Type[] types;
            try
            {
                types = type.Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            var found = types.FirstOrDefault(t => !t.IsAbstract && mapperType.IsAssignableFrom(t))
                ?? typeof(AutoClassMapper<>).MakeGenericType(type);
            var mapper = (IClassMapper)Activator.CreateInstance(found, true);
            SqlMapper.SetTypeMap(type, new CustomPropertyTypeMap(type, (t, column) => PropertyOf(mapper, t, column)));
            return mapper;
        }

        private static PropertyInfo PropertyOf(IClassMapper mapper, Type type, string column)
        {
            var map = mapper.Properties.FirstOrDefault(p =>
                !p.Ignored && p.PropertyInfo.CanWrite && string.Equals(p.ColumnName, column, StringComparison.OrdinalIgnoreCase));
            if (map != null) return map.PropertyInfo;
            // A property hidden by one of the same name in a derived class: the derived one is taken.
            for (var t = type; t != null; t = t.BaseType)
            {
                var property = t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(p => p.CanWrite && p.GetIndexParameters().Length == 0
                        && string.Equals(p.Name, column, StringComparison.OrdinalIgnoreCase));
                if (property != null) return property;
            }
            return null;
        }
    }

    /// <summary>
    /// Default mapping of an entity without a ClassMapper: the table named after the type, each public
    /// read/write property of a simple type a column of its name, Id the identity key.
    /// </summary>
    internal sealed class AutoClassMapper<T> : ClassMapper<T> where T : class
    {
        public AutoClassMapper()
        {
            var entity = Expression.Parameter(typeof(T));
            foreach (var property in typeof(T).GetProperties())
            {
                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                var simple = type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                    || type == typeof(DateTime);
                if (!simple || !property.CanWrite || property.GetIndexParameters().Length > 0) continue;
                var map = Map(Expression.Lambda<Func<T, object>>(
                    Expression.Convert(Expression.Property(entity, property), typeof(object)), entity));
                if (property.Name == "Id") map.Key(KeyType.Identity);
            }
        }
    }
}
