using System;
using System.Collections.Generic;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// Treats suppliers as equal when their SupplierNo matches, e.g. for Distinct or dictionary
    /// keys.
    /// </summary>
    public class QuabevoSupplierInfoComparer : IEqualityComparer<SupplierInfo>
    {
        #region Implementation of IEqualityComparer<in SupplierInfo>

        /// <summary>
        /// 判断两个SupplierInfo对象是相同。
        /// </summary>
        /// <returns>
        /// 如果指定的对象相等，则为true；否则为false。
        /// </returns>
        /// <remarks>
        /// 两个SupplierInfo对象必须有相同的SupplierNo才认为是相等。
        /// </remarks>
        /// <param name="x">要比较的第一个对象。</param> ///<param name="y">要比较的第二个对象。</param>
        public bool Equals(SupplierInfo x, SupplierInfo y)
        {
            // Throws if x or y is null; two suppliers without a number count as equal.
            return x.SupplierNo == y.SupplierNo;
        }

        /// <summary>
        /// 返回指定对象的哈希代码。
        /// </summary>
        /// <returns>
        /// 指定对象的哈希代码。
        /// </returns>
        ///<remarks>
        ///返回SupplierInfo::SupplierNo的哈希码。
        /// </remarks>
        /// <param name="obj">
        /// <see cref="T:System.Object"/> 需要将其哈希码作为返回。
        /// </param><exception cref="T:System.ArgumentNullException">The type of <paramref name="obj" /> is a reference type and <paramref name="obj" /> is null.</exception>
        public int GetHashCode(SupplierInfo obj)
        {
            // A null number hashes to 0, so every unnumbered supplier shares one bucket.
            return obj.SupplierNo == null ? 0 : obj.SupplierNo.GetHashCode();
        }

        #endregion
    }
}
