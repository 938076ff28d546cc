/*
 * Lets a component load its data on demand and be told whether it is visible.
 */
namespace COM.Interface
{
    public interface IDelayLoad
    {
        void LoadData();
        void SetCanSee(bool issee);
    }
}
