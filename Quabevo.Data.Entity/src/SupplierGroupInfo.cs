/*
 * Describes a supplier group by code, name and supplier count, with change notifications on each
 * property. CustomSupplierGroupInfoMapper stores the code and name, plus Id and the audit fields,
 * in SUPPLIER_GROUP_INFO. SupplierCount has no column in that map, so it is not saved through it.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public class SupplierGroupInfo:NotifyEntity
    {
        private string _groupCode;
        private string _groupName;
        private int _suppliersCount;

        public virtual string GroupCode
        {
            get { return _groupCode; }
            set { _groupCode = value;
            NotifyOfPropertyChange(() => GroupCode);
            }
        }


        public virtual string GroupName {
            get { return _groupName; }
            set {
                _groupName = value;
                NotifyOfPropertyChange(()=>GroupName);
            }
        }

        /// <summary>
        /// The property is named SupplierCount while its field is _suppliersCount; the mapper below
        /// has no column for it.
        /// </summary>
        public virtual int SupplierCount
        {
            get { return _suppliersCount; }
            set {
                _suppliersCount = value;
                NotifyOfPropertyChange(()=>SupplierCount);
            }
        }

        public static SupplierGroupInfo New()
        {
            // A new group starts with code "1", a null name and a count of 0.
            SupplierGroupInfo info = new SupplierGroupInfo()
                                         {
                                             GroupCode = "1",

                                         };
            return info;
        }

        /// <summary>
        /// There are no child collections to rebuild.
        /// </summary>
        public override void ResetObservableCollection()
        {
        }
    }

    public class CustomSupplierGroupInfoMapper : ClassMapper<SupplierGroupInfo>
    {
        public CustomSupplierGroupInfoMapper()
        {
            Table("SUPPLIER_GROUP_INFO");
            // The database generates Id on insert, because it is mapped as the identity key.
            Map(f=>f.Id).Column("Id").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f=>f.GroupCode).Column("GroupCode");
            Map(f=>f.GroupName).Column("GroupName");
        }
    }
}
