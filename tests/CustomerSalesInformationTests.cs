/*
 * Tests the stored procedures end to end through CustomerSalesInformation. The static constructor
 * publishes the assembly once, before any test in the class runs. Rows persist across tests, so
 * each test compares against a snapshot taken after its own inserts rather than assuming an empty
 * table.
 */
using System;
using System.Data;
using System.Linq;
using Microsoft.SqlServer.Server;
using Xunit;
using static BusinessLayer.CustomerSalesInformation;

// The database is shared by the process, so every database test lives in this class.
public class CustomerSalesInformationTests
{
    static CustomerSalesInformationTests() => SqlServer.Publish(typeof(CustomerInformationClrSP).Assembly);

    /// <summary>
    /// The cast throws unless IDs come back as text; the listed order is kept because the delete
    /// test compares whole arrays.
    /// </summary>
    private static string[] Ids(DataTable table) => table.Rows.Cast<DataRow>().Select(r => (string)r["ID"]).ToArray();

    [Fact]
    public void ListHasTheColumnsAndARowPerRecord()
    {
        int before = CustomerSalesInformationGet().Rows.Count;
        CustomerSalesInformationInsertRandomRecord();
        CustomerSalesInformationInsertRandomRecord();

        var list = CustomerSalesInformationGet();

        Assert.Equal(new[] { "ID", "Name", "Sales" }, list.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        Assert.Equal(before + 2, list.Rows.Count);
    }

    [Fact]
    public void InsertRandomRecordAddsAGuidNameWithSales50000()
    {
        var before = Ids(CustomerSalesInformationGet());

        CustomerSalesInformationInsertRandomRecord();

        var added = CustomerSalesInformationGet().Rows.Cast<DataRow>()
            .Single(r => !before.Contains((string)r["ID"]));
        Assert.True(Guid.TryParse((string)added["Name"], out _));
        Assert.Equal("50000", added["Sales"]);
    }

    [Fact]
    public void DeleteRemovesThatRowAlone()
    {
        CustomerSalesInformationInsertRandomRecord();
        CustomerSalesInformationInsertRandomRecord();
        var before = Ids(CustomerSalesInformationGet());

        // Two inserts leave at least two rows, so after the last listed ID is deleted something
        // remains to compare against.
        CustomerSalesInformationDelete(double.Parse(before[^1]));

        Assert.Equal(before[..^1], Ids(CustomerSalesInformationGet()));
    }

    [Fact]
    public void DeleteOfAnUnknownIdRemovesNothing()
    {
        CustomerSalesInformationInsertRandomRecord();
        var before = Ids(CustomerSalesInformationGet());

        // For example, with IDs up to 5 this deletes 1005, which no listed row can match, so the
        // list must come back unchanged.
        CustomerSalesInformationDelete(before.Max(double.Parse) + 1000);

        Assert.Equal(before, Ids(CustomerSalesInformationGet()));
    }
}
