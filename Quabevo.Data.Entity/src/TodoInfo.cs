using DapperExtensions.Mapper;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class TodoInfo : NotifyEntity
    {
        public string BillKey { get; set; }

        public string BillType { get; set; }

        public bool IsIgnoreRemind { get; set; }

        public override void ResetObservableCollection()
        {
        }

        /// <summary>
        /// The mapper is nested in the entity, but DapperExtensions uses it like any other
        /// ClassMapper.
        /// </summary>
        public class TodoInfoMapper : ClassMapper<TodoInfo>
        {
            public TodoInfoMapper()
            {
                Table("TODOLIST_INFO");
                Map(f => f.Id).Column("ID").Key(KeyType.Identity);
                Map(f => f.IsDeleted).Column("IsDeleted");
                Map(f => f.AddedTime).Column("AddedTime");
                Map(f => f.UpdatedTime).Column("UpdatedTime");
                Map(f => f.BillKey).Column("BillKey");
                Map(f => f.BillType).Column("BillType");
                Map(f => f.IsIgnoreRemind).Column("IsIgnoreRemind");
            }
        }
    }

}
