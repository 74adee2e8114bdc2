/*
 * Turns a string into a value of the enum type T, either throwing on bad input (Parse) or
 * returning null (ParseWithNullable).
 */
using System;

namespace Quabevo.Core.Infrastructure
{
    public static class EnumParser
    {
        /// <summary>
        /// EnumParser.Parse<SomeEnum>("someEnumItem")
        /// </summary>
        /// <typeparam name="T">enum type</typeparam>
        /// <param name="strEnumItem">enum item</param>
        /// <returns>要求转换成的enum值</returns>
        public static T Parse<T>(string strEnumItem) where T : struct
        {
            // The struct constraint still lets non-enum value types such as int through, so the
            // enum check has to be done at run time.
            if (!typeof(T).IsEnum)
            {
                throw new ArgumentException("T must be an enum type");
            }

            return (T)Enum.Parse(typeof(T), strEnumItem);
        }


        /// <summary>
        /// EnumParser.ParseWithNullable<SomeEnum>("someEnumItem")
        /// </summary>
        /// <typeparam name="T">enum type</typeparam>
        /// <param name="strEnumItem">enum item</param>
        /// <returns>要求转换成的enum值</returns>
        public static T? ParseWithNullable<T>(string strEnumItem) where T : struct
        {
            if (!typeof(T).IsEnum)
            {
                throw new ArgumentException("T must be an enum type");
            }

            T t;
            // TryParse here is case-sensitive, so "someenumitem" fails and yields null instead of
            // throwing.
            if (!Enum.TryParse(strEnumItem, out t))
                return null;

            return t;
        }
    }
}
