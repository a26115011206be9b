/*
 * Tests ConvertToDataTable on two fixed records. ConvertToDatatable is expected to give one column
 * per property in declaration order and one row per item, with the values held as text. An empty
 * array should still give the columns. ConvertToDataset should hold the same rows in a table named
 * after the element type.
 */
using System.Data;
using System.Linq;
using BusinessLayer;
using DataAccessLayer;
using Xunit;

public class ConvertToDataTableTests
{
    private static readonly CustomerSalesInformationGetResult[] Records =
    {
        new CustomerSalesInformationGetResult { ID = 1, Name = "first", Sales = 50000 },
        new CustomerSalesInformationGetResult { ID = 2, Name = "second", Sales = 75 },
    };

    [Fact]
    public void DatatableHasAColumnPerPropertyAndARowPerItem()
    {
        var table = ConvertToDataTable.ConvertToDatatable(Records);

        Assert.Equal(new[] { "ID", "Name", "Sales" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        // Row 1 is the second record, so its int 2 and decimal 75 are expected back as the strings
        // "2" and "75".
        Assert.Equal(new object[] { "2", "second", "75" }, table.Rows[1].ItemArray);
        Assert.Equal(2, table.Rows.Count);
    }

    [Fact]
    public void DatatableOfAnEmptyArrayHasTheColumnsAndNoRows()
    {
        var table = ConvertToDataTable.ConvertToDatatable(new CustomerSalesInformationGetResult[0]);

        Assert.Equal(new[] { "ID", "Name", "Sales" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        Assert.Empty(table.Rows);
    }

    [Fact]
    public void DatasetIsReadBackFromTheXml()
    {
        // The table is looked up by the element class's name, so renaming that class changes the
        // key this test depends on.
        var table = ConvertToDataTable.ConvertToDataset(Records).Tables["CustomerSalesInformationGetResult"];

        Assert.Equal(new[] { "first", "second" }, table.Rows.Cast<DataRow>().Select(r => r["Name"]));
        Assert.Equal("75", table.Rows[1]["Sales"]);
    }
}
