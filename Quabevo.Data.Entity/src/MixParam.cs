/*
 * A general key/value setting row grouped by module and stored in INFRA_MIX_PARAM. Module holds
 * the text, and ModuleType reads and writes it as a MixParamModule value. ToCheckWareSetting turns
 * a row into a CheckWarehouseSetting, and CheckWarehouseSetting.ToMixParam builds the row back.
 */
using Quabevo.Core.Infrastructure;
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public class MixParam: NotifyEntity
    {
        public string Module
        {
            get
            {
                return _module;
            }
            set
            {
                _module = value;
                NotifyOfPropertyChange(() => Module);
                // ModuleType is derived from Module, so a bound view of either property must hear
                // of the change.
                NotifyOfPropertyChange(() => ModuleType);
            }
        }
        private string _module;
        public MixParamModule ModuleType
        {
            // The text is parsed again on each read, and nothing is cached.
            get { return EnumParser.Parse<MixParamModule>(Module); }
            // The enum name is stored, so FromMixParam and the database see the same text.
            set { Module = value.ToString(); }
        }

        public string Key
        {
            get { return _key; }
            set
            {
                _key = value;
                NotifyOfPropertyChange(() => Key);
            }
        }
        private string _key;

        public string Value
        {
            get { return _value; }
            set
            {
                _value = value;
                NotifyOfPropertyChange(() => Value);
            }
        }
        private string _value;

        /// <summary>
        /// Any parse failure inside FromMixParam gives a Month setting with empty values rather
        /// than an exception.
        /// </summary>
        public static CheckWarehouseSetting ToCheckWareSetting(MixParam param)
        {
            var users = new CheckWarehouseSetting();
            users.FromMixParam(param);
            return users;
        }

        public override void ResetObservableCollection()
        {
        }
    }
    
    public class MixParamMapper : ClassMapper<MixParam>
    {
        public MixParamMapper()
        {
            Table("INFRA_MIX_PARAM");
            // The database assigns Id on insert; SaveParam adds when Id is 0 and updates otherwise.
            Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.Module).Column("Module");
            Map(f => f.Key).Column("Key");
            Map(f => f.Value).Column("Value");
        }
    }
}
