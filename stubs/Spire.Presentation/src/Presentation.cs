// Stand-in for Spire.Presentation: the presentation, its slides, shapes, text and tables, held in
// memory. SaveToFile throws NotSupportedException: PowerPoint export is not available here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Spire.Presentation.Charts;
using Spire.Presentation.Drawing;

namespace Spire.Presentation
{
    public enum FileFormat { Pptx2007, Pptx2010, Pptx2013, Pptx2016 }

    public enum SlideSizeType { Screen4x3, Screen16x9, Screen16x10, Custom }

    public enum ShapeType { Rectangle, RoundCornerRectangle, Ellipse, Line }

    public enum TextAutofitType { None, Normal, Shape }

    public enum TextAnchorType { Top, Center, Bottom, Justified, Distributed }

    public enum TextAlignmentType { None, Left, Center, Right, Justify, Distributed }

    public enum TextBulletType { None, Symbol, Numbered, Picture }

    public enum NumberedBulletStyle { BulletArabicPeriod, BulletArabicParenRight, BulletRomanUCPeriod, BulletAlphaLCPeriod }

    public enum TableStylePreset { None, NoStyleGridLowlight, MediumStyle2Accent1 }

    public class SlideSize
    {
        private SlideSizeType _type = SlideSizeType.Screen4x3;

        public SlideSizeType Type
        {
            get => _type;
            set
            {
                _type = value;
                switch (value)
                {
                    case SlideSizeType.Screen16x9: Size = new SizeF(960f, 540f); break;
                    case SlideSizeType.Screen16x10: Size = new SizeF(720f, 450f); break;
                    case SlideSizeType.Screen4x3: Size = new SizeF(720f, 540f); break;
                }
            }
        }

        public SizeF Size { get; set; } = new SizeF(720f, 540f);
    }

    public class Presentation : IDisposable
    {
        public Presentation()
        {
            Slides = new SlideCollection();
            Slides.Append();
        }

        public SlideSize SlideSize { get; } = new SlideSize();

        public SlideCollection Slides { get; }

        public void SaveToFile(string file, FileFormat fileFormat)
        {
            throw new NotSupportedException("Saving a PowerPoint presentation is not supported in this build.");
        }

        /// <summary>
        /// Dispose does nothing in this stub, where Spire.Presentation releases the document's
        /// resources.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public interface ISlide
    {
        ShapeCollection Shapes { get; }
    }

    internal class Slide : ISlide
    {
        public ShapeCollection Shapes { get; } = new ShapeCollection();
    }

    public class SlideCollection : IEnumerable<ISlide>
    {
        private readonly List<ISlide> _slides = new List<ISlide>();

        public int Count => _slides.Count;

        public ISlide this[int index] => _slides[index];

        public ISlide Append()
        {
            var slide = new Slide();
            _slides.Add(slide);
            return slide;
        }

        public IEnumerator<ISlide> GetEnumerator() => _slides.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ShapeCollection : IEnumerable<object>
    {
        private readonly List<object> _shapes = new List<object>();

        public int Count => _shapes.Count;

        public IAutoShape AppendShape(ShapeType shapeType, RectangleF rectangle)
        {
            var shape = new AutoShape(shapeType, rectangle);
            _shapes.Add(shape);
            return shape;
        }

        public IChart AppendChart(ChartType type, RectangleF rectangle)
        {
            var chart = new Chart(type, rectangle);
            _shapes.Add(chart);
            return chart;
        }

        public ITable AppendTable(float x, float y, double[] columnWidths, double[] rowHeights)
        {
            var table = new Table(x, y, columnWidths, rowHeights);
            _shapes.Add(table);
            return table;
        }

        public IEnumerator<object> GetEnumerator() => _shapes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class TextRange
    {
        public string Text { get; set; }

        public FillFormat Fill { get; } = new FillFormat();

        public float FontHeight { get; set; }
    }

    public class TextParagraph
    {
        /// <summary>
        /// Each paragraph holds exactly one text range here, so Text and FirstTextRange always
        /// refer to the same run, whereas Spire.Presentation keeps a collection of text ranges per
        /// paragraph.
        /// </summary>
        private readonly TextRange _range = new TextRange();

        public string Text
        {
            get => _range.Text;
            set => _range.Text = value;
        }

        public TextAlignmentType Alignment { get; set; }

        public TextBulletType BulletType { get; set; }

        public NumberedBulletStyle BulletStyle { get; set; }

        public TextRange FirstTextRange => _range;
    }

    public class ParagraphCollection : IEnumerable<TextParagraph>
    {
        private readonly List<TextParagraph> _paragraphs = new List<TextParagraph> { new TextParagraph() };

        public int Count => _paragraphs.Count;

        public TextParagraph this[int index] => _paragraphs[index];

        public int Append(TextParagraph paragraph)
        {
            _paragraphs.Add(paragraph);
            return _paragraphs.Count - 1;
        }

        public IEnumerator<TextParagraph> GetEnumerator() => _paragraphs.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ITextFrameProperties
    {
        public ParagraphCollection Paragraphs { get; } = new ParagraphCollection();

        /// <summary>
        /// The text of the first paragraph.
        /// </summary>
        public string Text
        {
            get => Paragraphs[0].Text;
            set => Paragraphs[0].Text = value;
        }

        public TextRange TextRange => Paragraphs[0].FirstTextRange;

        public TextAutofitType AutofitType { get; set; }

        public TextAnchorType AnchoringType { get; set; }
    }

    public class ShapeStyle
    {
        public ColorFormat LineColor { get; } = new ColorFormat();
    }

    public interface IAutoShape
    {
        ShapeType ShapeType { get; }

        RectangleF Frame { get; }

        ShapeStyle ShapeStyle { get; }

        FillFormat Fill { get; }

        ITextFrameProperties TextFrame { get; }

        void AppendTextFrame(string text);
    }

    internal class AutoShape : IAutoShape
    {
        public AutoShape(ShapeType shapeType, RectangleF frame)
        {
            ShapeType = shapeType;
            Frame = frame;
        }

        public ShapeType ShapeType { get; }

        public RectangleF Frame { get; }

        public ShapeStyle ShapeStyle { get; } = new ShapeStyle();

        public FillFormat Fill { get; } = new FillFormat();

        public ITextFrameProperties TextFrame { get; private set; } = new ITextFrameProperties();

        public void AppendTextFrame(string text)
        {
            TextFrame = new ITextFrameProperties { Text = text };
        }
    }

    public class Cell
    {
        public ITextFrameProperties TextFrame { get; } = new ITextFrameProperties();
    }

    public interface ITable
    {
        TableStylePreset StylePreset { get; set; }

        Cell this[int columnIndex, int rowIndex] { get; }
    }

    internal class Table : ITable
    {
        private readonly Cell[,] _cells;

        public Table(float x, float y, double[] columnWidths, double[] rowHeights)
        {
            Location = new PointF(x, y);
            // Only the lengths of columnWidths and rowHeights are used here, to size the cell
            // grid; the widths and heights themselves are dropped, whereas Spire.Presentation lays
            // out the table's columns and rows with them.
            _cells = new Cell[columnWidths.Length, rowHeights.Length];
            for (int c = 0; c < columnWidths.Length; c++)
            {
                for (int r = 0; r < rowHeights.Length; r++)
                {
                    _cells[c, r] = new Cell();
                }
            }
        }

        public PointF Location { get; }

        public TableStylePreset StylePreset { get; set; }

        public Cell this[int columnIndex, int rowIndex] => _cells[columnIndex, rowIndex];
    }
}

namespace Spire.Presentation.Drawing
{
    public enum FillFormatType { None, Solid, Gradient, Pattern, Picture, Group, UnDefined }

    public class ColorFormat
    {
        public Color Color { get; set; }
    }

    public class FillFormat
    {
        public FillFormatType FillType { get; set; }

        public ColorFormat SolidColor { get; } = new ColorFormat();
    }
}

namespace Spire.Presentation.Collections
{
    /// <summary>
    /// The paragraphs of a text frame, by the name this namespace gives them.
    /// </summary>
    public class ParagraphList : ParagraphCollection
    {
    }
}
