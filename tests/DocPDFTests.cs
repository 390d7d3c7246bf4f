/*
 * Tests DocPDF's template helpers against PDFs in a Templates folder under the working directory.
 * One test checks the field box returned for the supplement's F0 field; the other checks the merge
 * of a template over a blank form, one page for the title page and two for the supplement.
 */
using System.IO;
using Diploma.ViewModel;
using iTextSharp.text.pdf;
using Xunit;

namespace Diploma.Tests
{
    public class DocPDFTests
    {
        static readonly string Templates = Path.Combine(Directory.GetCurrentDirectory(), "Templates");

        [Fact]
        public void GetRectangleInsertGivesTheFieldBoxOfTheSupplementTemplate()
        {
            var box = DocPDF.GetRectangleInsert("F0");
            // The box is compared as left, bottom, right, top.
            Assert.Equal(new[] { 300f, 420f, 480f, 780f }, new[] { box.Left, box.Bottom, box.Right, box.Top });
        }

        [Theory]
        [InlineData("BlankD.pdf", "TemplateD.pdf", false, 1)]
        [InlineData("BlankFB.pdf", "TemplateFB.pdf", true, 2)]
        public void MergeLaysTheTemplateOverEachBlankPage(string blank, string template, bool twop, int pages)
        {
            // Written to the temp folder under a name taken from the template, so the two cases
            // write different files.
            string output = Path.Combine(Path.GetTempPath(), "Merged" + template);
            DocPDF.MergeTwoPdfsToSingle(Path.Combine(Templates, blank), Path.Combine(Templates, template), output, twop);

            var merged = new PdfReader(output);
            var form = new PdfReader(Path.Combine(Templates, blank));
            Assert.Equal(pages, merged.NumberOfPages);
            // The page index equals the expected count, so the last page is compared: page 1 for
            // the one-page case, page 2 for the two-page case.
            Assert.Equal(form.GetPageSize(pages).Width, merged.GetPageSize(pages).Width);
            Assert.Equal(form.GetPageSize(pages).Height, merged.GetPageSize(pages).Height);
            merged.Close();
            form.Close();
        }
    }
}
