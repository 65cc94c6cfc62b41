/*
 * Pins the bytes BCSScaleSystem builds: single values for each encoding type, and a whole PLU
 * record made from a PluItem line. Both tests use the instance from GetInstance and compare exact
 * bytes, so a change in field width, byte order or field order fails here first.
 */
using System.Linq;
using Xunit;

namespace DB3APIUS.Tests
{
    public class BCSScaleSystemTests
    {
        private readonly BCSScaleSystem scale = BCSScaleSystem.GetInstance();

        [Fact]
        public void Fields_AreEncodedByTheirType()
        {
            // RECNO packs decimal digits into four bytes, so 1234 becomes 00 00 12 34. DWORD and
            // WORD are plain little-endian: 1404 is 0x057c and 300 is 0x012c.
            Assert.Equal(new byte[] { 0x00, 0x00, 0x12, 0x34 }, scale.enCodingToByteArray(1234, BCSScaleSystem.TYPE_RECNO));
            Assert.Equal(new byte[] { 0x7c, 0x05, 0x00, 0x00 }, scale.enCodingToByteArray(1404, BCSScaleSystem.TYPE_DWORD));
            Assert.Equal(new byte[] { 0x2c, 0x01 }, scale.enCodingToByteArray(300, BCSScaleSystem.TYPE_WORD));
            Assert.Equal(new byte[] { 0x02, 0x00, 0x00, 0x12, 0x50 }, scale.enCodingToByteArray("12.50", BCSScaleSystem.TYPE_NUMERIC));
            Assert.Equal(new byte[] { 0x02, 0x00, 0x00, 0x00, 0x00 }, scale.enCodingToByteArray("", BCSScaleSystem.TYPE_NUMERIC));
            // A string field starts with its UTF-8 length, and ü is the two bytes C3 BC. The third
            // argument becomes an extra leading byte, and LONGTEXT and LONGTEXT2 carry a two-byte
            // little-endian length.
            Assert.Equal(new byte[] { 0x02, 0xc3, 0xbc }, scale.enCodingToByteArray("ü", BCSScaleSystem.TYPE_STRING));
            Assert.Equal(new byte[] { 0x03, 0x02, 0xc3, 0xbc }, scale.enCodingToByteArray("ü", BCSScaleSystem.TYPE_TEXT, 3));
            Assert.Equal(new byte[] { 0x03, 0x2c, 0x01, (byte)'a' }, scale.enCodingToByteArray(new string('a', 300), BCSScaleSystem.TYPE_LONGTEXT, 3).Take(4));
            Assert.Equal(new byte[] { 0x02, 0x00, 0xc3, 0xbc }, scale.enCodingToByteArray("ü", BCSScaleSystem.TYPE_LONGTEXT2));
            // Too many digits for the field: zero in the field's full width, so the record keeps its layout.
            Assert.Equal(new byte[4], scale.enCodingToByteArray(123456789, BCSScaleSystem.TYPE_RECNO));
            Assert.Equal(new byte[5], scale.enCodingToByteArray("123456789", BCSScaleSystem.TYPE_NUMERIC));
        }

        [Fact]
        public void Record_HasPluNumberLengthTextsAndTrailer()
        {
            byte[] record = scale.encodePluItem(new PluItem("7,,,,,,,,,,,,,,,,,,,,,,,,,,,Pear"));

            Assert.Equal(new byte[] { 0x00, 0x00, 0x00, 0x07 }, record.Take(4));
            // Bytes 4 and 5 hold the length of the rest of the record, low byte first.
            Assert.Equal(record.Length - 6, record[4] + (record[5] << 8));
            // PLUNAME, INGRE, DSC, CONTENT, then the trailer.
            byte[] end = { 0x01, 0x04, (byte)'P', (byte)'e', (byte)'a', (byte)'r', 0x01, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x01, 0x00, 0x00 };
            Assert.Equal(end, record.Skip(record.Length - end.Length));
        }
    }
}
