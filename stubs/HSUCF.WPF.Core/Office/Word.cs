// Stand-in for Office Word automation (Microsoft.Office.Interop.Word), a host program that is not
// rebuilt: there is no Word here, so opening a document fails and the callers take their error path.
using System;

namespace Microsoft.Office.Interop.Word
{
    public enum WdWindowState { wdWindowStateNormal, wdWindowStateMaximize, wdWindowStateMinimize }

    public enum WdSaveFormat { wdFormatDocument = 0, wdFormatXPS = 18 }

    public enum WdSaveOptions { wdDoNotSaveChanges = 0, wdSaveChanges = -1, wdPromptToSaveChanges = -2 }

    public class _Application
    {
        public Application Application { get { return (Application)this; } }

        public void Quit(object saveChanges, object originalFormat, object routeDocument)
        {
        }
    }

    public interface _Document
    {
        void SaveAs(object fileName, object fileFormat, object lockComments, object password, object addToRecentFiles,
            object writePassword, object readOnlyRecommended, object embedTrueTypeFonts, object saveNativePictureFormat,
            object saveFormsData, object saveAsAOCELetter, object encoding, object insertLineBreaks, object allowSubstitutions,
            object lineEnding, object addBiDiMarks);
    }

    public class Application : _Application
    {
        public Application()
        {
            Documents = new Documents();
        }

        public Documents Documents { get; private set; }
        public bool Visible { get; set; }
        public WdWindowState WindowState { get; set; }
        /// <summary>
        /// Always null, unlike Word, which gives the active document.
        /// </summary>
        public Document ActiveDocument { get { return null; } }

        public void Quit()
        {
        }
    }

    public class Documents
    {
        public int Count { get; private set; }

        public Document Open(object fileName)
        {
            // Always throws, unlike Word, which opens the named file; the ref overload passes on
            // only the file name and ignores every other argument.
            throw new NotSupportedException("Word is not available");
        }

        public Document Open(ref object fileName, ref object confirmConversions, ref object readOnly, ref object addToRecentFiles,
            ref object passwordDocument, ref object passwordTemplate, ref object revert, ref object writePasswordDocument,
            ref object writePasswordTemplate, ref object format, ref object encoding, ref object visible, ref object openAndRepair,
            ref object documentDirection, ref object noEncodingDialog, ref object xmlTransform)
        {
            return Open(fileName);
        }

        public void Close(object saveChanges, object originalFormat, object routeDocument)
        {
        }
    }

    public class Document : _Document
    {
        public Paragraphs Paragraphs { get; private set; }

        public void Close(object saveChanges, object originalFormat, object routeDocument)
        {
        }

        /// <summary>
        /// Writes nothing, unlike Word, which saves the document to the named file in the given
        /// format.
        /// </summary>
        public void SaveAs(object fileName, object fileFormat, object lockComments, object password, object addToRecentFiles,
            object writePassword, object readOnlyRecommended, object embedTrueTypeFonts, object saveNativePictureFormat,
            object saveFormsData, object saveAsAOCELetter, object encoding, object insertLineBreaks, object allowSubstitutions,
            object lineEnding, object addBiDiMarks)
        {
        }
    }

    public class Paragraphs
    {
        public int Count { get; private set; }
        public Paragraph this[int index] { get { return null; } }
    }

    public class Paragraph
    {
        public Range Range { get; private set; }
    }

    public class Range
    {
        public string Text { get; set; }
    }
}
