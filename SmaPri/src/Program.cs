/*
 * Entry point of the service process. It sets the event log source name before any service code
 * runs, then passes one Jap instance to ServiceBase.Run, which blocks while the service control
 * manager drives it.
 */
using System.ServiceProcess;
using System.Configuration.Install;
using Jaf.Logging;
using SmaPri.Helper;

namespace SmaPri
{
    class Program
    {
        private static readonly Logger logger = LoggerFactory.getLogger(typeof(Program));

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {

        EventLogLogger.Source=SmaPriLib.Properties.SmaPriResources.ServiceName;

        ServiceBase[] ServicesToRun;
        ServicesToRun = new ServiceBase[] { new Jap() };
        ServiceBase.Run(ServicesToRun);

        }
    }
}
