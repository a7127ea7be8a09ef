// Stand-in for EvoPdf (HTML to PDF converter): no HTML renderer is available here, so a document
// keeps the HTML sources of its pages in memory and Save throws NotSupportedException.
using System;
using System.Collections.Generic;
using System.IO;

namespace EvoPdf
{
    public class PdfDocumentOptions
    {
        public float TopMargin { get; set; }

        public float BottomMargin { get; set; }

        public float LeftMargin { get; set; }

        public float RightMargin { get; set; }
    }

    public class HtmlToPdfConverter
    {
        /// <summary>
        /// Stored but never read in this stub, unlike EvoPdf, which checks it to license the
        /// converter.
        /// </summary>
        public string LicenseKey { get; set; }

        public PdfDocumentOptions PdfDocumentOptions { get; } = new PdfDocumentOptions();

        /// <summary>
        /// A document whose first page holds the given HTML file.
        /// </summary>
        public Document ConvertHtmlFileToPdfDocumentObject(string filePath)
        {
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("The HTML file to convert does not exist.", filePath);
            }

            var document = new Document();
            // This stub only records the file path as one element on one page, unlike EvoPdf,
            // which renders the HTML and lays it out over as many pages as it needs.
            document.AddPage().AddElement(new HtmlToPdfElement(0, 0, filePath));
            return document;
        }
    }

    public abstract class PageElement
    {
    }

    public class HtmlToPdfElement : PageElement
    {
        public HtmlToPdfElement(float x, float y, string urlOrFilePath)
        {
            X = x;
            Y = y;
            Url = urlOrFilePath;
        }

        public float X { get; }

        public float Y { get; }

        public string Url { get; }
    }

    public class PdfPage
    {
        public List<PageElement> Elements { get; } = new List<PageElement>();

        public void AddElement(PageElement element)
        {
            Elements.Add(element ?? throw new ArgumentNullException(nameof(element)));
        }
    }

    public class Document
    {
        public List<PdfPage> Pages { get; } = new List<PdfPage>();

        public PdfPage AddPage()
        {
            var page = new PdfPage();
            Pages.Add(page);
            return page;
        }

        public void Save(string fileName)
        {
            throw new NotSupportedException("PDF output needs an HTML renderer, which is not available here.");
        }

        public void Close()
        {
            Pages.Clear();
        }
    }
}
