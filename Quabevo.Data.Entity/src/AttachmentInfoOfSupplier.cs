/*
 * A supplier attachment record whose factory returns a default instance.
 */
namespace Quabevo.Data.Entity
{
    public class AttachmentInfoOfSupplier : AttachmentInfo
    {
        public static AttachmentInfoOfSupplier New()
        {
            return new AttachmentInfoOfSupplier();
        }
    }
}
