/*
 * Checks CSVConverter against one small in-memory table. Its first row holds the column names, its
 * second their types, and the remaining rows are data. The header rows end in CRLF and the data
 * rows in a bare LF. Cells of array and dictionary columns are separated by semicolons.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CSVConverterTests
    {
        /// <summary>
        /// The first data row quotes a field that holds a comma and doubled quotes. Its array cell
        /// has an empty entry and a trailing separator.
        /// </summary>
        private static readonly TextAsset table = new TextAsset(
            "ID,Name,Args\r\nint,string,int[]\r\n1,\"a,\"\"b\"\"\",3;;4;\n2,plain,5\n");

        [Fact]
        public void HeaderRowsAreParameterAndAttribute()
        {
            Assert.Equal(new[] { "ID", "Name", "Args" }, CSVConverter.SerializeCSVParameter(table));
            Assert.Equal(new[] { "int", "string", "int[]" }, CSVConverter.SerializeCSVAttributes(table));
        }

        [Fact]
        public void QuotedFieldKeepsCommasAndCollapsesDoubledQuotes()
        {
            string[][] rows = CSVConverter.SerializeCSVData(table);
            // Only two rows come back: the final line end adds no empty row.
            Assert.Equal(2, rows.Length);
            Assert.Equal(new[] { "1", "a,\"b\"", "3;;4;" }, rows[0]);
            Assert.Equal(new[] { "2", "plain", "5" }, rows[1]);
        }

        [Fact]
        public void ArraysSplitOnSemicolonSkippingEmptyEntries()
        {
            Assert.Equal(new[] { 3, 4 }, CSVConverter.ConvertToArray<int>("3;;4;"));
            Assert.Throws<System.FormatException>(() => CSVConverter.ConvertToArray<int>("3;x"));
        }

        [Fact]
        public void DictionaryKeepsTheFirstOfADuplicateKey()
        {
            // Key a appears twice. A count of 2 and a value of 1 show that the later pair is
            // dropped rather than overwriting the first.
            Dictionary<string, int> dic = CSVConverter.ConvertToDic("a:1;b:2;a:3;");
            Assert.Equal(2, dic.Count);
            Assert.Equal(1, dic["a"]);
        }
    }
}
