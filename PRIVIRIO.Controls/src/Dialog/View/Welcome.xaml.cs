/*
 * Shows the welcome window's news list and, when given, the current notice's title and text. The
 * list is bound as passed, and null empties it.
 */
using System.Collections.Generic;
using System.Windows;
using COM.Model;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// 欢迎资讯：当前资讯及资讯列表
    /// </summary>
    public partial class Welcome : Window
    {
        public Welcome(List<NewsList> newsList, NewsInfo newsInfo)
        {
            InitializeComponent();
            lstNews.ItemsSource = newsList;
            // With no news info, the title and content keep whatever the markup sets.
            if (newsInfo != null)
            {
                txtTitle.Text = newsInfo.NoticeTitle;
                txtContent.Text = newsInfo.NoticeContent;
            }
        }
    }
}
