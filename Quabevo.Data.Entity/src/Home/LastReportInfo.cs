/*
 * Holds one reported amount and bill type for a date, and turns the date's month into a fixed
 * display label.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Quabevo.Data.Entity.Home
{
    public class LastReportInfo : NotifyEntity
    {
        /// <summary>
        /// Keys 1 through 12 cover every value DateTime.Month can return, so the lookup in
        /// MounthName never misses.
        /// </summary>
        private static readonly Dictionary<int, string> Map = new Dictionary<int, string>() { { 1, "一月" }, { 2, "二月" }, { 3, "三月" }, { 4, "四月" }, { 5, "五月" }, { 6, "六月" }, { 7, "七月" }, { 8, "八月" }, { 9, "九月" }, { 10, "十月" }, { 11, "十一月" }, { 12, "十二月" } };
        public DateTime DateTime { get; set; }
        /// <summary>
        /// Computed on each read, so it always follows the current DateTime value.
        /// </summary>
        public string MounthName { get { return Map[DateTime.Month]; } }
        public decimal Amount { get; set; }      
        public string billtype { get; set; }
        public override void ResetObservableCollection() { }
    }
}
