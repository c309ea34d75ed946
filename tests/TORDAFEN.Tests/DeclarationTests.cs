/*
 * Writes a two-item statement to a CSV file that already holds a line, reads the file into a fresh
 * statement with the same headers, and checks that the items and prices come back unchanged.
 */
using System.IO;
using Xunit;

namespace TORDAFEN.Tests
{
    public class DeclarationTests
    {
        internal static DeclarationClass NewStatement()
        {
            // The written statement and the read statement both get these headers.
            return new DeclarationClass
            {
                DeclarationHeader = "工事明細書",
                WorkHeader = "工事",
                CompanyHeader = "会社",
                AreaHeader = "数量",
                UnitHeader = "単位",
                PriceXUnitHeader = "単価",
                PriceHeader = "金額",
                TotalHeader = "合計"
            };
        }

        [Fact]
        public void StatementWrittenToCsvReadsBackWithSameItemsAndTotal()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "report line\n");
            DeclarationClass written = NewStatement();
            written.Items.Add(new WorkDeclarationClass("塗装", "A社", 12.5, "m2", 2000));
            written.Items.Add(new WorkDeclarationClass("足場", "B社", 3, "式", 1000));
            written.writeToCSV(file);

            DeclarationClass read = NewStatement();
            read.ReadFromCSV(file);
            File.Delete(file);

            Assert.Equal(2, read.Items.Count);
            Assert.Equal("塗装", read.Items[0].Name);
            Assert.Equal("B社", read.Items[1].Company);
            Assert.Equal(12.5, read.Items[0].Area);
            Assert.Equal("m2", read.Items[0].Unit);
            // 12.5 × 2000 = 25 000, plus 3 × 1000 = 3 000, gives 28 000.
            Assert.Equal(28000, read.Items[0].GetPrice() + read.Items[1].GetPrice());
        }
    }
}
