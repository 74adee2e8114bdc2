namespace Quabevo.Data.Entity
{
    public enum UsingMode
    {
        /// <summary>
        /// Explicit codes 11 to 13. PersonInCompany is an individual account kept separately inside
        /// a company account set.
        /// </summary>
        Person=11, //个人
        Company=12, //公司
        PersonInCompany=13, //个人独立在公司账套
    }
}
