/*
 * Passes customer sales operations through to AccessData.Call. The get operation also converts the
 * fetched records to a DataTable, and every operation rethrows any exception to the caller
 * unchanged.
 */
using DataAccessLayer;
using System;
using System.Data;
using System.Linq;

namespace BusinessLayer
{
    public class CustomerSalesInformation
    {
        public static DataTable CustomerSalesInformationGet()
        {
            try
            {
                // ToArray gives a typed array that converts to object[] through array covariance,
                // which lets ConvertToDatatable read the record type's properties.
                var _custSalesInfo = AccessData.Call.CustomerSalesInformationGet().ToArray();
                return ConvertToDataTable.ConvertToDatatable(_custSalesInfo);
            }
            catch (Exception)
            {
                
                // A bare throw rethrows the same exception with its original stack trace.
                throw;
            }
           
        }

        public static void CustomerSalesInformationInsertRandomRecord()
        {
            try
            {
                AccessData.Call.CustomerSalesInformationInsertRandomRecord();
            }
            catch (Exception)
            {
                
                throw;
            }
            
        }

        public static void CustomerSalesInformationDelete(double CustomerID)
        {
            try
            {
                AccessData.Call.CustomerSalesInformationDelete(CustomerID);
            }
            catch (Exception)
            {

                throw;
            }
        }

    }
}
