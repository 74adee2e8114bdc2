/*
 * Holds one row of the Sys_CoreCategoryCn category table and tells DapperExtensions how to map it.
 * Each row carries its own code, its parent's code and its level, so a tree can be built by
 * linking codes. Children is the place for that tree, but it has no Map call, so the mapper never
 * reads or writes it.
 */
using System.Collections.Generic;
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public class CoreCategoryCn : NotifyEntity
    {
        public long REC_ID { get; set; }

        public long CAT_CODE { get; set; }

        public long PARENT_CAT_CODE { get; set; }

        public int CAT_LEVEL { get; set; }

        public string CAT_NAME_EN { get; set; }

        public string CAT_NAME_CN { get; set; }

        public string CAT_TYPE { get; set; }

        public int CAT_STATUS { get; set; }

        /// <summary>
        /// Time values are kept as plain strings, so no date parsing or formatting happens in this
        /// entity.
        /// </summary>
        public string LAST_UPDATE_TIME { get; set; }

        public string LINK_CAT_CODE { get; set; }

        public string OLD_CAT_CODE { get; set; }

        public string LAST_UPDATER_NO { get; set; }

        public string LAST_UPDATER_NAME { get; set; }

        public string REP_TIME { get; set; }

        public string AIM_CAT_CODE { get; set; }

        public string CAT_PROPERTY { get; set; }

        public string CAT_DESCRIPTION { get; set; }

        /// <summary>
        /// Not backed by any column, so it stays null after a database load until other code
        /// assigns it.
        /// </summary>
        public IEnumerable<CoreCategoryCn> Children { get; set; }

        /// <summary>
        /// The body is empty because the class has no observable collection to reset; Children is a
        /// plain IEnumerable.
        /// </summary>
        public override void ResetObservableCollection()
        {
        }
    }

    public class CoreCategoryCnMapper : ClassMapper<CoreCategoryCn>
    {
        public CoreCategoryCnMapper()
        {
            // Each Map pairs a property with the column of the same name.
            Table("Sys_CoreCategoryCn");
            Map(f => f.REC_ID).Column("REC_ID");
            Map(f => f.CAT_CODE).Column("CAT_CODE");
            Map(f => f.PARENT_CAT_CODE).Column("PARENT_CAT_CODE");
            Map(f => f.CAT_LEVEL).Column("CAT_LEVEL");
            Map(f => f.CAT_NAME_EN).Column("CAT_NAME_EN");
            Map(f => f.CAT_NAME_CN).Column("CAT_NAME_CN");
            Map(f => f.CAT_TYPE).Column("CAT_TYPE");
            Map(f => f.CAT_STATUS).Column("CAT_STATUS");
            Map(f => f.LAST_UPDATE_TIME).Column("LAST_UPDATE_TIME");
            Map(f => f.LINK_CAT_CODE).Column("LINK_CAT_CODE");
            Map(f => f.OLD_CAT_CODE).Column("OLD_CAT_CODE");
            Map(f => f.LAST_UPDATER_NO).Column("LAST_UPDATER_NO");
            Map(f => f.LAST_UPDATER_NAME).Column("LAST_UPDATER_NAME");
            Map(f => f.REP_TIME).Column("REP_TIME");
            Map(f => f.AIM_CAT_CODE).Column("AIM_CAT_CODE");
            Map(f => f.CAT_PROPERTY).Column("CAT_PROPERTY");
            Map(f => f.CAT_DESCRIPTION).Column("CAT_DESCRIPTION");
        }
    }
}
