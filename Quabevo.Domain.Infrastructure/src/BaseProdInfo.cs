/*
 * Holds the text fields shared by product lines: name, description, unit and factory plate model.
 * Each value goes through NotifyEntity.NotifyOfPropertyChange, which raises PropertyChanged on the
 * UI thread and only while IsNotifying is on, so turning IsNotifying off silences these setters.
 * The properties stay virtual, matching the Entity base.
 */
namespace Quabevo.Domain.Infrastructure
{
    /// <summary>
    /// Base for every product line: each setter stores the value and then raises a change
    /// notification.
    /// </summary>
    public abstract class BaseProdInfo : NotifyEntity
    {
        private string _prodName;
        private string _descItem;
        private string _unit;
        private string _factoryPlateModel;

        public virtual string ProdName
        {
            get { return this._prodName; }
            set
            {
                this._prodName = value;
                // The property is passed as a lambda and GetMemberInfo turns it into the name
                // "ProdName", so renaming the property keeps the event name in step.
                this.NotifyOfPropertyChange(() => this.ProdName);
            }
        }

        public virtual string DescItem
        {
            get { return this._descItem; }
            set
            {
                this._descItem = value;
                this.NotifyOfPropertyChange(() => this.DescItem);
            }
        }

        public virtual string Unit
        {
            get { return this._unit; }
            set
            {
                this._unit = value;
                this.NotifyOfPropertyChange(() => this.Unit);
            }
        }

        /// <summary>
        /// 厂牌型号
        /// </summary>
        public virtual string FactoryPlateModel
        {
            get { return this._factoryPlateModel; }
            set
            {
                this._factoryPlateModel = value;
                this.NotifyOfPropertyChange(() => this.FactoryPlateModel);
            }
        }
    }
}
