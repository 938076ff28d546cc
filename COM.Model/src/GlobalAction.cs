/*
 * Swaps the DataGrid style resource dictionary in the application's merged resources when the skin
 * or table style changes. Both methods keep one ResourceDictionary per Uri in mdicDataGrid. They
 * record the dictionary currently merged in GlobalData.G_OldDataGridDict so the next call can
 * remove it. InitDataGridSryle reads GlobalData.StyleSrttingPath as already set, for example by
 * ChangeDataGridSryle; if it is still null, the Uri constructor throws.
 */
using System; using Grom;
using System.Collections.Generic; 
using System.Collections.ObjectModel;
using System.Windows;

namespace COM.Model
{
    /// <summary>
    /// 全局公共Action
    /// </summary>
    public static class GlobalAction
    {
        #region 私有字段
        

        /// <summary>
        /// 存储DataGrid资源字典集合（防止重复加载）
        /// </summary>
        private static Dictionary<Uri, ResourceDictionary> mdicDataGrid =
            new Dictionary<Uri, ResourceDictionary>();
        #endregion

        
        public static void ChangeDataGridSryle(string datagridName,string skinName)
        {
            // Both paths are built from the same pieces around skinName and datagridName and
            // differ only in the leading piece; only StyleSrttingPath is loaded below.
            GlobalData.DefaultSrttingPath = CF.K.Cq1(148) + skinName + CF.K.Cq1(178) + datagridName + CF.K.Cq1(184);
            GlobalData.StyleSrttingPath = CF.K.Cq1(210) + skinName + CF.K.Cq1(178) + datagridName + CF.K.Cq1(184);
           
           
             
            Uri styleUri = new Uri(GlobalData.StyleSrttingPath, UriKind.RelativeOrAbsolute);
            ResourceDictionary styleDict = null;
            // A cache hit returns the same instance, which is what lets the Contains check further
            // down recognise a style that is already merged.
            if (mdicDataGrid.ContainsKey(styleUri))
            {
                styleDict = mdicDataGrid[styleUri];

            }
            else
            {
                // Setting Source makes WPF load the file now, so a bad path throws here, before
                // anything is cached or merged.
                styleDict = new ResourceDictionary() { Source = styleUri };
                mdicDataGrid.Add(styleUri, styleDict);

            }
            Collection<ResourceDictionary> mergedDicts = Application.Current.Resources.MergedDictionaries;
            // Re-selecting the style that is already merged returns at this point and leaves
            // G_OldDataGridDict unchanged.
            if (mergedDicts.Contains(styleDict)) return;
            //add new dictionary
            mergedDicts.Add(styleDict);

            //remove old resoruce
            if (GlobalData.G_OldDataGridDict != null)
            {
                // The new dictionary is added before the old one is removed, so DataGrid resources
                // can still be resolved during the swap.
                mergedDicts.Remove(GlobalData.G_OldDataGridDict);
            }


            //save
            GlobalData.G_OldDataGridDict = styleDict;
            }
       
     
        /// <summary>
        /// Reapplies the style at StyleSrttingPath and always builds a fresh dictionary, even on a
        /// cache hit, so the file is re-read and the cache entry is replaced. Unlike
        /// ChangeDataGridSryle, it never returns early when the style is already merged.
        /// </summary>
        public static void InitDataGridSryle()
        {
          
            Uri styleUri = new Uri(GlobalData.StyleSrttingPath, UriKind.RelativeOrAbsolute);
            ResourceDictionary styleDict = null;
            if (mdicDataGrid.ContainsKey(styleUri))
            {
                 styleDict = new ResourceDictionary() { Source = styleUri };
                mdicDataGrid[styleUri] = styleDict;
               
            }
            else
            {
                styleDict = new ResourceDictionary() { Source = styleUri };
                mdicDataGrid.Add(styleUri, styleDict);
             
            }
           
            Collection<ResourceDictionary> mergedDicts = Application.Current.Resources.MergedDictionaries;

            // The old dictionary is removed first here, and only if it is still merged; the fresh
            // one is then added and recorded.
            if (GlobalData.G_OldDataGridDict != null && mergedDicts.Contains(GlobalData.G_OldDataGridDict))
            {
                mergedDicts.Remove(GlobalData.G_OldDataGridDict);
            }

            mergedDicts.Add(styleDict);
            GlobalData.G_OldDataGridDict = styleDict;
        }

      

    }

}
