/*
 * The object the program and the CAD add-in share over .NET Remoting IPC. The program publishes one
 * Transfer at ipc://TestChannel/RemoteObject.rem and stages a command's input with SetInteropData
 * before it sends the command to AutoCAD; the add-in reaches the same object through IPC, reads
 * that input with GetData and answers with SetData, which raises Replied with the key and object
 * in the program.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

namespace Transfer
{
    public class Transfer : MarshalByRefObject
    {
        private object data;

        /// <summary>
        /// The add-in's reply from SetData, its key and object, raised in the process that
        /// publishes this object.
        /// </summary>
        public event Action<Result, object> Replied;

        /// <summary>
        /// Stages the input of the next CAD command; it stays until the next call replaces it.
        /// </summary>
        public void SetInteropData(object obj)
        {
            data = obj;
        }

        /// <summary>
        /// Returns the last staged object, whatever the key.
        /// </summary>
        public object GetData(Result result)
        {
            return data;
        }

        /// <summary>
        /// Sends a CAD command's result back under its key.
        /// </summary>
        public void SetData(Result result, object obj)
        {
            Replied?.Invoke(result, obj);
        }

        /// <summary>
        /// The published object lives as long as the program, not for the default five-minute
        /// lease.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// The add-in's way to the Transfer the program publishes, under the three names its files
    /// call.
    /// </summary>
    public static class IPC
    {
        private static Transfer transfer;

        public static Transfer GetTransfer()
        {
            if (transfer == null)
            {
                ChannelServices.RegisterChannel(new IpcClientChannel(), false);
                transfer = (Transfer)Activator.GetObject(typeof(Transfer), "ipc://TestChannel/RemoteObject.rem");
            }
            return transfer;
        }

        public static Transfer GetInstance()
        {
            return GetTransfer();
        }

        public static Transfer oy()
        {
            return GetTransfer();
        }
    }

    /// <summary>
    /// The kind of data. The add-in also casts the unnamed keys -4, -1, 0, 8, 12 and 15, so no
    /// name takes those values.
    /// </summary>
    public enum Result
    {
        Null = 1,
        Handle,
        Log,
        COMMAND_LINE,
        TEXT,
        HaveData,
        NoData,
        WaterResult = 9,
        CloudToAutoCAD_SE
    }
}
