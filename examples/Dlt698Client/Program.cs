using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using MelsaVo.Business.Application.Communication;
using MelsaVo.Business.Application.Protocol;
using MelsaVo.Business.Application.UseCases.DeviceInfo;
using MelsaVo.Business.Application.UseCases.LocalUpgrade;
using MelsaVo.Business.Application.UseCases.Maintenance;
using MelsaVo.Core.Models;
using MelsaVo.Core.Services;

namespace Dlt698Client
{
    /// <summary>
    /// Runs the DL/T 698 jobs against a terminal on a serial port.
    /// </summary>
    internal static class Program
    {
        private const int TimeoutMs = 3000;

        private static int Main(string[] args)
        {
            // Exit codes: 2 for usage or an unknown command, 1 for an open failure or exception, 0
            // for success.
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Dlt698Client PORT info | maintenance-read | maintenance-write Name=value... | upgrade FILE");
                return 2;
            }

            // The port is disposed on every return path, including errors.
            using (ExternalDeviceManager port = new ExternalDeviceManager("terminal"))
            {
                // Only the port name is set; every other serial setting is the config default.
                if (!port.Open(new SerialPortConfig { PortName = args[0] }))
                {
                    Console.Error.WriteLine("Cannot open " + args[0]);
                    return 1;
                }

                Dlt698CommunicationService service = new Dlt698CommunicationService(port, new Dlt698SessionState());
                MaintenanceUseCase maintenance = new MaintenanceUseCase();
                try
                {
                    switch (args[1])
                    {
                        case "info":
                            DeviceInfoUseCase deviceInfo = new DeviceInfoUseCase();
                            foreach (string oad in new[] { "40000200", "40010200", "43000300" })
                            {
                                // The APDU is GET-Request-Normal with PIID 01, the OAD and no time
                                // tag.
                                DeviceInfoSnapshot info = deviceInfo.ParseFrame(Exchange(service, "05 01 01 " + oad + " 00"));
                                // A null snapshot prints empty fields instead of failing.
                                Console.WriteLine("{0}: time={1:yyyy-MM-dd HH:mm:ss} address={2}", oad, info?.DeviceTime, info?.Address);
                                foreach (KeyValuePair<string, string> item in info?.ManufacturerInfo ?? new Dictionary<string, string>())
                                {
                                    Console.WriteLine("  {0} = {1}", item.Key, item.Value);
                                }
                            }
                            break;
                        case "maintenance-read":
                            Print(maintenance.ParseFrame(Exchange(service, maintenance.BuildReadRequest())));
                            break;
                        case "maintenance-write":
                            // Settings not named on the command line keep the values read first.
                            MaintenanceSettings settings = maintenance.ParseFrame(Exchange(service, maintenance.BuildReadRequest())) ?? new MaintenanceSettings();
                            for (int i = 2; i < args.Length; i++)
                            {
                                // A missing "=" or an unknown property name throws before anything
                                // is written, and the catch below turns it into exit 1.
                                string[] pair = args[i].Split('=');
                                PropertyInfo property = typeof(MaintenanceSettings).GetProperty(pair[0]);
                                // Conversion uses the current culture, so the decimal separator
                                // follows the machine's settings.
                                property.SetValue(settings, Convert.ChangeType(pair[1], property.PropertyType));
                            }
                            // The write reply is not checked; the read-back after it shows what
                            // the terminal kept.
                            Exchange(service, maintenance.BuildWriteRequest(settings));
                            Print(maintenance.ParseFrame(Exchange(service, maintenance.BuildReadRequest())));
                            break;
                        case "upgrade":
                            LocalUpgradeRequest request = new LocalUpgradeRequest
                            {
                                FilePath = args[2],
                                FileName = Path.GetFileName(args[2]),
                                PacketSize = 1024,
                                RetryCount = 3,
                                TotalBlocks = (new FileInfo(args[2]).Length + 1023) / 1024
                            };
                            new LocalUpgradeUseCase(service).Execute(request, TimeoutMs, CancellationToken.None,
                                progress => Console.WriteLine("{0}/{1} {2}", progress.CompletedBlocks, progress.TotalBlocks, progress.Message));
                            break;
                        default:
                            Console.Error.WriteLine("Unknown command " + args[1]);
                            return 2;
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex.Message);
                    return 1;
                }
            }

            return 0;
        }

        /// <summary>
        /// Sends one APDU and returns the whole frame that answers it.
        /// </summary>
        private static byte[] Exchange(IDlt698CommunicationService service, string apduHex)
        {
            // Cleared first so that leftover bytes from an earlier exchange are not taken as this
            // answer.
            service.ClearReceiveBuffer();
            CommunicationResult sent = service.SendApdu(apduHex);
            ReceivedFrame reply;
            if (!sent.Success)
            {
                throw new IOException(sent.Error);
            }

            if (!service.TryWaitForFrame(TimeoutMs, out reply))
            {
                throw new TimeoutException("No answer to " + apduHex);
            }

            // The whole frame is returned, not just its APDU.
            return reply.Frame;
        }

        private static void Print(MaintenanceSettings settings)
        {
            foreach (PropertyInfo property in typeof(MaintenanceSettings).GetProperties())
            {
                // Null settings print "?" for every property.
                Console.WriteLine("{0}={1}", property.Name, settings == null ? "?" : property.GetValue(settings));
            }
        }
    }
}
