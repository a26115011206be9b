/*
 * Three SQL Server CLR stored procedures read, insert into and delete from the
 * CustomerSalesInformation table. Each one opens the context connection, builds one command and
 * hands it to SqlContext.Pipe.ExecuteAndSend, which runs the command and sends its rows or
 * messages back to the calling client. The finally blocks close and dispose the connection and
 * command whether or not execution throws. The procedures share no state and need no calling
 * order.
 */
using System;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

public class CustomerInformationClrSP
{
    /// <summary>
    /// The following allows you to gather the current list of
    /// customers and their sales information.
    /// </summary>
    [SqlProcedure]
    public static void CustomerSalesInformationGet()
    {
        SqlConnection conn = new SqlConnection();
        SqlCommand cmd = new SqlCommand();

        try
        {
            // A context connection reuses the session that invoked the procedure, so the command
            // runs inside the caller's transaction and under its permissions.
            conn = new SqlConnection("context connection=true");
            conn.Open();

            cmd = new SqlCommand("SELECT * FROM CustomerSalesInformation", conn);

            SqlContext.Pipe.ExecuteAndSend(cmd);
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            conn.Close();
            conn.Dispose();
            cmd.Dispose();
        }
    }

    [SqlProcedure]
    public static void CustomerSalesInformationInsertRandomRecord()
    {
        SqlConnection conn = new SqlConnection();
        SqlCommand cmd = new SqlCommand();

        try
        {
            conn = new SqlConnection("context connection=true");
            conn.Open();

            Guid guidValue = Guid.NewGuid();

            // Sales is fixed at 50000, and only the name varies between inserts.
            string commandText = "INSERT INTO [dbo].[CustomerSalesInformation]([Name], [Sales]) VALUES (@Name, 50000)";

            cmd = new SqlCommand(commandText, conn);
            // Each call takes a new GUID, so every inserted row gets a distinct 36-character
            // hyphenated name.
            cmd.Parameters.AddWithValue("@Name", guidValue.ToString());
            
            SqlContext.Pipe.ExecuteAndSend(cmd);
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            conn.Close();
            conn.Dispose();
            cmd.Dispose();
        }
    }

    [SqlProcedure]
    public static void CustomerSalesInformationDelete(double CustomerId)
    {
        SqlConnection conn = new SqlConnection();
        SqlCommand cmd = new SqlCommand();

        try
        {
            conn = new SqlConnection("context connection=true");
            conn.Open();

            string commandText = "DELETE FROM [DbForClrDemo].[dbo].[CustomerSalesInformation] WHERE ID = @CustomerId";

            cmd = new SqlCommand(commandText, conn);
            // The parameter type is inferred from the double argument. An ID that matches no row
            // deletes nothing and raises no error.
            cmd.Parameters.AddWithValue("@CustomerId", CustomerId);

            SqlContext.Pipe.ExecuteAndSend(cmd);
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            conn.Close();
            conn.Dispose();
            cmd.Dispose();
        }
    }
}
