/*
 * Accesses the numbering rule in INFRA_CODING_RULE. Reads return the first row or null, and update
 * and init pass to the base Modify and Add.
 */
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity.Infrastructure;
using Quabevo.Data.Repository.Interface;
using System.Linq;

namespace Quabevo.Data.Repository.Infrastructure
{
    public class Coding_RuleRepository : Respository<Coding_Rule>, ICoding_RuleRepository
    {
        public Coding_Rule GetCodingRule()
        {
            return GetList("select * from INFRA_CODING_RULE").FirstOrDefault();
        }

        public void UpdateCodingRule(Coding_Rule codingRule)
        {
            this.Modify(codingRule);
        }

        public void InitCodingRule(Coding_Rule CurrentInfo)
        {
            // Nothing clears existing rows first, so a second call leaves two rows and
            // GetCodingRule returns whichever the query yields first.
            this.Add(CurrentInfo);
        }
    }
}
