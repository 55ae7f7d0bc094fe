/*
 * Found by installation tooling through the RunInstaller attribute, it registers the service to
 * run as LocalSystem with automatic start. Before installing, it stops a copy that is already
 * registered and running. After installing, it starts the service and waits for it to reach
 * Running. Both hooks find the service by the name in the resources.
 */
using System;
using System.Configuration.Install;
using System.ServiceProcess;

namespace SmaPri
{
    [System.ComponentModel.RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private ServiceProcessInstaller serviceProcessInstaller1;
        private ServiceInstaller serviceInstaller1;
        private System.ComponentModel.IContainer components = null;

        public ProjectInstaller()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// This starts the service right after registration. Any exception from Start or from the
        /// wait leaves this handler after the controller is closed.
        /// </summary>
        private void serviceInstaller1_AfterInstall(object sender, InstallEventArgs e)
        {
            ServiceController scMmy = new ServiceController(SmaPriLib.Properties.SmaPriResources.ServiceName);
            try
            {
                scMmy.Start();
                // Waits at most 10 seconds; if the service is not running by then, WaitForStatus
                // throws a timeout exception, and the controller is still closed.
                scMmy.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 10));
            }
            finally
            {
                scMmy.Close();
            }
        }

        private void serviceInstaller1_BeforeInstall(object sender, InstallEventArgs e)
        {
            // stop service nếu nó đang chạy
            ServiceController scMmy = new ServiceController(SmaPriLib.Properties.SmaPriResources.ServiceName);
            // On a first install the service is not registered yet, and reading its Status would
            // throw: it is read only for a registered service.
            if (Array.Exists(ServiceController.GetServices(), service => string.Equals(service.ServiceName,
                    SmaPriLib.Properties.SmaPriResources.ServiceName, StringComparison.OrdinalIgnoreCase)) &&
                scMmy.Status != ServiceControllerStatus.Stopped &&
                scMmy.Status != ServiceControllerStatus.StopPending)
            {
                // Stop only sends the stop request; this method does not wait for the service to
                // reach Stopped.
                scMmy.Stop();
            }
            scMmy.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Both installers are added to Installers so they run together. Password and Username stay
        /// null because the LocalSystem account needs no credentials.
        /// </summary>
        private void InitializeComponent()
        {
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();
            // 
            // serviceProcessInstaller1
            // 
            this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
            // 
            // serviceInstaller1
            // 
            this.serviceInstaller1.Description = "Jas Print Service";
            this.serviceInstaller1.DisplayName = "Jas Print Service";
            this.serviceInstaller1.ServiceName = "JasPrintService";
            this.serviceInstaller1.StartType = ServiceStartMode.Automatic;
            this.serviceInstaller1.BeforeInstall += new InstallEventHandler(serviceInstaller1_BeforeInstall);
            this.serviceInstaller1.AfterInstall += new InstallEventHandler(serviceInstaller1_AfterInstall);
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller1,
            this.serviceInstaller1});
        }
        #endregion

    }
}
