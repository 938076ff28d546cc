/*
 * A view model with a settable name, an integer id and an initialization call, plus a separate
 * contract for registering and cancelling events.
 */
using System;

namespace COM.Interface
{
    public interface RegeditViewModel
    {
        String viewModelName {
            get;
            set;
        }
        int viewModelId {
            get;
            set;
        }
        void InitialInterface();
    }


   
    public interface RegistEventIF
    {
        void RegistEvent();
        void CancelEvent();
    }
}
