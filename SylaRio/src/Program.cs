/*
 * Reports why the user uninstalled the client. It first kills the other client processes, then
 * turns the first argument into reason codes and free text, fills a ClientUninstall record and
 * sends its non-empty properties as a JSON-like string through SendUnloadReason. Once inside the
 * try block, any exception is swallowed and the process kills itself.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Quabevo.Core.Common;
using Quabevo.Core.Common.Helpers;

namespace SylaRio
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                return;
            }
            string parameter = args[0];
            // Each of the first seven characters is one reason flag, so shorter arguments are
            // ignored.
            if (parameter.Length < 7)
            {
                return;
            }
            try
            {
                KillQuabevo(Process.GetCurrentProcess().Id);
                ClientUninstall clientUninstall = new ClientUninstall();
                // A "1" at position i adds code i; for example, "0101000" gives "1,3," and then
                // "1,3" after the trim.
                for (int i = 0; i < 7; i++)
                {
                    string v = args[0].Substring(i, 1);
                    if (v == "1")
                    {
                        clientUninstall.unloadReason += i + ",";
                    }
                }

                // If no flag is set, nothing is sent.
                if (string.IsNullOrEmpty(clientUninstall.unloadReason))
                {
                    return;
                }

                clientUninstall.unloadReason = clientUninstall.unloadReason.TrimEnd(',');

                clientUninstall.unloadReasonOther = "其他：";
                if (parameter.Length > 7)
                {
                    // Any characters after the seventh are the user's own text, appended after the
                    // fixed prefix.
                    clientUninstall.unloadReasonOther += args[0].Substring(7);
                }

                // 客户端版本
                string version = SysHelper.GetRegistryCurrentUserOfQuabevoClientValue("Version");
                
                // 用户ID
                clientUninstall.memberId = "0";

                // 登录名
                clientUninstall.userId = "0";

                // 客户端标识符
                clientUninstall.clientGuid = Guid.NewGuid().ToString();

                // 客户端版本
                clientUninstall.clientVersion = version.ToString();

                // 计算机名
                clientUninstall.computerName = SysHelper.ComputerName;

                // 操作系统类型
                clientUninstall.systemType = SysHelper.OSProductName;

                // 新增IP
                clientUninstall.adderIp = "127.0.0.1";

                string context = "{";

                // Null or blank values are skipped, while adderRole always adds "0".
                var pis = typeof(ClientUninstall).GetProperties();
                foreach (var pi in pis)
                {
                    object v = pi.GetValue(clientUninstall, null);
                    if (v != null && !string.IsNullOrEmpty(v.ToString().Trim()))
                    {
                        context += string.Format("\"{0}\":\"{1}\",", pi.Name, v);
                    }
                }

                context = context.TrimEnd(',') + "}";
                Quabevo.Core.Common.SOACaller.SOACaller20.SendUnloadReason(context);
            }
            catch
            {
            }
            finally
            {
                // This runs after a send, a swallowed exception, or the early return at the
                // empty-reason check.
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Kills every process whose name starts with "Quabevo" except the given one.
        /// </summary>
        private static void KillQuabevo(int currentProcessId)
        {
            Process[] processes = Process.GetProcesses();
            foreach (Process process in processes)
            {
                // Skipping its own id keeps this process alive even if its name also starts with
                // the prefix.
                if (process.Id != currentProcessId
                    && process.ProcessName.StartsWith("Quabevo"))
                {
                    process.Kill();
                }
            }
        }
    }
}
