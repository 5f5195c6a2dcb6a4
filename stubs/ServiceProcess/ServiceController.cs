// Stand-in for the Windows service manager (System.ServiceProcess), which this machine lacks.
// The installed services are files in the folder named by the environment variable
// SERVICES_DIR: one file NAME.service a service, holding its status (Running, Stopped, ...).
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    public class ServiceController
    {
        private readonly string file;

        private ServiceController(string file)
        {
            this.file = file;
        }

        public static ServiceController[] GetServices()
        {
            string dir = Environment.GetEnvironmentVariable("SERVICES_DIR");
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
            {
                return new ServiceController[0];
            }
            return Directory.GetFiles(dir, "*.service").OrderBy(f => f).Select(f => new ServiceController(f)).ToArray();
        }

        public string ServiceName
        {
            get { return Path.GetFileNameWithoutExtension(file); }
        }

        public ServiceControllerStatus Status
        {
            // Reread on every get, unlike the .NET class, which keeps the status until Refresh is
            // called.
            get
            {
                if (!File.Exists(file))
                {
                    throw new InvalidOperationException("Service " + ServiceName + " was not found.");
                }
                return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), File.ReadAllText(file).Trim(), true);
            }
        }

        public void Stop()
        {
            ServiceControllerStatus status = Status;
            if (status == ServiceControllerStatus.Stopped)
            {
                throw new InvalidOperationException("Service " + ServiceName + " is not running.");
            }
            // Writes Stopped at once, unlike Windows, where Stop only asks the service to stop and
            // returns before it has stopped.
            File.WriteAllText(file, ServiceControllerStatus.Stopped.ToString());
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus)
        {
            while (Status != desiredStatus)
            {
                Thread.Sleep(250);
            }
        }
    }
}
