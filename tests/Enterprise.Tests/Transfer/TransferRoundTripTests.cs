using System;
using System.Collections.Generic;
using System.Data;
using ALRELIN._0._1;
using CADLocation;
using Transfer;
using Xunit;
using Result = Transfer.Result;

namespace Enterprise.Tests
{
    public class TransferRoundTripTests
    {
        /// <summary>
        /// The program publishes the Transfer in IPCServer.Load and stages a command's input; the
        /// add-in, in another app domain, reaches it over the IPC channel, reads the input and
        /// replies, and the reply arrives at IPCServer.action.
        /// </summary>
        [Fact]
        public void AddInReplyOverIpcReachesIPCServerAction()
        {
            IPCServer.Load();
            object reply = null;
            IPCServer.action = obj => reply = obj;
            IPCServer.transfer.SetInteropData(new DescribeData { Str_Other = "2F1" });

            AppDomain addIn = AppDomain.CreateDomain("AddIn", null, AppDomain.CurrentDomain.SetupInformation);
            addIn.DoCallBack(MeasureWaterLength);
            AppDomain.Unload(addIn);

            DBResult result = Assert.IsType<DBResult>(reply);
            Assert.Equal(new List<string> { "2F1" }, result.Handles);
            Assert.Equal(DBResultState.已完成, result.state);
        }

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

        /// <summary>
        /// The add-in's side, as WaterDetected.MeasureWaterLength answers.
        /// </summary>
        private static void MeasureWaterLength()
        {
            global::Transfer.Transfer module = IPC.GetTransfer();
            DescribeData data = (DescribeData)module.GetData(Result.HaveData);
            module.SetData(Result.CloudToAutoCAD_SE, new DBResult { Handles = new List<string> { data.Str_Other }, state = DBResultState.Create });
        }
    }
}
