/*
 * Exposes a read-only integer ID.
 */
namespace COM.Interface
{
    public interface IPartMetaData
    {
        int ID { get; }
    }
}
