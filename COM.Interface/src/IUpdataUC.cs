/*
 * Updates a user control, given whether it is selected.
 */
namespace COM.Interface
{
    public interface IUpdataUC
    {
        void Update(bool isSelect);
    }
}
