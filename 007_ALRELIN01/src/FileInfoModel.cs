/*
 * Builds one file-access log record. Constructing it stamps the current time, the application
 * version, the first resolved host address, the address of the first running network adapter, the
 * machine and user name, and the path and size of the file at SqliteHelper.Instance.path. The
 * one-argument constructor runs the parameterless one first and then records the operation type.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.IO;
using System.Net.NetworkInformation;

namespace ALRELIN._0._1
{
    public class FileInfoModel
    {
        /// <summary>
        /// 文件 ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 文件操 作类型
        /// </summary>
        public string oprationtype { get; set; }

        /// <summary>
        /// 原文件加密账号
        /// </summary>
        public string encryptedaccount { set; get; }

        /// <summary>
        /// 操 作电脑名（如 PC001）
        /// </summary>
        public string PCMachineName { get { return _PCMachineName; } set { _PCMachineName = value; } }

        public string PCUserName { get { return _PCUserName; } set { _PCUserName = value; } }
        /// <summary>
        /// 操 作时间
        /// </summary>
        public DateTime oprationtime { set; get; }
        /// <summary>
        /// 版本号
        /// </summary>
        public string versionnum { set { _versionnum = value; } get { return _versionnum; } }
        /// <summary>
        /// 内网 IP
        /// </summary>
        public string IntranetIP { get; set; }
        /// <summary>
        /// 外网 IP
        /// </summary>
        public string ExternalNetworkIP { get; set; }
        /// <summary>
        /// MAC 地址
        /// </summary>
        public string MacAddress { get; set; }
        /// <summary>
        /// 电脑号码
        /// </summary>
        public string phoneNum { get; set; }
        /// <summary>
        /// 访问文件大小
        /// </summary>
        public string filesize { get; set; }
        /// <summary>
        /// 访问文件路径
        /// </summary>
        public string filepath { set { _filepath = value; } get { return _filepath; } }

        /// <summary>
        /// Every value is captured once, here. IntranetIP is whichever address Dns.Resolve lists
        /// first, which may be IPv4 or IPv6, and ExternalNetworkIP is always null. FileInfo.Length
        /// throws FileNotFoundException if the file at SqliteHelper.Instance.path does not exist.
        /// </summary>
        public FileInfoModel()
        {
            oprationtime = DateTime.Now;
            versionnum = Application.ProductVersion;
            //获取内网 IP
            IntranetIP = Dns.Resolve(Dns.GetHostName()).AddressList[0].ToString();
            //获取外网 IP
            ExternalNetworkIP = null;
            //获取 MAC 地址
            MacAddress = GetFirstMacAddress();
            //获取操作电脑名（如 PC001） 
            string s = Environment.MachineName;
            PCMachineName = s;
            PCUserName = Environment.UserName;
            //获取文件操作大小 
            filesize = new FileInfo(SqliteHelper.Instance.path).Length.ToString();
            filepath = SqliteHelper.Instance.path;
        }
        string _PCMachineName;
        string _PCUserName;
        string _versionnum;
        string _filepath;
        /// <summary>
        /// this() fills every captured field first, so only oprationtype is left to set.
        /// </summary>
        public FileInfoModel(string cpnname) : this()
        {
            this.oprationtype = cpnname;
        }


        /// <summary>
        /// Returns the address of the first adapter reported as Up, in the order
        /// GetAllNetworkInterfaces lists them, or null when no adapter is up.
        /// </summary>
        public string GetFirstMacAddress()
        {
            //获取网卡列表
            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();

            //遍历网卡
            for (int i = 0; i < interfaces.Length; i++)
            {
                //当此网卡状态是运行状态时，读取此网络适配器的MAC地址
                if (interfaces[i].OperationalStatus == OperationalStatus.Up)
                {
                    // PhysicalAddress.ToString gives bare hex digits with no separators, such as
                    // 001A2B3C4D5E.
                    return interfaces[i].GetPhysicalAddress().ToString();
                }
            }
            //获取失败返回null
            return null;
        }
    }
}
