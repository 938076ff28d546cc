/*
 * Shows a Word document inside this window by converting it to XPS through Word automation. When
 * the window loads, the handler passes wordFilePath to the public ConvertWordToXPS. That method
 * checks that the file exists, builds a unique temporary XPS path and calls the private overload.
 * The private overload drives a Word instance to save the XPS file and opens it read-only. The
 * resulting fixed document sequence is bound to the viewer, and failures are reported through
 * message boxes.
 */
using Privirio.MeldaLia.Common;
using Microsoft.Office.Interop.Word;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Xps.Packaging;

namespace Privirio.MeldaLia.EntrustTrade.Trade
{
    /// <summary>
    /// PgHelp.xaml 的交互逻辑
    /// </summary>
    public partial class PgHelp : System.Windows.Window
    {
        /// <summary>
        /// Read only by the Loaded handler, so a caller can replace the constructor's default
        /// before the window loads; null skips conversion entirely.
        /// </summary>
        public string wordFilePath { get; set; }
        public PgHelp()
        {
            InitializeComponent();
            wordFilePath = AppDomain.CurrentDomain.BaseDirectory + @"Docs/评估简介.doc";
        }

        #region  word类型 转换成XPS
        /// <summary>
        /// 转换WORD文档成XPS格式
        /// </summary>
        /// <param name="wordDocName">WORD文档的全路径名称</param>
        private XpsDocument ConvertWordToXPS(string wordDocName, string XpsDocName)
        {
            // A new Word instance is started for every call, and the finally block closes its
            // documents and quits it on both the success and the failure path.
            Microsoft.Office.Interop.Word.Application App = new Microsoft.Office.Interop.Word.Application();
            try
            {
                //打开word文档
                App.Documents.Open(wordDocName);
                //隐藏打开的Word文档
                App.Application.Visible = false;
                App.WindowState = WdWindowState.wdWindowStateMinimize;
                // The document just opened is reached through ActiveDocument and cast to _Document
                // below so that SaveAs can be called on it.
                object doc = App.ActiveDocument;

                // 枚举类型的值，查看这里：http://msdn.microsoft.com/en-us/library/office/microsoft.office.interop.word.wdsaveformat(v=office.11).aspx
                Object fileFormat = WdSaveFormat.wdFormatXPS;
                // Missing.Value fills every optional COM parameter of SaveAs, so Word applies its
                // defaults for everything except the name and the format.
                Object oMissing = System.Reflection.Missing.Value;

                //将word文档保存为指定类型
                ((_Document)doc).SaveAs(XpsDocName, fileFormat, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing);
                return new XpsDocument(XpsDocName, FileAccess.Read);
            }
            catch (Exception ex)
            {
                // Any failure while opening, saving or reading back shows the full exception text
                // and returns null, which the public overload treats as nothing to display.
                System.Windows.MessageBox.Show("转换XPS格式文件时,出错:" + ex.ToString());
                return null;
            }
            finally
            {
                if (App.Documents.Count > 0)
                {
                    App.Documents.Close(Type.Missing, Type.Missing, Type.Missing);
                }
                ((_Application)App).Quit(WdSaveOptions.wdDoNotSaveChanges, Type.Missing, Type.Missing);
            }
        }

        public void ConvertWordToXPS(string wordDocName)
        {
            string fileName = wordDocName;
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                System.Windows.MessageBox.Show("无效的文件路径");
                return;
            }
            //将Word文档转换为XPS
            string xpsName = System.IO.Path.GetTempPath() + @"PBEXP_Temp\" + Guid.NewGuid().ToString() + @".xps";
            XpsDocument doc = ConvertWordToXPS(fileName, xpsName);
            if (doc == null)
            {
                return;
            }

            // The viewer displays the pages through the fixed document sequence of the opened
            // package.
            documentviewWord.Document = doc.GetFixedDocumentSequence();
            openedXpsDoc = doc;
            openedXpsPath = xpsName;
        }
        #endregion

        private XpsDocument openedXpsDoc;
        private string openedXpsPath;

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            if (openedXpsDoc != null)
            {
                openedXpsDoc.Close();
                openedXpsDoc = null;
                try
                {
                    File.Delete(openedXpsPath);
                }
                catch (IOException)
                {
                }
            }
        }

        private void window_reser_Loaded(object sender, RoutedEventArgs e)
        {
            // Exceptions escaping the conversion are caught below and ignored, so the window still
            // opens with an empty viewer.
            if (wordFilePath != null)
            {
                try
                {
                    //将word转成xps用的
                    ConvertWordToXPS(wordFilePath);
                }
                catch (Exception ex)
                {
                }
            }
        }
    }
}
