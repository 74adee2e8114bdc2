/*
 * Four single-bit permission values, Add 8, Delete 4, Modify 2 and Read 1, meant to be combined
 * into one mask.
 */
namespace Quabevo.Data.Entity.Authority
{
    public class AuthorityFlag
    {
        public static readonly int Add = 1 << 3;
        public static readonly int Delete = 1 << 2;
        public static readonly int Modify = 1 << 1;
        public static readonly int Read = 1 << 0;
    }
}
