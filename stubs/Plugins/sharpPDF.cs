// Stand-in for the sharpPDF plug-in: pdfDocument, pdfPage, pdfTable, pdfColor and their enums, handing the writing on to PdfPig's PdfDocumentBuilder (Standard 14 fonts).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using sharpPDF.Enumerators;
using sharpPDF.pdfObjects;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace sharpPDF.Enumerators
{
    public enum predefinedColor
    {
        csBlack, csWhite, csGray, csLightGray, csDarkGray,
        csRed, csGreen, csBlue, csYellow, csOrange, csCyan, csMagenta
    }

    public enum predefinedFont
    {
        csHelvetica, csHelveticaBold, csHelveticaOblique, csHelveticaBoldOblique,
        csTimes, csTimesBold, csTimesItalic, csTimesBoldItalic,
        csCourier, csCourierBold, csCourierOblique, csCourierBoldOblique
    }

    public enum predefinedAlignment { csLeft, csCenter, csRight }
}

namespace sharpPDF.pdfObjects
{
    /// <summary>An RGB colour, 0 to 255 a channel.</summary>
    public class pdfColor
    {
        internal readonly byte r, g, b;

        public pdfColor(predefinedColor color)
        {
            switch (color)
            {
                case predefinedColor.csWhite: r = g = b = 255; break;
                case predefinedColor.csGray: r = g = b = 128; break;
                case predefinedColor.csLightGray: r = g = b = 211; break;
                case predefinedColor.csDarkGray: r = g = b = 64; break;
                case predefinedColor.csRed: r = 255; break;
                case predefinedColor.csGreen: g = 128; break;
                case predefinedColor.csBlue: b = 255; break;
                case predefinedColor.csYellow: r = g = 255; break;
                case predefinedColor.csOrange: r = 255; g = 165; break;
                case predefinedColor.csCyan: g = b = 255; break;
                case predefinedColor.csMagenta: r = b = 255; break;
                default: r = g = b = 0; break; // csBlack
            }
        }
    }
}

namespace sharpPDF
{
    /// <summary>A PDF document: pages are recorded, and createPDF writes them with PdfPig.</summary>
    public class pdfDocument
    {
        private readonly string title;
        private readonly string author;
        private readonly List<pdfPage> pages = new List<pdfPage>();

        /// <param name="flag">Kept for the caller's signature; it changes nothing here.</param>
        public pdfDocument(string title, string author, bool flag)
        {
            this.title = title;
            this.author = author;
        }

        /// <summary>A new page of the given size in PDF points.</summary>
        public pdfPage addPage(int height, int width)
        {
            pdfPage page = new pdfPage(height, width);
            pages.Add(page);
            return page;
        }

        /// <summary>Writes the document as a PDF file at path.</summary>
        public void createPDF(string path)
        {
            byte[] bytes;
            using (PdfDocumentBuilder builder = new PdfDocumentBuilder())
            {
                builder.DocumentInformation.Title = title;
                builder.DocumentInformation.Author = author;
                Dictionary<predefinedFont, PdfDocumentBuilder.AddedFont> fonts = new Dictionary<predefinedFont, PdfDocumentBuilder.AddedFont>();
                foreach (pdfPage page in pages)
                {
                    PdfPageBuilder pageBuilder = builder.AddPage(page.width, page.height);
                    page.Render(pageBuilder, font =>
                    {
                        PdfDocumentBuilder.AddedFont added;
                        if (!fonts.TryGetValue(font, out added))
                        {
                            added = builder.AddStandard14Font(ToStandard14(font));
                            fonts[font] = added;
                        }
                        return added;
                    });
                }
                bytes = builder.Build();
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllBytes(path, bytes);
        }

        private static Standard14Font ToStandard14(predefinedFont font)
        {
            switch (font)
            {
                case predefinedFont.csHelveticaBold: return Standard14Font.HelveticaBold;
                case predefinedFont.csHelveticaOblique: return Standard14Font.HelveticaOblique;
                case predefinedFont.csHelveticaBoldOblique: return Standard14Font.HelveticaBoldOblique;
                case predefinedFont.csTimes: return Standard14Font.TimesRoman;
                case predefinedFont.csTimesBold: return Standard14Font.TimesBold;
                case predefinedFont.csTimesItalic: return Standard14Font.TimesItalic;
                case predefinedFont.csTimesBoldItalic: return Standard14Font.TimesBoldItalic;
                case predefinedFont.csCourier: return Standard14Font.Courier;
                case predefinedFont.csCourierBold: return Standard14Font.CourierBold;
                case predefinedFont.csCourierOblique: return Standard14Font.CourierOblique;
                case predefinedFont.csCourierBoldOblique: return Standard14Font.CourierBoldOblique;
                default: return Standard14Font.Helvetica;
            }
        }
    }

    /// <summary>A page; coordinates are PDF points from the bottom-left corner.</summary>
    public class pdfPage
    {
        internal readonly int height;
        internal readonly int width;
        private readonly List<Action<PdfPageBuilder, Func<predefinedFont, PdfDocumentBuilder.AddedFont>>> drawing =
            new List<Action<PdfPageBuilder, Func<predefinedFont, PdfDocumentBuilder.AddedFont>>>();

        internal pdfPage(int height, int width)
        {
            this.height = height;
            this.width = width;
        }

        internal void Render(PdfPageBuilder builder, Func<predefinedFont, PdfDocumentBuilder.AddedFont> fonts)
        {
            foreach (var draw in drawing) draw(builder, fonts);
        }

        /// <summary>Text whose baseline starts at (x, y).</summary>
        public void addText(string text, double x, double y, predefinedFont font, double size, pdfColor color)
        {
            drawing.Add((page, fonts) => DrawText(page, fonts(font), text, x, y, size, color));
        }

        /// <summary>A rectangle between the corners (x1, y1) and (x2, y2), filled and outlined.</summary>
        public void drawRectangle(double x1, double y1, double x2, double y2, pdfColor strokeColor, pdfColor fillColor)
        {
            drawing.Add((page, fonts) => DrawRect(page, x1, y1, x2, y2, 1, strokeColor, fillColor));
        }

        /// <summary>The table with its top-left corner at (x, y): the header row, then the rows.</summary>
        public void addTable(pdfTable table, double x, double y)
        {
            drawing.Add((page, fonts) => DrawTable(page, fonts, table, x, y));
        }

        private static void DrawRect(PdfPageBuilder page, double x1, double y1, double x2, double y2, double lineWidth, pdfColor stroke, pdfColor fill)
        {
            PdfPoint corner = new PdfPoint(Math.Min(x1, x2), Math.Min(y1, y2));
            double w = Math.Abs(x2 - x1), h = Math.Abs(y2 - y1);
            if (fill != null)
            {
                // PdfPig fills and strokes together: the stroke in the fill colour leaves the outline to the pass below.
                page.SetTextAndFillColor(fill.r, fill.g, fill.b);
                page.SetStrokeColor(fill.r, fill.g, fill.b);
                page.DrawRectangle(corner, w, h, 0, true);
            }
            if (stroke != null && lineWidth > 0)
            {
                page.SetStrokeColor(stroke.r, stroke.g, stroke.b);
                page.DrawRectangle(corner, w, h, lineWidth, false);
            }
            page.ResetColor();
        }

        private static void DrawText(PdfPageBuilder page, PdfDocumentBuilder.AddedFont font, string text, double x, double y, double size, pdfColor color)
        {
            if (string.IsNullOrEmpty(text)) return;
            if (color != null) page.SetTextAndFillColor(color.r, color.g, color.b);
            try
            {
                page.AddText(text, size, new PdfPoint(x, y), font);
            }
            catch (Exception)
            {
                // A character the standard font cannot show: write the text with those as '?'.
                page.AddText(Printable(text), size, new PdfPoint(x, y), font);
            }
            page.ResetColor();
        }

        // Accents dropped ("í" as "i"), then what is left outside printable ASCII as '?'.
        private static string Printable(string text)
        {
            StringBuilder plain = new StringBuilder();
            foreach (char ch in text.Normalize(NormalizationForm.FormD))
                if (CharUnicodeInfo.GetUnicodeCategory(ch) != UnicodeCategory.NonSpacingMark) plain.Append(ch);
            char[] chars = plain.ToString().ToCharArray();
            for (int i = 0; i < chars.Length; i++)
                if (chars[i] < 32 || chars[i] > 126) chars[i] = '?';
            return new string(chars);
        }

        private static double TextWidth(PdfPageBuilder page, PdfDocumentBuilder.AddedFont font, string text, double size)
        {
            if (string.IsNullOrEmpty(text)) return 0;
            double right = 0;
            try
            {
                foreach (var letter in page.MeasureText(text, size, new PdfPoint(0, 0), font))
                    right = Math.Max(right, letter.EndBaseLine.X);
            }
            catch (Exception)
            {
                return TextWidth(page, font, Printable(text), size);
            }
            return right;
        }

        private static void DrawTable(PdfPageBuilder page, Func<predefinedFont, PdfDocumentBuilder.AddedFont> fonts, pdfTable table, double x, double y)
        {
            List<pdfTableColumn> columns = table.tableHeader.columns;
            double top = y;
            string[] headerTexts = new string[columns.Count];
            for (int c = 0; c < columns.Count; c++) headerTexts[c] = columns[c].name;
            top = DrawRow(page, fonts, table, headerTexts, table.tableHeaderStyle, x, top);
            foreach (pdfTableRow row in table.rows)
            {
                string[] texts = new string[columns.Count];
                for (int c = 0; c < columns.Count && c < row.cells.Count; c++) texts[c] = row.cells[c].columnValue;
                top = DrawRow(page, fonts, table, texts, table.rowStyle, x, top);
            }
        }

        // Draws one row below top and answers its bottom.
        private static double DrawRow(PdfPageBuilder page, Func<predefinedFont, PdfDocumentBuilder.AddedFont> fonts, pdfTable table,
            string[] texts, pdfTableRowStyle style, double x, double top)
        {
            style = style ?? new pdfTableRowStyle(predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack), new pdfColor(predefinedColor.csWhite));
            double pad = table.cellpadding;
            double rowHeight = style.fontSize + 2 * pad;
            double bottom = top - rowHeight;
            PdfDocumentBuilder.AddedFont font = fonts(style.fontType);
            double left = x;
            List<pdfTableColumn> columns = table.tableHeader.columns;
            for (int c = 0; c < columns.Count; c++)
            {
                pdfTableColumn column = columns[c];
                DrawRect(page, left, top, left + column.width, bottom, table.borderSize, table.borderColor, style.bgColor);
                string text = texts[c] ?? "";
                double textWidth = TextWidth(page, font, text, style.fontSize);
                double textX = left + pad;
                if (column.alignment == predefinedAlignment.csRight) textX = left + column.width - pad - textWidth;
                else if (column.alignment == predefinedAlignment.csCenter) textX = left + (column.width - textWidth) / 2;
                double baseline = top - pad - style.fontSize * 0.8;
                DrawText(page, font, text, textX, baseline, style.fontSize, style.fontColor);
                left += column.width;
            }
            return bottom;
        }
    }

    /// <summary>A table: a header of columns, then rows of cells.</summary>
    public class pdfTable
    {
        public int borderSize = 1;
        public pdfColor borderColor = new pdfColor(predefinedColor.csBlack);
        public int cellpadding = 5;
        public pdfTableHeader tableHeader = new pdfTableHeader();
        public pdfTableRowStyle tableHeaderStyle;
        public pdfTableRowStyle rowStyle;
        internal readonly List<pdfTableRow> rows = new List<pdfTableRow>();

        /// <summary>A row with a cell for each column, not yet in the table.</summary>
        public pdfTableRow createRow()
        {
            return new pdfTableRow(tableHeader.columns.Count);
        }

        public void addRow(pdfTableRow row)
        {
            rows.Add(row);
        }

        /// <summary>The data rows, the header left out.</summary>
        public int rowsCount { get { return rows.Count; } }
    }

    public class pdfTableHeader
    {
        internal readonly List<pdfTableColumn> columns = new List<pdfTableColumn>();

        public void addColumn(pdfTableColumn column)
        {
            columns.Add(column);
        }
    }

    public class pdfTableColumn
    {
        internal readonly string name;
        internal readonly predefinedAlignment alignment;
        internal readonly int width;

        public pdfTableColumn(string name, predefinedAlignment alignment, int width)
        {
            this.name = name;
            this.alignment = alignment;
            this.width = width;
        }
    }

    public class pdfTableRow
    {
        internal readonly List<pdfTableCell> cells = new List<pdfTableCell>();

        internal pdfTableRow(int columns)
        {
            for (int i = 0; i < columns; i++) cells.Add(new pdfTableCell());
        }

        public pdfTableCell this[int index] { get { return cells[index]; } }
    }

    public class pdfTableCell
    {
        public string columnValue;
    }

    /// <summary>How a row is written: font, size, text colour and background colour.</summary>
    public class pdfTableRowStyle
    {
        internal readonly predefinedFont fontType;
        internal readonly int fontSize;
        internal readonly pdfColor fontColor;
        internal readonly pdfColor bgColor;

        public pdfTableRowStyle(predefinedFont fontType, int fontSize, pdfColor fontColor, pdfColor bgColor)
        {
            this.fontType = fontType;
            this.fontSize = fontSize;
            this.fontColor = fontColor;
            this.bgColor = bgColor;
        }
    }
}
