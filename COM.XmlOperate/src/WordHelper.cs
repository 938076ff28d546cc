/*
 * Opens a Word file through Office automation and returns its whole text as one string. It joins
 * each paragraph's range text in order. Any failure yields an empty string. The finally block
 * closes the document and quits Word if they were created, so no Word instance is left running.
 */
using System;
using System.Linq;
using System.Text;

namespace COM.XmlOperate
{
    public class WordHelper
    {

        public static string GetFileStream(object fileName)
        {
            Microsoft.Office.Interop.Word.Document doc = null;
            Microsoft.Office.Interop.Word.Application application = null;

            try
            {
                application = new Microsoft.Office.Interop.Word.Application();
                object missing = System.Reflection.Missing.Value;
                doc = application.Documents.Open(ref fileName, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
                StringBuilder sb = new StringBuilder();
                // Word paragraph collections are 1-based, so the loop runs from 1 up to and
                // including Count.
                for (int i = 1; i <= doc.Paragraphs.Count; i++)
                {
                    // Each paragraph's range text already ends with its paragraph mark, so no
                    // separator is added.
                    sb.Append(doc.Paragraphs[i].Range.Text);
                }
                return sb.ToString();
            }
            catch (Exception)
            {
                return string.Empty;
            }
            finally
            {
                if (doc != null)
                    doc.Close(Type.Missing, Type.Missing, Type.Missing);
                if (application != null)
                    application.Quit();
            }

        }
    }
}
