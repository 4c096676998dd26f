using System;
using System.Collections.Generic;
using System.Data;
using ALRELIN._0._1;
using Transfer;
using Xunit;

namespace Enterprise.Tests
{
    public class TransferTests
    {
        /// <summary>
        /// Rows become models by column name: an INTEGER column (long) fills an int? property, and
        /// a DBNull leaves it unset.
        /// </summary>
        [Fact]
        public void DataTableRowsBecomeModels()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("name", typeof(string));
            dt.Columns.Add("orderID", typeof(long));
            dt.Rows.Add("给排水", 3L);
            dt.Rows.Add("通风", DBNull.Value);

            List<ProjectModel> list = transfers.fromdatatabletomodellist<ProjectModel>(dt);

            Assert.Equal(new[] { "给排水", "通风" }, list.ConvertAll(m => m.name));
            Assert.Equal(new int?[] { 3, null }, list.ConvertAll(m => m.orderID));
        }
    }
}
