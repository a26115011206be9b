/*
 * A demo run: publish, insert three random records, list them, delete the first listed ID and list
 * again.
 */
using System;
using System.Data;
using BusinessLayer;
using Microsoft.SqlServer.Server;

// The host's part: publishing the CLR assembly creates the table and the stored procedures.
SqlServer.Publish(typeof(CustomerInformationClrSP).Assembly);

for (int i = 0; i < 3; i++)
    CustomerSalesInformation.CustomerSalesInformationInsertRandomRecord();

DataTable list = CustomerSalesInformation.CustomerSalesInformationGet();
Print(list);

// Row 0 exists because three rows were just inserted, and Convert parses the ID whether the column
// holds a number or its text.
var id = Convert.ToDouble(list.Rows[0]["ID"]);
Console.WriteLine($"Deleting {id}");
CustomerSalesInformation.CustomerSalesInformationDelete(id);
Print(CustomerSalesInformation.CustomerSalesInformationGet());

static void Print(DataTable table)
{
    foreach (DataRow row in table.Rows)
        Console.WriteLine($"{row["ID"]}\t{row["Name"]}\t{row["Sales"]}");
    Console.WriteLine();
}
