/*
 * Accepts data supplied from outside as an untyped object.
 */
namespace COM.Interface
{
    public interface IGetOutdata
    {
        void SetData(object data);
    }
}
