/*
 * Checks how PluItem reads one comma-separated line. A number column sets its value and a
 * non-number gives zero. A blank column, or a column past the end of the line, keeps its default.
 * Text columns such as BLCNO and PLUNAME keep their spaces.
 */
using Xunit;

namespace DB3APIUS.Tests
{
    public class PluItemTests
    {
        [Fact]
        public void Line_SetsValues_BlanksKeepDefaults_NonNumberGivesZero()
        {
            // 28 columns, up to PLUNAME; the others are missing.
            string[] columns = new string[28];
            columns[0] = "12";
            columns[1] = "x";
            columns[3] = " blc ";
            columns[5] = "5";
            columns[7] = "1.99";
            columns[27] = " Apple pie ";

            // string.Join writes the null entries as empty text, so every column not set above is
            // blank.
            PluItem item = new PluItem(string.Join(",", columns));

            Assert.Equal(12, item.PLUNO);
            Assert.Equal(0, item.GRPNO);
            Assert.Equal(-1, item.TAXNO);
            Assert.Equal(" blc ", item.BLCNO);
            Assert.Equal(1404, item.STATUS);
            Assert.Equal(5, item.MARK);
            Assert.Equal("1.99", item.SLPRC);
            Assert.Equal("0.00", item.MAXSLPRC);
            Assert.Equal("22", item.F1F2);
            Assert.Equal(2, item.BCDTYP);
            Assert.Equal(1, item.QTY);
            Assert.Equal(" Apple pie ", item.PLUNAME);
            Assert.Equal("", item.INGRE);
            Assert.Equal(1, item.DSCFONT);
        }
    }
}
