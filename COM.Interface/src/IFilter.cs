/*
 * Filters as string key/value dictionaries, read and set in bulk, plus clicks on numbered buttons
 * and on extra buttons keyed by string.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace COM.Interface
{
    public interface IFilter
    {
        Object GetAdapter();
        bool CanFilter();
        Dictionary<string, string> GetFilters();
        void SetFilterValue(Dictionary<string, string> dic);
        void ButtonClick(int buttonID);

        Dictionary<string, string> GetExButtons();
        void ExButtonClick(string key);
    }
}
