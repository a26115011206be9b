/*
 * Calls three stored procedures by name through ADO.NET: one reads its rows into
 * CustomerSalesInformationGetResult objects, one inserts with no arguments, and one deletes by a
 * numeric id. Each call builds its own connection and command from the static ConnectionString and
 * disposes them before returning. The one exception is the reader, whose connection stays open as
 * long as the caller keeps enumerating.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DataAccessLayer
{
    public class AccessData
    {
        /// <summary>
        /// Each method reads this afresh, so assigning a new string changes where every later call
        /// connects.
        /// </summary>
        public static string ConnectionString = "Data Source=.;Initial Catalog=DbForClrDemo;Integrated Security=True";

        /// <summary>
        /// The class has no instance fields, so this shared instance only gives callers something
        /// to call the methods on.
        /// </summary>
        public static AccessData Call { get; } = new AccessData();

        /// <summary>
        /// An iterator: nothing runs until enumeration begins, and the connection and reader stay
        /// open until the caller finishes or disposes it, so enumerating the result twice runs the
        /// procedure twice.
        /// </summary>
        public IEnumerable<CustomerSalesInformationGetResult> CustomerSalesInformationGet()
        {
            using (var conn = new SqlConnection(ConnectionString))
            using (var cmd = new SqlCommand("CustomerSalesInformationGet", conn) { CommandType = CommandType.StoredProcedure })
            {
                conn.Open();
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Convert accepts whichever numeric type the column holds, and a NULL in
                        // any of the three columns throws InvalidCastException.
                        yield return new CustomerSalesInformationGetResult
                        {
                            ID = Convert.ToInt32(reader["ID"]),
                            Name = (string)reader["Name"],
                            Sales = Convert.ToDecimal(reader["Sales"])
                        };
                    }
                }
            }
        }

        public void CustomerSalesInformationInsertRandomRecord()
        {
            using (var conn = new SqlConnection(ConnectionString))
            using (var cmd = new SqlCommand("CustomerSalesInformationInsertRandomRecord", conn) { CommandType = CommandType.StoredProcedure })
            {
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        public void CustomerSalesInformationDelete(double CustomerID)
        {
            using (var conn = new SqlConnection(ConnectionString))
            using (var cmd = new SqlCommand("CustomerSalesInformationDelete", conn) { CommandType = CommandType.StoredProcedure })
            {
                // The double goes unchanged under the name @CustomerId, which the procedure's
                // parameter name must match; an id that matches no row is not an error, because
                // the affected count is discarded.
                cmd.Parameters.AddWithValue("@CustomerId", CustomerID);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }
    }

    public class CustomerSalesInformationGetResult
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public decimal Sales { get; set; }
    }
}
