/*
 * Pairs a check message with its severity level; ToString prefixes the message with an asterisk.
 */
using Quabevo.Tool.DataRepair.Specific;

namespace Quabevo.Tool.DataRepair.Model
{
    public class CheckContent
    {
        public CheckLevel Level { get; set; }
        public string Content { get; set; }

        public override string ToString()
        {
            return "*" + Content;
        }
    }

}
